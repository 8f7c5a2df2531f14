namespace BELDEVIA.View
{
    partial class DeviceView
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceView));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tvDevices = new BELDEVIA.UserControls.CustomTreeListView();
            this.tvDeviceTreeColName = new BrightIdeasSoftware.OLVColumn();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.dockInfo = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.cmsDeleteGallaDor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsAddPXIChassis = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmManagePXIChassis = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsAddRemoteDevice = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddRemoteDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsEnableDisableDDA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmEnableDDA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoteDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsManageChassisIndex = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmResetChassisNumber = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvDevices)).BeginInit();
            this.cmsDeleteGallaDor.SuspendLayout();
            this.cmsAddPXIChassis.SuspendLayout();
            this.cmsAddRemoteDevice.SuspendLayout();
            this.cmsEnableDisableDDA.SuspendLayout();
            this.cmsManageChassisIndex.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.AutoScroll = true;
            this.splitContainer2.Panel1.Controls.Add(this.tvDevices);
            this.splitContainer2.Panel1MinSize = 258;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.dockInfo);
            this.splitContainer2.Size = new System.Drawing.Size(1075, 571);
            this.splitContainer2.SplitterDistance = 328;
            this.splitContainer2.SplitterWidth = 3;
            this.splitContainer2.TabIndex = 1;
            // 
            // tvDevices
            // 
            this.tvDevices.AllColumns.Add(this.tvDeviceTreeColName);
            this.tvDevices.CellEditUseWholeCell = false;
            this.tvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.tvDeviceTreeColName});
            this.tvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.tvDevices.HideSelection = false;
            this.tvDevices.Location = new System.Drawing.Point(0, 0);
            this.tvDevices.MultiSelect = false;
            this.tvDevices.Name = "tvDevices";
            this.tvDevices.SelectedBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.tvDevices.SelectedForeColor = System.Drawing.SystemColors.WindowText;
            this.tvDevices.ShowGroups = false;
            this.tvDevices.Size = new System.Drawing.Size(328, 571);
            this.tvDevices.SmallImageList = this.imgList;
            this.tvDevices.TabIndex = 0;
            this.tvDevices.UnfocusedSelectedBackColor = System.Drawing.SystemColors.InactiveCaption;
            this.tvDevices.UseCompatibleStateImageBehavior = false;
            this.tvDevices.View = System.Windows.Forms.View.Details;
            this.tvDevices.VirtualMode = true;
            this.tvDevices.Expanding += new System.EventHandler<BrightIdeasSoftware.TreeBranchExpandingEventArgs>(this.tvDevices_Expanding);
            this.tvDevices.CellEditStarting += new BrightIdeasSoftware.CellEditEventHandler(this.tvDevices_CellEditStarting);
            this.tvDevices.FormatRow += new System.EventHandler<BrightIdeasSoftware.FormatRowEventArgs>(this.tvDevices_FormatRow);
            this.tvDevices.SelectedIndexChanged += new System.EventHandler(this.tvDevices_SelectedIndexChanged);
            this.tvDevices.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tvDevices_MouseClick);
            // 
            // tvDeviceTreeColName
            // 
            this.tvDeviceTreeColName.AspectName = "DisplayName";
            this.tvDeviceTreeColName.FillsFreeSpace = true;
            this.tvDeviceTreeColName.Groupable = false;
            this.tvDeviceTreeColName.IsEditable = false;
            this.tvDeviceTreeColName.MinimumWidth = 280;
            this.tvDeviceTreeColName.ShowTextInHeader = false;
            this.tvDeviceTreeColName.Sortable = false;
            this.tvDeviceTreeColName.Width = 300;
            this.tvDeviceTreeColName.WordWrap = true;
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "System");
            this.imgList.Images.SetKeyName(1, "AllDevices");
            this.imgList.Images.SetKeyName(2, "DeviceConnected");
            this.imgList.Images.SetKeyName(3, "DeviceDisconnected");
            this.imgList.Images.SetKeyName(4, "Updating");
            this.imgList.Images.SetKeyName(5, "PeripheralPXI");
            this.imgList.Images.SetKeyName(6, "Peripheral_PXI_Disconnected");
            this.imgList.Images.SetKeyName(7, "PeripheralPXI_Upgrade");
            this.imgList.Images.SetKeyName(8, "PeripheralPXI_Upgrade");
            this.imgList.Images.SetKeyName(9, "Peripheral_PXI_Warning");
            this.imgList.Images.SetKeyName(10, "PeripheralPCI");
            this.imgList.Images.SetKeyName(11, "Peripheral_PCI_Disconnected");
            this.imgList.Images.SetKeyName(12, "PeripheralPCI_Upgrade");
            this.imgList.Images.SetKeyName(13, "Peripheral_PCI_Warning");
            this.imgList.Images.SetKeyName(14, "Peripheral_USB");
            this.imgList.Images.SetKeyName(15, "Peripheral_USB_Disconnected");
            this.imgList.Images.SetKeyName(16, "Peripheral_USB_Upgrade");
            this.imgList.Images.SetKeyName(17, "Chassis");
            this.imgList.Images.SetKeyName(18, "SystemModule");
            this.imgList.Images.SetKeyName(19, "refresh_1");
            this.imgList.Images.SetKeyName(20, "refresh_2");
            this.imgList.Images.SetKeyName(21, "refresh_3");
            this.imgList.Images.SetKeyName(22, "refresh_4");
            this.imgList.Images.SetKeyName(23, "refresh_5");
            this.imgList.Images.SetKeyName(24, "refresh_6");
            this.imgList.Images.SetKeyName(25, "refresh_7");
            this.imgList.Images.SetKeyName(26, "refresh_8");
            this.imgList.Images.SetKeyName(27, "NetworkDevices");
            this.imgList.Images.SetKeyName(28, "NetworkDevice");
            this.imgList.Images.SetKeyName(29, "NoDriverDeviceConnected");
            this.imgList.Images.SetKeyName(30, "NoDriverPeripheralPXI");
            this.imgList.Images.SetKeyName(31, "NoDriverPeripheralPCI");
            this.imgList.Images.SetKeyName(32, "NetworkDeviceOffline");
            this.imgList.Images.SetKeyName(33, "NetworkDevicesDisabled");
            this.imgList.Images.SetKeyName(34, "NetworkDeviceUpgrading");
            // 
            // dockInfo
            // 
            this.dockInfo.BackColor = System.Drawing.SystemColors.Window;
            this.dockInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockInfo.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockInfo.Location = new System.Drawing.Point(0, 0);
            this.dockInfo.Name = "dockInfo";
            this.dockInfo.Size = new System.Drawing.Size(744, 571);
            this.dockInfo.TabIndex = 0;
            // 
            // cmsDeleteGallaDor
            // 
            this.cmsDeleteGallaDor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmsDeleteGallaDor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteDToolStripMenuItem});
            this.cmsDeleteGallaDor.Name = "cmsDeleteGallaDor";
            this.cmsDeleteGallaDor.Size = new System.Drawing.Size(124, 26);
            // 
            // deleteDToolStripMenuItem
            // 
            this.deleteDToolStripMenuItem.Image = global::BELDEVIA.Properties.Resources.delete;
            this.deleteDToolStripMenuItem.Name = "deleteDToolStripMenuItem";
            this.deleteDToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.deleteDToolStripMenuItem.Text = "Delete(&D)";
            this.deleteDToolStripMenuItem.Click += new System.EventHandler(this.deleteDToolStripMenuItem_Click);
            // 
            // cmsAddPXIChassis
            // 
            this.cmsAddPXIChassis.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmsAddPXIChassis.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmManagePXIChassis});
            this.cmsAddPXIChassis.Name = "cmsAddPXIChassis";
            this.cmsAddPXIChassis.Size = new System.Drawing.Size(197, 26);
            // 
            // tsmManagePXIChassis
            // 
            this.tsmManagePXIChassis.Image = global::BELDEVIA.Properties.Resources.AddChassis;
            this.tsmManagePXIChassis.Name = "tsmManagePXIChassis";
            this.tsmManagePXIChassis.Size = new System.Drawing.Size(196, 22);
            this.tsmManagePXIChassis.Text = "Manage PXI Chassis(&N)";
            this.tsmManagePXIChassis.Click += new System.EventHandler(this.tsmNewPXIChassis_Click);
            // 
            // cmsAddRemoteDevice
            // 
            this.cmsAddRemoteDevice.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmsAddRemoteDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddRemoteDevice});
            this.cmsAddRemoteDevice.Name = "cmsAddPXIChassis";
            this.cmsAddRemoteDevice.Size = new System.Drawing.Size(196, 26);
            this.cmsAddRemoteDevice.Opening += new System.ComponentModel.CancelEventHandler(this.cmsAddRemoteDevice_Opening);
            // 
            // tsmAddRemoteDevice
            // 
            this.tsmAddRemoteDevice.Image = global::BELDEVIA.Properties.Resources.AddNetworkDevice;
            this.tsmAddRemoteDevice.Name = "tsmAddRemoteDevice";
            this.tsmAddRemoteDevice.Size = new System.Drawing.Size(195, 22);
            this.tsmAddRemoteDevice.Text = "Add Remote Device(&N)";
            this.tsmAddRemoteDevice.Click += new System.EventHandler(this.tsmAddRemoteDevice_Click);
            // 
            // cmsEnableDisableDDA
            // 
            this.cmsEnableDisableDDA.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmsEnableDisableDDA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmEnableDDA,
            this.tsmRemoteDelete});
            this.cmsEnableDisableDDA.Name = "cmsAddPXIChassis";
            this.cmsEnableDisableDDA.Size = new System.Drawing.Size(129, 48);
            // 
            // tsmEnableDDA
            // 
            this.tsmEnableDDA.Image = global::BELDEVIA.Properties.Resources.disable;
            this.tsmEnableDDA.Name = "tsmEnableDDA";
            this.tsmEnableDDA.Size = new System.Drawing.Size(128, 22);
            this.tsmEnableDDA.Text = "Disable(&D)";
            this.tsmEnableDDA.Click += new System.EventHandler(this.tsmEnableDDA_Click);
            // 
            // tsmRemoteDelete
            // 
            this.tsmRemoteDelete.Image = global::BELDEVIA.Properties.Resources.delete;
            this.tsmRemoteDelete.Name = "tsmRemoteDelete";
            this.tsmRemoteDelete.Size = new System.Drawing.Size(128, 22);
            this.tsmRemoteDelete.Text = "Delete(&D)";
            this.tsmRemoteDelete.Visible = false;
            this.tsmRemoteDelete.Click += new System.EventHandler(this.tsmRemoteDelete_Click);
            // 
            // cmsManageChassisIndex
            // 
            this.cmsManageChassisIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmsManageChassisIndex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmResetChassisNumber});
            this.cmsManageChassisIndex.Name = "cmsAddPXIChassis";
            this.cmsManageChassisIndex.Size = new System.Drawing.Size(207, 48);
            // 
            // tsmResetChassisNumber
            // 
            this.tsmResetChassisNumber.Image = global::BELDEVIA.Properties.Resources.AddChassis;
            this.tsmResetChassisNumber.Name = "tsmResetChassisNumber";
            this.tsmResetChassisNumber.Size = new System.Drawing.Size(206, 22);
            this.tsmResetChassisNumber.Text = "Reset Chassis Number(&R)";
            this.tsmResetChassisNumber.Click += new System.EventHandler(this.tsmManageChassisIndex_Click);
            // 
            // DeviceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1075, 571);
            this.Controls.Add(this.splitContainer2);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "DeviceView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.DeviceManagerView_Load);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tvDevices)).EndInit();
            this.cmsDeleteGallaDor.ResumeLayout(false);
            this.cmsAddPXIChassis.ResumeLayout(false);
            this.cmsAddRemoteDevice.ResumeLayout(false);
            this.cmsEnableDisableDDA.ResumeLayout(false);
            this.cmsManageChassisIndex.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ImageList imgList;
        private BrightIdeasSoftware.OLVColumn tvDeviceTreeColName;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockInfo;
        private System.Windows.Forms.ContextMenuStrip cmsDeleteGallaDor;
        private System.Windows.Forms.ToolStripMenuItem deleteDToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmsAddPXIChassis;
        private System.Windows.Forms.ToolStripMenuItem tsmManagePXIChassis;
        internal BELDEVIA.UserControls.CustomTreeListView tvDevices;
        private System.Windows.Forms.ContextMenuStrip cmsAddRemoteDevice;
        private System.Windows.Forms.ToolStripMenuItem tsmAddRemoteDevice;
        private System.Windows.Forms.ContextMenuStrip cmsEnableDisableDDA;
        private System.Windows.Forms.ToolStripMenuItem tsmEnableDDA;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoteDelete;
        private System.Windows.Forms.ContextMenuStrip cmsManageChassisIndex;
        private System.Windows.Forms.ToolStripMenuItem tsmResetChassisNumber;
    }
}
