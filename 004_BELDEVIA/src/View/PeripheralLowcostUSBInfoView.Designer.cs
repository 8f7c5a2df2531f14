namespace BELDEVIA.View
{
    partial class PeripheralLowcostUSBInfoView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeripheralLowcostUSBInfoView));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tbTips = new System.Windows.Forms.TextBox();
            this.jyflSettings = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbtbName = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSN = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbFirmwareRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDriverRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbHWRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbProductionDate = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDesc = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbStatus = new BELDEVIA.UserControls.JYLabelLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUpgradeFW = new System.Windows.Forms.ToolStripButton();
            this.tsbUpgradeDrv = new System.Windows.Forms.ToolStripButton();
            this.tss2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTestPanel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSelfTest = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbDevicePins = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflSettings.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevicePins)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.tbTips);
            this.flowLayoutPanel1.Controls.Add(this.jyflSettings);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(18);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(843, 647);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // tbTips
            // 
            this.tbTips.BackColor = System.Drawing.SystemColors.Window;
            this.tbTips.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbTips.ForeColor = System.Drawing.Color.DarkRed;
            this.tbTips.Location = new System.Drawing.Point(21, 21);
            this.tbTips.Multiline = true;
            this.tbTips.Name = "tbTips";
            this.tbTips.ReadOnly = true;
            this.tbTips.Size = new System.Drawing.Size(654, 21);
            this.tbTips.TabIndex = 2;
            this.tbTips.Text = "Tips\r\nsdlfj\r\n";
            this.tbTips.TextChanged += new System.EventHandler(this.tbTips_TextChanged);
            // 
            // jyflSettings
            // 
            this.jyflSettings.AutoSize = true;
            this.jyflSettings.BackColor = System.Drawing.Color.White;
            this.jyflSettings.Controls.Add(this.lbtbName);
            this.jyflSettings.Controls.Add(this.lbVendor);
            this.jyflSettings.Controls.Add(this.lbModel);
            this.jyflSettings.Controls.Add(this.lbSN);
            this.jyflSettings.Controls.Add(this.lbFirmwareRev);
            this.jyflSettings.Controls.Add(this.lbDriverRev);
            this.jyflSettings.Controls.Add(this.lbHWRev);
            this.jyflSettings.Controls.Add(this.lbProductionDate);
            this.jyflSettings.Controls.Add(this.lbDesc);
            this.jyflSettings.Controls.Add(this.lbStatus);
            this.jyflSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSettings.Location = new System.Drawing.Point(21, 49);
            this.jyflSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflSettings.Name = "jyflSettings";
            this.jyflSettings.Padding = new System.Windows.Forms.Padding(12, 32, 80, 12);
            this.jyflSettings.Radious = 12;
            this.jyflSettings.Size = new System.Drawing.Size(654, 328);
            this.jyflSettings.TabIndex = 1;
            this.jyflSettings.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSettings.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSettings.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSettings.TitleText = "Settings";
            this.jyflSettings.WrapContents = false;
            // 
            // lbtbName
            // 
            this.lbtbName.LabelText = "Name";
            this.lbtbName.Location = new System.Drawing.Point(15, 34);
            this.lbtbName.Margin = new System.Windows.Forms.Padding(3, 2, 12, 2);
            this.lbtbName.Name = "lbtbName";
            this.lbtbName.Size = new System.Drawing.Size(412, 28);
            this.lbtbName.TabIndex = 14;
            this.lbtbName.TextBoxEnabled = true;
            this.lbtbName.TextBoxLeave = null;
            this.lbtbName.TextBoxText = "USBDev0";
            this.lbtbName.TextBoxValueChanged = null;
            // 
            // lbVendor
            // 
            this.lbVendor.Label1Text = "Vendor";
            this.lbVendor.Label2LocationXOffset = 0;
            this.lbVendor.Label2Text = "";
            this.lbVendor.Location = new System.Drawing.Point(15, 64);
            this.lbVendor.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new System.Drawing.Size(412, 28);
            this.lbVendor.TabIndex = 0;
            // 
            // lbModel
            // 
            this.lbModel.Label1Text = "Model";
            this.lbModel.Label2LocationXOffset = 0;
            this.lbModel.Label2Text = "";
            this.lbModel.Location = new System.Drawing.Point(15, 92);
            this.lbModel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(412, 28);
            this.lbModel.TabIndex = 2;
            // 
            // lbSN
            // 
            this.lbSN.Label1Text = "Serial Number";
            this.lbSN.Label2LocationXOffset = 0;
            this.lbSN.Label2Text = "";
            this.lbSN.Location = new System.Drawing.Point(15, 120);
            this.lbSN.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbSN.Name = "lbSN";
            this.lbSN.Size = new System.Drawing.Size(412, 28);
            this.lbSN.TabIndex = 4;
            // 
            // lbFirmwareRev
            // 
            this.lbFirmwareRev.Label1Text = "Firmware Version";
            this.lbFirmwareRev.Label2LocationXOffset = 0;
            this.lbFirmwareRev.Label2Text = "1.3.0";
            this.lbFirmwareRev.Location = new System.Drawing.Point(15, 148);
            this.lbFirmwareRev.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbFirmwareRev.Name = "lbFirmwareRev";
            this.lbFirmwareRev.Size = new System.Drawing.Size(412, 28);
            this.lbFirmwareRev.TabIndex = 3;
            // 
            // lbDriverRev
            // 
            this.lbDriverRev.Label1Text = "Driver Version";
            this.lbDriverRev.Label2LocationXOffset = 0;
            this.lbDriverRev.Label2Text = "1.3.0";
            this.lbDriverRev.Location = new System.Drawing.Point(15, 176);
            this.lbDriverRev.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbDriverRev.Name = "lbDriverRev";
            this.lbDriverRev.Size = new System.Drawing.Size(412, 28);
            this.lbDriverRev.TabIndex = 18;
            // 
            // lbHWRev
            // 
            this.lbHWRev.Label1Text = "Hardware Version";
            this.lbHWRev.Label2LocationXOffset = 0;
            this.lbHWRev.Label2Text = "R1";
            this.lbHWRev.Location = new System.Drawing.Point(15, 204);
            this.lbHWRev.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbHWRev.Name = "lbHWRev";
            this.lbHWRev.Size = new System.Drawing.Size(412, 28);
            this.lbHWRev.TabIndex = 15;
            // 
            // lbProductionDate
            // 
            this.lbProductionDate.Label1Text = "Calibration Date";
            this.lbProductionDate.Label2LocationXOffset = 0;
            this.lbProductionDate.Label2Text = "2020/Week08";
            this.lbProductionDate.Location = new System.Drawing.Point(15, 232);
            this.lbProductionDate.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbProductionDate.Name = "lbProductionDate";
            this.lbProductionDate.Size = new System.Drawing.Size(412, 28);
            this.lbProductionDate.TabIndex = 16;
            // 
            // lbDesc
            // 
            this.lbDesc.Label1Text = "Description";
            this.lbDesc.Label2LocationXOffset = 0;
            this.lbDesc.Label2Text = "";
            this.lbDesc.Location = new System.Drawing.Point(15, 260);
            this.lbDesc.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbDesc.Name = "lbDesc";
            this.lbDesc.Size = new System.Drawing.Size(545, 28);
            this.lbDesc.TabIndex = 17;
            // 
            // lbStatus
            // 
            this.lbStatus.Label1Text = "Status";
            this.lbStatus.Label2LocationXOffset = 0;
            this.lbStatus.Label2Text = "Exist";
            this.lbStatus.Location = new System.Drawing.Point(15, 288);
            this.lbStatus.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(412, 28);
            this.lbStatus.TabIndex = 20;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tss1,
            this.tsbUpgradeFW,
            this.tsbUpgradeDrv,
            this.tss2,
            this.tsbTestPanel,
            this.toolStripSeparator2,
            this.tsbSelfTest});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(851, 30);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbSave
            // 
            this.tsbSave.Enabled = false;
            this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(57, 27);
            this.tsbSave.Text = "Save";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tss1
            // 
            this.tss1.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tss1.Name = "tss1";
            this.tss1.Size = new System.Drawing.Size(6, 30);
            // 
            // tsbUpgradeFW
            // 
            this.tsbUpgradeFW.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpgradeFW.Image")));
            this.tsbUpgradeFW.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpgradeFW.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.tsbUpgradeFW.Name = "tsbUpgradeFW";
            this.tsbUpgradeFW.Size = new System.Drawing.Size(142, 27);
            this.tsbUpgradeFW.Text = "Upgrade Firmware";
            this.tsbUpgradeFW.Click += new System.EventHandler(this.tsbUpgradeFW_Click);
            // 
            // tsbUpgradeDrv
            // 
            this.tsbUpgradeDrv.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpgradeDrv.Image")));
            this.tsbUpgradeDrv.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpgradeDrv.Name = "tsbUpgradeDrv";
            this.tsbUpgradeDrv.Size = new System.Drawing.Size(123, 27);
            this.tsbUpgradeDrv.Text = "Upgrade Driver";
            this.tsbUpgradeDrv.Click += new System.EventHandler(this.tsbUpgradeDrv_Click);
            // 
            // tss2
            // 
            this.tss2.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tss2.Name = "tss2";
            this.tss2.Size = new System.Drawing.Size(6, 30);
            // 
            // tsbTestPanel
            // 
            this.tsbTestPanel.Image = ((System.Drawing.Image)(resources.GetObject("tsbTestPanel.Image")));
            this.tsbTestPanel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTestPanel.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.tsbTestPanel.Name = "tsbTestPanel";
            this.tsbTestPanel.Size = new System.Drawing.Size(86, 27);
            this.tsbTestPanel.Text = "TestPanel";
            this.tsbTestPanel.Click += new System.EventHandler(this.tsbTestPanel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 30);
            // 
            // tsbSelfTest
            // 
            this.tsbSelfTest.Image = ((System.Drawing.Image)(resources.GetObject("tsbSelfTest.Image")));
            this.tsbSelfTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSelfTest.Name = "tsbSelfTest";
            this.tsbSelfTest.Size = new System.Drawing.Size(74, 27);
            this.tsbSelfTest.Text = "SelfTest";
            this.tsbSelfTest.Visible = false;
            this.tsbSelfTest.Click += new System.EventHandler(this.tsbSelfTest_Click);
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
            this.splitContainer1.Size = new System.Drawing.Size(851, 706);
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
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(851, 675);
            this.tabControl1.TabIndex = 9;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.flowLayoutPanel1);
            this.tabPage1.ImageKey = "General";
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(843, 647);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.ImageIndex = 1;
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(843, 647);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Device Pins";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8);
            this.panel1.Size = new System.Drawing.Size(843, 647);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.pbDevicePins);
            this.panel2.Location = new System.Drawing.Point(11, 11);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 28);
            this.panel2.Size = new System.Drawing.Size(132, 616);
            this.panel2.TabIndex = 1;
            // 
            // pbDevicePins
            // 
            this.pbDevicePins.BackColor = System.Drawing.SystemColors.Window;
            this.pbDevicePins.Location = new System.Drawing.Point(0, 0);
            this.pbDevicePins.Margin = new System.Windows.Forms.Padding(3, 3, 3, 11);
            this.pbDevicePins.Name = "pbDevicePins";
            this.pbDevicePins.Size = new System.Drawing.Size(129, 577);
            this.pbDevicePins.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbDevicePins.TabIndex = 0;
            this.pbDevicePins.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "General");
            this.imageList1.Images.SetKeyName(1, "DevicePins");
            // 
            // PeripheralLowcostUSBInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(851, 706);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PeripheralLowcostUSBInfoView";
            this.Load += new System.EventHandler(this.InfoView_Load);
            this.Shown += new System.EventHandler(this.PeripheralGallaDorInfoView_Shown);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.jyflSettings.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevicePins)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbUpgradeFW;
        private System.Windows.Forms.ToolStripButton tsbUpgradeDrv;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private BELDEVIA.UserControls.JYFlowLayoutControl jyflSettings;
        private BELDEVIA.UserControls.JYLabelTextBox lbtbName;
        private BELDEVIA.UserControls.JYLabelLabel lbVendor;
        private BELDEVIA.UserControls.JYLabelLabel lbModel;
        private BELDEVIA.UserControls.JYLabelLabel lbSN;
        private BELDEVIA.UserControls.JYLabelLabel lbFirmwareRev;
        private BELDEVIA.UserControls.JYLabelLabel lbHWRev;
        private BELDEVIA.UserControls.JYLabelLabel lbProductionDate;
        private BELDEVIA.UserControls.JYLabelLabel lbDesc;
        private BELDEVIA.UserControls.JYLabelLabel lbDriverRev;
        private System.Windows.Forms.ToolStripSeparator tss1;
        private System.Windows.Forms.ToolStripSeparator tss2;
        private System.Windows.Forms.ToolStripButton tsbTestPanel;
        private System.Windows.Forms.TextBox tbTips;
        private BELDEVIA.UserControls.JYLabelLabel lbStatus;
        private System.Windows.Forms.ToolStripButton tsbSelfTest;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PictureBox pbDevicePins;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
