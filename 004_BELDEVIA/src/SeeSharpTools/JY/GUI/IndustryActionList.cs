/*
 * Backs the design-time smart-tag panel of an IndustrySwitch. GetSortedActionItems lists three
 * items whose first argument must match a property name of this class. Each property reads
 * straight from the switch and writes through Set.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace SeeSharpTools.JY.GUI {

    /// <summary>
    /// Design-time smart-tag items of IndustrySwitch: Value, Style and OnColor. Changes go through
    /// the property descriptors so the designer records them.
    /// </summary>
    class IndustryActionList : DesignerActionList {
        public IndustryActionList(IComponent component) : base(component) {
        }

        public bool Value {
            get { return ((IndustrySwitch)Component).Value; }
            set { Set("Value", value); }
        }

        public IndustrySwitch.SwitchStyles Style {
            get { return ((IndustrySwitch)Component).Style; }
            set { Set("Style", value); }
        }

        public Color OnColor {
            get { return ((IndustrySwitch)Component).OnColor; }
            set { Set("OnColor", value); }
        }

        public override DesignerActionItemCollection GetSortedActionItems() {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            items.Add(new DesignerActionPropertyItem("Value", "Value"));
            items.Add(new DesignerActionPropertyItem("Style", "Style"));
            items.Add(new DesignerActionPropertyItem("OnColor", "On Color"));
            return items;
        }

        /// <summary>
        /// Writing through the component's PropertyDescriptor, not the switch's own setter, lets
        /// the designer's change notifications see the edit so it is recorded in the form.
        /// </summary>
        private void Set(string name, object value) {
            TypeDescriptor.GetProperties(Component)[name].SetValue(Component, value);
        }
    }
}
