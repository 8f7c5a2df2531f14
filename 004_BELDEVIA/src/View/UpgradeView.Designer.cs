namespace BELDEVIA.View
{
	partial class UpgradeView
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeView));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.pbTotalProgress = new System.Windows.Forms.ProgressBar();
			this.btAbort = new System.Windows.Forms.Button();
			this.tbDetail = new System.Windows.Forms.TextBox();
			this.bgwDoDriverUpgrade = new System.ComponentModel.BackgroundWorker();
			this.bgwDoFirmwareUpgrade = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.pbTotalProgress);
			this.splitContainer1.Panel1MinSize = 42;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.btAbort);
			this.splitContainer1.Panel2.Controls.Add(this.tbDetail);
			this.splitContainer1.Size = new System.Drawing.Size(495, 203);
			this.splitContainer1.SplitterDistance = 42;
			this.splitContainer1.SplitterWidth = 1;
			this.splitContainer1.TabIndex = 2;
			// 
			// pbTotalProgress
			// 
			this.pbTotalProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pbTotalProgress.Location = new System.Drawing.Point(3, 3);
			this.pbTotalProgress.Name = "pbTotalProgress";
			this.pbTotalProgress.Size = new System.Drawing.Size(489, 36);
			this.pbTotalProgress.TabIndex = 1;
			// 
			// btAbort
			// 
			this.btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btAbort.ForeColor = System.Drawing.Color.DarkRed;
			this.btAbort.Location = new System.Drawing.Point(435, 124);
			this.btAbort.Name = "btAbort";
			this.btAbort.Size = new System.Drawing.Size(57, 33);
			this.btAbort.TabIndex = 1;
			this.btAbort.Text = "Abort";
			this.btAbort.UseVisualStyleBackColor = true;
			this.btAbort.Click += new System.EventHandler(btAbort_Click);
			// 
			// tbDetail
			// 
			this.tbDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbDetail.Location = new System.Drawing.Point(0, 0);
			this.tbDetail.Multiline = true;
			this.tbDetail.Name = "tbDetail";
			this.tbDetail.ReadOnly = true;
			this.tbDetail.Size = new System.Drawing.Size(495, 160);
			this.tbDetail.TabIndex = 0;
			this.tbDetail.TabStop = false;
			this.tbDetail.MouseDown += new System.Windows.Forms.MouseEventHandler(tbDetail_MouseDown);
			// 
			// bgwDoDriverUpgrade
			// 
			this.bgwDoDriverUpgrade.WorkerReportsProgress = true;
			this.bgwDoDriverUpgrade.WorkerSupportsCancellation = true;
			this.bgwDoDriverUpgrade.DoWork += new System.ComponentModel.DoWorkEventHandler(bgwDoDriverUpgrade_DoWork);
			this.bgwDoDriverUpgrade.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bgwDoDriverUpgrade_ProgressChanged);
			this.bgwDoDriverUpgrade.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgwDoDriverUpgrade_RunWorkerCompleted);
			// 
			// bgwDoFirmwareUpgrade
			// 
			this.bgwDoFirmwareUpgrade.WorkerReportsProgress = true;
			this.bgwDoFirmwareUpgrade.WorkerSupportsCancellation = true;
			this.bgwDoFirmwareUpgrade.DoWork += new System.ComponentModel.DoWorkEventHandler(bgwDoFirmwareUpgrade_DoWork);
			this.bgwDoFirmwareUpgrade.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bgwDoFirmwareUpgrade_ProgressChanged);
			this.bgwDoFirmwareUpgrade.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgwDoFirmwareUpgrade_RunWorkerCompleted);
			// 
			// UpgradeView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(495, 203);
			this.Controls.Add(this.splitContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpgradeView";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(UpgradeView_FormClosing);
			this.Load += new System.EventHandler(DriverUpgradeView_Load);
			this.Shown += new System.EventHandler(UpgradeView_Shown);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TextBox tbDetail;
		private System.ComponentModel.BackgroundWorker bgwDoDriverUpgrade;
		private System.Windows.Forms.ProgressBar pbTotalProgress;
		private System.ComponentModel.BackgroundWorker bgwDoFirmwareUpgrade;
		private System.Windows.Forms.Button btAbort;
	}
}
