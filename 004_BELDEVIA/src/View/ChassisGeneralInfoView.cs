using System;
using System.Linq;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    /// <summary>
    /// Read-only page of a chassis node: the ChassisInfo the device tree read from the system
    /// ini files.
    /// </summary>
    internal class ChassisGeneralInfoView : DockContent, IView
    {
        private ChassisGeneralInfoController _controller;
        private ListView lvInfo;

        public ChassisGeneralInfoView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lvInfo = new ListView();
            this.SuspendLayout();
            this.lvInfo.Dock = DockStyle.Fill;
            this.lvInfo.View = System.Windows.Forms.View.Details;
            this.lvInfo.FullRowSelect = true;
            this.lvInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvInfo.Columns.Add("Item", 200);
            this.lvInfo.Columns.Add("Value", 400);
            this.Controls.Add(this.lvInfo);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Name = "ChassisGeneralInfoView";
            this.Load += new EventHandler(this.ChassisGeneralInfoView_Load);
            this.ResumeLayout(false);
        }

        public string Title { get { return this.Text; } set { this.Text = value; } }

        public Form Form { get { return this; } }

        public BaseController Controller
        {
            get { return _controller; }
            // Any other controller type is stored as null.
            set { _controller = value as ChassisGeneralInfoController; }
        }

        void IView.Close()
        {
            this.Close();
        }

        /// <summary>
        /// The controller and its node must be set before the form loads.
        /// </summary>
        private void ChassisGeneralInfoView_Load(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        /// <summary>
        /// Shows the node again after a refresh (Utility.UpdateDockForm).
        /// </summary>
        public void UpdateInfo(DeviceNode node)
        {
            _controller.Model = node;
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            var chassis = _controller.Node.Tag as ChassisInfo;
            lvInfo.Items.Clear();
            AddItem(BELDEVIAConstants.VendorStr, chassis.Vendor);
            AddItem(BELDEVIAConstants.ModelStr, chassis.Model);
            AddItem(BELDEVIAConstants.NameStr, chassis.Name);
            AddItem("Serial number", chassis.SN);
            AddItem("Chassis number", chassis.Number.ToString());
            AddItem("Type", chassis.IsPXIChassis ? "PXI" : "PXIe");
            AddItem("Slots", string.Join(", ", chassis.AllSlot));
            AddItem("Trigger buses", string.Join("; ", chassis.TriggerBusList.Select(b => string.Format("{0}: slots {1}",
                b, chassis.TrigerBusSlots.ContainsKey(b) ? string.Join(", ", chassis.TrigerBusSlots[b]) : string.Empty))));
            AddItem("Trigger manager", chassis.TriggerManager);
        }

        private void AddItem(string name, string value)
        {
            lvInfo.Items.Add(new ListViewItem(new string[] { name, string.IsNullOrEmpty(value) ? BELDEVIAConstants.UnknownStr : value }));
        }
    }
}
