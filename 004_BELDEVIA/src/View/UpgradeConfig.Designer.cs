namespace BELDEVIA.View
{
    partial class UpgradeConfig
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeConfig));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbCheckGallaDorUpgrade = new System.Windows.Forms.CheckBox();
            this.cbCheckBELDEVIAUpgrade = new System.Windows.Forms.CheckBox();
            this.cbCheckFwUpgrade = new System.Windows.Forms.CheckBox();
            this.cbCheckDriverUpgrade = new System.Windows.Forms.CheckBox();
            this.btOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbCheckGallaDorUpgrade);
            this.groupBox1.Controls.Add(this.cbCheckBELDEVIAUpgrade);
            this.groupBox1.Controls.Add(this.cbCheckFwUpgrade);
            this.groupBox1.Controls.Add(this.cbCheckDriverUpgrade);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(322, 128);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "System Configuration";
            // 
            // cbCheckGallaDorUpgrade
            // 
            this.cbCheckGallaDorUpgrade.AutoSize = true;
            this.cbCheckGallaDorUpgrade.Location = new System.Drawing.Point(28, 96);
            this.cbCheckGallaDorUpgrade.Name = "cbCheckGallaDorUpgrade";
            this.cbCheckGallaDorUpgrade.Size = new System.Drawing.Size(222, 16);
            this.cbCheckGallaDorUpgrade.TabIndex = 0;
            this.cbCheckGallaDorUpgrade.Text = "Check for GallaDorRuntime update";
            this.cbCheckGallaDorUpgrade.UseVisualStyleBackColor = true;
            // 
            // cbCheckBELDEVIAUpgrade
            // 
            this.cbCheckBELDEVIAUpgrade.AutoSize = true;
            this.cbCheckBELDEVIAUpgrade.Location = new System.Drawing.Point(28, 74);
            this.cbCheckBELDEVIAUpgrade.Name = "cbCheckBELDEVIAUpgrade";
            this.cbCheckBELDEVIAUpgrade.Size = new System.Drawing.Size(150, 16);
            this.cbCheckBELDEVIAUpgrade.TabIndex = 0;
            this.cbCheckBELDEVIAUpgrade.Text = "Check for BELDEVIA update";
            this.cbCheckBELDEVIAUpgrade.UseVisualStyleBackColor = true;
            // 
            // cbCheckFwUpgrade
            // 
            this.cbCheckFwUpgrade.AutoSize = true;
            this.cbCheckFwUpgrade.Location = new System.Drawing.Point(28, 52);
            this.cbCheckFwUpgrade.Name = "cbCheckFwUpgrade";
            this.cbCheckFwUpgrade.Size = new System.Drawing.Size(174, 16);
            this.cbCheckFwUpgrade.TabIndex = 0;
            this.cbCheckFwUpgrade.Text = "Check for firmware update";
            this.cbCheckFwUpgrade.UseVisualStyleBackColor = true;
            // 
            // cbCheckDriverUpgrade
            // 
            this.cbCheckDriverUpgrade.AutoSize = true;
            this.cbCheckDriverUpgrade.Location = new System.Drawing.Point(28, 30);
            this.cbCheckDriverUpgrade.Name = "cbCheckDriverUpgrade";
            this.cbCheckDriverUpgrade.Size = new System.Drawing.Size(162, 16);
            this.cbCheckDriverUpgrade.TabIndex = 0;
            this.cbCheckDriverUpgrade.Text = "Check for driver update";
            this.cbCheckDriverUpgrade.UseVisualStyleBackColor = true;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(256, 150);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(78, 37);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // UpgradeConfig
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(345, 197);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(361, 236);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(361, 236);
            this.Name = "UpgradeConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "System Configuration";
            this.Load += new System.EventHandler(this.SystemConfig_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.CheckBox cbCheckFwUpgrade;
        private System.Windows.Forms.CheckBox cbCheckDriverUpgrade;
        private System.Windows.Forms.CheckBox cbCheckGallaDorUpgrade;
        private System.Windows.Forms.CheckBox cbCheckBELDEVIAUpgrade;
    }
}
