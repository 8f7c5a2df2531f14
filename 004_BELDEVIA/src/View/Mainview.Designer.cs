namespace BELDEVIA.View
{
    partial class Mainview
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTools = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpgradeSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.lblRefreshStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblGallaDorRuntimeStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblBELDEVIAStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.msMain.SuspendLayout();
            this.ssMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile,
            this.tsmiTools});
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(1000, 24);
            this.msMain.TabIndex = 0;
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiExit});
            this.tsmiFile.Name = "tsmiFile";
            this.tsmiFile.Text = "&File";
            // 
            // tsmiExit
            // 
            this.tsmiExit.Name = "tsmiExit";
            this.tsmiExit.Text = "E&xit";
            this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
            // 
            // tsmiTools
            // 
            this.tsmiTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUpgradeSettings});
            this.tsmiTools.Name = "tsmiTools";
            this.tsmiTools.Text = "&Tools";
            // 
            // tsmiUpgradeSettings
            // 
            this.tsmiUpgradeSettings.Name = "tsmiUpgradeSettings";
            this.tsmiUpgradeSettings.Text = "&Upgrade Settings...";
            this.tsmiUpgradeSettings.Click += new System.EventHandler(this.tsmiUpgradeSettings_Click);
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblRefreshStatus,
            this.lblGallaDorRuntimeStatus,
            this.lblBELDEVIAStatus});
            this.ssMain.Location = new System.Drawing.Point(0, 638);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(1000, 22);
            this.ssMain.TabIndex = 2;
            // 
            // lblRefreshStatus
            // 
            this.lblRefreshStatus.Name = "lblRefreshStatus";
            this.lblRefreshStatus.Spring = true;
            this.lblRefreshStatus.Text = "Ready";
            this.lblRefreshStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGallaDorRuntimeStatus
            // 
            this.lblGallaDorRuntimeStatus.Name = "lblGallaDorRuntimeStatus";
            // 
            // lblBELDEVIAStatus
            // 
            this.lblBELDEVIAStatus.Name = "lblBELDEVIAStatus";
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 24);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1000, 614);
            this.pnlMain.TabIndex = 1;
            // 
            // Mainview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 660);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.Name = "Mainview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.Mainview_Load);
            this.Shown += new System.EventHandler(this.Mainview_Shown);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip msMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiExit;
        private System.Windows.Forms.ToolStripMenuItem tsmiTools;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpgradeSettings;
        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.ToolStripStatusLabel lblRefreshStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblGallaDorRuntimeStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblBELDEVIAStatus;
        private System.Windows.Forms.Panel pnlMain;
    }
}
