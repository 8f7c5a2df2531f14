namespace BELDEVIA.View
{
    internal partial class DDAInfoView : WeifenLuo.WinFormsUI.Docking.DockContent, BELDEVIA.Controller.IDDAInfoView, BELDEVIA.Controller.IView
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDAInfoView));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbChangePasswd = new System.Windows.Forms.ToolStripButton();
            this.tsbReboot = new System.Windows.Forms.ToolStripButton();
            this.tsbUpgradeFW = new System.Windows.Forms.ToolStripButton();
            this.tsbUpgradeDrv = new System.Windows.Forms.ToolStripButton();
            this.tsbTestPanel = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tbTips = new System.Windows.Forms.TextBox();
            this.jyflSetting = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbtbAlias = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbHostName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbIPAddr = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDNSName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
            this.lblbModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyllSN = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyllHwVer = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyllFwVer = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyllLocalDrvVer = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyllRemoteDrvVer = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbOS = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbtbCmt = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbStatus = new BELDEVIA.UserControls.JYLabelLabel();
            this.lblbSysTime = new BELDEVIA.UserControls.JYLabelLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.jyflSystemResource = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lblbPhysicMemTotal = new BELDEVIA.UserControls.JYLabelLabel();
            this.lblbPhysicMemAvailable = new BELDEVIA.UserControls.JYLabelLabel();
            this.lblbMainDiskSpace = new BELDEVIA.UserControls.JYLabelLabel();
            this.lblbAvailableDiskSpace = new BELDEVIA.UserControls.JYLabelLabel();
            this.lblbCPUUsage = new BELDEVIA.UserControls.JYLabelLabel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.flpNetworkSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.jyflNetworkSetting0 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbMAC = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbcbIPv4Cfg0 = new BELDEVIA.UserControls.JYLabelCombox();
            this.lbtbIPv40 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbtbMask0 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbtbGW0 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbtbDNSServer1 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbtbDNSServer2 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbtbDNSServer3 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.jyflNetworkSetting1 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.jyLabelLabel1 = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyLabelCombox1 = new BELDEVIA.UserControls.JYLabelCombox();
            this.jyLabelTextBox1 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.jyLabelTextBox2 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.jyLabelTextBox3 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.jyLabelTextBox4 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.jyLabelTextBox7 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.jyLabelTextBox8 = new BELDEVIA.UserControls.JYLabelTextBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.flpTimeConfiguration = new System.Windows.Forms.FlowLayoutPanel();
            this.jyFlowLayoutControl8 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel11 = new System.Windows.Forms.Panel();
            this.olvPTPStatus = new BrightIdeasSoftware.ObjectListView();
            this.olvPortIdentity = new BrightIdeasSoftware.OLVColumn();
            this.olvPortState = new BrightIdeasSoftware.OLVColumn();
            this.olvDelayMechanism = new BrightIdeasSoftware.OLVColumn();
            this.olvMasterOffset = new BrightIdeasSoftware.OLVColumn();
            this.olvGmClockId = new BrightIdeasSoftware.OLVColumn();
            this.cmsRmtFileMg = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmUnzip = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAutoStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopyMountPath = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.numPTPStepThreshold = new System.Windows.Forms.NumericUpDown();
            this.numPTPPriority = new System.Windows.Forms.NumericUpDown();
            this.cbPTPEnabled = new System.Windows.Forms.CheckBox();
            this.mcRemoteDate = new System.Windows.Forms.MonthCalendar();
            this.cbNTPEnabled = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbTimeZone = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbPTPDelayMechanism = new System.Windows.Forms.ComboBox();
            this.cbPTPMode = new System.Windows.Forms.ComboBox();
            this.tbSettingTime = new System.Windows.Forms.TextBox();
            this.cbPreferredNTPServer = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btNTPServerEdit = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.jyflStartupApp = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btStartupEdit = new System.Windows.Forms.Button();
            this.btStartupDelete = new System.Windows.Forms.Button();
            this.btStartupRefresh = new System.Windows.Forms.Button();
            this.olvAppList = new BrightIdeasSoftware.ObjectListView();
            this.olvColAppPri = new BrightIdeasSoftware.OLVColumn();
            this.olvColAppPath = new BrightIdeasSoftware.OLVColumn();
            this.olvColAppArgs = new BrightIdeasSoftware.OLVColumn();
            this.olvColEnabled = new BrightIdeasSoftware.OLVColumn();
            this.olvColAppStatus = new BrightIdeasSoftware.OLVColumn();
            this.olvColAppPID = new BrightIdeasSoftware.OLVColumn();
            this.olvColOperation = new BrightIdeasSoftware.OLVColumn();
            this.jyflRemoteTree = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btAppDelete = new System.Windows.Forms.Button();
            this.btAppUnzip = new System.Windows.Forms.Button();
            this.btAppRefresh = new System.Windows.Forms.Button();
            this.btAppCreateFolder = new System.Windows.Forms.Button();
            this.btAppUpload = new System.Windows.Forms.Button();
            this.btSetStartup = new System.Windows.Forms.Button();
            this.tlvFileTree = new BrightIdeasSoftware.TreeListView();
            this.olvColName = new BrightIdeasSoftware.OLVColumn();
            this.olvColSize = new BrightIdeasSoftware.OLVColumn();
            this.olvColModifiedTime = new BrightIdeasSoftware.OLVColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.flExtStorage = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.jyflExtStorage1 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.treeListView1 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn8 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn9 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn10 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl1 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.treeListView2 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl2 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel5 = new System.Windows.Forms.Panel();
            this.treeListView3 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn6 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl3 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.treeListView4 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn7 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn11 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn12 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl4 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel7 = new System.Windows.Forms.Panel();
            this.treeListView5 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn13 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn14 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn15 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl5 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel8 = new System.Windows.Forms.Panel();
            this.treeListView6 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn16 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn17 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn18 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl6 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel9 = new System.Windows.Forms.Panel();
            this.treeListView7 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn19 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn20 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn21 = new BrightIdeasSoftware.OLVColumn();
            this.jyFlowLayoutControl7 = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.panel10 = new System.Windows.Forms.Panel();
            this.treeListView8 = new BrightIdeasSoftware.TreeListView();
            this.olvColumn22 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn23 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn24 = new BrightIdeasSoftware.OLVColumn();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.pbDevicePins = new System.Windows.Forms.PictureBox();
            this.timer_UpdateRemoteSystemResource = new System.Windows.Forms.Timer(this.components);
            this.timer_Faster = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.jyflSetting.SuspendLayout();
            this.jyflSystemResource.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.flpNetworkSettings.SuspendLayout();
            this.jyflNetworkSetting0.SuspendLayout();
            this.jyflNetworkSetting1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.flpTimeConfiguration.SuspendLayout();
            this.jyFlowLayoutControl8.SuspendLayout();
            this.panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvPTPStatus)).BeginInit();
            this.cmsRmtFileMg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPTPStepThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPTPPriority)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflStartupApp.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvAppList)).BeginInit();
            this.jyflRemoteTree.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlvFileTree)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.flExtStorage.SuspendLayout();
            this.jyflExtStorage1.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView1)).BeginInit();
            this.jyFlowLayoutControl1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView2)).BeginInit();
            this.jyFlowLayoutControl2.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView3)).BeginInit();
            this.jyFlowLayoutControl3.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView4)).BeginInit();
            this.jyFlowLayoutControl4.SuspendLayout();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView5)).BeginInit();
            this.jyFlowLayoutControl5.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView6)).BeginInit();
            this.jyFlowLayoutControl6.SuspendLayout();
            this.panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView7)).BeginInit();
            this.jyFlowLayoutControl7.SuspendLayout();
            this.panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView8)).BeginInit();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevicePins)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tsbChangePasswd,
            this.tsbReboot,
            this.tsbUpgradeFW,
            this.tsbUpgradeDrv,
            this.tsbTestPanel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(914, 30);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbSave
            // 
            this.tsbSave.Enabled = false;
            this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(55, 27);
            this.tsbSave.Text = "Save";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tsbChangePasswd
            // 
            this.tsbChangePasswd.Image = global::BELDEVIA.Properties.Resources.changePasswd;
            this.tsbChangePasswd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbChangePasswd.Name = "tsbChangePasswd";
            this.tsbChangePasswd.Size = new System.Drawing.Size(128, 27);
            this.tsbChangePasswd.Text = "ChangePassword";
            this.tsbChangePasswd.Click += new System.EventHandler(this.tsbChangePasswd_Click);
            // 
            // tsbReboot
            // 
            this.tsbReboot.Image = global::BELDEVIA.Properties.Resources.reboot;
            this.tsbReboot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReboot.Name = "tsbReboot";
            this.tsbReboot.Size = new System.Drawing.Size(71, 27);
            this.tsbReboot.Text = "Reboot";
            this.tsbReboot.Click += new System.EventHandler(this.tsbReboot_Click);
            // 
            // tsbUpgradeFW
            // 
            this.tsbUpgradeFW.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpgradeFW.Image")));
            this.tsbUpgradeFW.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpgradeFW.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.tsbUpgradeFW.Name = "tsbUpgradeFW";
            this.tsbUpgradeFW.Size = new System.Drawing.Size(137, 27);
            this.tsbUpgradeFW.Text = "Upgrade Firmware";
            this.tsbUpgradeFW.Click += new System.EventHandler(this.tsbUpgradeFW_Click);
            // 
            // tsbUpgradeDrv
            // 
            this.tsbUpgradeDrv.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpgradeDrv.Image")));
            this.tsbUpgradeDrv.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpgradeDrv.Name = "tsbUpgradeDrv";
            this.tsbUpgradeDrv.Size = new System.Drawing.Size(119, 27);
            this.tsbUpgradeDrv.Text = "Upgrade Driver";
            this.tsbUpgradeDrv.Click += new System.EventHandler(this.tsbUpgradeDrv_Click);
            // 
            // tsbTestPanel
            // 
            this.tsbTestPanel.Image = ((System.Drawing.Image)(resources.GetObject("tsbTestPanel.Image")));
            this.tsbTestPanel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTestPanel.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.tsbTestPanel.Name = "tsbTestPanel";
            this.tsbTestPanel.Size = new System.Drawing.Size(83, 27);
            this.tsbTestPanel.Text = "TestPanel";
            this.tsbTestPanel.Click += new System.EventHandler(this.tsbTestPanel_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1MinSize = 30;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(914, 734);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(914, 703);
            this.tabControl1.TabIndex = 8;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.flowLayoutPanel2);
            this.tabPage1.ImageIndex = 1;
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(906, 675);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "System";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel2.Controls.Add(this.tbTips);
            this.flowLayoutPanel2.Controls.Add(this.jyflSetting);
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.jyflSystemResource);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Padding = new System.Windows.Forms.Padding(18, 10, 18, 38);
            this.flowLayoutPanel2.Size = new System.Drawing.Size(906, 675);
            this.flowLayoutPanel2.TabIndex = 0;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // tbTips
            // 
            this.tbTips.BackColor = System.Drawing.SystemColors.Window;
            this.tbTips.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbTips.ForeColor = System.Drawing.Color.DarkRed;
            this.tbTips.Location = new System.Drawing.Point(21, 13);
            this.tbTips.Multiline = true;
            this.tbTips.Name = "tbTips";
            this.tbTips.ReadOnly = true;
            this.tbTips.Size = new System.Drawing.Size(654, 21);
            this.tbTips.TabIndex = 4;
            this.tbTips.Text = "Tips\r\nsdlfj\r\n";
            this.tbTips.TextChanged += new System.EventHandler(this.tbTips_TextChanged);
            // 
            // jyflSetting
            // 
            this.jyflSetting.AutoSize = true;
            this.jyflSetting.BackColor = System.Drawing.Color.White;
            this.jyflSetting.Controls.Add(this.lbtbAlias);
            this.jyflSetting.Controls.Add(this.lbHostName);
            this.jyflSetting.Controls.Add(this.lbIPAddr);
            this.jyflSetting.Controls.Add(this.lbDNSName);
            this.jyflSetting.Controls.Add(this.lbVendor);
            this.jyflSetting.Controls.Add(this.lblbModel);
            this.jyflSetting.Controls.Add(this.jyllSN);
            this.jyflSetting.Controls.Add(this.jyllHwVer);
            this.jyflSetting.Controls.Add(this.jyllFwVer);
            this.jyflSetting.Controls.Add(this.jyllLocalDrvVer);
            this.jyflSetting.Controls.Add(this.jyllRemoteDrvVer);
            this.jyflSetting.Controls.Add(this.lbOS);
            this.jyflSetting.Controls.Add(this.lbtbCmt);
            this.jyflSetting.Controls.Add(this.lbStatus);
            this.jyflSetting.Controls.Add(this.lblbSysTime);
            this.jyflSetting.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSetting.Location = new System.Drawing.Point(21, 41);
            this.jyflSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflSetting.Name = "jyflSetting";
            this.jyflSetting.Padding = new System.Windows.Forms.Padding(12, 32, 60, 12);
            this.jyflSetting.Radious = 12;
            this.jyflSetting.Size = new System.Drawing.Size(628, 464);
            this.jyflSetting.TabIndex = 0;
            this.jyflSetting.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSetting.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSetting.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSetting.TitleText = "Sytem Settings";
            this.jyflSetting.WrapContents = false;
            // 
            // lbtbAlias
            // 
            this.lbtbAlias.LabelText = "Alias Name";
            this.lbtbAlias.Location = new System.Drawing.Point(15, 32);
            this.lbtbAlias.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbtbAlias.Name = "lbtbAlias";
            this.lbtbAlias.Size = new System.Drawing.Size(473, 28);
            this.lbtbAlias.TabIndex = 1;
            this.lbtbAlias.TextBoxEnabled = true;
            this.lbtbAlias.TextBoxLeave = null;
            this.lbtbAlias.TextBoxText = "";
            this.lbtbAlias.TextBoxValueChanged = null;
            // 
            // lbHostName
            // 
            this.lbHostName.Label1Text = "Host Name";
            this.lbHostName.Label2LocationXOffset = 0;
            this.lbHostName.Label2Text = "";
            this.lbHostName.Location = new System.Drawing.Point(15, 60);
            this.lbHostName.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbHostName.Name = "lbHostName";
            this.lbHostName.Size = new System.Drawing.Size(473, 28);
            this.lbHostName.TabIndex = 6;
            // 
            // lbIPAddr
            // 
            this.lbIPAddr.Label1Text = "IP Address";
            this.lbIPAddr.Label2LocationXOffset = 0;
            this.lbIPAddr.Label2Text = "";
            this.lbIPAddr.Location = new System.Drawing.Point(15, 88);
            this.lbIPAddr.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbIPAddr.Name = "lbIPAddr";
            this.lbIPAddr.Size = new System.Drawing.Size(473, 28);
            this.lbIPAddr.TabIndex = 0;
            // 
            // lbDNSName
            // 
            this.lbDNSName.Label1Text = "DNS Name";
            this.lbDNSName.Label2LocationXOffset = 0;
            this.lbDNSName.Label2Text = "";
            this.lbDNSName.Location = new System.Drawing.Point(15, 116);
            this.lbDNSName.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbDNSName.Name = "lbDNSName";
            this.lbDNSName.Size = new System.Drawing.Size(473, 28);
            this.lbDNSName.TabIndex = 2;
            // 
            // lbVendor
            // 
            this.lbVendor.Label1Text = "Vendor";
            this.lbVendor.Label2LocationXOffset = 0;
            this.lbVendor.Label2Text = "";
            this.lbVendor.Location = new System.Drawing.Point(15, 144);
            this.lbVendor.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new System.Drawing.Size(473, 28);
            this.lbVendor.TabIndex = 4;
            // 
            // lblbModel
            // 
            this.lblbModel.Label1Text = "Model";
            this.lblbModel.Label2LocationXOffset = 0;
            this.lblbModel.Label2Text = "";
            this.lblbModel.Location = new System.Drawing.Point(15, 172);
            this.lblbModel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblbModel.Name = "lblbModel";
            this.lblbModel.Size = new System.Drawing.Size(543, 28);
            this.lblbModel.TabIndex = 15;
            // 
            // jyllSN
            // 
            this.jyllSN.Label1Text = "Serial Number";
            this.jyllSN.Label2LocationXOffset = 0;
            this.jyllSN.Label2Text = "";
            this.jyllSN.Location = new System.Drawing.Point(15, 200);
            this.jyllSN.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.jyllSN.Name = "jyllSN";
            this.jyllSN.Size = new System.Drawing.Size(473, 28);
            this.jyllSN.TabIndex = 17;
            this.jyllSN.Visible = false;
            // 
            // jyllHwVer
            // 
            this.jyllHwVer.Label1Text = "Hardware Version";
            this.jyllHwVer.Label2LocationXOffset = 0;
            this.jyllHwVer.Label2Text = "";
            this.jyllHwVer.Location = new System.Drawing.Point(15, 228);
            this.jyllHwVer.Margin = new System.Windows.Forms.Padding(3, 0, 22, 0);
            this.jyllHwVer.Name = "jyllHwVer";
            this.jyllHwVer.Size = new System.Drawing.Size(473, 28);
            this.jyllHwVer.TabIndex = 17;
            // 
            // jyllFwVer
            // 
            this.jyllFwVer.Label1Text = "Firmware Version";
            this.jyllFwVer.Label2LocationXOffset = 0;
            this.jyllFwVer.Label2Text = "";
            this.jyllFwVer.Location = new System.Drawing.Point(15, 256);
            this.jyllFwVer.Margin = new System.Windows.Forms.Padding(3, 0, 19, 0);
            this.jyllFwVer.Name = "jyllFwVer";
            this.jyllFwVer.Size = new System.Drawing.Size(473, 28);
            this.jyllFwVer.TabIndex = 17;
            // 
            // jyllLocalDrvVer
            // 
            this.jyllLocalDrvVer.Label1Text = "Local Driver Version";
            this.jyllLocalDrvVer.Label2LocationXOffset = 0;
            this.jyllLocalDrvVer.Label2Text = "";
            this.jyllLocalDrvVer.Location = new System.Drawing.Point(15, 284);
            this.jyllLocalDrvVer.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.jyllLocalDrvVer.Name = "jyllLocalDrvVer";
            this.jyllLocalDrvVer.Size = new System.Drawing.Size(473, 28);
            this.jyllLocalDrvVer.TabIndex = 17;
            this.jyllLocalDrvVer.Visible = false;
            // 
            // jyllRemoteDrvVer
            // 
            this.jyllRemoteDrvVer.Label1Text = "Target Driver Version";
            this.jyllRemoteDrvVer.Label2LocationXOffset = 0;
            this.jyllRemoteDrvVer.Label2Text = "";
            this.jyllRemoteDrvVer.Location = new System.Drawing.Point(15, 312);
            this.jyllRemoteDrvVer.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.jyllRemoteDrvVer.Name = "jyllRemoteDrvVer";
            this.jyllRemoteDrvVer.Size = new System.Drawing.Size(473, 28);
            this.jyllRemoteDrvVer.TabIndex = 17;
            this.jyllRemoteDrvVer.Visible = false;
            // 
            // lbOS
            // 
            this.lbOS.Label1Text = "Operating System";
            this.lbOS.Label2LocationXOffset = 0;
            this.lbOS.Label2Text = "";
            this.lbOS.Location = new System.Drawing.Point(15, 340);
            this.lbOS.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbOS.Name = "lbOS";
            this.lbOS.Size = new System.Drawing.Size(473, 28);
            this.lbOS.TabIndex = 10;
            // 
            // lbtbCmt
            // 
            this.lbtbCmt.LabelText = "Comment";
            this.lbtbCmt.Location = new System.Drawing.Point(15, 368);
            this.lbtbCmt.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbtbCmt.Name = "lbtbCmt";
            this.lbtbCmt.Size = new System.Drawing.Size(543, 28);
            this.lbtbCmt.TabIndex = 14;
            this.lbtbCmt.TextBoxEnabled = true;
            this.lbtbCmt.TextBoxLeave = null;
            this.lbtbCmt.TextBoxText = "";
            this.lbtbCmt.TextBoxValueChanged = null;
            // 
            // lbStatus
            // 
            this.lbStatus.Label1Text = "Status";
            this.lbStatus.Label2LocationXOffset = 0;
            this.lbStatus.Label2Text = _disconnectStatus;
            this.lbStatus.Location = new System.Drawing.Point(15, 396);
            this.lbStatus.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(473, 28);
            this.lbStatus.TabIndex = 3;
            // 
            // lblbSysTime
            // 
            this.lblbSysTime.Label1Text = "System Time";
            this.lblbSysTime.Label2LocationXOffset = 0;
            this.lblbSysTime.Label2Text = "";
            this.lblbSysTime.Location = new System.Drawing.Point(15, 424);
            this.lblbSysTime.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lblbSysTime.Name = "lblbSysTime";
            this.lblbSysTime.Size = new System.Drawing.Size(473, 28);
            this.lblbSysTime.TabIndex = 16;
            this.lblbSysTime.VisibleChanged += new System.EventHandler(this.lblbSysTime_VisibleChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 509);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 15);
            this.label1.TabIndex = 3;
            // 
            // jyflSystemResource
            // 
            this.jyflSystemResource.AutoSize = true;
            this.jyflSystemResource.BackColor = System.Drawing.Color.White;
            this.jyflSystemResource.Controls.Add(this.lblbPhysicMemTotal);
            this.jyflSystemResource.Controls.Add(this.lblbPhysicMemAvailable);
            this.jyflSystemResource.Controls.Add(this.lblbMainDiskSpace);
            this.jyflSystemResource.Controls.Add(this.lblbAvailableDiskSpace);
            this.jyflSystemResource.Controls.Add(this.lblbCPUUsage);
            this.jyflSystemResource.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSystemResource.Location = new System.Drawing.Point(21, 528);
            this.jyflSystemResource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 28);
            this.jyflSystemResource.Name = "jyflSystemResource";
            this.jyflSystemResource.Padding = new System.Windows.Forms.Padding(12, 32, 180, 12);
            this.jyflSystemResource.Radious = 12;
            this.jyflSystemResource.Size = new System.Drawing.Size(628, 219);
            this.jyflSystemResource.TabIndex = 0;
            this.jyflSystemResource.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSystemResource.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSystemResource.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSystemResource.TitleText = "System Resource";
            this.jyflSystemResource.WrapContents = false;
            // 
            // lblbPhysicMemTotal
            // 
            this.lblbPhysicMemTotal.Label1Text = "Total Physic Memeory";
            this.lblbPhysicMemTotal.Label2LocationXOffset = 0;
            this.lblbPhysicMemTotal.Label2Text = "";
            this.lblbPhysicMemTotal.Location = new System.Drawing.Point(15, 32);
            this.lblbPhysicMemTotal.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblbPhysicMemTotal.Name = "lblbPhysicMemTotal";
            this.lblbPhysicMemTotal.Size = new System.Drawing.Size(423, 35);
            this.lblbPhysicMemTotal.TabIndex = 6;
            // 
            // lblbPhysicMemAvailable
            // 
            this.lblbPhysicMemAvailable.Label1Text = "Available Physic Memory";
            this.lblbPhysicMemAvailable.Label2LocationXOffset = 0;
            this.lblbPhysicMemAvailable.Label2Text = "";
            this.lblbPhysicMemAvailable.Location = new System.Drawing.Point(15, 67);
            this.lblbPhysicMemAvailable.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblbPhysicMemAvailable.Name = "lblbPhysicMemAvailable";
            this.lblbPhysicMemAvailable.Size = new System.Drawing.Size(423, 35);
            this.lblbPhysicMemAvailable.TabIndex = 0;
            // 
            // lblbMainDiskSpace
            // 
            this.lblbMainDiskSpace.Label1Text = "Main Disk Space";
            this.lblbMainDiskSpace.Label2LocationXOffset = 0;
            this.lblbMainDiskSpace.Label2Text = "";
            this.lblbMainDiskSpace.Location = new System.Drawing.Point(15, 102);
            this.lblbMainDiskSpace.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblbMainDiskSpace.Name = "lblbMainDiskSpace";
            this.lblbMainDiskSpace.Size = new System.Drawing.Size(353, 35);
            this.lblbMainDiskSpace.TabIndex = 2;
            // 
            // lblbAvailableDiskSpace
            // 
            this.lblbAvailableDiskSpace.Label1Text = "Available Disk Space";
            this.lblbAvailableDiskSpace.Label2LocationXOffset = 0;
            this.lblbAvailableDiskSpace.Label2Text = "";
            this.lblbAvailableDiskSpace.Location = new System.Drawing.Point(15, 137);
            this.lblbAvailableDiskSpace.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblbAvailableDiskSpace.Name = "lblbAvailableDiskSpace";
            this.lblbAvailableDiskSpace.Size = new System.Drawing.Size(353, 35);
            this.lblbAvailableDiskSpace.TabIndex = 4;
            // 
            // lblbCPUUsage
            // 
            this.lblbCPUUsage.Label1Text = "CPU Usage";
            this.lblbCPUUsage.Label2LocationXOffset = 0;
            this.lblbCPUUsage.Label2Text = "";
            this.lblbCPUUsage.Location = new System.Drawing.Point(15, 172);
            this.lblbCPUUsage.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblbCPUUsage.Name = "lblbCPUUsage";
            this.lblbCPUUsage.Size = new System.Drawing.Size(353, 35);
            this.lblbCPUUsage.TabIndex = 15;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.flpNetworkSettings);
            this.tabPage2.ImageIndex = 0;
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(906, 676);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Network Settings";
            // 
            // flpNetworkSettings
            // 
            this.flpNetworkSettings.AutoScroll = true;
            this.flpNetworkSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpNetworkSettings.BackColor = System.Drawing.SystemColors.Window;
            this.flpNetworkSettings.Controls.Add(this.label2);
            this.flpNetworkSettings.Controls.Add(this.jyflNetworkSetting0);
            this.flpNetworkSettings.Controls.Add(this.jyflNetworkSetting1);
            this.flpNetworkSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpNetworkSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpNetworkSettings.Location = new System.Drawing.Point(0, 0);
            this.flpNetworkSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flpNetworkSettings.Name = "flpNetworkSettings";
            this.flpNetworkSettings.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
            this.flpNetworkSettings.Size = new System.Drawing.Size(906, 676);
            this.flpNetworkSettings.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 15);
            this.label2.TabIndex = 3;
            // 
            // jyflNetworkSetting0
            // 
            this.jyflNetworkSetting0.AutoSize = true;
            this.jyflNetworkSetting0.BackColor = System.Drawing.Color.White;
            this.jyflNetworkSetting0.Controls.Add(this.lbMAC);
            this.jyflNetworkSetting0.Controls.Add(this.lbcbIPv4Cfg0);
            this.jyflNetworkSetting0.Controls.Add(this.lbtbIPv40);
            this.jyflNetworkSetting0.Controls.Add(this.lbtbMask0);
            this.jyflNetworkSetting0.Controls.Add(this.lbtbGW0);
            this.jyflNetworkSetting0.Controls.Add(this.lbtbDNSServer1);
            this.jyflNetworkSetting0.Controls.Add(this.lbtbDNSServer2);
            this.jyflNetworkSetting0.Controls.Add(this.lbtbDNSServer3);
            this.jyflNetworkSetting0.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflNetworkSetting0.Location = new System.Drawing.Point(21, 22);
            this.jyflNetworkSetting0.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflNetworkSetting0.Name = "jyflNetworkSetting0";
            this.jyflNetworkSetting0.Padding = new System.Windows.Forms.Padding(12, 32, 124, 12);
            this.jyflNetworkSetting0.Radious = 12;
            this.jyflNetworkSetting0.Size = new System.Drawing.Size(558, 274);
            this.jyflNetworkSetting0.TabIndex = 0;
            this.jyflNetworkSetting0.Tag = "0";
            this.jyflNetworkSetting0.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflNetworkSetting0.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflNetworkSetting0.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflNetworkSetting0.TitleText = "Settings";
            this.jyflNetworkSetting0.WrapContents = false;
            // 
            // lbMAC
            // 
            this.lbMAC.Label1Text = "MAC Address";
            this.lbMAC.Label2LocationXOffset = -3;
            this.lbMAC.Label2Text = "";
            this.lbMAC.Location = new System.Drawing.Point(15, 32);
            this.lbMAC.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbMAC.Name = "lbMAC";
            this.lbMAC.Size = new System.Drawing.Size(389, 28);
            this.lbMAC.TabIndex = 6;
            this.lbMAC.Tag = "MAC";
            // 
            // lbcbIPv4Cfg0
            // 
            this.lbcbIPv4Cfg0.ComboBoxEnabled = true;
            this.lbcbIPv4Cfg0.ComboBoxSelectedIndex = -1;
            this.lbcbIPv4Cfg0.ComboBoxSelectedIndexChanged = null;
            this.lbcbIPv4Cfg0.ComboText = "";
            this.lbcbIPv4Cfg0.LabelText = "IPv4 Config";
            this.lbcbIPv4Cfg0.Location = new System.Drawing.Point(15, 63);
            this.lbcbIPv4Cfg0.Name = "lbcbIPv4Cfg0";
            this.lbcbIPv4Cfg0.Size = new System.Drawing.Size(373, 28);
            this.lbcbIPv4Cfg0.TabIndex = 15;
            this.lbcbIPv4Cfg0.Tag = "CFG";
            // 
            // lbtbIPv40
            // 
            this.lbtbIPv40.LabelText = "IPv4 Address";
            this.lbtbIPv40.Location = new System.Drawing.Point(15, 94);
            this.lbtbIPv40.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbtbIPv40.Name = "lbtbIPv40";
            this.lbtbIPv40.Size = new System.Drawing.Size(368, 28);
            this.lbtbIPv40.TabIndex = 14;
            this.lbtbIPv40.Tag = "ADDR";
            this.lbtbIPv40.TextBoxEnabled = true;
            this.lbtbIPv40.TextBoxLeave = null;
            this.lbtbIPv40.TextBoxText = "";
            this.lbtbIPv40.TextBoxValueChanged = null;
            // 
            // lbtbMask0
            // 
            this.lbtbMask0.LabelText = "Net Mask";
            this.lbtbMask0.Location = new System.Drawing.Point(15, 122);
            this.lbtbMask0.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbtbMask0.Name = "lbtbMask0";
            this.lbtbMask0.Size = new System.Drawing.Size(405, 28);
            this.lbtbMask0.TabIndex = 14;
            this.lbtbMask0.Tag = "MASK";
            this.lbtbMask0.TextBoxEnabled = true;
            this.lbtbMask0.TextBoxLeave = null;
            this.lbtbMask0.TextBoxText = "";
            this.lbtbMask0.TextBoxValueChanged = null;
            // 
            // lbtbGW0
            // 
            this.lbtbGW0.LabelText = "Gateway";
            this.lbtbGW0.Location = new System.Drawing.Point(15, 150);
            this.lbtbGW0.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbtbGW0.Name = "lbtbGW0";
            this.lbtbGW0.Size = new System.Drawing.Size(389, 28);
            this.lbtbGW0.TabIndex = 14;
            this.lbtbGW0.Tag = "GW";
            this.lbtbGW0.TextBoxEnabled = true;
            this.lbtbGW0.TextBoxLeave = null;
            this.lbtbGW0.TextBoxText = "";
            this.lbtbGW0.TextBoxValueChanged = null;
            // 
            // lbtbDNSServer1
            // 
            this.lbtbDNSServer1.LabelText = "DNS Server1";
            this.lbtbDNSServer1.Location = new System.Drawing.Point(15, 178);
            this.lbtbDNSServer1.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbtbDNSServer1.Name = "lbtbDNSServer1";
            this.lbtbDNSServer1.Size = new System.Drawing.Size(389, 28);
            this.lbtbDNSServer1.TabIndex = 14;
            this.lbtbDNSServer1.Tag = "DNS1";
            this.lbtbDNSServer1.TextBoxEnabled = true;
            this.lbtbDNSServer1.TextBoxLeave = null;
            this.lbtbDNSServer1.TextBoxText = "";
            this.lbtbDNSServer1.TextBoxValueChanged = null;
            // 
            // lbtbDNSServer2
            // 
            this.lbtbDNSServer2.LabelText = "DNS Server2";
            this.lbtbDNSServer2.Location = new System.Drawing.Point(15, 206);
            this.lbtbDNSServer2.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbtbDNSServer2.Name = "lbtbDNSServer2";
            this.lbtbDNSServer2.Size = new System.Drawing.Size(405, 28);
            this.lbtbDNSServer2.TabIndex = 14;
            this.lbtbDNSServer2.Tag = "DNS2";
            this.lbtbDNSServer2.TextBoxEnabled = true;
            this.lbtbDNSServer2.TextBoxLeave = null;
            this.lbtbDNSServer2.TextBoxText = "";
            this.lbtbDNSServer2.TextBoxValueChanged = null;
            // 
            // lbtbDNSServer3
            // 
            this.lbtbDNSServer3.LabelText = "DNS Server3";
            this.lbtbDNSServer3.Location = new System.Drawing.Point(15, 234);
            this.lbtbDNSServer3.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbtbDNSServer3.Name = "lbtbDNSServer3";
            this.lbtbDNSServer3.Size = new System.Drawing.Size(405, 28);
            this.lbtbDNSServer3.TabIndex = 14;
            this.lbtbDNSServer3.Tag = "DNS3";
            this.lbtbDNSServer3.TextBoxEnabled = true;
            this.lbtbDNSServer3.TextBoxLeave = null;
            this.lbtbDNSServer3.TextBoxText = "";
            this.lbtbDNSServer3.TextBoxValueChanged = null;
            // 
            // jyflNetworkSetting1
            // 
            this.jyflNetworkSetting1.AutoSize = true;
            this.jyflNetworkSetting1.BackColor = System.Drawing.Color.White;
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelLabel1);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelCombox1);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox1);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox2);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox3);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox4);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox7);
            this.jyflNetworkSetting1.Controls.Add(this.jyLabelTextBox8);
            this.jyflNetworkSetting1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflNetworkSetting1.Location = new System.Drawing.Point(21, 318);
            this.jyflNetworkSetting1.Margin = new System.Windows.Forms.Padding(3, 18, 3, 4);
            this.jyflNetworkSetting1.Name = "jyflNetworkSetting1";
            this.jyflNetworkSetting1.Padding = new System.Windows.Forms.Padding(12, 32, 124, 12);
            this.jyflNetworkSetting1.Radious = 12;
            this.jyflNetworkSetting1.Size = new System.Drawing.Size(558, 276);
            this.jyflNetworkSetting1.TabIndex = 0;
            this.jyflNetworkSetting1.Tag = "1";
            this.jyflNetworkSetting1.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflNetworkSetting1.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflNetworkSetting1.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflNetworkSetting1.TitleText = "Settings";
            this.jyflNetworkSetting1.Visible = false;
            this.jyflNetworkSetting1.WrapContents = false;
            // 
            // jyLabelLabel1
            // 
            this.jyLabelLabel1.Label1Text = "MAC Address";
            this.jyLabelLabel1.Label2LocationXOffset = 0;
            this.jyLabelLabel1.Label2Text = "";
            this.jyLabelLabel1.Location = new System.Drawing.Point(15, 32);
            this.jyLabelLabel1.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.jyLabelLabel1.Name = "jyLabelLabel1";
            this.jyLabelLabel1.Size = new System.Drawing.Size(389, 28);
            this.jyLabelLabel1.TabIndex = 6;
            this.jyLabelLabel1.Tag = "MAC";
            // 
            // jyLabelCombox1
            // 
            this.jyLabelCombox1.ComboBoxEnabled = true;
            this.jyLabelCombox1.ComboBoxSelectedIndex = -1;
            this.jyLabelCombox1.ComboBoxSelectedIndexChanged = null;
            this.jyLabelCombox1.ComboText = "";
            this.jyLabelCombox1.LabelText = "IPv4 Config";
            this.jyLabelCombox1.Location = new System.Drawing.Point(15, 64);
            this.jyLabelCombox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyLabelCombox1.Name = "jyLabelCombox1";
            this.jyLabelCombox1.Size = new System.Drawing.Size(373, 28);
            this.jyLabelCombox1.TabIndex = 15;
            this.jyLabelCombox1.Tag = "CFG";
            // 
            // jyLabelTextBox1
            // 
            this.jyLabelTextBox1.LabelText = "IPv4 Address";
            this.jyLabelTextBox1.Location = new System.Drawing.Point(15, 96);
            this.jyLabelTextBox1.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.jyLabelTextBox1.Name = "jyLabelTextBox1";
            this.jyLabelTextBox1.Size = new System.Drawing.Size(405, 28);
            this.jyLabelTextBox1.TabIndex = 14;
            this.jyLabelTextBox1.Tag = "ADDR";
            this.jyLabelTextBox1.TextBoxEnabled = true;
            this.jyLabelTextBox1.TextBoxLeave = null;
            this.jyLabelTextBox1.TextBoxText = "";
            this.jyLabelTextBox1.TextBoxValueChanged = null;
            // 
            // jyLabelTextBox2
            // 
            this.jyLabelTextBox2.LabelText = "Net Mask";
            this.jyLabelTextBox2.Location = new System.Drawing.Point(15, 124);
            this.jyLabelTextBox2.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.jyLabelTextBox2.Name = "jyLabelTextBox2";
            this.jyLabelTextBox2.Size = new System.Drawing.Size(389, 28);
            this.jyLabelTextBox2.TabIndex = 14;
            this.jyLabelTextBox2.Tag = "MASK";
            this.jyLabelTextBox2.TextBoxEnabled = true;
            this.jyLabelTextBox2.TextBoxLeave = null;
            this.jyLabelTextBox2.TextBoxText = "";
            this.jyLabelTextBox2.TextBoxValueChanged = null;
            // 
            // jyLabelTextBox3
            // 
            this.jyLabelTextBox3.LabelText = "Gateway";
            this.jyLabelTextBox3.Location = new System.Drawing.Point(15, 152);
            this.jyLabelTextBox3.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.jyLabelTextBox3.Name = "jyLabelTextBox3";
            this.jyLabelTextBox3.Size = new System.Drawing.Size(389, 28);
            this.jyLabelTextBox3.TabIndex = 14;
            this.jyLabelTextBox3.Tag = "GW";
            this.jyLabelTextBox3.TextBoxEnabled = true;
            this.jyLabelTextBox3.TextBoxLeave = null;
            this.jyLabelTextBox3.TextBoxText = "";
            this.jyLabelTextBox3.TextBoxValueChanged = null;
            // 
            // jyLabelTextBox4
            // 
            this.jyLabelTextBox4.LabelText = "DNS Server1";
            this.jyLabelTextBox4.Location = new System.Drawing.Point(15, 180);
            this.jyLabelTextBox4.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.jyLabelTextBox4.Name = "jyLabelTextBox4";
            this.jyLabelTextBox4.Size = new System.Drawing.Size(389, 28);
            this.jyLabelTextBox4.TabIndex = 14;
            this.jyLabelTextBox4.Tag = "DNS1";
            this.jyLabelTextBox4.TextBoxEnabled = true;
            this.jyLabelTextBox4.TextBoxLeave = null;
            this.jyLabelTextBox4.TextBoxText = "";
            this.jyLabelTextBox4.TextBoxValueChanged = null;
            // 
            // jyLabelTextBox7
            // 
            this.jyLabelTextBox7.LabelText = "DNS Server2";
            this.jyLabelTextBox7.Location = new System.Drawing.Point(15, 208);
            this.jyLabelTextBox7.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.jyLabelTextBox7.Name = "jyLabelTextBox7";
            this.jyLabelTextBox7.Size = new System.Drawing.Size(405, 28);
            this.jyLabelTextBox7.TabIndex = 14;
            this.jyLabelTextBox7.Tag = "DNS2";
            this.jyLabelTextBox7.TextBoxEnabled = true;
            this.jyLabelTextBox7.TextBoxLeave = null;
            this.jyLabelTextBox7.TextBoxText = "";
            this.jyLabelTextBox7.TextBoxValueChanged = null;
            // 
            // jyLabelTextBox8
            // 
            this.jyLabelTextBox8.LabelText = "DNS Server3";
            this.jyLabelTextBox8.Location = new System.Drawing.Point(15, 236);
            this.jyLabelTextBox8.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.jyLabelTextBox8.Name = "jyLabelTextBox8";
            this.jyLabelTextBox8.Size = new System.Drawing.Size(389, 28);
            this.jyLabelTextBox8.TabIndex = 14;
            this.jyLabelTextBox8.Tag = "DNS3";
            this.jyLabelTextBox8.TextBoxEnabled = true;
            this.jyLabelTextBox8.TextBoxLeave = null;
            this.jyLabelTextBox8.TextBoxText = "";
            this.jyLabelTextBox8.TextBoxValueChanged = null;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.flpTimeConfiguration);
            this.tabPage6.ImageIndex = 10;
            this.tabPage6.Location = new System.Drawing.Point(4, 4);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(906, 675);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Time Configuration";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // flpTimeConfiguration
            // 
            this.flpTimeConfiguration.Controls.Add(this.jyFlowLayoutControl8);
            this.flpTimeConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpTimeConfiguration.Location = new System.Drawing.Point(0, 0);
            this.flpTimeConfiguration.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flpTimeConfiguration.Name = "flpTimeConfiguration";
            this.flpTimeConfiguration.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
            this.flpTimeConfiguration.Size = new System.Drawing.Size(906, 675);
            this.flpTimeConfiguration.TabIndex = 0;
            this.flpTimeConfiguration.Click += new System.EventHandler(this.flowLayoutPanel3_Click);
            // 
            // jyFlowLayoutControl8
            // 
            this.jyFlowLayoutControl8.AutoSize = true;
            this.jyFlowLayoutControl8.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl8.Controls.Add(this.panel11);
            this.jyFlowLayoutControl8.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl8.Location = new System.Drawing.Point(21, 21);
            this.jyFlowLayoutControl8.Margin = new System.Windows.Forms.Padding(3, 18, 3, 4);
            this.jyFlowLayoutControl8.Name = "jyFlowLayoutControl8";
            this.jyFlowLayoutControl8.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl8.Radious = 12;
            this.jyFlowLayoutControl8.Size = new System.Drawing.Size(644, 475);
            this.jyFlowLayoutControl8.TabIndex = 5;
            this.jyFlowLayoutControl8.Tag = "1";
            this.jyFlowLayoutControl8.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl8.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl8.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl8.TitleText = "Date and Time Settings";
            this.jyFlowLayoutControl8.WrapContents = false;
            this.jyFlowLayoutControl8.Click += new System.EventHandler(this.jyFlowLayoutControl8_Click);
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.olvPTPStatus);
            this.panel11.Controls.Add(this.numPTPStepThreshold);
            this.panel11.Controls.Add(this.numPTPPriority);
            this.panel11.Controls.Add(this.cbPTPEnabled);
            this.panel11.Controls.Add(this.mcRemoteDate);
            this.panel11.Controls.Add(this.cbNTPEnabled);
            this.panel11.Controls.Add(this.label12);
            this.panel11.Controls.Add(this.cbTimeZone);
            this.panel11.Controls.Add(this.label8);
            this.panel11.Controls.Add(this.label9);
            this.panel11.Controls.Add(this.label7);
            this.panel11.Controls.Add(this.label11);
            this.panel11.Controls.Add(this.label10);
            this.panel11.Controls.Add(this.cbPTPDelayMechanism);
            this.panel11.Controls.Add(this.cbPTPMode);
            this.panel11.Controls.Add(this.tbSettingTime);
            this.panel11.Controls.Add(this.cbPreferredNTPServer);
            this.panel11.Controls.Add(this.label6);
            this.panel11.Controls.Add(this.label5);
            this.panel11.Controls.Add(this.btNTPServerEdit);
            this.panel11.Location = new System.Drawing.Point(15, 35);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(614, 425);
            this.panel11.TabIndex = 0;
            this.panel11.Click += new System.EventHandler(this.panel11_Click);
            // 
            // olvPTPStatus
            // 
            this.olvPTPStatus.AllColumns.Add(this.olvPortIdentity);
            this.olvPTPStatus.AllColumns.Add(this.olvPortState);
            this.olvPTPStatus.AllColumns.Add(this.olvDelayMechanism);
            this.olvPTPStatus.AllColumns.Add(this.olvMasterOffset);
            this.olvPTPStatus.AllColumns.Add(this.olvGmClockId);
            this.olvPTPStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.olvPTPStatus.CellEditUseWholeCell = false;
            this.olvPTPStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvPortIdentity,
            this.olvPortState,
            this.olvDelayMechanism,
            this.olvMasterOffset,
            this.olvGmClockId});
            this.olvPTPStatus.ContextMenuStrip = this.cmsRmtFileMg;
            this.olvPTPStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.olvPTPStatus.EmptyListMsg = "Getting port information...";
            this.olvPTPStatus.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.olvPTPStatus.FullRowSelect = true;
            this.olvPTPStatus.GridLines = true;
            this.olvPTPStatus.HideSelection = false;
            this.olvPTPStatus.Location = new System.Drawing.Point(9, 226);
            this.olvPTPStatus.Margin = new System.Windows.Forms.Padding(12, 8, 3, 3);
            this.olvPTPStatus.MultiSelect = false;
            this.olvPTPStatus.Name = "olvPTPStatus";
            this.olvPTPStatus.RowHeight = 28;
            this.olvPTPStatus.SelectedBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.olvPTPStatus.SelectedForeColor = System.Drawing.SystemColors.WindowText;
            this.olvPTPStatus.ShowGroups = false;
            this.olvPTPStatus.ShowItemToolTips = true;
            this.olvPTPStatus.Size = new System.Drawing.Size(583, 180);
            this.olvPTPStatus.SortGroupItemsByPrimaryColumn = false;
            this.olvPTPStatus.TabIndex = 10;
            this.olvPTPStatus.UnfocusedSelectedBackColor = System.Drawing.SystemColors.InactiveCaption;
            this.olvPTPStatus.UseCompatibleStateImageBehavior = false;
            this.olvPTPStatus.View = System.Windows.Forms.View.Details;
            // 
            // olvPortIdentity
            // 
            this.olvPortIdentity.AspectName = "DisplayClockID";
            this.olvPortIdentity.FillsFreeSpace = true;
            this.olvPortIdentity.MaximumWidth = 158;
            this.olvPortIdentity.MinimumWidth = 108;
            this.olvPortIdentity.Sortable = false;
            this.olvPortIdentity.Text = "Clock ID";
            this.olvPortIdentity.Width = 108;
            // 
            // olvPortState
            // 
            this.olvPortState.AspectName = "PortState";
            this.olvPortState.MinimumWidth = 88;
            this.olvPortState.Sortable = false;
            this.olvPortState.Text = "Clock State";
            this.olvPortState.Width = 108;
            // 
            // olvDelayMechanism
            // 
            this.olvDelayMechanism.AspectName = "DelayMechanism";
            this.olvDelayMechanism.FillsFreeSpace = true;
            this.olvDelayMechanism.Groupable = false;
            this.olvDelayMechanism.IsEditable = false;
            this.olvDelayMechanism.MinimumWidth = 108;
            this.olvDelayMechanism.Sortable = false;
            this.olvDelayMechanism.Text = "Delay Mechanism";
            this.olvDelayMechanism.Width = 108;
            // 
            // olvMasterOffset
            // 
            this.olvMasterOffset.AspectName = "MasterOffset";
            this.olvMasterOffset.MinimumWidth = 108;
            this.olvMasterOffset.Text = "Master Offset";
            this.olvMasterOffset.Width = 108;
            // 
            // olvGmClockId
            // 
            this.olvGmClockId.AspectName = "MasterIdentity";
            this.olvGmClockId.FillsFreeSpace = true;
            this.olvGmClockId.MaximumWidth = 128;
            this.olvGmClockId.Sortable = false;
            this.olvGmClockId.Text = "GM Clock ID";
            this.olvGmClockId.Width = 128;
            // 
            // cmsRmtFileMg
            // 
            this.cmsRmtFileMg.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRefresh,
            this.tsmNewFolder,
            this.tsmDelete,
            this.tsmUpload,
            this.tsmDownload,
            this.tsmUnzip,
            this.tsmAutoStart,
            this.tsmCopyMountPath,
            this.tsmEdit});
            this.cmsRmtFileMg.Name = "cmsRmtFileMg";
            this.cmsRmtFileMg.Size = new System.Drawing.Size(178, 202);
            this.cmsRmtFileMg.Opening += new System.ComponentModel.CancelEventHandler(this.cmsRmtFileMg_Opening);
            // 
            // tsmRefresh
            // 
            this.tsmRefresh.Image = global::BELDEVIA.Properties.Resources.refresh__1_;
            this.tsmRefresh.Name = "tsmRefresh";
            this.tsmRefresh.Size = new System.Drawing.Size(177, 22);
            this.tsmRefresh.Text = "Refresh";
            this.tsmRefresh.Click += new System.EventHandler(this.tsmRefresh_Click);
            // 
            // tsmNewFolder
            // 
            this.tsmNewFolder.Image = global::BELDEVIA.Properties.Resources.Newfolder;
            this.tsmNewFolder.Name = "tsmNewFolder";
            this.tsmNewFolder.Size = new System.Drawing.Size(177, 22);
            this.tsmNewFolder.Text = "Create Folder";
            this.tsmNewFolder.Click += new System.EventHandler(this.tsmNewFolder_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Image = global::BELDEVIA.Properties.Resources.delete1;
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(177, 22);
            this.tsmDelete.Text = "Delete";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // tsmUpload
            // 
            this.tsmUpload.Image = global::BELDEVIA.Properties.Resources.upload;
            this.tsmUpload.Name = "tsmUpload";
            this.tsmUpload.Size = new System.Drawing.Size(177, 22);
            this.tsmUpload.Text = "Upload Here";
            this.tsmUpload.Click += new System.EventHandler(this.tsmUpload_Click);
            // 
            // tsmDownload
            // 
            this.tsmDownload.Image = global::BELDEVIA.Properties.Resources.download;
            this.tsmDownload.Name = "tsmDownload";
            this.tsmDownload.Size = new System.Drawing.Size(177, 22);
            this.tsmDownload.Text = "Download";
            this.tsmDownload.Click += new System.EventHandler(this.tsmDownload_Click);
            // 
            // tsmUnzip
            // 
            this.tsmUnzip.Image = global::BELDEVIA.Properties.Resources.unzip;
            this.tsmUnzip.Name = "tsmUnzip";
            this.tsmUnzip.Size = new System.Drawing.Size(177, 22);
            this.tsmUnzip.Text = "Unzip";
            this.tsmUnzip.Click += new System.EventHandler(this.tsmUnzip_Click);
            // 
            // tsmAutoStart
            // 
            this.tsmAutoStart.Image = global::BELDEVIA.Properties.Resources.startup;
            this.tsmAutoStart.Name = "tsmAutoStart";
            this.tsmAutoStart.Size = new System.Drawing.Size(177, 22);
            this.tsmAutoStart.Text = "Set as Startup";
            this.tsmAutoStart.Click += new System.EventHandler(this.tsmAutoStart_Click);
            // 
            // tsmCopyMountPath
            // 
            this.tsmCopyMountPath.Image = global::BELDEVIA.Properties.Resources.copy;
            this.tsmCopyMountPath.Name = "tsmCopyMountPath";
            this.tsmCopyMountPath.Size = new System.Drawing.Size(177, 22);
            this.tsmCopyMountPath.Text = "Copy Mount Path";
            this.tsmCopyMountPath.Click += new System.EventHandler(this.tsmCopyMountPath_Click);
            // 
            // tsmEdit
            // 
            this.tsmEdit.Image = global::BELDEVIA.Properties.Resources.edit;
            this.tsmEdit.Name = "tsmEdit";
            this.tsmEdit.Size = new System.Drawing.Size(177, 22);
            this.tsmEdit.Text = "Edit";
            this.tsmEdit.Click += new System.EventHandler(this.tsmEdit_Click);
            // 
            // numPTPStepThreshold
            // 
            this.numPTPStepThreshold.DecimalPlaces = 1;
            this.numPTPStepThreshold.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numPTPStepThreshold.Location = new System.Drawing.Point(339, 120);
            this.numPTPStepThreshold.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.numPTPStepThreshold.Name = "numPTPStepThreshold";
            this.numPTPStepThreshold.Size = new System.Drawing.Size(89, 23);
            this.numPTPStepThreshold.TabIndex = 8;
            this.numPTPStepThreshold.ValueChanged += new System.EventHandler(this.numPTPPriority_ValueChanged);
            // 
            // numPTPPriority
            // 
            this.numPTPPriority.Location = new System.Drawing.Point(434, 75);
            this.numPTPPriority.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.numPTPPriority.Name = "numPTPPriority";
            this.numPTPPriority.Size = new System.Drawing.Size(65, 23);
            this.numPTPPriority.TabIndex = 8;
            this.numPTPPriority.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.numPTPPriority.ValueChanged += new System.EventHandler(this.numPTPPriority_ValueChanged);
            // 
            // cbPTPEnabled
            // 
            this.cbPTPEnabled.AutoSize = true;
            this.cbPTPEnabled.Location = new System.Drawing.Point(236, 76);
            this.cbPTPEnabled.Name = "cbPTPEnabled";
            this.cbPTPEnabled.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbPTPEnabled.Size = new System.Drawing.Size(91, 19);
            this.cbPTPEnabled.TabIndex = 7;
            this.cbPTPEnabled.Text = "PTP Enabled";
            this.cbPTPEnabled.UseVisualStyleBackColor = true;
            this.cbPTPEnabled.CheckedChanged += new System.EventHandler(this.cbPTPEnabled_CheckedChanged);
            // 
            // mcRemoteDate
            // 
            this.mcRemoteDate.Location = new System.Drawing.Point(9, 9);
            this.mcRemoteDate.MaxSelectionCount = 1;
            this.mcRemoteDate.Name = "mcRemoteDate";
            this.mcRemoteDate.TabIndex = 1;
            this.mcRemoteDate.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.mcRemoteDate_DateSelected);
            // 
            // cbNTPEnabled
            // 
            this.cbNTPEnabled.AutoSize = true;
            this.cbNTPEnabled.Location = new System.Drawing.Point(233, 167);
            this.cbNTPEnabled.Name = "cbNTPEnabled";
            this.cbNTPEnabled.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbNTPEnabled.Size = new System.Drawing.Size(93, 19);
            this.cbNTPEnabled.TabIndex = 7;
            this.cbNTPEnabled.Text = "NTP Enabled";
            this.cbNTPEnabled.UseVisualStyleBackColor = true;
            this.cbNTPEnabled.CheckedChanged += new System.EventHandler(this.cbNTPEnabled_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(336, 102);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(98, 15);
            this.label12.TabIndex = 3;
            this.label12.Text = "Step Threshold(s)";
            // 
            // cbTimeZone
            // 
            this.cbTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeZone.FormattingEnabled = true;
            this.cbTimeZone.Location = new System.Drawing.Point(339, 29);
            this.cbTimeZone.Name = "cbTimeZone";
            this.cbTimeZone.Size = new System.Drawing.Size(253, 23);
            this.cbTimeZone.TabIndex = 4;
            this.cbTimeZone.SelectedIndexChanged += new System.EventHandler(this.cbTimeZone_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(431, 57);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(51, 15);
            this.label8.TabIndex = 3;
            this.label8.Text = "Priority1";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(503, 56);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(98, 15);
            this.label9.TabIndex = 3;
            this.label9.Text = "DelayMechanism";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(336, 56);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 15);
            this.label7.TabIndex = 3;
            this.label7.Text = "BMCA Mode";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 203);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(87, 15);
            this.label11.TabIndex = 3;
            this.label11.Text = "PTP Port Status";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(336, 147);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(115, 15);
            this.label10.TabIndex = 3;
            this.label10.Text = "Preferred NTP Server";
            // 
            // cbPTPDelayMechanism
            // 
            this.cbPTPDelayMechanism.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPTPDelayMechanism.FormattingEnabled = true;
            this.cbPTPDelayMechanism.Items.AddRange(new object[] {
            "Auto",
            "E2E",
            "P2P"});
            this.cbPTPDelayMechanism.Location = new System.Drawing.Point(506, 75);
            this.cbPTPDelayMechanism.Name = "cbPTPDelayMechanism";
            this.cbPTPDelayMechanism.Size = new System.Drawing.Size(86, 23);
            this.cbPTPDelayMechanism.TabIndex = 4;
            this.cbPTPDelayMechanism.SelectedIndexChanged += new System.EventHandler(this.cbPTPDelayMechanism_SelectedIndexChanged);
            // 
            // cbPTPMode
            // 
            this.cbPTPMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPTPMode.FormattingEnabled = true;
            this.cbPTPMode.Items.AddRange(new object[] {
            "MasterOnly",
            "SlaveOnly",
            "MasterSlave"});
            this.cbPTPMode.Location = new System.Drawing.Point(339, 74);
            this.cbPTPMode.Name = "cbPTPMode";
            this.cbPTPMode.Size = new System.Drawing.Size(89, 23);
            this.cbPTPMode.TabIndex = 4;
            this.cbPTPMode.SelectedIndexChanged += new System.EventHandler(this.cbPTPMode_SelectedIndexChanged);
            // 
            // tbSettingTime
            // 
            this.tbSettingTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSettingTime.Location = new System.Drawing.Point(241, 29);
            this.tbSettingTime.Name = "tbSettingTime";
            this.tbSettingTime.Size = new System.Drawing.Size(85, 23);
            this.tbSettingTime.TabIndex = 2;
            this.tbSettingTime.Text = "11:21:33";
            this.tbSettingTime.Enter += new System.EventHandler(this.tbSettingTime_Enter);
            this.tbSettingTime.Leave += new System.EventHandler(this.tbSettingTime_Leave);
            // 
            // cbPreferredNTPServer
            // 
            this.cbPreferredNTPServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPreferredNTPServer.FormattingEnabled = true;
            this.cbPreferredNTPServer.Location = new System.Drawing.Point(339, 165);
            this.cbPreferredNTPServer.Name = "cbPreferredNTPServer";
            this.cbPreferredNTPServer.Size = new System.Drawing.Size(215, 23);
            this.cbPreferredNTPServer.TabIndex = 4;
            this.cbPreferredNTPServer.SelectedIndexChanged += new System.EventHandler(this.cbPreferredNTPServer_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(336, 11);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 15);
            this.label6.TabIndex = 3;
            this.label6.Text = "Time Zone";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(238, 11);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 15);
            this.label5.TabIndex = 3;
            this.label5.Text = "Current Time";
            // 
            // btNTPServerEdit
            // 
            this.btNTPServerEdit.Location = new System.Drawing.Point(560, 165);
            this.btNTPServerEdit.Name = "btNTPServerEdit";
            this.btNTPServerEdit.Size = new System.Drawing.Size(32, 24);
            this.btNTPServerEdit.TabIndex = 5;
            this.btNTPServerEdit.Text = "...";
            this.btNTPServerEdit.UseVisualStyleBackColor = true;
            this.btNTPServerEdit.Click += new System.EventHandler(this.btNTPServerEdit_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.flowLayoutPanel1);
            this.tabPage3.ImageIndex = 2;
            this.tabPage3.Location = new System.Drawing.Point(4, 4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(906, 676);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Application Management";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.jyflStartupApp);
            this.flowLayoutPanel1.Controls.Add(this.jyflRemoteTree);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(906, 676);
            this.flowLayoutPanel1.TabIndex = 4;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 15);
            this.label3.TabIndex = 3;
            // 
            // jyflStartupApp
            // 
            this.jyflStartupApp.AutoSize = true;
            this.jyflStartupApp.BackColor = System.Drawing.Color.White;
            this.jyflStartupApp.Controls.Add(this.panel1);
            this.jyflStartupApp.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflStartupApp.Location = new System.Drawing.Point(21, 22);
            this.jyflStartupApp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflStartupApp.Name = "jyflStartupApp";
            this.jyflStartupApp.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyflStartupApp.Radious = 12;
            this.jyflStartupApp.Size = new System.Drawing.Size(640, 287);
            this.jyflStartupApp.TabIndex = 3;
            this.jyflStartupApp.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflStartupApp.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflStartupApp.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflStartupApp.TitleText = "Startup Application List";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btStartupEdit);
            this.panel1.Controls.Add(this.btStartupDelete);
            this.panel1.Controls.Add(this.btStartupRefresh);
            this.panel1.Controls.Add(this.olvAppList);
            this.panel1.Location = new System.Drawing.Point(15, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(610, 237);
            this.panel1.TabIndex = 0;
            // 
            // btStartupEdit
            // 
            this.btStartupEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btStartupEdit.Enabled = false;
            this.btStartupEdit.Location = new System.Drawing.Point(454, 200);
            this.btStartupEdit.Name = "btStartupEdit";
            this.btStartupEdit.Size = new System.Drawing.Size(64, 34);
            this.btStartupEdit.TabIndex = 1;
            this.btStartupEdit.Text = "Edit";
            this.btStartupEdit.UseVisualStyleBackColor = true;
            this.btStartupEdit.Click += new System.EventHandler(this.btStartupEdit_Click);
            // 
            // btStartupDelete
            // 
            this.btStartupDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btStartupDelete.Enabled = false;
            this.btStartupDelete.Location = new System.Drawing.Point(524, 200);
            this.btStartupDelete.Name = "btStartupDelete";
            this.btStartupDelete.Size = new System.Drawing.Size(83, 34);
            this.btStartupDelete.TabIndex = 1;
            this.btStartupDelete.Text = "Delete";
            this.btStartupDelete.UseVisualStyleBackColor = true;
            this.btStartupDelete.Click += new System.EventHandler(this.btStartupDelete_Click);
            // 
            // btStartupRefresh
            // 
            this.btStartupRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btStartupRefresh.Location = new System.Drawing.Point(366, 200);
            this.btStartupRefresh.Name = "btStartupRefresh";
            this.btStartupRefresh.Size = new System.Drawing.Size(82, 34);
            this.btStartupRefresh.TabIndex = 1;
            this.btStartupRefresh.Text = "Refresh";
            this.btStartupRefresh.UseVisualStyleBackColor = true;
            this.btStartupRefresh.Click += new System.EventHandler(this.btStartupRefresh_Click);
            // 
            // olvAppList
            // 
            this.olvAppList.AllColumns.Add(this.olvColAppPri);
            this.olvAppList.AllColumns.Add(this.olvColAppPath);
            this.olvAppList.AllColumns.Add(this.olvColAppArgs);
            this.olvAppList.AllColumns.Add(this.olvColEnabled);
            this.olvAppList.AllColumns.Add(this.olvColAppStatus);
            this.olvAppList.AllColumns.Add(this.olvColAppPID);
            this.olvAppList.AllColumns.Add(this.olvColOperation);
            this.olvAppList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.olvAppList.CellEditUseWholeCell = false;
            this.olvAppList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColAppPri,
            this.olvColAppPath,
            this.olvColAppArgs,
            this.olvColEnabled,
            this.olvColAppStatus,
            this.olvColAppPID,
            this.olvColOperation});
            this.olvAppList.ContextMenuStrip = this.cmsRmtFileMg;
            this.olvAppList.Cursor = System.Windows.Forms.Cursors.Default;
            this.olvAppList.EmptyListMsg = "No Startup Application";
            this.olvAppList.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.olvAppList.FullRowSelect = true;
            this.olvAppList.GridLines = true;
            this.olvAppList.HideSelection = false;
            this.olvAppList.Location = new System.Drawing.Point(0, 0);
            this.olvAppList.Margin = new System.Windows.Forms.Padding(12, 8, 3, 3);
            this.olvAppList.MultiSelect = false;
            this.olvAppList.Name = "olvAppList";
            this.olvAppList.RowHeight = 28;
            this.olvAppList.SelectedBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.olvAppList.SelectedForeColor = System.Drawing.SystemColors.WindowText;
            this.olvAppList.ShowGroups = false;
            this.olvAppList.ShowItemToolTips = true;
            this.olvAppList.Size = new System.Drawing.Size(610, 194);
            this.olvAppList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.olvAppList.TabIndex = 1;
            this.olvAppList.UnfocusedSelectedBackColor = System.Drawing.SystemColors.InactiveCaption;
            this.olvAppList.UseCompatibleStateImageBehavior = false;
            this.olvAppList.View = System.Windows.Forms.View.Details;
            this.olvAppList.ButtonClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(this.olvAppList_ButtonClick);
            this.olvAppList.SelectedIndexChanged += new System.EventHandler(this.olvAppList_SelectedIndexChanged);
            // 
            // olvColAppPri
            // 
            this.olvColAppPri.AspectName = "StartPriority";
            this.olvColAppPri.Groupable = false;
            this.olvColAppPri.IsEditable = false;
            this.olvColAppPri.MaximumWidth = 83;
            this.olvColAppPri.MinimumWidth = 83;
            this.olvColAppPri.Text = "Start Priority";
            this.olvColAppPri.Width = 83;
            // 
            // olvColAppPath
            // 
            this.olvColAppPath.AspectName = "Path";
            this.olvColAppPath.MinimumWidth = 158;
            this.olvColAppPath.Text = "Path";
            this.olvColAppPath.Width = 158;
            // 
            // olvColAppArgs
            // 
            this.olvColAppArgs.AspectName = "Args";
            this.olvColAppArgs.MinimumWidth = 88;
            this.olvColAppArgs.Sortable = false;
            this.olvColAppArgs.Text = "Argument";
            this.olvColAppArgs.Width = 108;
            // 
            // olvColEnabled
            // 
            this.olvColEnabled.AspectName = "Enabled";
            this.olvColEnabled.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColEnabled.Sortable = false;
            this.olvColEnabled.Text = "Enabled";
            this.olvColEnabled.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // olvColAppStatus
            // 
            this.olvColAppStatus.AspectName = "IsRunning";
            this.olvColAppStatus.MaximumWidth = 68;
            this.olvColAppStatus.MinimumWidth = 68;
            this.olvColAppStatus.Sortable = false;
            this.olvColAppStatus.Text = "Status";
            this.olvColAppStatus.Width = 68;
            // 
            // olvColAppPID
            // 
            this.olvColAppPID.AspectName = "PID";
            this.olvColAppPID.MaximumWidth = 60;
            this.olvColAppPID.MinimumWidth = 60;
            this.olvColAppPID.Sortable = false;
            this.olvColAppPID.Tag = "";
            this.olvColAppPID.Text = "PID";
            // 
            // olvColOperation
            // 
            this.olvColOperation.AspectName = "Operation";
            this.olvColOperation.ButtonSize = new System.Drawing.Size(50, 26);
            this.olvColOperation.ButtonSizing = BrightIdeasSoftware.OLVColumn.ButtonSizingMode.TextBounds;
            this.olvColOperation.IsButton = true;
            this.olvColOperation.IsEditable = false;
            this.olvColOperation.MinimumWidth = 60;
            this.olvColOperation.Sortable = false;
            this.olvColOperation.Text = "";
            this.olvColOperation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jyflRemoteTree
            // 
            this.jyflRemoteTree.AutoSize = true;
            this.jyflRemoteTree.BackColor = System.Drawing.Color.White;
            this.jyflRemoteTree.Controls.Add(this.panel2);
            this.jyflRemoteTree.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflRemoteTree.Location = new System.Drawing.Point(21, 331);
            this.jyflRemoteTree.Margin = new System.Windows.Forms.Padding(3, 18, 3, 4);
            this.jyflRemoteTree.Name = "jyflRemoteTree";
            this.jyflRemoteTree.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyflRemoteTree.Radious = 12;
            this.jyflRemoteTree.Size = new System.Drawing.Size(640, 299);
            this.jyflRemoteTree.TabIndex = 4;
            this.jyflRemoteTree.Tag = "1";
            this.jyflRemoteTree.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflRemoteTree.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflRemoteTree.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflRemoteTree.TitleText = "Remote File Tree";
            this.jyflRemoteTree.WrapContents = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btAppDelete);
            this.panel2.Controls.Add(this.btAppUnzip);
            this.panel2.Controls.Add(this.btAppRefresh);
            this.panel2.Controls.Add(this.btAppCreateFolder);
            this.panel2.Controls.Add(this.btAppUpload);
            this.panel2.Controls.Add(this.btSetStartup);
            this.panel2.Controls.Add(this.tlvFileTree);
            this.panel2.Location = new System.Drawing.Point(15, 35);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(610, 249);
            this.panel2.TabIndex = 0;
            // 
            // btAppDelete
            // 
            this.btAppDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAppDelete.Enabled = false;
            this.btAppDelete.Location = new System.Drawing.Point(96, 212);
            this.btAppDelete.Name = "btAppDelete";
            this.btAppDelete.Size = new System.Drawing.Size(83, 34);
            this.btAppDelete.TabIndex = 1;
            this.btAppDelete.Text = "Delete";
            this.btAppDelete.UseVisualStyleBackColor = true;
            this.btAppDelete.Click += new System.EventHandler(this.btAppDelete_Click);
            // 
            // btAppUnzip
            // 
            this.btAppUnzip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAppUnzip.Enabled = false;
            this.btAppUnzip.Location = new System.Drawing.Point(185, 212);
            this.btAppUnzip.Name = "btAppUnzip";
            this.btAppUnzip.Size = new System.Drawing.Size(83, 34);
            this.btAppUnzip.TabIndex = 1;
            this.btAppUnzip.Text = "Unzip";
            this.btAppUnzip.UseVisualStyleBackColor = true;
            this.btAppUnzip.Click += new System.EventHandler(this.btAppUnzip_Click);
            // 
            // btAppRefresh
            // 
            this.btAppRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAppRefresh.Location = new System.Drawing.Point(8, 212);
            this.btAppRefresh.Name = "btAppRefresh";
            this.btAppRefresh.Size = new System.Drawing.Size(82, 34);
            this.btAppRefresh.TabIndex = 1;
            this.btAppRefresh.Text = "Refresh";
            this.btAppRefresh.UseVisualStyleBackColor = true;
            this.btAppRefresh.Click += new System.EventHandler(this.btAppRefresh_Click);
            // 
            // btAppCreateFolder
            // 
            this.btAppCreateFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAppCreateFolder.Enabled = false;
            this.btAppCreateFolder.Location = new System.Drawing.Point(274, 212);
            this.btAppCreateFolder.Name = "btAppCreateFolder";
            this.btAppCreateFolder.Size = new System.Drawing.Size(119, 34);
            this.btAppCreateFolder.TabIndex = 1;
            this.btAppCreateFolder.Text = "Create Sub Folder";
            this.btAppCreateFolder.UseVisualStyleBackColor = true;
            this.btAppCreateFolder.Click += new System.EventHandler(this.btAppCreateFolder_Click);
            // 
            // btAppUpload
            // 
            this.btAppUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAppUpload.Enabled = false;
            this.btAppUpload.Location = new System.Drawing.Point(399, 212);
            this.btAppUpload.Name = "btAppUpload";
            this.btAppUpload.Size = new System.Drawing.Size(95, 34);
            this.btAppUpload.TabIndex = 1;
            this.btAppUpload.Text = "Upload File";
            this.btAppUpload.UseVisualStyleBackColor = true;
            this.btAppUpload.Click += new System.EventHandler(this.btAppUpload_Click);
            // 
            // btSetStartup
            // 
            this.btSetStartup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btSetStartup.Enabled = false;
            this.btSetStartup.Location = new System.Drawing.Point(500, 212);
            this.btSetStartup.Name = "btSetStartup";
            this.btSetStartup.Size = new System.Drawing.Size(107, 34);
            this.btSetStartup.TabIndex = 1;
            this.btSetStartup.Text = "Set as Startup";
            this.btSetStartup.UseVisualStyleBackColor = true;
            this.btSetStartup.Click += new System.EventHandler(this.btSetStartup_Click);
            // 
            // tlvFileTree
            // 
            this.tlvFileTree.AllColumns.Add(this.olvColName);
            this.tlvFileTree.AllColumns.Add(this.olvColSize);
            this.tlvFileTree.AllColumns.Add(this.olvColModifiedTime);
            this.tlvFileTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlvFileTree.CellEditUseWholeCell = false;
            this.tlvFileTree.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColName,
            this.olvColSize,
            this.olvColModifiedTime});
            this.tlvFileTree.ContextMenuStrip = this.cmsRmtFileMg;
            this.tlvFileTree.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlvFileTree.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tlvFileTree.FullRowSelect = true;
            this.tlvFileTree.HideSelection = false;
            this.tlvFileTree.Location = new System.Drawing.Point(0, 0);
            this.tlvFileTree.MultiSelect = false;
            this.tlvFileTree.Name = "tlvFileTree";
            this.tlvFileTree.RowHeight = 22;
            this.tlvFileTree.ShowGroups = false;
            this.tlvFileTree.Size = new System.Drawing.Size(610, 206);
            this.tlvFileTree.SmallImageList = this.imageList1;
            this.tlvFileTree.TabIndex = 0;
            this.tlvFileTree.UseCompatibleStateImageBehavior = false;
            this.tlvFileTree.View = System.Windows.Forms.View.Details;
            this.tlvFileTree.VirtualMode = true;
            this.tlvFileTree.SelectedIndexChanged += new System.EventHandler(this.tlvFileTree_SelectedIndexChanged);
            // 
            // olvColName
            // 
            this.olvColName.AspectName = "Name";
            this.olvColName.Hideable = false;
            this.olvColName.Text = "Name";
            this.olvColName.Width = 351;
            // 
            // olvColSize
            // 
            this.olvColSize.AspectName = "Size";
            this.olvColSize.Text = "Size";
            this.olvColSize.Width = 88;
            // 
            // olvColModifiedTime
            // 
            this.olvColModifiedTime.AspectName = "ModifiedTime";
            this.olvColModifiedTime.Text = "Modified";
            this.olvColModifiedTime.Width = 133;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "network.ico");
            this.imageList1.Images.SetKeyName(1, "SystemCfg.ico");
            this.imageList1.Images.SetKeyName(2, "appMgr.ico");
            this.imageList1.Images.SetKeyName(3, "dll");
            this.imageList1.Images.SetKeyName(4, "folder");
            this.imageList1.Images.SetKeyName(5, "unknow");
            this.imageList1.Images.SetKeyName(6, "zip");
            this.imageList1.Images.SetKeyName(7, "exe");
            this.imageList1.Images.SetKeyName(8, "ExtStorage.png");
            this.imageList1.Images.SetKeyName(9, "DevicePins.png");
            this.imageList1.Images.SetKeyName(10, "Timing.png");
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.flExtStorage);
            this.tabPage4.ImageKey = "ExtStorage.png";
            this.tabPage4.Location = new System.Drawing.Point(4, 4);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(906, 676);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "External Storage Management";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // flExtStorage
            // 
            this.flExtStorage.AutoScroll = true;
            this.flExtStorage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flExtStorage.BackColor = System.Drawing.SystemColors.Window;
            this.flExtStorage.ContextMenuStrip = this.cmsRmtFileMg;
            this.flExtStorage.Controls.Add(this.label4);
            this.flExtStorage.Controls.Add(this.jyflExtStorage1);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl1);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl2);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl3);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl4);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl5);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl6);
            this.flExtStorage.Controls.Add(this.jyFlowLayoutControl7);
            this.flExtStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flExtStorage.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flExtStorage.Location = new System.Drawing.Point(0, 0);
            this.flExtStorage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flExtStorage.Name = "flExtStorage";
            this.flExtStorage.Padding = new System.Windows.Forms.Padding(18, 3, 18, 28);
            this.flExtStorage.Size = new System.Drawing.Size(906, 676);
            this.flExtStorage.TabIndex = 5;
            this.flExtStorage.WrapContents = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0, 15);
            this.label4.TabIndex = 3;
            // 
            // jyflExtStorage1
            // 
            this.jyflExtStorage1.AutoSize = true;
            this.jyflExtStorage1.BackColor = System.Drawing.Color.White;
            this.jyflExtStorage1.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyflExtStorage1.Controls.Add(this.panel4);
            this.jyflExtStorage1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflExtStorage1.Location = new System.Drawing.Point(21, 22);
            this.jyflExtStorage1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflExtStorage1.Name = "jyflExtStorage1";
            this.jyflExtStorage1.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyflExtStorage1.Radious = 12;
            this.jyflExtStorage1.Size = new System.Drawing.Size(640, 299);
            this.jyflExtStorage1.TabIndex = 4;
            this.jyflExtStorage1.Tag = "0";
            this.jyflExtStorage1.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflExtStorage1.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflExtStorage1.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflExtStorage1.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyflExtStorage1.Visible = false;
            this.jyflExtStorage1.WrapContents = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.treeListView1);
            this.panel4.Location = new System.Drawing.Point(15, 35);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(610, 249);
            this.panel4.TabIndex = 0;
            // 
            // treeListView1
            // 
            this.treeListView1.AllColumns.Add(this.olvColumn8);
            this.treeListView1.AllColumns.Add(this.olvColumn9);
            this.treeListView1.AllColumns.Add(this.olvColumn10);
            this.treeListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView1.CellEditUseWholeCell = false;
            this.treeListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn8,
            this.olvColumn9,
            this.olvColumn10});
            this.treeListView1.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView1.FullRowSelect = true;
            this.treeListView1.HideSelection = false;
            this.treeListView1.Location = new System.Drawing.Point(0, 0);
            this.treeListView1.MultiSelect = false;
            this.treeListView1.Name = "treeListView1";
            this.treeListView1.RowHeight = 22;
            this.treeListView1.ShowGroups = false;
            this.treeListView1.Size = new System.Drawing.Size(610, 246);
            this.treeListView1.SmallImageList = this.imageList1;
            this.treeListView1.TabIndex = 0;
            this.treeListView1.UseCompatibleStateImageBehavior = false;
            this.treeListView1.View = System.Windows.Forms.View.Details;
            this.treeListView1.VirtualMode = true;
            this.treeListView1.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn8
            // 
            this.olvColumn8.AspectName = "Name";
            this.olvColumn8.Hideable = false;
            this.olvColumn8.Text = "Name";
            this.olvColumn8.Width = 351;
            // 
            // olvColumn9
            // 
            this.olvColumn9.AspectName = "Size";
            this.olvColumn9.Text = "Size";
            this.olvColumn9.Width = 88;
            // 
            // olvColumn10
            // 
            this.olvColumn10.AspectName = "ModifiedTime";
            this.olvColumn10.Text = "Modified";
            this.olvColumn10.Width = 133;
            // 
            // jyFlowLayoutControl1
            // 
            this.jyFlowLayoutControl1.AutoSize = true;
            this.jyFlowLayoutControl1.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl1.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl1.Controls.Add(this.panel3);
            this.jyFlowLayoutControl1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl1.Location = new System.Drawing.Point(21, 329);
            this.jyFlowLayoutControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl1.Name = "jyFlowLayoutControl1";
            this.jyFlowLayoutControl1.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl1.Radious = 12;
            this.jyFlowLayoutControl1.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl1.TabIndex = 5;
            this.jyFlowLayoutControl1.Tag = "1";
            this.jyFlowLayoutControl1.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl1.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl1.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl1.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl1.Visible = false;
            this.jyFlowLayoutControl1.WrapContents = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.treeListView2);
            this.panel3.Location = new System.Drawing.Point(15, 35);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(610, 249);
            this.panel3.TabIndex = 0;
            // 
            // treeListView2
            // 
            this.treeListView2.AllColumns.Add(this.olvColumn1);
            this.treeListView2.AllColumns.Add(this.olvColumn2);
            this.treeListView2.AllColumns.Add(this.olvColumn3);
            this.treeListView2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView2.CellEditUseWholeCell = false;
            this.treeListView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1,
            this.olvColumn2,
            this.olvColumn3});
            this.treeListView2.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView2.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView2.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView2.FullRowSelect = true;
            this.treeListView2.HideSelection = false;
            this.treeListView2.Location = new System.Drawing.Point(0, 0);
            this.treeListView2.MultiSelect = false;
            this.treeListView2.Name = "treeListView2";
            this.treeListView2.RowHeight = 22;
            this.treeListView2.ShowGroups = false;
            this.treeListView2.Size = new System.Drawing.Size(610, 246);
            this.treeListView2.SmallImageList = this.imageList1;
            this.treeListView2.TabIndex = 0;
            this.treeListView2.UseCompatibleStateImageBehavior = false;
            this.treeListView2.View = System.Windows.Forms.View.Details;
            this.treeListView2.VirtualMode = true;
            this.treeListView2.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Name";
            this.olvColumn1.Hideable = false;
            this.olvColumn1.Text = "Name";
            this.olvColumn1.Width = 351;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Size";
            this.olvColumn2.Text = "Size";
            this.olvColumn2.Width = 88;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "ModifiedTime";
            this.olvColumn3.Text = "Modified";
            this.olvColumn3.Width = 133;
            // 
            // jyFlowLayoutControl2
            // 
            this.jyFlowLayoutControl2.AutoSize = true;
            this.jyFlowLayoutControl2.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl2.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl2.Controls.Add(this.panel5);
            this.jyFlowLayoutControl2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl2.Location = new System.Drawing.Point(21, 636);
            this.jyFlowLayoutControl2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl2.Name = "jyFlowLayoutControl2";
            this.jyFlowLayoutControl2.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl2.Radious = 12;
            this.jyFlowLayoutControl2.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl2.TabIndex = 6;
            this.jyFlowLayoutControl2.Tag = "2";
            this.jyFlowLayoutControl2.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl2.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl2.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl2.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl2.Visible = false;
            this.jyFlowLayoutControl2.WrapContents = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.treeListView3);
            this.panel5.Location = new System.Drawing.Point(15, 35);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(610, 249);
            this.panel5.TabIndex = 0;
            // 
            // treeListView3
            // 
            this.treeListView3.AllColumns.Add(this.olvColumn4);
            this.treeListView3.AllColumns.Add(this.olvColumn5);
            this.treeListView3.AllColumns.Add(this.olvColumn6);
            this.treeListView3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView3.CellEditUseWholeCell = false;
            this.treeListView3.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn4,
            this.olvColumn5,
            this.olvColumn6});
            this.treeListView3.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView3.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView3.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView3.FullRowSelect = true;
            this.treeListView3.HideSelection = false;
            this.treeListView3.Location = new System.Drawing.Point(0, 0);
            this.treeListView3.MultiSelect = false;
            this.treeListView3.Name = "treeListView3";
            this.treeListView3.RowHeight = 22;
            this.treeListView3.ShowGroups = false;
            this.treeListView3.Size = new System.Drawing.Size(610, 246);
            this.treeListView3.SmallImageList = this.imageList1;
            this.treeListView3.TabIndex = 0;
            this.treeListView3.UseCompatibleStateImageBehavior = false;
            this.treeListView3.View = System.Windows.Forms.View.Details;
            this.treeListView3.VirtualMode = true;
            this.treeListView3.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "Name";
            this.olvColumn4.Hideable = false;
            this.olvColumn4.Text = "Name";
            this.olvColumn4.Width = 351;
            // 
            // olvColumn5
            // 
            this.olvColumn5.AspectName = "Size";
            this.olvColumn5.Text = "Size";
            this.olvColumn5.Width = 88;
            // 
            // olvColumn6
            // 
            this.olvColumn6.AspectName = "ModifiedTime";
            this.olvColumn6.Text = "Modified";
            this.olvColumn6.Width = 133;
            // 
            // jyFlowLayoutControl3
            // 
            this.jyFlowLayoutControl3.AutoSize = true;
            this.jyFlowLayoutControl3.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl3.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl3.Controls.Add(this.panel6);
            this.jyFlowLayoutControl3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl3.Location = new System.Drawing.Point(21, 943);
            this.jyFlowLayoutControl3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl3.Name = "jyFlowLayoutControl3";
            this.jyFlowLayoutControl3.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl3.Radious = 12;
            this.jyFlowLayoutControl3.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl3.TabIndex = 7;
            this.jyFlowLayoutControl3.Tag = "3";
            this.jyFlowLayoutControl3.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl3.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl3.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl3.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl3.Visible = false;
            this.jyFlowLayoutControl3.WrapContents = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.treeListView4);
            this.panel6.Location = new System.Drawing.Point(15, 35);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(610, 249);
            this.panel6.TabIndex = 0;
            // 
            // treeListView4
            // 
            this.treeListView4.AllColumns.Add(this.olvColumn7);
            this.treeListView4.AllColumns.Add(this.olvColumn11);
            this.treeListView4.AllColumns.Add(this.olvColumn12);
            this.treeListView4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView4.CellEditUseWholeCell = false;
            this.treeListView4.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn7,
            this.olvColumn11,
            this.olvColumn12});
            this.treeListView4.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView4.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView4.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView4.FullRowSelect = true;
            this.treeListView4.HideSelection = false;
            this.treeListView4.Location = new System.Drawing.Point(0, 0);
            this.treeListView4.MultiSelect = false;
            this.treeListView4.Name = "treeListView4";
            this.treeListView4.RowHeight = 22;
            this.treeListView4.ShowGroups = false;
            this.treeListView4.Size = new System.Drawing.Size(610, 246);
            this.treeListView4.SmallImageList = this.imageList1;
            this.treeListView4.TabIndex = 0;
            this.treeListView4.UseCompatibleStateImageBehavior = false;
            this.treeListView4.View = System.Windows.Forms.View.Details;
            this.treeListView4.VirtualMode = true;
            this.treeListView4.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn7
            // 
            this.olvColumn7.AspectName = "Name";
            this.olvColumn7.Hideable = false;
            this.olvColumn7.Text = "Name";
            this.olvColumn7.Width = 351;
            // 
            // olvColumn11
            // 
            this.olvColumn11.AspectName = "Size";
            this.olvColumn11.Text = "Size";
            this.olvColumn11.Width = 88;
            // 
            // olvColumn12
            // 
            this.olvColumn12.AspectName = "ModifiedTime";
            this.olvColumn12.Text = "Modified";
            this.olvColumn12.Width = 133;
            // 
            // jyFlowLayoutControl4
            // 
            this.jyFlowLayoutControl4.AutoSize = true;
            this.jyFlowLayoutControl4.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl4.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl4.Controls.Add(this.panel7);
            this.jyFlowLayoutControl4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl4.Location = new System.Drawing.Point(21, 1250);
            this.jyFlowLayoutControl4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl4.Name = "jyFlowLayoutControl4";
            this.jyFlowLayoutControl4.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl4.Radious = 12;
            this.jyFlowLayoutControl4.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl4.TabIndex = 8;
            this.jyFlowLayoutControl4.Tag = "4";
            this.jyFlowLayoutControl4.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl4.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl4.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl4.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl4.Visible = false;
            this.jyFlowLayoutControl4.WrapContents = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.treeListView5);
            this.panel7.Location = new System.Drawing.Point(15, 35);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(610, 249);
            this.panel7.TabIndex = 0;
            // 
            // treeListView5
            // 
            this.treeListView5.AllColumns.Add(this.olvColumn13);
            this.treeListView5.AllColumns.Add(this.olvColumn14);
            this.treeListView5.AllColumns.Add(this.olvColumn15);
            this.treeListView5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView5.CellEditUseWholeCell = false;
            this.treeListView5.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn13,
            this.olvColumn14,
            this.olvColumn15});
            this.treeListView5.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView5.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView5.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView5.FullRowSelect = true;
            this.treeListView5.HideSelection = false;
            this.treeListView5.Location = new System.Drawing.Point(0, 0);
            this.treeListView5.MultiSelect = false;
            this.treeListView5.Name = "treeListView5";
            this.treeListView5.RowHeight = 22;
            this.treeListView5.ShowGroups = false;
            this.treeListView5.Size = new System.Drawing.Size(610, 246);
            this.treeListView5.SmallImageList = this.imageList1;
            this.treeListView5.TabIndex = 0;
            this.treeListView5.UseCompatibleStateImageBehavior = false;
            this.treeListView5.View = System.Windows.Forms.View.Details;
            this.treeListView5.VirtualMode = true;
            this.treeListView5.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn13
            // 
            this.olvColumn13.AspectName = "Name";
            this.olvColumn13.Hideable = false;
            this.olvColumn13.Text = "Name";
            this.olvColumn13.Width = 351;
            // 
            // olvColumn14
            // 
            this.olvColumn14.AspectName = "Size";
            this.olvColumn14.Text = "Size";
            this.olvColumn14.Width = 88;
            // 
            // olvColumn15
            // 
            this.olvColumn15.AspectName = "ModifiedTime";
            this.olvColumn15.Text = "Modified";
            this.olvColumn15.Width = 133;
            // 
            // jyFlowLayoutControl5
            // 
            this.jyFlowLayoutControl5.AutoSize = true;
            this.jyFlowLayoutControl5.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl5.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl5.Controls.Add(this.panel8);
            this.jyFlowLayoutControl5.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl5.Location = new System.Drawing.Point(21, 1557);
            this.jyFlowLayoutControl5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl5.Name = "jyFlowLayoutControl5";
            this.jyFlowLayoutControl5.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl5.Radious = 12;
            this.jyFlowLayoutControl5.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl5.TabIndex = 9;
            this.jyFlowLayoutControl5.Tag = "5";
            this.jyFlowLayoutControl5.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl5.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl5.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl5.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl5.Visible = false;
            this.jyFlowLayoutControl5.WrapContents = false;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.treeListView6);
            this.panel8.Location = new System.Drawing.Point(15, 35);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(610, 249);
            this.panel8.TabIndex = 0;
            // 
            // treeListView6
            // 
            this.treeListView6.AllColumns.Add(this.olvColumn16);
            this.treeListView6.AllColumns.Add(this.olvColumn17);
            this.treeListView6.AllColumns.Add(this.olvColumn18);
            this.treeListView6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView6.CellEditUseWholeCell = false;
            this.treeListView6.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn16,
            this.olvColumn17,
            this.olvColumn18});
            this.treeListView6.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView6.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView6.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView6.FullRowSelect = true;
            this.treeListView6.HideSelection = false;
            this.treeListView6.Location = new System.Drawing.Point(0, 0);
            this.treeListView6.MultiSelect = false;
            this.treeListView6.Name = "treeListView6";
            this.treeListView6.RowHeight = 22;
            this.treeListView6.ShowGroups = false;
            this.treeListView6.Size = new System.Drawing.Size(610, 246);
            this.treeListView6.SmallImageList = this.imageList1;
            this.treeListView6.TabIndex = 0;
            this.treeListView6.UseCompatibleStateImageBehavior = false;
            this.treeListView6.View = System.Windows.Forms.View.Details;
            this.treeListView6.VirtualMode = true;
            this.treeListView6.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn16
            // 
            this.olvColumn16.AspectName = "Name";
            this.olvColumn16.Hideable = false;
            this.olvColumn16.Text = "Name";
            this.olvColumn16.Width = 351;
            // 
            // olvColumn17
            // 
            this.olvColumn17.AspectName = "Size";
            this.olvColumn17.Text = "Size";
            this.olvColumn17.Width = 88;
            // 
            // olvColumn18
            // 
            this.olvColumn18.AspectName = "ModifiedTime";
            this.olvColumn18.Text = "Modified";
            this.olvColumn18.Width = 133;
            // 
            // jyFlowLayoutControl6
            // 
            this.jyFlowLayoutControl6.AutoSize = true;
            this.jyFlowLayoutControl6.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl6.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl6.Controls.Add(this.panel9);
            this.jyFlowLayoutControl6.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl6.Location = new System.Drawing.Point(21, 1864);
            this.jyFlowLayoutControl6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl6.Name = "jyFlowLayoutControl6";
            this.jyFlowLayoutControl6.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl6.Radious = 12;
            this.jyFlowLayoutControl6.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl6.TabIndex = 10;
            this.jyFlowLayoutControl6.Tag = "6";
            this.jyFlowLayoutControl6.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl6.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl6.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl6.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl6.Visible = false;
            this.jyFlowLayoutControl6.WrapContents = false;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.treeListView7);
            this.panel9.Location = new System.Drawing.Point(15, 35);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(610, 249);
            this.panel9.TabIndex = 0;
            // 
            // treeListView7
            // 
            this.treeListView7.AllColumns.Add(this.olvColumn19);
            this.treeListView7.AllColumns.Add(this.olvColumn20);
            this.treeListView7.AllColumns.Add(this.olvColumn21);
            this.treeListView7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView7.CellEditUseWholeCell = false;
            this.treeListView7.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn19,
            this.olvColumn20,
            this.olvColumn21});
            this.treeListView7.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView7.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView7.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView7.FullRowSelect = true;
            this.treeListView7.HideSelection = false;
            this.treeListView7.Location = new System.Drawing.Point(0, 0);
            this.treeListView7.MultiSelect = false;
            this.treeListView7.Name = "treeListView7";
            this.treeListView7.RowHeight = 22;
            this.treeListView7.ShowGroups = false;
            this.treeListView7.Size = new System.Drawing.Size(610, 246);
            this.treeListView7.SmallImageList = this.imageList1;
            this.treeListView7.TabIndex = 0;
            this.treeListView7.UseCompatibleStateImageBehavior = false;
            this.treeListView7.View = System.Windows.Forms.View.Details;
            this.treeListView7.VirtualMode = true;
            this.treeListView7.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn19
            // 
            this.olvColumn19.AspectName = "Name";
            this.olvColumn19.Hideable = false;
            this.olvColumn19.Text = "Name";
            this.olvColumn19.Width = 351;
            // 
            // olvColumn20
            // 
            this.olvColumn20.AspectName = "Size";
            this.olvColumn20.Text = "Size";
            this.olvColumn20.Width = 88;
            // 
            // olvColumn21
            // 
            this.olvColumn21.AspectName = "ModifiedTime";
            this.olvColumn21.Text = "Modified";
            this.olvColumn21.Width = 133;
            // 
            // jyFlowLayoutControl7
            // 
            this.jyFlowLayoutControl7.AutoSize = true;
            this.jyFlowLayoutControl7.BackColor = System.Drawing.Color.White;
            this.jyFlowLayoutControl7.ContextMenuStrip = this.cmsRmtFileMg;
            this.jyFlowLayoutControl7.Controls.Add(this.panel10);
            this.jyFlowLayoutControl7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyFlowLayoutControl7.Location = new System.Drawing.Point(21, 2171);
            this.jyFlowLayoutControl7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyFlowLayoutControl7.Name = "jyFlowLayoutControl7";
            this.jyFlowLayoutControl7.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyFlowLayoutControl7.Radious = 12;
            this.jyFlowLayoutControl7.Size = new System.Drawing.Size(640, 299);
            this.jyFlowLayoutControl7.TabIndex = 11;
            this.jyFlowLayoutControl7.Tag = "7";
            this.jyFlowLayoutControl7.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyFlowLayoutControl7.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyFlowLayoutControl7.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyFlowLayoutControl7.TitleText = "/dev/sda (mount@/run/media/sda4, 4G/32G, 12%)";
            this.jyFlowLayoutControl7.Visible = false;
            this.jyFlowLayoutControl7.WrapContents = false;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.treeListView8);
            this.panel10.Location = new System.Drawing.Point(15, 35);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(610, 249);
            this.panel10.TabIndex = 0;
            // 
            // treeListView8
            // 
            this.treeListView8.AllColumns.Add(this.olvColumn22);
            this.treeListView8.AllColumns.Add(this.olvColumn23);
            this.treeListView8.AllColumns.Add(this.olvColumn24);
            this.treeListView8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListView8.CellEditUseWholeCell = false;
            this.treeListView8.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn22,
            this.olvColumn23,
            this.olvColumn24});
            this.treeListView8.ContextMenuStrip = this.cmsRmtFileMg;
            this.treeListView8.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView8.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.treeListView8.FullRowSelect = true;
            this.treeListView8.HideSelection = false;
            this.treeListView8.Location = new System.Drawing.Point(0, 0);
            this.treeListView8.MultiSelect = false;
            this.treeListView8.Name = "treeListView8";
            this.treeListView8.RowHeight = 22;
            this.treeListView8.ShowGroups = false;
            this.treeListView8.Size = new System.Drawing.Size(610, 246);
            this.treeListView8.SmallImageList = this.imageList1;
            this.treeListView8.TabIndex = 0;
            this.treeListView8.UseCompatibleStateImageBehavior = false;
            this.treeListView8.View = System.Windows.Forms.View.Details;
            this.treeListView8.VirtualMode = true;
            this.treeListView8.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.externalStorageTreeListView_Expanding);
            // 
            // olvColumn22
            // 
            this.olvColumn22.AspectName = "Name";
            this.olvColumn22.Hideable = false;
            this.olvColumn22.Text = "Name";
            this.olvColumn22.Width = 351;
            // 
            // olvColumn23
            // 
            this.olvColumn23.AspectName = "Size";
            this.olvColumn23.Text = "Size";
            this.olvColumn23.Width = 88;
            // 
            // olvColumn24
            // 
            this.olvColumn24.AspectName = "ModifiedTime";
            this.olvColumn24.Text = "Modified";
            this.olvColumn24.Width = 133;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.pbDevicePins);
            this.tabPage5.ImageKey = "DevicePins.png";
            this.tabPage5.Location = new System.Drawing.Point(4, 4);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(906, 676);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Device Pins";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // pbDevicePins
            // 
            this.pbDevicePins.BackColor = System.Drawing.SystemColors.Window;
            this.pbDevicePins.Location = new System.Drawing.Point(6, 6);
            this.pbDevicePins.Margin = new System.Windows.Forms.Padding(3, 3, 3, 11);
            this.pbDevicePins.Name = "pbDevicePins";
            this.pbDevicePins.Size = new System.Drawing.Size(129, 577);
            this.pbDevicePins.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbDevicePins.TabIndex = 1;
            this.pbDevicePins.TabStop = false;
            // 
            // timer_UpdateRemoteSystemResource
            // 
            this.timer_UpdateRemoteSystemResource.Interval = 5000;
            this.timer_UpdateRemoteSystemResource.Tick += new System.EventHandler(this.timer_UpdateRemoteSystemResource_Tick);
            // 
            // timer_Faster
            // 
            this.timer_Faster.Interval = 500;
            this.timer_Faster.Tick += new System.EventHandler(this.timer_Faster_Tick);
            // 
            // DDAInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(914, 734);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "DDAInfoView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RemoteSystemInfoView_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RemoteSystemInfoView_FormClosed);
            this.Load += new System.EventHandler(this.DDAInfoView_Load);
            this.VisibleChanged += new System.EventHandler(this.RemoteSystemInfoView_VisibleChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.jyflSetting.ResumeLayout(false);
            this.jyflSystemResource.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.flpNetworkSettings.ResumeLayout(false);
            this.flpNetworkSettings.PerformLayout();
            this.jyflNetworkSetting0.ResumeLayout(false);
            this.jyflNetworkSetting1.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.flpTimeConfiguration.ResumeLayout(false);
            this.flpTimeConfiguration.PerformLayout();
            this.jyFlowLayoutControl8.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvPTPStatus)).EndInit();
            this.cmsRmtFileMg.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numPTPStepThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPTPPriority)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.jyflStartupApp.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.olvAppList)).EndInit();
            this.jyflRemoteTree.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlvFileTree)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.flExtStorage.ResumeLayout(false);
            this.flExtStorage.PerformLayout();
            this.jyflExtStorage1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView1)).EndInit();
            this.jyFlowLayoutControl1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView2)).EndInit();
            this.jyFlowLayoutControl2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView3)).EndInit();
            this.jyFlowLayoutControl3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView4)).EndInit();
            this.jyFlowLayoutControl4.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView5)).EndInit();
            this.jyFlowLayoutControl5.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView6)).EndInit();
            this.jyFlowLayoutControl6.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView7)).EndInit();
            this.jyFlowLayoutControl7.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListView8)).EndInit();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevicePins)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbChangePasswd;
        private System.Windows.Forms.ToolStripButton tsbReboot;
        private System.Windows.Forms.ToolStripButton tsbUpgradeFW;
        private System.Windows.Forms.ToolStripButton tsbUpgradeDrv;
        private System.Windows.Forms.ToolStripButton tsbTestPanel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private UserControls.JYFlowLayoutControl jyflSystemResource;
        private UserControls.JYFlowLayoutControl jyflSetting;
        private UserControls.JYLabelLabel lbStatus;
        private UserControls.JYLabelLabel lbOS;
        private UserControls.JYLabelTextBox lbtbCmt;
        private UserControls.JYLabelTextBox lbtbAlias;
        private UserControls.JYLabelLabel lblbModel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip cmsRmtFileMg;
        private System.Windows.Forms.ToolStripMenuItem tsmRefresh;
        private System.Windows.Forms.ToolStripMenuItem tsmDownload;
        private System.Windows.Forms.ToolStripMenuItem tsmNewFolder;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmUpload;
        private System.Windows.Forms.ToolStripMenuItem tsmUnzip;
        private UserControls.JYLabelLabel lblbPhysicMemAvailable;
        private UserControls.JYLabelLabel lblbMainDiskSpace;
        private UserControls.JYLabelLabel lblbAvailableDiskSpace;
        private UserControls.JYLabelLabel lbHostName;
        private UserControls.JYLabelLabel lblbPhysicMemTotal;
        private UserControls.JYLabelLabel lbIPAddr;
        private System.Windows.Forms.ToolStripMenuItem tsmAutoStart;
        private UserControls.JYLabelLabel lbDNSName;
        private UserControls.JYLabelLabel lbVendor;
        private UserControls.JYLabelLabel jyllSN;
        private UserControls.JYLabelLabel jyllHwVer;
        private UserControls.JYLabelLabel jyllFwVer;
        private UserControls.JYLabelLabel jyllLocalDrvVer;
        private UserControls.JYLabelLabel jyllRemoteDrvVer;
        private BrightIdeasSoftware.ObjectListView olvAppList;
        private BrightIdeasSoftware.OLVColumn olvColAppPri;
        private BrightIdeasSoftware.OLVColumn olvColAppPath;
        private BrightIdeasSoftware.OLVColumn olvColAppArgs;
        private BrightIdeasSoftware.OLVColumn olvColEnabled;
        private BrightIdeasSoftware.OLVColumn olvColOperation;
        private BrightIdeasSoftware.OLVColumn olvColAppStatus;
        private BrightIdeasSoftware.OLVColumn olvColAppPID;
        private System.Windows.Forms.ToolStripMenuItem tsmCopyMountPath;
        private System.Windows.Forms.TextBox tbTips;
        private System.Windows.Forms.Timer timer_UpdateRemoteSystemResource;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.FlowLayoutPanel flpNetworkSettings;
        private UserControls.JYFlowLayoutControl jyflNetworkSetting0;
        private UserControls.JYLabelLabel lbMAC;
        private UserControls.JYLabelTextBox lbtbDNSServer1;
        private UserControls.JYLabelTextBox lbtbGW0;
        private UserControls.JYLabelCombox lbcbIPv4Cfg0;
        private UserControls.JYLabelTextBox lbtbIPv40;
        private UserControls.JYLabelTextBox lbtbMask0;
        private UserControls.JYLabelTextBox lbtbDNSServer2;
        private UserControls.JYLabelTextBox lbtbDNSServer3;
        private UserControls.JYFlowLayoutControl jyflNetworkSetting1;
        private UserControls.JYLabelLabel jyLabelLabel1;
        private UserControls.JYLabelCombox jyLabelCombox1;
        private UserControls.JYLabelTextBox jyLabelTextBox1;
        private UserControls.JYLabelTextBox jyLabelTextBox2;
        private UserControls.JYLabelTextBox jyLabelTextBox3;
        private UserControls.JYLabelTextBox jyLabelTextBox4;
        private UserControls.JYLabelTextBox jyLabelTextBox7;
        private UserControls.JYLabelTextBox jyLabelTextBox8;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private UserControls.JYFlowLayoutControl jyflStartupApp;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btStartupRefresh;
        private System.Windows.Forms.Label label3;
        private UserControls.JYFlowLayoutControl jyflRemoteTree;
        private System.Windows.Forms.Panel panel2;
        private BrightIdeasSoftware.TreeListView tlvFileTree;
        private BrightIdeasSoftware.OLVColumn olvColName;
        private BrightIdeasSoftware.OLVColumn olvColSize;
        private BrightIdeasSoftware.OLVColumn olvColModifiedTime;
        private System.Windows.Forms.Button btStartupEdit;
        private System.Windows.Forms.Button btStartupDelete;
        private System.Windows.Forms.Button btAppDelete;
        private System.Windows.Forms.Button btAppUnzip;
        private System.Windows.Forms.Button btAppRefresh;
        private System.Windows.Forms.Button btAppCreateFolder;
        private System.Windows.Forms.Button btAppUpload;
        private System.Windows.Forms.Button btSetStartup;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.FlowLayoutPanel flExtStorage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private UserControls.JYFlowLayoutControl jyflExtStorage1;
        private System.Windows.Forms.Panel panel4;
        private BrightIdeasSoftware.TreeListView treeListView1;
        private BrightIdeasSoftware.OLVColumn olvColumn8;
        private BrightIdeasSoftware.OLVColumn olvColumn9;
        private BrightIdeasSoftware.OLVColumn olvColumn10;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl1;
        private System.Windows.Forms.Panel panel3;
        private BrightIdeasSoftware.TreeListView treeListView2;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl2;
        private System.Windows.Forms.Panel panel5;
        private BrightIdeasSoftware.TreeListView treeListView3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        private BrightIdeasSoftware.OLVColumn olvColumn6;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl3;
        private System.Windows.Forms.Panel panel6;
        private BrightIdeasSoftware.TreeListView treeListView4;
        private BrightIdeasSoftware.OLVColumn olvColumn7;
        private BrightIdeasSoftware.OLVColumn olvColumn11;
        private BrightIdeasSoftware.OLVColumn olvColumn12;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl4;
        private System.Windows.Forms.Panel panel7;
        private BrightIdeasSoftware.TreeListView treeListView5;
        private BrightIdeasSoftware.OLVColumn olvColumn13;
        private BrightIdeasSoftware.OLVColumn olvColumn14;
        private BrightIdeasSoftware.OLVColumn olvColumn15;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl5;
        private System.Windows.Forms.Panel panel8;
        private BrightIdeasSoftware.TreeListView treeListView6;
        private BrightIdeasSoftware.OLVColumn olvColumn16;
        private BrightIdeasSoftware.OLVColumn olvColumn17;
        private BrightIdeasSoftware.OLVColumn olvColumn18;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl6;
        private System.Windows.Forms.Panel panel9;
        private BrightIdeasSoftware.TreeListView treeListView7;
        private BrightIdeasSoftware.OLVColumn olvColumn19;
        private BrightIdeasSoftware.OLVColumn olvColumn20;
        private BrightIdeasSoftware.OLVColumn olvColumn21;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl7;
        private System.Windows.Forms.Panel panel10;
        private BrightIdeasSoftware.TreeListView treeListView8;
        private BrightIdeasSoftware.OLVColumn olvColumn22;
        private BrightIdeasSoftware.OLVColumn olvColumn23;
        private BrightIdeasSoftware.OLVColumn olvColumn24;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.PictureBox pbDevicePins;
        private System.Windows.Forms.FlowLayoutPanel flpTimeConfiguration;
        private UserControls.JYFlowLayoutControl jyFlowLayoutControl8;
        private System.Windows.Forms.TabPage tabPage6;
        private UserControls.JYLabelLabel lblbSysTime;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.TextBox tbSettingTime;
        private System.Windows.Forms.ComboBox cbTimeZone;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.MonthCalendar mcRemoteDate;
        private System.Windows.Forms.Timer timer_Faster;
        private BrightIdeasSoftware.ObjectListView olvPTPStatus;
        private BrightIdeasSoftware.OLVColumn olvPortIdentity;
        private BrightIdeasSoftware.OLVColumn olvDelayMechanism;
        private BrightIdeasSoftware.OLVColumn olvMasterOffset;
        private BrightIdeasSoftware.OLVColumn olvGmClockId;
        private System.Windows.Forms.ComboBox cbPreferredNTPServer;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbNTPEnabled;
        private BrightIdeasSoftware.OLVColumn olvPortState;
        private System.Windows.Forms.ComboBox cbPTPDelayMechanism;
        private System.Windows.Forms.ComboBox cbPTPMode;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbPTPEnabled;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numPTPPriority;
        private System.Windows.Forms.ToolStripMenuItem tsmEdit;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown numPTPStepThreshold;
        private System.Windows.Forms.Button btNTPServerEdit;
        private UserControls.JYLabelLabel lblbCPUUsage;
    }
}
