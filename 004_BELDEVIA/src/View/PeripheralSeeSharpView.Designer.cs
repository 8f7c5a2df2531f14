namespace BELDEVIA.View
{
    partial class PeripheralSeeSharpView
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeripheralSeeSharpView));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tbTips = new System.Windows.Forms.TextBox();
            this.jyflSettings = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbCardNum = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSlotNum = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDriverPath = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDriverRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIBus = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIDev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIFunc = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbStatus = new BELDEVIA.UserControls.JYLabelLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbTestPanel = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.jyllResName = new BELDEVIA.UserControls.JYLabelLabel();
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflSettings.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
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
            this.flowLayoutPanel1.Size = new System.Drawing.Size(789, 611);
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
            this.tbTips.Size = new System.Drawing.Size(560, 21);
            this.tbTips.TabIndex = 3;
            this.tbTips.Text = "The driver and firmware of this device should be upgraded manually if needed.";
            // 
            // jyflSettings
            // 
            this.jyflSettings.AutoSize = true;
            this.jyflSettings.BackColor = System.Drawing.Color.White;
            this.jyflSettings.Controls.Add(this.lbName);
            this.jyflSettings.Controls.Add(this.lbVendor);
            this.jyflSettings.Controls.Add(this.lbModel);
            this.jyflSettings.Controls.Add(this.lbCardNum);
            this.jyflSettings.Controls.Add(this.lbSlotNum);
            this.jyflSettings.Controls.Add(this.jyllResName);
            this.jyflSettings.Controls.Add(this.lbDriverPath);
            this.jyflSettings.Controls.Add(this.lbDriverRev);
            this.jyflSettings.Controls.Add(this.lbPCIBus);
            this.jyflSettings.Controls.Add(this.lbPCIDev);
            this.jyflSettings.Controls.Add(this.lbPCIFunc);
            this.jyflSettings.Controls.Add(this.lbStatus);
            this.jyflSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSettings.Location = new System.Drawing.Point(21, 49);
            this.jyflSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflSettings.Name = "jyflSettings";
            this.jyflSettings.Padding = new System.Windows.Forms.Padding(12, 32, 28, 12);
            this.jyflSettings.Radious = 12;
            this.jyflSettings.Size = new System.Drawing.Size(698, 384);
            this.jyflSettings.TabIndex = 1;
            this.jyflSettings.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSettings.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSettings.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSettings.TitleText = "Settings";
            this.jyflSettings.WrapContents = false;
            // 
            // lbName
            // 
            this.lbName.Label1Text = "Name";
            this.lbName.Label2LocationXOffset = 0;
            this.lbName.Label2Text = "";
            this.lbName.Location = new System.Drawing.Point(15, 34);
            this.lbName.Margin = new System.Windows.Forms.Padding(3, 2, 14, 2);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(412, 28);
            this.lbName.TabIndex = 25;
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
            // lbCardNum
            // 
            this.lbCardNum.Label1Text = "Card Number";
            this.lbCardNum.Label2LocationXOffset = 0;
            this.lbCardNum.Label2Text = "";
            this.lbCardNum.Location = new System.Drawing.Point(15, 120);
            this.lbCardNum.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbCardNum.Name = "lbCardNum";
            this.lbCardNum.Size = new System.Drawing.Size(412, 28);
            this.lbCardNum.TabIndex = 10;
            this.lbCardNum.Visible = false;
            // 
            // lbSlotNum
            // 
            this.lbSlotNum.Label1Text = "Slot Number";
            this.lbSlotNum.Label2LocationXOffset = 0;
            this.lbSlotNum.Label2Text = "";
            this.lbSlotNum.Location = new System.Drawing.Point(15, 148);
            this.lbSlotNum.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbSlotNum.Name = "lbSlotNum";
            this.lbSlotNum.Size = new System.Drawing.Size(412, 28);
            this.lbSlotNum.TabIndex = 21;
            this.lbSlotNum.Visible = false;
            // 
            // lbDriverPath
            // 
            this.lbDriverPath.Label1Text = "C# Driver Path";
            this.lbDriverPath.Label2LocationXOffset = 0;
            this.lbDriverPath.Label2Text = "";
            this.lbDriverPath.Location = new System.Drawing.Point(15, 204);
            this.lbDriverPath.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbDriverPath.Name = "lbDriverPath";
            this.lbDriverPath.Size = new System.Drawing.Size(639, 28);
            this.lbDriverPath.TabIndex = 19;
            // 
            // lbDriverRev
            // 
            this.lbDriverRev.Label1Text = "Driver Revsion";
            this.lbDriverRev.Label2LocationXOffset = 0;
            this.lbDriverRev.Label2Text = "";
            this.lbDriverRev.Location = new System.Drawing.Point(15, 232);
            this.lbDriverRev.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbDriverRev.Name = "lbDriverRev";
            this.lbDriverRev.Size = new System.Drawing.Size(412, 28);
            this.lbDriverRev.TabIndex = 18;
            // 
            // lbPCIBus
            // 
            this.lbPCIBus.Label1Text = "PCI Bus";
            this.lbPCIBus.Label2LocationXOffset = 0;
            this.lbPCIBus.Label2Text = "";
            this.lbPCIBus.Location = new System.Drawing.Point(15, 260);
            this.lbPCIBus.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbPCIBus.Name = "lbPCIBus";
            this.lbPCIBus.Size = new System.Drawing.Size(481, 28);
            this.lbPCIBus.TabIndex = 22;
            // 
            // lbPCIDev
            // 
            this.lbPCIDev.Label1Text = "PCI Device";
            this.lbPCIDev.Label2LocationXOffset = 0;
            this.lbPCIDev.Label2Text = "";
            this.lbPCIDev.Location = new System.Drawing.Point(15, 288);
            this.lbPCIDev.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbPCIDev.Name = "lbPCIDev";
            this.lbPCIDev.Size = new System.Drawing.Size(481, 28);
            this.lbPCIDev.TabIndex = 23;
            // 
            // lbPCIFunc
            // 
            this.lbPCIFunc.Label1Text = "PCI Function";
            this.lbPCIFunc.Label2LocationXOffset = 0;
            this.lbPCIFunc.Label2Text = "";
            this.lbPCIFunc.Location = new System.Drawing.Point(15, 316);
            this.lbPCIFunc.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbPCIFunc.Name = "lbPCIFunc";
            this.lbPCIFunc.Size = new System.Drawing.Size(481, 28);
            this.lbPCIFunc.TabIndex = 24;
            // 
            // lbStatus
            // 
            this.lbStatus.Label1Text = "Status";
            this.lbStatus.Label2LocationXOffset = 0;
            this.lbStatus.Label2Text = "Exist";
            this.lbStatus.Location = new System.Drawing.Point(15, 344);
            this.lbStatus.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(412, 28);
            this.lbStatus.TabIndex = 20;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbTestPanel});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(789, 30);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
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
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Size = new System.Drawing.Size(789, 642);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // jyllResName
            // 
            this.jyllResName.Label1Text = "Resource Name";
            this.jyllResName.Label2LocationXOffset = 0;
            this.jyllResName.Label2Text = "";
            this.jyllResName.Location = new System.Drawing.Point(15, 176);
            this.jyllResName.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.jyllResName.Name = "jyllResName";
            this.jyllResName.Size = new System.Drawing.Size(412, 28);
            this.jyllResName.TabIndex = 26;
            this.jyllResName.Visible = false;
            // 
            // PeripheralSeeSharpView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(789, 642);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PeripheralSeeSharpView";
            this.Load += new System.EventHandler(this.InfoView_Load);
            this.Shown += new System.EventHandler(this.PeripheralSeeSharpView_Shown);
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
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private BELDEVIA.UserControls.JYFlowLayoutControl jyflSettings;
        private BELDEVIA.UserControls.JYLabelLabel lbVendor;
        private BELDEVIA.UserControls.JYLabelLabel lbModel;
        private BELDEVIA.UserControls.JYLabelLabel lbCardNum;
        private BELDEVIA.UserControls.JYLabelLabel lbDriverRev;
        private System.Windows.Forms.ToolStripButton tsbTestPanel;
        private BELDEVIA.UserControls.JYLabelLabel lbStatus;
        private BELDEVIA.UserControls.JYLabelLabel lbDriverPath;
        private BELDEVIA.UserControls.JYLabelLabel lbSlotNum;
        private BELDEVIA.UserControls.JYLabelLabel lbPCIBus;
        private BELDEVIA.UserControls.JYLabelLabel lbPCIDev;
        private BELDEVIA.UserControls.JYLabelLabel lbPCIFunc;
        private BELDEVIA.UserControls.JYLabelLabel lbName;
        private System.Windows.Forms.TextBox tbTips;
        private BELDEVIA.UserControls.JYLabelLabel jyllResName;
    }
}
