/*
 * Designer for a switch control. It lazily builds a smart-tag action collection whose one entry is
 * an IndustryActionList over the designed component.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace SeeSharpTools.JY.GUI {

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    class IndustySwitchDesigner : ControlDesigner {
        private DesignerActionListCollection actionLists;

        public override DesignerActionListCollection ActionLists {
            get {
                // Built on first access and reused on every later access.
                if (actionLists == null) {
                    actionLists = new DesignerActionListCollection();
                    actionLists.Add(new IndustryActionList(this.Component));
                }
                return actionLists;
            }
        }
    }
}
