namespace BELDEVIA.View
{
    partial class EBDSystemModuleInfoView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EBDSystemModuleInfoView));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.jyflSetting = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbHostName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDNSName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSN = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbFw = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbOS = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSlotNum = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSystemStartTime = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIBus = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIDev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIFunc = new BELDEVIA.UserControls.JYLabelLabel();
            this.jyflSystemResources = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbTotalPhyMem = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbAvailablePhyMem = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbTotalVirtualMem = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbAvailableVirtualMem = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbTotalMainDiskSize = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbAvailableMainDiskSize = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbCPUModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbCPUCores = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbCPULogicalCores = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbCPUUsage = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbCPUInterruptUsage = new BELDEVIA.UserControls.JYLabelLabel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btReadRoute = new System.Windows.Forms.Button();
            this.isPXITrig7 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig6 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig5 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig4 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig2 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig3 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig1 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isPXITrig0 = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.isTRIG = new SeeSharpTools.JY.GUI.IndustrySwitch();
            this.cbTrigCfg = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg7 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg6 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg5 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg4 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg3 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg2 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg1 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg0 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbTrig = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflSetting.SuspendLayout();
            this.jyflSystemResources.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(150, 30);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Enabled = false;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(55, 27);
            this.toolStripButton1.Text = "Save";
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
            this.splitContainer1.Panel1Collapsed = true;
            this.splitContainer1.Panel1MinSize = 30;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(868, 765);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(868, 765);
            this.tabControl1.TabIndex = 7;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.flowLayoutPanel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(860, 737);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.jyflSetting);
            this.flowLayoutPanel1.Controls.Add(this.jyflSystemResources);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(18, 18, 18, 28);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(860, 737);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // jyflSetting
            // 
            this.jyflSetting.AutoSize = true;
            this.jyflSetting.BackColor = System.Drawing.Color.White;
            this.jyflSetting.Controls.Add(this.lbHostName);
            this.jyflSetting.Controls.Add(this.lbDNSName);
            this.jyflSetting.Controls.Add(this.lbName);
            this.jyflSetting.Controls.Add(this.lbVendor);
            this.jyflSetting.Controls.Add(this.lbModel);
            this.jyflSetting.Controls.Add(this.lbSN);
            this.jyflSetting.Controls.Add(this.lbFw);
            this.jyflSetting.Controls.Add(this.lbOS);
            this.jyflSetting.Controls.Add(this.lbSlotNum);
            this.jyflSetting.Controls.Add(this.lbSystemStartTime);
            this.jyflSetting.Controls.Add(this.lbPCIBus);
            this.jyflSetting.Controls.Add(this.lbPCIDev);
            this.jyflSetting.Controls.Add(this.lbPCIFunc);
            this.jyflSetting.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSetting.Location = new System.Drawing.Point(21, 22);
            this.jyflSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflSetting.Name = "jyflSetting";
            this.jyflSetting.Padding = new System.Windows.Forms.Padding(12, 32, 180, 12);
            this.jyflSetting.Radious = 12;
            this.jyflSetting.Size = new System.Drawing.Size(733, 408);
            this.jyflSetting.TabIndex = 0;
            this.jyflSetting.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSetting.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSetting.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSetting.TitleText = "Settings";
            this.jyflSetting.WrapContents = false;
            // 
            // lbHostName
            // 
            this.lbHostName.Label1Text = "Host Name";
            this.lbHostName.Label2LocationXOffset = 0;
            this.lbHostName.Label2Text = "";
            this.lbHostName.Location = new System.Drawing.Point(15, 32);
            this.lbHostName.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbHostName.Name = "lbHostName";
            this.lbHostName.Size = new System.Drawing.Size(353, 28);
            this.lbHostName.TabIndex = 6;
            // 
            // lbDNSName
            // 
            this.lbDNSName.Label1Text = "DNS Name";
            this.lbDNSName.Label2LocationXOffset = 0;
            this.lbDNSName.Label2Text = "";
            this.lbDNSName.Location = new System.Drawing.Point(15, 60);
            this.lbDNSName.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbDNSName.Name = "lbDNSName";
            this.lbDNSName.Size = new System.Drawing.Size(353, 28);
            this.lbDNSName.TabIndex = 6;
            // 
            // lbName
            // 
            this.lbName.Label1Text = "Name";
            this.lbName.Label2LocationXOffset = 0;
            this.lbName.Label2Text = "";
            this.lbName.Location = new System.Drawing.Point(15, 88);
            this.lbName.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(353, 28);
            this.lbName.TabIndex = 6;
            // 
            // lbVendor
            // 
            this.lbVendor.Label1Text = "Vendor";
            this.lbVendor.Label2LocationXOffset = 0;
            this.lbVendor.Label2Text = "";
            this.lbVendor.Location = new System.Drawing.Point(15, 116);
            this.lbVendor.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new System.Drawing.Size(353, 28);
            this.lbVendor.TabIndex = 0;
            // 
            // lbModel
            // 
            this.lbModel.Label1Text = "Model";
            this.lbModel.Label2LocationXOffset = 0;
            this.lbModel.Label2Text = "";
            this.lbModel.Location = new System.Drawing.Point(15, 144);
            this.lbModel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(353, 28);
            this.lbModel.TabIndex = 2;
            // 
            // lbSN
            // 
            this.lbSN.Label1Text = "Serial Number";
            this.lbSN.Label2LocationXOffset = 0;
            this.lbSN.Label2Text = "Loading...";
            this.lbSN.Location = new System.Drawing.Point(15, 172);
            this.lbSN.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbSN.Name = "lbSN";
            this.lbSN.Size = new System.Drawing.Size(387, 28);
            this.lbSN.TabIndex = 2;
            // 
            // lbFw
            // 
            this.lbFw.Label1Text = "Firmware Version";
            this.lbFw.Label2LocationXOffset = 0;
            this.lbFw.Label2Text = "Loading...";
            this.lbFw.Location = new System.Drawing.Point(15, 200);
            this.lbFw.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbFw.Name = "lbFw";
            this.lbFw.Size = new System.Drawing.Size(353, 28);
            this.lbFw.TabIndex = 2;
            // 
            // lbOS
            // 
            this.lbOS.Label1Text = "Operation System";
            this.lbOS.Label2LocationXOffset = 0;
            this.lbOS.Label2Text = "Loading...";
            this.lbOS.Location = new System.Drawing.Point(15, 228);
            this.lbOS.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbOS.Name = "lbOS";
            this.lbOS.Size = new System.Drawing.Size(512, 28);
            this.lbOS.TabIndex = 2;
            // 
            // lbSlotNum
            // 
            this.lbSlotNum.Label1Text = "Slot Number";
            this.lbSlotNum.Label2LocationXOffset = 0;
            this.lbSlotNum.Label2Text = "";
            this.lbSlotNum.Location = new System.Drawing.Point(15, 256);
            this.lbSlotNum.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbSlotNum.Name = "lbSlotNum";
            this.lbSlotNum.Size = new System.Drawing.Size(353, 28);
            this.lbSlotNum.TabIndex = 4;
            // 
            // lbSystemStartTime
            // 
            this.lbSystemStartTime.Label1Text = "System Start Time";
            this.lbSystemStartTime.Label2LocationXOffset = 0;
            this.lbSystemStartTime.Label2Text = "";
            this.lbSystemStartTime.Location = new System.Drawing.Point(15, 284);
            this.lbSystemStartTime.Margin = new System.Windows.Forms.Padding(3, 0, 19, 0);
            this.lbSystemStartTime.Name = "lbSystemStartTime";
            this.lbSystemStartTime.Size = new System.Drawing.Size(353, 28);
            this.lbSystemStartTime.TabIndex = 2;
            // 
            // lbPCIBus
            // 
            this.lbPCIBus.Label1Text = "PCI Bus";
            this.lbPCIBus.Label2LocationXOffset = 0;
            this.lbPCIBus.Label2Text = "";
            this.lbPCIBus.Location = new System.Drawing.Point(15, 312);
            this.lbPCIBus.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbPCIBus.Name = "lbPCIBus";
            this.lbPCIBus.Size = new System.Drawing.Size(528, 28);
            this.lbPCIBus.TabIndex = 7;
            // 
            // lbPCIDev
            // 
            this.lbPCIDev.Label1Text = "PCI Device";
            this.lbPCIDev.Label2LocationXOffset = 0;
            this.lbPCIDev.Label2Text = "";
            this.lbPCIDev.Location = new System.Drawing.Point(15, 340);
            this.lbPCIDev.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbPCIDev.Name = "lbPCIDev";
            this.lbPCIDev.Size = new System.Drawing.Size(353, 28);
            this.lbPCIDev.TabIndex = 8;
            // 
            // lbPCIFunc
            // 
            this.lbPCIFunc.Label1Text = "PCI Function";
            this.lbPCIFunc.Label2LocationXOffset = 0;
            this.lbPCIFunc.Label2Text = "";
            this.lbPCIFunc.Location = new System.Drawing.Point(15, 368);
            this.lbPCIFunc.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbPCIFunc.Name = "lbPCIFunc";
            this.lbPCIFunc.Size = new System.Drawing.Size(353, 28);
            this.lbPCIFunc.TabIndex = 9;
            // 
            // jyflSystemResources
            // 
            this.jyflSystemResources.AutoSize = true;
            this.jyflSystemResources.BackColor = System.Drawing.Color.White;
            this.jyflSystemResources.Controls.Add(this.lbTotalPhyMem);
            this.jyflSystemResources.Controls.Add(this.lbAvailablePhyMem);
            this.jyflSystemResources.Controls.Add(this.lbTotalVirtualMem);
            this.jyflSystemResources.Controls.Add(this.lbAvailableVirtualMem);
            this.jyflSystemResources.Controls.Add(this.lbTotalMainDiskSize);
            this.jyflSystemResources.Controls.Add(this.lbAvailableMainDiskSize);
            this.jyflSystemResources.Controls.Add(this.lbCPUModel);
            this.jyflSystemResources.Controls.Add(this.lbCPUCores);
            this.jyflSystemResources.Controls.Add(this.lbCPULogicalCores);
            this.jyflSystemResources.Controls.Add(this.lbCPUUsage);
            this.jyflSystemResources.Controls.Add(this.lbCPUInterruptUsage);
            this.jyflSystemResources.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSystemResources.Location = new System.Drawing.Point(21, 444);
            this.jyflSystemResources.Margin = new System.Windows.Forms.Padding(3, 10, 3, 20);
            this.jyflSystemResources.Name = "jyflSystemResources";
            this.jyflSystemResources.Padding = new System.Windows.Forms.Padding(12, 32, 12, 12);
            this.jyflSystemResources.Radious = 12;
            this.jyflSystemResources.Size = new System.Drawing.Size(733, 352);
            this.jyflSystemResources.TabIndex = 0;
            this.jyflSystemResources.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSystemResources.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSystemResources.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSystemResources.TitleText = "System Resources";
            this.jyflSystemResources.WrapContents = false;
            // 
            // lbTotalPhyMem
            // 
            this.lbTotalPhyMem.Label1Text = "Total Physical Memory";
            this.lbTotalPhyMem.Label2LocationXOffset = 0;
            this.lbTotalPhyMem.Label2Text = "";
            this.lbTotalPhyMem.Location = new System.Drawing.Point(15, 32);
            this.lbTotalPhyMem.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbTotalPhyMem.Name = "lbTotalPhyMem";
            this.lbTotalPhyMem.Size = new System.Drawing.Size(353, 28);
            this.lbTotalPhyMem.TabIndex = 6;
            // 
            // lbAvailablePhyMem
            // 
            this.lbAvailablePhyMem.Label1Text = "Available Physical Memory";
            this.lbAvailablePhyMem.Label2LocationXOffset = 0;
            this.lbAvailablePhyMem.Label2Text = "Loading...";
            this.lbAvailablePhyMem.Location = new System.Drawing.Point(15, 60);
            this.lbAvailablePhyMem.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbAvailablePhyMem.Name = "lbAvailablePhyMem";
            this.lbAvailablePhyMem.Size = new System.Drawing.Size(353, 28);
            this.lbAvailablePhyMem.TabIndex = 6;
            // 
            // lbTotalVirtualMem
            // 
            this.lbTotalVirtualMem.Label1Text = "Total Virtual Memory";
            this.lbTotalVirtualMem.Label2LocationXOffset = 0;
            this.lbTotalVirtualMem.Label2Text = "";
            this.lbTotalVirtualMem.Location = new System.Drawing.Point(15, 88);
            this.lbTotalVirtualMem.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbTotalVirtualMem.Name = "lbTotalVirtualMem";
            this.lbTotalVirtualMem.Size = new System.Drawing.Size(353, 28);
            this.lbTotalVirtualMem.TabIndex = 6;
            this.lbTotalVirtualMem.Visible = false;
            // 
            // lbAvailableVirtualMem
            // 
            this.lbAvailableVirtualMem.Label1Text = "Available Virtual Memory";
            this.lbAvailableVirtualMem.Label2LocationXOffset = 0;
            this.lbAvailableVirtualMem.Label2Text = "";
            this.lbAvailableVirtualMem.Location = new System.Drawing.Point(15, 116);
            this.lbAvailableVirtualMem.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbAvailableVirtualMem.Name = "lbAvailableVirtualMem";
            this.lbAvailableVirtualMem.Size = new System.Drawing.Size(353, 28);
            this.lbAvailableVirtualMem.TabIndex = 0;
            this.lbAvailableVirtualMem.Visible = false;
            // 
            // lbTotalMainDiskSize
            // 
            this.lbTotalMainDiskSize.Label1Text = "Total Main Disk Size";
            this.lbTotalMainDiskSize.Label2LocationXOffset = 0;
            this.lbTotalMainDiskSize.Label2Text = "";
            this.lbTotalMainDiskSize.Location = new System.Drawing.Point(15, 144);
            this.lbTotalMainDiskSize.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbTotalMainDiskSize.Name = "lbTotalMainDiskSize";
            this.lbTotalMainDiskSize.Size = new System.Drawing.Size(353, 28);
            this.lbTotalMainDiskSize.TabIndex = 2;
            // 
            // lbAvailableMainDiskSize
            // 
            this.lbAvailableMainDiskSize.Label1Text = "Available Main Disk Size";
            this.lbAvailableMainDiskSize.Label2LocationXOffset = 0;
            this.lbAvailableMainDiskSize.Label2Text = "Loading...";
            this.lbAvailableMainDiskSize.Location = new System.Drawing.Point(15, 172);
            this.lbAvailableMainDiskSize.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbAvailableMainDiskSize.Name = "lbAvailableMainDiskSize";
            this.lbAvailableMainDiskSize.Size = new System.Drawing.Size(353, 28);
            this.lbAvailableMainDiskSize.TabIndex = 2;
            // 
            // lbCPUModel
            // 
            this.lbCPUModel.Label1Text = "CPU Model";
            this.lbCPUModel.Label2LocationXOffset = 0;
            this.lbCPUModel.Label2Text = "";
            this.lbCPUModel.Location = new System.Drawing.Point(15, 200);
            this.lbCPUModel.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbCPUModel.Name = "lbCPUModel";
            this.lbCPUModel.Size = new System.Drawing.Size(587, 28);
            this.lbCPUModel.TabIndex = 2;
            // 
            // lbCPUCores
            // 
            this.lbCPUCores.Label1Text = "CPU Cores";
            this.lbCPUCores.Label2LocationXOffset = 0;
            this.lbCPUCores.Label2Text = "Loading...";
            this.lbCPUCores.Location = new System.Drawing.Point(15, 228);
            this.lbCPUCores.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbCPUCores.Name = "lbCPUCores";
            this.lbCPUCores.Size = new System.Drawing.Size(353, 28);
            this.lbCPUCores.TabIndex = 2;
            // 
            // lbCPULogicalCores
            // 
            this.lbCPULogicalCores.Label1Text = "CPU Logical Cores";
            this.lbCPULogicalCores.Label2LocationXOffset = 0;
            this.lbCPULogicalCores.Label2Text = "Loading...";
            this.lbCPULogicalCores.Location = new System.Drawing.Point(15, 256);
            this.lbCPULogicalCores.Margin = new System.Windows.Forms.Padding(3, 0, 19, 0);
            this.lbCPULogicalCores.Name = "lbCPULogicalCores";
            this.lbCPULogicalCores.Size = new System.Drawing.Size(353, 28);
            this.lbCPULogicalCores.TabIndex = 2;
            // 
            // lbCPUUsage
            // 
            this.lbCPUUsage.Label1Text = "CPU Usage";
            this.lbCPUUsage.Label2LocationXOffset = 0;
            this.lbCPUUsage.Label2Text = "Loading...";
            this.lbCPUUsage.Location = new System.Drawing.Point(15, 284);
            this.lbCPUUsage.Margin = new System.Windows.Forms.Padding(3, 0, 19, 0);
            this.lbCPUUsage.Name = "lbCPUUsage";
            this.lbCPUUsage.Size = new System.Drawing.Size(687, 28);
            this.lbCPUUsage.TabIndex = 2;
            // 
            // lbCPUInterruptUsage
            // 
            this.lbCPUInterruptUsage.Label1Text = "CPU Interrupt Usage";
            this.lbCPUInterruptUsage.Label2LocationXOffset = 0;
            this.lbCPUInterruptUsage.Label2Text = "Loading...";
            this.lbCPUInterruptUsage.Location = new System.Drawing.Point(15, 312);
            this.lbCPUInterruptUsage.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbCPUInterruptUsage.Name = "lbCPUInterruptUsage";
            this.lbCPUInterruptUsage.Size = new System.Drawing.Size(656, 28);
            this.lbCPUInterruptUsage.TabIndex = 2;
            this.lbCPUInterruptUsage.Visible = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(860, 737);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "TriggerIO Route";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.btReadRoute);
            this.panel1.Controls.Add(this.isPXITrig7);
            this.panel1.Controls.Add(this.isPXITrig6);
            this.panel1.Controls.Add(this.isPXITrig5);
            this.panel1.Controls.Add(this.isPXITrig4);
            this.panel1.Controls.Add(this.isPXITrig2);
            this.panel1.Controls.Add(this.isPXITrig3);
            this.panel1.Controls.Add(this.isPXITrig1);
            this.panel1.Controls.Add(this.isPXITrig0);
            this.panel1.Controls.Add(this.isTRIG);
            this.panel1.Controls.Add(this.cbTrigCfg);
            this.panel1.Controls.Add(this.cbPXITrigCfg7);
            this.panel1.Controls.Add(this.cbPXITrigCfg6);
            this.panel1.Controls.Add(this.cbPXITrigCfg5);
            this.panel1.Controls.Add(this.cbPXITrigCfg4);
            this.panel1.Controls.Add(this.cbPXITrigCfg3);
            this.panel1.Controls.Add(this.cbPXITrigCfg2);
            this.panel1.Controls.Add(this.cbPXITrigCfg1);
            this.panel1.Controls.Add(this.cbPXITrigCfg0);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lbTrig);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(854, 731);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // btReadRoute
            // 
            this.btReadRoute.Location = new System.Drawing.Point(135, 310);
            this.btReadRoute.Name = "btReadRoute";
            this.btReadRoute.Size = new System.Drawing.Size(114, 50);
            this.btReadRoute.TabIndex = 37;
            this.btReadRoute.Text = "Refresh";
            this.btReadRoute.UseVisualStyleBackColor = true;
            this.btReadRoute.Click += new System.EventHandler(this.btReadRoute_Click);
            // 
            // isPXITrig7
            // 
            this.isPXITrig7.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig7.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig7.IsLEDMode = false;
            this.isPXITrig7.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig7.Location = new System.Drawing.Point(435, 271);
            this.isPXITrig7.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig7.Name = "isPXITrig7";
            this.isPXITrig7.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig7.OffText = "OFF";
            this.isPXITrig7.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig7.OnText = "ON";
            this.isPXITrig7.ShowText = false;
            this.isPXITrig7.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig7.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig7.TabIndex = 36;
            this.isPXITrig7.Value = false;
            this.isPXITrig7.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig6
            // 
            this.isPXITrig6.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig6.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig6.IsLEDMode = false;
            this.isPXITrig6.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig6.Location = new System.Drawing.Point(435, 237);
            this.isPXITrig6.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig6.Name = "isPXITrig6";
            this.isPXITrig6.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig6.OffText = "OFF";
            this.isPXITrig6.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig6.OnText = "ON";
            this.isPXITrig6.ShowText = false;
            this.isPXITrig6.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig6.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig6.TabIndex = 35;
            this.isPXITrig6.Value = false;
            this.isPXITrig6.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig5
            // 
            this.isPXITrig5.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig5.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig5.IsLEDMode = false;
            this.isPXITrig5.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig5.Location = new System.Drawing.Point(435, 201);
            this.isPXITrig5.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig5.Name = "isPXITrig5";
            this.isPXITrig5.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig5.OffText = "OFF";
            this.isPXITrig5.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig5.OnText = "ON";
            this.isPXITrig5.ShowText = false;
            this.isPXITrig5.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig5.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig5.TabIndex = 34;
            this.isPXITrig5.Value = false;
            this.isPXITrig5.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig4
            // 
            this.isPXITrig4.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig4.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig4.IsLEDMode = false;
            this.isPXITrig4.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig4.Location = new System.Drawing.Point(435, 166);
            this.isPXITrig4.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig4.Name = "isPXITrig4";
            this.isPXITrig4.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig4.OffText = "OFF";
            this.isPXITrig4.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig4.OnText = "ON";
            this.isPXITrig4.ShowText = false;
            this.isPXITrig4.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig4.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig4.TabIndex = 33;
            this.isPXITrig4.Value = false;
            this.isPXITrig4.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig2
            // 
            this.isPXITrig2.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig2.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig2.IsLEDMode = false;
            this.isPXITrig2.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig2.Location = new System.Drawing.Point(435, 94);
            this.isPXITrig2.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig2.Name = "isPXITrig2";
            this.isPXITrig2.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig2.OffText = "OFF";
            this.isPXITrig2.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig2.OnText = "ON";
            this.isPXITrig2.ShowText = false;
            this.isPXITrig2.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig2.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig2.TabIndex = 32;
            this.isPXITrig2.Value = false;
            this.isPXITrig2.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig3
            // 
            this.isPXITrig3.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig3.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig3.IsLEDMode = false;
            this.isPXITrig3.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig3.Location = new System.Drawing.Point(435, 129);
            this.isPXITrig3.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig3.Name = "isPXITrig3";
            this.isPXITrig3.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig3.OffText = "OFF";
            this.isPXITrig3.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig3.OnText = "ON";
            this.isPXITrig3.ShowText = false;
            this.isPXITrig3.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig3.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig3.TabIndex = 31;
            this.isPXITrig3.Value = false;
            this.isPXITrig3.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig1
            // 
            this.isPXITrig1.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig1.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig1.IsLEDMode = false;
            this.isPXITrig1.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig1.Location = new System.Drawing.Point(435, 58);
            this.isPXITrig1.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig1.Name = "isPXITrig1";
            this.isPXITrig1.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig1.OffText = "OFF";
            this.isPXITrig1.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig1.OnText = "ON";
            this.isPXITrig1.ShowText = false;
            this.isPXITrig1.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig1.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig1.TabIndex = 30;
            this.isPXITrig1.Value = false;
            this.isPXITrig1.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig0
            // 
            this.isPXITrig0.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig0.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig0.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig0.IsLEDMode = false;
            this.isPXITrig0.LEDColor = System.Drawing.Color.Lime;
            this.isPXITrig0.Location = new System.Drawing.Point(435, 23);
            this.isPXITrig0.Margin = new System.Windows.Forms.Padding(4);
            this.isPXITrig0.Name = "isPXITrig0";
            this.isPXITrig0.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig0.OffText = "OFF";
            this.isPXITrig0.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig0.OnText = "ON";
            this.isPXITrig0.ShowText = false;
            this.isPXITrig0.Size = new System.Drawing.Size(28, 28);
            this.isPXITrig0.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig0.TabIndex = 29;
            this.isPXITrig0.Value = false;
            this.isPXITrig0.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isTRIG
            // 
            this.isTRIG.BackColor = System.Drawing.Color.Transparent;
            this.isTRIG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isTRIG.Interacton = SeeSharpTools.JY.GUI.IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isTRIG.IsLEDMode = false;
            this.isTRIG.LEDColor = System.Drawing.Color.Lime;
            this.isTRIG.Location = new System.Drawing.Point(89, 113);
            this.isTRIG.Margin = new System.Windows.Forms.Padding(4);
            this.isTRIG.Name = "isTRIG";
            this.isTRIG.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isTRIG.OffText = "OFF";
            this.isTRIG.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isTRIG.OnText = "ON";
            this.isTRIG.ShowText = false;
            this.isTRIG.Size = new System.Drawing.Size(28, 28);
            this.isTRIG.Style = SeeSharpTools.JY.GUI.IndustrySwitch.SwitchStyles.Vertical;
            this.isTRIG.TabIndex = 28;
            this.isTRIG.Value = false;
            this.isTRIG.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // cbTrigCfg
            // 
            this.cbTrigCfg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTrigCfg.FormattingEnabled = true;
            this.cbTrigCfg.Items.AddRange(new object[] {
            "None",
            "From<-PXI_Trig0",
            "From<-PXI_Trig1",
            "From<-PXI_Trig2",
            "From<-PXI_Trig3",
            "From<-PXI_Trig4",
            "From<-PXI_Trig5",
            "From<-PXI_Trig6",
            "From<-PXI_Trig7",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbTrigCfg.Location = new System.Drawing.Point(8, 147);
            this.cbTrigCfg.Name = "cbTrigCfg";
            this.cbTrigCfg.Size = new System.Drawing.Size(121, 23);
            this.cbTrigCfg.TabIndex = 26;
            this.cbTrigCfg.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg7
            // 
            this.cbPXITrigCfg7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg7.FormattingEnabled = true;
            this.cbPXITrigCfg7.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg7.Location = new System.Drawing.Point(467, 274);
            this.cbPXITrigCfg7.Name = "cbPXITrigCfg7";
            this.cbPXITrigCfg7.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg7.TabIndex = 25;
            this.cbPXITrigCfg7.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg6
            // 
            this.cbPXITrigCfg6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg6.FormattingEnabled = true;
            this.cbPXITrigCfg6.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg6.Location = new System.Drawing.Point(467, 239);
            this.cbPXITrigCfg6.Name = "cbPXITrigCfg6";
            this.cbPXITrigCfg6.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg6.TabIndex = 24;
            this.cbPXITrigCfg6.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg5
            // 
            this.cbPXITrigCfg5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg5.FormattingEnabled = true;
            this.cbPXITrigCfg5.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg5.Location = new System.Drawing.Point(467, 203);
            this.cbPXITrigCfg5.Name = "cbPXITrigCfg5";
            this.cbPXITrigCfg5.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg5.TabIndex = 23;
            this.cbPXITrigCfg5.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg4
            // 
            this.cbPXITrigCfg4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg4.FormattingEnabled = true;
            this.cbPXITrigCfg4.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg4.Location = new System.Drawing.Point(467, 167);
            this.cbPXITrigCfg4.Name = "cbPXITrigCfg4";
            this.cbPXITrigCfg4.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg4.TabIndex = 27;
            this.cbPXITrigCfg4.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg3
            // 
            this.cbPXITrigCfg3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg3.FormattingEnabled = true;
            this.cbPXITrigCfg3.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg3.Location = new System.Drawing.Point(467, 131);
            this.cbPXITrigCfg3.Name = "cbPXITrigCfg3";
            this.cbPXITrigCfg3.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg3.TabIndex = 22;
            this.cbPXITrigCfg3.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg2
            // 
            this.cbPXITrigCfg2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg2.FormattingEnabled = true;
            this.cbPXITrigCfg2.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg2.Location = new System.Drawing.Point(467, 96);
            this.cbPXITrigCfg2.Name = "cbPXITrigCfg2";
            this.cbPXITrigCfg2.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg2.TabIndex = 21;
            this.cbPXITrigCfg2.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg1
            // 
            this.cbPXITrigCfg1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg1.FormattingEnabled = true;
            this.cbPXITrigCfg1.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg1.Location = new System.Drawing.Point(467, 61);
            this.cbPXITrigCfg1.Name = "cbPXITrigCfg1";
            this.cbPXITrigCfg1.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg1.TabIndex = 20;
            this.cbPXITrigCfg1.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg0
            // 
            this.cbPXITrigCfg0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg0.FormattingEnabled = true;
            this.cbPXITrigCfg0.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg0.Location = new System.Drawing.Point(467, 26);
            this.cbPXITrigCfg0.Name = "cbPXITrigCfg0";
            this.cbPXITrigCfg0.Size = new System.Drawing.Size(115, 23);
            this.cbPXITrigCfg0.TabIndex = 19;
            this.cbPXITrigCfg0.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(374, 272);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 15);
            this.label8.TabIndex = 16;
            this.label8.Text = "PXI_Trig7";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(374, 133);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 15);
            this.label4.TabIndex = 15;
            this.label4.Text = "PXI_Trig3";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(374, 238);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 15);
            this.label7.TabIndex = 14;
            this.label7.Text = "PXI_Trig6";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(374, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 15);
            this.label3.TabIndex = 13;
            this.label3.Text = "PXI_Trig2";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(374, 202);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 15);
            this.label6.TabIndex = 12;
            this.label6.Text = "PXI_Trig5";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(374, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 15);
            this.label2.TabIndex = 11;
            this.label2.Text = "PXI_Trig1";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(374, 169);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 15);
            this.label5.TabIndex = 10;
            this.label5.Text = "PXI_Trig4";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(374, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 15);
            this.label1.TabIndex = 8;
            this.label1.Text = "PXI_Trig0";
            // 
            // lbTrig
            // 
            this.lbTrig.AutoSize = true;
            this.lbTrig.Location = new System.Drawing.Point(87, 97);
            this.lbTrig.Name = "lbTrig";
            this.lbTrig.Size = new System.Drawing.Size(31, 15);
            this.lbTrig.TabIndex = 17;
            this.lbTrig.Text = "TRIG";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(135, 18);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(233, 274);
            this.panel2.TabIndex = 7;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // EBDSystemModuleInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(868, 765);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "EBDSystemModuleInfoView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EBDSystemModuleInfoView_FormClosing);
            this.Load += new System.EventHandler(this.InfoView_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EBDSystemModuleInfoView_Paint);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.jyflSetting.ResumeLayout(false);
            this.jyflSystemResources.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private BELDEVIA.UserControls.JYFlowLayoutControl jyflSetting;
        private BELDEVIA.UserControls.JYLabelLabel lbName;
        private BELDEVIA.UserControls.JYLabelLabel lbVendor;
        private BELDEVIA.UserControls.JYLabelLabel lbModel;
        private BELDEVIA.UserControls.JYLabelLabel lbSlotNum;
        private BELDEVIA.UserControls.JYLabelLabel lbPCIBus;
        private BELDEVIA.UserControls.JYLabelLabel lbPCIDev;
        private BELDEVIA.UserControls.JYLabelLabel lbPCIFunc;
        private BELDEVIA.UserControls.JYLabelLabel lbHostName;
        private BELDEVIA.UserControls.JYLabelLabel lbDNSName;
        private BELDEVIA.UserControls.JYLabelLabel lbSN;
        private BELDEVIA.UserControls.JYLabelLabel lbFw;
        private BELDEVIA.UserControls.JYLabelLabel lbOS;
        private BELDEVIA.UserControls.JYLabelLabel lbSystemStartTime;
        private BELDEVIA.UserControls.JYFlowLayoutControl jyflSystemResources;
        private BELDEVIA.UserControls.JYLabelLabel lbTotalPhyMem;
        private BELDEVIA.UserControls.JYLabelLabel lbAvailablePhyMem;
        private BELDEVIA.UserControls.JYLabelLabel lbTotalVirtualMem;
        private BELDEVIA.UserControls.JYLabelLabel lbAvailableVirtualMem;
        private BELDEVIA.UserControls.JYLabelLabel lbTotalMainDiskSize;
        private BELDEVIA.UserControls.JYLabelLabel lbAvailableMainDiskSize;
        private BELDEVIA.UserControls.JYLabelLabel lbCPUModel;
        private BELDEVIA.UserControls.JYLabelLabel lbCPUInterruptUsage;
        private BELDEVIA.UserControls.JYLabelLabel lbCPUUsage;
        private BELDEVIA.UserControls.JYLabelLabel lbCPUCores;
        private BELDEVIA.UserControls.JYLabelLabel lbCPULogicalCores;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btReadRoute;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig7;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig6;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig5;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig4;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig2;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig3;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig1;
        private SeeSharpTools.JY.GUI.IndustrySwitch isPXITrig0;
        private SeeSharpTools.JY.GUI.IndustrySwitch isTRIG;
        private System.Windows.Forms.ComboBox cbTrigCfg;
        private System.Windows.Forms.ComboBox cbPXITrigCfg7;
        private System.Windows.Forms.ComboBox cbPXITrigCfg6;
        private System.Windows.Forms.ComboBox cbPXITrigCfg5;
        private System.Windows.Forms.ComboBox cbPXITrigCfg4;
        private System.Windows.Forms.ComboBox cbPXITrigCfg3;
        private System.Windows.Forms.ComboBox cbPXITrigCfg2;
        private System.Windows.Forms.ComboBox cbPXITrigCfg1;
        private System.Windows.Forms.ComboBox cbPXITrigCfg0;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbTrig;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Timer timer1;
    }
}
