namespace BELDEVIA.View
{
    partial class PeripheralGeneralInfoView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeripheralGeneralInfoView));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.jyflSetting = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbName = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSN = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSlotNum = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIBus = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIDev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIFunc = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbStatus = new BELDEVIA.UserControls.JYLabelLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflSetting.SuspendLayout();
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
            this.flowLayoutPanel1.Controls.Add(this.jyflSetting);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(18, 18, 18, 28);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(765, 734);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // jyflSetting
            // 
            this.jyflSetting.AutoSize = true;
            this.jyflSetting.BackColor = System.Drawing.Color.White;
            this.jyflSetting.Controls.Add(this.lbName);
            this.jyflSetting.Controls.Add(this.lbVendor);
            this.jyflSetting.Controls.Add(this.lbModel);
            this.jyflSetting.Controls.Add(this.lbSN);
            this.jyflSetting.Controls.Add(this.lbSlotNum);
            this.jyflSetting.Controls.Add(this.lbPCIBus);
            this.jyflSetting.Controls.Add(this.lbPCIDev);
            this.jyflSetting.Controls.Add(this.lbPCIFunc);
            this.jyflSetting.Controls.Add(this.lbStatus);
            this.jyflSetting.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSetting.Location = new System.Drawing.Point(21, 22);
            this.jyflSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflSetting.Name = "jyflSetting";
            this.jyflSetting.Padding = new System.Windows.Forms.Padding(12, 32, 180, 12);
            this.jyflSetting.Radious = 12;
            this.jyflSetting.Size = new System.Drawing.Size(619, 300);
            this.jyflSetting.TabIndex = 0;
            this.jyflSetting.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSetting.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSetting.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSetting.TitleText = "Settings";
            this.jyflSetting.WrapContents = false;
            // 
            // lbName
            // 
            this.lbName.Label1Text = "Name";
            this.lbName.Label2Text = "";
            this.lbName.Location = new System.Drawing.Point(15, 34);
            this.lbName.Margin = new System.Windows.Forms.Padding(3, 2, 12, 2);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(353, 28);
            this.lbName.TabIndex = 6;
            // 
            // lbVendor
            // 
            this.lbVendor.Label1Text = "Vendor";
            this.lbVendor.Label2Text = "";
            this.lbVendor.Location = new System.Drawing.Point(15, 64);
            this.lbVendor.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new System.Drawing.Size(353, 28);
            this.lbVendor.TabIndex = 0;
            // 
            // lbModel
            // 
            this.lbModel.Label1Text = "Model";
            this.lbModel.Label2Text = "";
            this.lbModel.Location = new System.Drawing.Point(15, 92);
            this.lbModel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(353, 28);
            this.lbModel.TabIndex = 2;
            // 
            // lbSN
            // 
            this.lbSN.Label1Text = "Serial Number";
            this.lbSN.Label2Text = "";
            this.lbSN.Location = new System.Drawing.Point(15, 120);
            this.lbSN.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbSN.Name = "lbSN";
            this.lbSN.Size = new System.Drawing.Size(353, 28);
            this.lbSN.TabIndex = 4;
            // 
            // lbSlotNum
            // 
            this.lbSlotNum.Label1Text = "Slot Number";
            this.lbSlotNum.Label2Text = "";
            this.lbSlotNum.Location = new System.Drawing.Point(15, 148);
            this.lbSlotNum.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbSlotNum.Name = "lbSlotNum";
            this.lbSlotNum.Size = new System.Drawing.Size(412, 28);
            this.lbSlotNum.TabIndex = 10;
            // 
            // lbPCIBus
            // 
            this.lbPCIBus.Label1Text = "PCI Bus";
            this.lbPCIBus.Label2Text = "";
            this.lbPCIBus.Location = new System.Drawing.Point(15, 176);
            this.lbPCIBus.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbPCIBus.Name = "lbPCIBus";
            this.lbPCIBus.Size = new System.Drawing.Size(412, 28);
            this.lbPCIBus.TabIndex = 11;
            // 
            // lbPCIDev
            // 
            this.lbPCIDev.Label1Text = "PCI Device";
            this.lbPCIDev.Label2Text = "";
            this.lbPCIDev.Location = new System.Drawing.Point(15, 204);
            this.lbPCIDev.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbPCIDev.Name = "lbPCIDev";
            this.lbPCIDev.Size = new System.Drawing.Size(412, 28);
            this.lbPCIDev.TabIndex = 12;
            // 
            // lbPCIFunc
            // 
            this.lbPCIFunc.Label1Text = "PCI Function";
            this.lbPCIFunc.Label2Text = "";
            this.lbPCIFunc.Location = new System.Drawing.Point(15, 232);
            this.lbPCIFunc.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbPCIFunc.Name = "lbPCIFunc";
            this.lbPCIFunc.Size = new System.Drawing.Size(412, 28);
            this.lbPCIFunc.TabIndex = 13;
            // 
            // lbStatus
            // 
            this.lbStatus.Label1Text = "Status";
            this.lbStatus.Label2Text = "Exist";
            this.lbStatus.Location = new System.Drawing.Point(15, 260);
            this.lbStatus.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(353, 28);
            this.lbStatus.TabIndex = 3;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(765, 30);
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
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Size = new System.Drawing.Size(765, 734);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // PeripheralGeneralInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(765, 734);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PeripheralGeneralInfoView";
            this.Load += new System.EventHandler(this.PeripheralGeneralInfoView_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.jyflSetting.ResumeLayout(false);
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
        private UserControls.JYFlowLayoutControl jyflSetting;
        private UserControls.JYLabelLabel lbVendor;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private UserControls.JYLabelLabel lbModel;
        private UserControls.JYLabelLabel lbStatus;
        private UserControls.JYLabelLabel lbSN;
        private UserControls.JYLabelLabel lbName;
        private UserControls.JYLabelLabel lbSlotNum;
        private UserControls.JYLabelLabel lbPCIBus;
        private UserControls.JYLabelLabel lbPCIDev;
        private UserControls.JYLabelLabel lbPCIFunc;
    }
}
