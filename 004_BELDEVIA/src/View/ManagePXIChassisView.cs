/*
 * Lets the user edit the controller's list of added PXI chassis in a modal dialog that is reused
 * across showings. Each time the form becomes visible it asks the controller to refresh, loads the
 * chassis models and every bus below the controller's root bus into the two combo boxes, and
 * redraws the chassis list. Add and Remove change the controller's PXIChassisAddedList in place
 * and redraw it. Only OK writes the list out, through SavePXIChassisListToIniFile, and then closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Util;

namespace BELDEVIA.View
{
    /// <summary>
    /// Dialog over ManagePXIChassisController: lists the PXI chassis the user added, adds one of
    /// the described chassis models on a PXI bus under a chassis number, removes one, and saves the
    /// list on OK.
    /// </summary>
    internal class ManagePXIChassisView : Form, IView
    {
        private ManagePXIChassisController _controller;
        private ListBox lbChassis;
        private ComboBox cbModel;
        private ComboBox cbBus;
        private NumericUpDown nudChassisID;
        private Button btAdd;
        private Button btRemove;
        private Button btOK;
        private Button btCancel;

        public ManagePXIChassisView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbChassis = new ListBox();
            this.cbModel = new ComboBox();
            this.cbBus = new ComboBox();
            this.nudChassisID = new NumericUpDown();
            this.btAdd = new Button();
            this.btRemove = new Button();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.lbChassis.Name = "lbChassis";
            this.lbChassis.Location = new Point(12, 12);
            this.lbChassis.Size = new Size(460, 160);
            this.cbModel.Name = "cbModel";
            this.cbModel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbModel.DisplayMember = "VendorModel";
            this.cbModel.Location = new Point(12, 185);
            this.cbModel.Size = new Size(220, 25);
            this.cbBus.Name = "cbBus";
            this.cbBus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBus.DisplayMember = "DisplayName";
            this.cbBus.Location = new Point(240, 185);
            this.cbBus.Size = new Size(120, 25);
            this.nudChassisID.Name = "nudChassisID";
            this.nudChassisID.Location = new Point(368, 185);
            this.nudChassisID.Size = new Size(104, 25);
            this.nudChassisID.Minimum = 1;
            this.nudChassisID.Maximum = 1000;
            this.btAdd.Name = "btAdd";
            this.btAdd.Location = new Point(12, 222);
            this.btAdd.Size = new Size(90, 28);
            this.btAdd.Text = "Add";
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            this.btRemove.Name = "btRemove";
            this.btRemove.Location = new Point(110, 222);
            this.btRemove.Size = new Size(90, 28);
            this.btRemove.Text = "Remove";
            this.btRemove.Click += new EventHandler(this.btRemove_Click);
            this.btOK.Name = "btOK";
            this.btOK.Location = new Point(284, 222);
            this.btOK.Size = new Size(90, 28);
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.Name = "btCancel";
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(382, 222);
            this.btCancel.Size = new Size(90, 28);
            this.btCancel.Text = "Cancel";
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(484, 262);
            this.Controls.AddRange(new Control[] { this.lbChassis, this.cbModel, this.cbBus, this.nudChassisID, this.btAdd, this.btRemove, this.btOK, this.btCancel });
            this.Font = new Font("Segoe UI", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManagePXIChassisView";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manage PXI Chassis";
            this.VisibleChanged += new EventHandler(this.ManagePXIChassisView_VisibleChanged);
            this.ResumeLayout(false);
        }

        public string Title { get { return this.Text; } set { this.Text = value; } }

        public Form Form { get { return this; } }

        public BaseController Controller
        {
            get { return _controller; }
            // Any other controller type is stored as null.
            set { _controller = value as ManagePXIChassisController; }
        }

        void IView.Close()
        {
            this.Close();
        }

        /// <summary>
        /// The dialog is reused, so the lists are read again each time it is shown.
        /// </summary>
        private void ManagePXIChassisView_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the form also raises VisibleChanged, so only the showing reloads; closing
            // after OK or Cancel leaves the controls as they were.
            if (!this.Visible)
            {
                return;
            }
            _controller.RefreshChassis();
            cbModel.Items.Clear();
            cbModel.Items.AddRange(_controller.PXIChassissInfoList.ToArray());
            cbBus.Items.Clear();
            // The root bus itself is not offered, only the buses below it.
            cbBus.Items.AddRange(AllBuses(_controller.RootBus).ToArray());
            FillChassisList();
        }

        /// <summary>
        /// Lists the buses below bus depth first, each child followed by its whole subtree: root
        /// with children A (child A1) and B gives A, A1, B. A bus with no children gives an empty
        /// list, which ends the recursion.
        /// </summary>
        private static List<PXIBus> AllBuses(PXIBus bus)
        {
            var buses = new List<PXIBus>();
            foreach (var sub in bus.Sub)
            {
                buses.Add(sub);
                buses.AddRange(AllBuses(sub));
            }
            return buses;
        }

        private void FillChassisList()
        {
            lbChassis.Items.Clear();
            foreach (var chassis in _controller.PXIChassisAddedList)
            {
                lbChassis.Items.Add(string.Format("Chassis{0}: {1} {2}, PXI Bus {3}", chassis.ChassisID, chassis.Vendor, chassis.Model, chassis.PCIRootBusNumber));
            }
            // Proposes one above CurrentMaxChassisID, capped at the control's Maximum of 1000
            // because a higher Value would throw. For example, a highest ID of 4 proposes 5, and a
            // highest ID of 1000 stays at 1000.
            nudChassisID.Value = Math.Min(nudChassisID.Maximum, _controller.CurrentMaxChassisID + 1);
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            var model = cbModel.SelectedItem as PXIChassisConfigFileInfo;
            var bus = cbBus.SelectedItem as PXIBus;
            if (model == null || bus == null)
            {
                MessageBox.Show(this, "Select a chassis model and a PXI bus.", BELDEVIAConstants.MainFormTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Nothing here rejects a ChassisID already in the list. The bus's SecondaryBusNum
            // becomes the chassis's PCIRootBusNumber, which the list rows show as the PXI bus.
            _controller.PXIChassisAddedList.Add(new PXIChassisInfo()
            {
                ChassisID = (int)nudChassisID.Value,
                Vendor = model.Vendor,
                Model = model.Model,
                PCIRootBusNumber = bus.SecondaryBusNum,
                SelectedPXIBus = bus,
            });
            FillChassisList();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            if (lbChassis.SelectedIndex >= 0)
            {
                // FillChassisList adds rows in the order of PXIChassisAddedList, so the selected
                // row index is also the index into that list.
                _controller.PXIChassisAddedList.RemoveAt(lbChassis.SelectedIndex);
                FillChassisList();
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            _controller.SavePXIChassisListToIniFile();
            // Setting DialogResult closes the modal dialog. Because it comes after the save, a
            // save that throws leaves the dialog open.
            this.DialogResult = DialogResult.OK;
        }
    }
}
