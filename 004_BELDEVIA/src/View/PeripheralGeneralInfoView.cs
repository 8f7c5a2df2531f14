/*
 * Shows a peripheral's details in a docked window. The controller holds the current node, and
 * UpdateDisplay copies the fields of that node's Tag, read as PeripheralInfo, into the label
 * controls. It runs once on Load and again whenever UpdateInfo receives a node, which first moves
 * the call onto the UI thread. A PeripheralGeneralInfoController must be assigned through
 * Controller before Load, because the display reads through it.
 */
using BELDEVIA.Controller;
using BELDEVIA.Model;
using System;

namespace BELDEVIA.View
{
    internal partial class PeripheralGeneralInfoView : WeifenLuo.WinFormsUI.Docking.DockContent, BELDEVIA.Controller.IPeripheralGeneralInfoView
    {
        private BELDEVIA.Controller.PeripheralGeneralInfoController _controller;

        public string Title
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        public System.Windows.Forms.Form Form
        {
            get
            {
                return this;
            }
        }

        public BELDEVIA.Controller.BaseController Controller
        {
            get
            {
                return this._controller;
            }
            set
            {
                // The as cast stores null for any controller of another type, and the later
                // display reads would then throw.
                this._controller = (value as BELDEVIA.Controller.PeripheralGeneralInfoController);
            }
        }

        public PeripheralGeneralInfoView()
        {
            this.InitializeComponent();
        }

        private void PeripheralGeneralInfoView_Load(object sender, EventArgs e)
        {
            this.UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            // Nodes of any other type return here, so the labels keep whatever text they already
            // show, such as the designer defaults.
            if (this._controller.Node.Type != NodeType.Peripheral)
                return;
            this.lbName.Label2Text = (this._controller.Node.Tag as PeripheralInfo).Name;
            this.lbModel.Label2Text = (this._controller.Node.Tag as PeripheralInfo).Model;
            this.lbVendor.Label2Text = (this._controller.Node.Tag as PeripheralInfo).Vendor;
            this.lbSlotNum.Label2Text = (this._controller.Node.Tag as PeripheralInfo).SlotNumber.ToString();
            // The serial row is hidden when SN is null, empty or shorter than five characters:
            // "1234" hides it, while "12345" shows it.
            if ((this._controller.Node.Tag as PeripheralInfo).SN == null || (this._controller.Node.Tag as PeripheralInfo).SN == string.Empty || (this._controller.Node.Tag as PeripheralInfo).SN.Length < 5)
                this.lbSN.Visible = false;
            else
            {
                this.lbSN.Visible = true;
                this.lbSN.Label2Text = (this._controller.Node.Tag as PeripheralInfo).SN;
            }
            this.lbSlotNum.Label2Text = (this._controller.Node.Tag as PeripheralInfo).SlotNumber.ToString();
            this.lbPCIBus.Label2Text = (this._controller.Node.Tag as PeripheralInfo).PCIBus.ToString();
            this.lbPCIDev.Label2Text = (this._controller.Node.Tag as PeripheralInfo).PCIDevice.ToString();
            this.lbPCIFunc.Label2Text = (this._controller.Node.Tag as PeripheralInfo).PCIFunc.ToString();
        }

        public void UpdateInfo(BELDEVIA.Model.DeviceNode node)
        {
            // Invoke waits until the UI thread runs this same call again, so the controls are only
            // changed on the thread that created them.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => this.UpdateInfo(node)));
            }
            else
            {
                // Sets the controller's Model, then redraws from the controller's Node.
                this._controller.Model = node;
                this.UpdateDisplay();
            }
        }
    }
}
