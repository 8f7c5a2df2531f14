/*
 * A docked WinForms panel shows a PCI peripheral that has no driver yet: its vendor, model,
 * description and PCI bus, device and function, plus a tip line and an "Install Driver" button. On
 * Load and in UpdateInfo, SetControlState runs first and then UpdateDisplay, both on the node held
 * by the controller. Each handler reads the node's Tag as PeripheralInfo and returns unless the
 * node type is Peripheral. When the remote driver requires a newer runtime than the installed one,
 * Shown warns the user, and a button click can run a runtime upgrade dialog before the driver
 * install dialog.
 */
namespace BELDEVIA.View
{
    using BELDEVIA.Controller;
    using BELDEVIA.Model;
    using BELDEVIA.UserControls;
    using BELDEVIA.VersionManage;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    internal class PeripheralNoDriverInfoView : DockContent, BELDEVIA.Controller.IPeripheralGallaDorInfoView, BELDEVIA.Controller.IView
    {
        /// <summary>
        /// Assigned through the Controller property by an "as" cast, so it is null if a controller
        /// of another type is assigned; its Node supplies the peripheral every handler reads.
        /// </summary>
        private BELDEVIA.Controller.PeripheralNoDriverInfoController _controller;
        private const string AliasName = "AliasName";
        private const string TempBaseAddrName = "FPGATemp_AXIBase";
        private const string LinuxCfgPathFmt = "/etc/GallaDor/DeviceInfo/{0:x4}_{1:x4}.json";
        private const int TempOffsest = 0x200;
        /// <summary>
        /// Set true only for the driver install step of tsbInstallDrv_Click and cleared in its
        /// finally block, so it resets on early return and on exceptions too.
        /// </summary>
        private bool _isUpgrading = false;
        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbInstallDrv;
        private SplitContainer splitContainer1;
        private ToolStripSeparator tss1;
        private ImageList imageList1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TextBox tbTips;
        private JYFlowLayoutControl jyflSettings;
        private JYLabelLabel lbVendor;
        private JYLabelLabel lbModel;
        private JYLabelLabel lbDesc;
        private JYLabelLabel lbPCIBus;
        private JYLabelLabel lbPCIDev;
        private JYLabelLabel lbPCIFunc;

        /// <summary>
        /// Win32 call that brings the window with the given handle to the foreground.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SwitchToThisWindow", CharSet=CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        public PeripheralNoDriverInfoView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// SetControlState runs first because it clears and hides tbTips and resets the button
        /// before UpdateDisplay fills the labels.
        /// </summary>
        private void InfoView_Load(object sender, EventArgs e)
        {
            this.SetControlState();
            this.UpdateDisplay();
        }

        /// <summary>
        /// Warns at most once per Shown event, and only when the remote driver needs a newer
        /// runtime; any exception, such as a null cast result, is swallowed and no warning appears.
        /// </summary>
        private void PeripheralNoDriverInfoView_Shown(object sender, EventArgs e)
        {
            try
            {
                PeripheralInfo tag = this._controller.Node.Tag as PeripheralInfo;
                if (this._controller.Node.Type != NodeType.Peripheral)
                {
                    return;
                }
                // The warning is raised only when a remote driver version exists and
                // CompareVersion returns a positive value for the required runtime version against
                // the one the device view reports.
                if ((tag.RemoteLatestDriverVersion != null) && (VersionUtility.CompareVersion((tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion).GallaDorVersionRequired, (BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion) > 0))
                {
                    string text = string.Empty;
                    // A null or empty installed version produces the "not installed correctly"
                    // wording instead of a version comparison.
                    if (string.IsNullOrEmpty((BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion))
                    {
                        text = "The minimum required version(" + (tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion).GallaDorVersionRequired + ") of GallaDor runtime for this device is not installed correctly!";
                    }
                    else
                    {
                        text = "The minimum required version of GallaDor runtime for this device is " + (tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion).GallaDorVersionRequired + ". Current installed is " + (BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion + ". ";
                    }
                    MessageBox.Show(this, text, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // A CRLF separates the warning from the existing tip text, so the
                    // driver-available tip from SetControlState stays on its own line.
                    if (this.tbTips.Text.Length > 0)
                    {
                        this.tbTips.AppendText("\r\n");
                    }
                    this.tbTips.AppendText(text);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Grows or shrinks the borderless text box to fit its text: the line count is the line of
        /// the last character plus one. Example: a 15-pixel font, two lines and no border give 15 *
        /// 2 + 3 + 0 = 33 pixels.
        /// </summary>
        private void tbTips_TextChanged(object sender, EventArgs e)
        {
            int lineCount = this.tbTips.GetLineFromCharIndex(this.tbTips.TextLength) + 1;
            int borderHeight = this.tbTips.Height - this.tbTips.ClientSize.Height;
            this.tbTips.Height = (this.tbTips.Font.Height * lineCount) + 3 + borderHeight;
        }

        /// <summary>
        /// When the runtime is too old, the user first picks Yes, No or Cancel. No, Cancel, or a
        /// runtime dialog that does not return OK all end the click without installing the driver.
        /// Yes with OK schedules a list refresh and then falls through to the driver install.
        /// </summary>
        private void tsbInstallDrv_Click(object sender, EventArgs e)
        {
            PeripheralInfo tag = this._controller.Node.Tag as PeripheralInfo;
            if (this._controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }
            if ((tag.RemoteLatestDriverVersion != null) && (VersionUtility.CompareVersion((tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion).GallaDorVersionRequired, (BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion) > 0))
            {
                string text = string.Empty;
                UpgradeType upgradeType = UpgradeType.NotSet;
                // A missing installed version selects a fresh runtime install; any other value
                // selects an upgrade. The chosen UpgradeType is passed to the upgrade view.
                if (((BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion == null) || ((BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion == string.Empty))
                {
                    text = "The minimum required version(" + (tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion).GallaDorVersionRequired + " of GallaDor runtime for this device is not installed or incorrect! \n Do you want to install the latest GallaDorRuntime now?";
                    upgradeType = UpgradeType.InstallGallaDorRuntime;
                }
                else
                {
                    text = "The minimum required version of GallaDor runtime for this device is " + (tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion).GallaDorVersionRequired + ".\n Current installed is V" + (BELDEVIA.Controller.DeviceController.Instance.View as IDeviceView).GallaDorVersion + ". Do you want to upgrade now?";
                    upgradeType = UpgradeType.UpgradeGallaDorRuntime;
                }
                DialogResult result = MessageBox.Show(this, text, "ZALBERIO Device Manager", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes)
                {
                    // The node is read again after the modal message box before the upgrade dialog
                    // is built.
                    PeripheralInfo runtimeUpgradeInfo = this._controller.Node.Tag as PeripheralInfo;
                    if (this._controller.Node.Type != NodeType.Peripheral)
                    {
                        return;
                    }
                    BELDEVIA.Controller.UpgradeController controller = new BELDEVIA.Controller.UpgradeController();
                    (controller.View as IUpgradeView).PeripheralInfo = runtimeUpgradeInfo;
                    (controller.View as IUpgradeView).UpgradeType = upgradeType;
                    if (Mainview.Instance.ShowDialogForm(controller.View.Form) == DialogResult.OK)
                    {
                        // Waits 1000 ms on a pool thread, then uses BeginInvoke so
                        // UpdateDeviceList runs on the device view's UI thread. The cast assumes
                        // that view is a DeviceView.
                        Task.Factory.StartNew(() => {
                            Thread.Sleep(0x3e8);
                            (BELDEVIA.Controller.DeviceController.Instance.View as DeviceView).BeginInvoke(new Action(() => {
                                BELDEVIA.Controller.DeviceController.Instance.UpdateDeviceList(false, true, true, true, false, false);
                            }));
                        });
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (DialogResult.No == result)
                    {
                        return;
                    }
                    if (DialogResult.Cancel == result)
                    {
                        return;
                    }
                }
            }
            this._isUpgrading = true;
            try
            {
                // Builds a second UpgradeController of type InstallDriver for the same peripheral;
                // this runs whether or not a runtime upgrade came first.
                PeripheralInfo driverInstallInfo = this._controller.Node.Tag as PeripheralInfo;
                if (this._controller.Node.Type != NodeType.Peripheral)
                {
                    return;
                }
                BELDEVIA.Controller.UpgradeController upgradeController = new BELDEVIA.Controller.UpgradeController();
                (upgradeController.View as IUpgradeView).PeripheralInfo = driverInstallInfo;
                (upgradeController.View as IUpgradeView).UpgradeType = UpgradeType.InstallDriver;
                if (Mainview.Instance.ShowDialogForm(upgradeController.View.Form) == DialogResult.OK)
                {
                    Task.Factory.StartNew(() => {
                        Thread.Sleep(0x3e8);
                        (BELDEVIA.Controller.DeviceController.Instance.View as DeviceView).BeginInvoke(new Action(() => {
                            BELDEVIA.Controller.DeviceController.Instance.UpdateDeviceList(false, true, true, true, false, false);
                        }));
                    });
                }
            }
            catch (Exception exception)
            {
                // Exceptions from building or showing the install dialog are shown to the user and
                // do not propagate.
                MessageBox.Show(this, exception.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                this._isUpgrading = false;
            }
        }

        /// <summary>
        /// The button starts disabled and tbTips empty and hidden; only a known remote driver
        /// version plus the NoDriver flag in the peripheral type enable the button and add the
        /// install tip.
        /// </summary>
        private void SetControlState()
        {
            PeripheralInfo tag = this._controller.Node.Tag as PeripheralInfo;
            if (this._controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }
            base.SuspendLayout();
            this.tsbInstallDrv.Enabled = false;
            this.tbTips.Text = string.Empty;
            this.tbTips.Visible = false;
            if (tag.RemoteLatestDriverVersion != null)
            {
                if ((tag.Type & PeripheralType.NoDriver) == PeripheralType.NoDriver)
                {
                    BELDEVIA.VersionManage.Data.SingleDriverVersion remoteLatestDriverVersion = tag.RemoteLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion;
                    this.tsbInstallDrv.Enabled = true;
                    this.tbTips.AppendText("Driver " + remoteLatestDriverVersion.Version + " is available for installation. Please click \"Install Driver\" button above to install. ");
                }
            }
            else if ((tag.RemoteLatestDriverVersion == null) || (tag.RemoteDriverInfo == null))
            {
                this.tsbInstallDrv.Enabled = false;
                this.tbTips.Text = string.Empty;
            }
            // Tip visibility is set later on a pool thread: it polls IsRefreshing every 10 ms,
            // waits another 1000 ms, then shows tbTips only if its text is not blank. It skips the
            // update if the form is disposing, disposed or hidden; Invoke can still throw if the
            // form closes after that check, and such errors are swallowed.
            Task.Factory.StartNew(() => {
                while (BELDEVIA.Controller.DeviceController.Instance.IsRefreshing)
                {
                    Task.Delay(10).Wait();
                }
                Task.Delay(0x3e8).Wait();
                try
                {
                    if (!(base.Disposing || base.IsDisposed || !base.Visible))
                    {
                        base.Invoke(new Action(() => {
                            try
                            {
                                this.tbTips.Visible = !string.IsNullOrWhiteSpace(this.tbTips.Text);
                            }
                            catch
                            {
                            }
                        }));
                    }
                }
                catch
                {
                }
            });
            // ResumeLayout(true) applies the pending layout at once; the delayed visibility change
            // comes after this.
            base.ResumeLayout(true);
        }

        /// <summary>
        /// Expects the peripheral's Tag to hold a PCIDeviceInfo with MappingDeviceInfo set, which
        /// supplies the description. The bus, device and function numbers are shown in decimal
        /// through ToString.
        /// </summary>
        private void UpdateDisplay()
        {
            PeripheralInfo tag = this._controller.Node.Tag as PeripheralInfo;
            if (this._controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }
            PCIDeviceInfo pciDeviceInfo = tag.Tag as PCIDeviceInfo;
            this.lbModel.Label2Text = tag.Model;
            this.lbVendor.Label2Text = tag.Vendor;
            this.lbDesc.Label2Text = pciDeviceInfo.MappingDeviceInfo.Desc;
            this.lbPCIBus.Label2Text = tag.PCIBus.ToString();
            this.lbPCIDev.Label2Text = tag.PCIDevice.ToString();
            this.lbPCIFunc.Label2Text = tag.PCIFunc.ToString();
        }

        /// <summary>
        /// Invoke blocks the calling thread until the update has run on the UI thread; the node
        /// replaces the controller's Model before the state and labels are refreshed.
        /// </summary>
        public void UpdateInfo(DeviceNode node)
        {
            if (base.InvokeRequired)
            {
                base.Invoke(new Action(() => this.UpdateInfo(node)));
            }
            else
            {
                this._controller.Model = node;
                this.SetControlState();
                this.UpdateDisplay();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: a fixed 30-pixel top panel holds the toolbar, and a top-down flow panel below
        /// holds tbTips above the "Settings" group of six label pairs. SetControlState replaces the
        /// placeholder tip text on Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeripheralNoDriverInfoView));
            this.toolStrip1 = new ToolStrip();
            this.tss1 = new ToolStripSeparator();
            this.tsbInstallDrv = new ToolStripButton();
            this.splitContainer1 = new SplitContainer();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tbTips = new TextBox();
            this.jyflSettings = new JYFlowLayoutControl();
            this.lbVendor = new JYLabelLabel();
            this.lbModel = new JYLabelLabel();
            this.lbDesc = new JYLabelLabel();
            this.lbPCIBus = new JYLabelLabel();
            this.lbPCIDev = new JYLabelLabel();
            this.lbPCIFunc = new JYLabelLabel();
            this.imageList1 = new ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize) this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflSettings.SuspendLayout();
            base.SuspendLayout();
            this.toolStrip1.Dock = DockStyle.Fill;
            this.toolStrip1.Font = new Font("Segoe UI", 10f);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.tss1, this.tsbInstallDrv });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(0x353, 30);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            this.tss1.Margin = new Padding(1, 0, 1, 0);
            this.tss1.Name = "tss1";
            this.tss1.Size = new Size(6, 30);
            this.tsbInstallDrv.Image = (Image) resources.GetObject("tsbInstallDrv.Image");
            this.tsbInstallDrv.ImageTransparentColor = Color.Magenta;
            this.tsbInstallDrv.Name = "tsbInstallDrv";
            this.tsbInstallDrv.Size = new Size(0x6a, 0x1b);
            this.tsbInstallDrv.Text = "Install Driver";
            this.tsbInstallDrv.Click += new EventHandler(this.tsbInstallDrv_Click);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(3, 4, 3, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1MinSize = 30;
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Size = new Size(0x353, 0x2c2);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.tbTips);
            this.flowLayoutPanel1.Controls.Add(this.jyflSettings);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Margin = new Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new Padding(0x12);
            this.flowLayoutPanel1.Size = new Size(0x353, 0x2a3);
            this.flowLayoutPanel1.TabIndex = 1;
            this.flowLayoutPanel1.WrapContents = false;
            this.tbTips.BackColor = SystemColors.Window;
            this.tbTips.BorderStyle = BorderStyle.None;
            this.tbTips.ForeColor = Color.DarkRed;
            this.tbTips.Location = new Point(0x15, 0x15);
            this.tbTips.Multiline = true;
            this.tbTips.Name = "tbTips";
            this.tbTips.ReadOnly = true;
            this.tbTips.Size = new Size(0x28e, 0x15);
            this.tbTips.TabIndex = 2;
            this.tbTips.Text = "Tips\r\nsdlfj\r\n";
            this.tbTips.TextChanged += new EventHandler(this.tbTips_TextChanged);
            this.jyflSettings.AutoSize = true;
            this.jyflSettings.BackColor = Color.White;
            this.jyflSettings.Controls.Add(this.lbVendor);
            this.jyflSettings.Controls.Add(this.lbModel);
            this.jyflSettings.Controls.Add(this.lbDesc);
            this.jyflSettings.Controls.Add(this.lbPCIBus);
            this.jyflSettings.Controls.Add(this.lbPCIDev);
            this.jyflSettings.Controls.Add(this.lbPCIFunc);
            this.jyflSettings.FlowDirection = FlowDirection.TopDown;
            this.jyflSettings.Location = new Point(0x15, 0x31);
            this.jyflSettings.Margin = new Padding(3, 4, 3, 4);
            this.jyflSettings.Name = "jyflSettings";
            this.jyflSettings.Padding = new Padding(12, 0x20, 80, 12);
            this.jyflSettings.Radious = 12;
            this.jyflSettings.Size = new Size(0x28e, 0xd4);
            this.jyflSettings.TabIndex = 1;
            this.jyflSettings.TitleBackColor = Color.Gainsboro;
            this.jyflSettings.TitleFont = new Font("Segoe UI", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.jyflSettings.TitleForeColor = SystemColors.ControlText;
            this.jyflSettings.TitleText = "Settings";
            this.jyflSettings.WrapContents = false;
            this.lbVendor.Label1Text = "Vendor";
            this.lbVendor.Label2LocationXOffset = 0;
            this.lbVendor.Label2Text = "";
            this.lbVendor.Location = new Point(15, 0x20);
            this.lbVendor.Margin = new Padding(3, 0, 10, 0);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new Size(0x19c, 0x1c);
            this.lbVendor.TabIndex = 0;
            this.lbModel.Label1Text = "Model";
            this.lbModel.Label2LocationXOffset = 0;
            this.lbModel.Label2Text = "";
            this.lbModel.Location = new Point(15, 60);
            this.lbModel.Margin = new Padding(3, 0, 10, 0);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new Size(0x19c, 0x1c);
            this.lbModel.TabIndex = 2;
            this.lbDesc.Label1Text = "Description";
            this.lbDesc.Label2LocationXOffset = 0;
            this.lbDesc.Label2Text = "";
            this.lbDesc.Location = new Point(15, 0x58);
            this.lbDesc.Margin = new Padding(3, 0, 14, 0);
            this.lbDesc.Name = "lbDesc";
            this.lbDesc.Size = new Size(0x221, 0x1c);
            this.lbDesc.TabIndex = 0x11;
            this.lbPCIBus.Label1Text = "PCI Bus";
            this.lbPCIBus.Label2LocationXOffset = 0;
            this.lbPCIBus.Label2Text = "";
            this.lbPCIBus.Location = new Point(15, 0x74);
            this.lbPCIBus.Margin = new Padding(3, 0, 12, 0);
            this.lbPCIBus.Name = "lbPCIBus";
            this.lbPCIBus.Size = new Size(0x19c, 0x1c);
            this.lbPCIBus.TabIndex = 11;
            this.lbPCIDev.Label1Text = "PCI Device";
            this.lbPCIDev.Label2LocationXOffset = 0;
            this.lbPCIDev.Label2Text = "";
            this.lbPCIDev.Location = new Point(15, 0x90);
            this.lbPCIDev.Margin = new Padding(3, 0, 12, 0);
            this.lbPCIDev.Name = "lbPCIDev";
            this.lbPCIDev.Size = new Size(0x19c, 0x1c);
            this.lbPCIDev.TabIndex = 12;
            this.lbPCIFunc.Label1Text = "PCI Function";
            this.lbPCIFunc.Label2LocationXOffset = 0;
            this.lbPCIFunc.Label2Text = "";
            this.lbPCIFunc.Location = new Point(15, 0xac);
            this.lbPCIFunc.Margin = new Padding(3, 0, 12, 0);
            this.lbPCIFunc.Name = "lbPCIFunc";
            this.lbPCIFunc.Size = new Size(0x19c, 0x1c);
            this.lbPCIFunc.TabIndex = 13;
            this.imageList1.ImageStream = (ImageListStreamer) resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "General");
            this.imageList1.Images.SetKeyName(1, "DevicePins");
            base.AutoScaleDimensions = new SizeF(7f, 15f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x353, 0x2c2);
            base.Controls.Add(this.splitContainer1);
            this.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Margin = new Padding(3, 4, 3, 4);
            base.Name = "PeripheralNoDriverInfoView";
            this.Load += new EventHandler(this.InfoView_Load);
            this.Shown += new EventHandler(this.PeripheralNoDriverInfoView_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize) this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.jyflSettings.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The setter casts to PeripheralNoDriverInfoController, so any other controller type
        /// leaves _controller null and the handlers fail when they read Node.
        /// </summary>
        public BELDEVIA.Controller.BaseController Controller
        {
            get => 
                this._controller;
            set => 
                this._controller = value as BELDEVIA.Controller.PeripheralNoDriverInfoController;
        }

        public BELDEVIA.Controller.InfoType ViewType { get; set; }

        public string Title
        {
            get => base.Text;
            set => base.Text = value;
        }

        public Form Form =>
            this;

        /// <summary>
        /// Explicit IView.Close delegates to Form.Close.
        /// </summary>
        void BELDEVIA.Controller.IView.Close()
        {
            base.Close();
        }
    }
}
