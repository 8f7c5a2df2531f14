/*
 * Handles the context menu shared by the remote file trees, and also drives the device's driver
 * upgrade and the refresh of its info panel. Each menu handler checks which control opened
 * cmsRmtFileMg. It then forwards to the app file tree's or startup list's own button handlers, or
 * works on one of the external storage tree views directly. Slow remote work (upload, download,
 * unzip) runs on a worker task, and results go back to the UI thread through Invoke or
 * BeginInvoke, which also clear the tree's wait cursor. The driver upgrade may first offer a
 * runtime install, then opens an upgrade dialog, and refreshes the device list one second after
 * either dialog returns OK. UpdateDisplay copies the remote models into the labels, hides empty
 * ones, and switches tabs and controls on or off by online state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util;
using BrightIdeasSoftware;
using BELDEVIA.Util.Remote;
using BELDEVIA.VersionManage.Data;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using System.ComponentModel.Design;
using Renci.SshNet.Sftp;
using System.Runtime.InteropServices;
using System.IO.Compression;


namespace BELDEVIA.View
{
    partial class DDAInfoView : WeifenLuo.WinFormsUI.Docking.DockContent, IDDAInfoView
    {
		/// <summary>
		/// Routes Delete by the control that opened the menu: the app file tree goes to
		/// btAppDelete_Click, the startup list to btStartupDelete_Click, and an external storage
		/// tree is handled here with a confirmation, a synchronous delete and a folder refresh.
		/// Passing tsmDelete as the sender lets the forwarded handlers run as if their own button
		/// was pressed.
		/// </summary>
		private void tsmDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu item is shared, so the handler acts only when it is the real sender and
                // the menu recorded which control opened it; otherwise there is no target to act
                // on.
                if (null == sender || sender != this.tsmDelete || null == this.cmsRmtFileMg.SourceControl)
                    return;
                
                if (this.cmsRmtFileMg.SourceControl == this.tlvFileTree)
                    this.btAppDelete_Click(this.tsmDelete, null);
                else if (this.cmsRmtFileMg.SourceControl == this.olvAppList)
                    this.btStartupDelete_Click(this.tsmDelete, null);
                else if(GetAllExtStorageTLV().Exists(t=>t==this.cmsRmtFileMg.SourceControl))
                {
                    BrightIdeasSoftware.TreeListView tlv = this.cmsRmtFileMg.SourceControl as BrightIdeasSoftware.TreeListView;
                    // The selected tree item is read as a RemoteFileTreeInfo; its IsFolder flag
                    // only chooses the wording of the confirmation.
                    BELDEVIA.Util.Remote.RemoteFileTreeInfo rinfo = tlv.SelectedObject as BELDEVIA.Util.Remote.RemoteFileTreeInfo;
                    if (DialogResult.Cancel == MessageBox.Show(Mainview.Instance, "Sure to delete selected " + (rinfo.IsFolder ? "folder? " : "file? "), "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk))
                        return;

                    try
                    {
                        // Runs on the UI thread, so the tree stays blocked until the delete and
                        // refresh finish; any exception from either is shown as a message instead
                        // of the success box.
                        DeleteFolderOrFile(rinfo);
                        // refresh current folder
                        RefreshExtStorageSelectedFolder(tlv, true);
                        // The deleted item is gone after the refresh, so the selection is cleared
                        // rather than left pointing at it.
                        tlv.SelectedObject = null;
                        MessageBox.Show(Mainview.Instance, "Delete success.", "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                    }
                    catch (System.Exception ex)
                    { MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation); }
                }
            }

            catch { }
        }

        /// <summary>
        /// Upload from the app file tree is forwarded to btAppUpload_Click; for an external storage
        /// tree the user picks local files, which are uploaded into the selected folder on a worker
        /// task.
        /// </summary>
        private void tsmUpload_Click(object sender, EventArgs e)
        {
            try
            {
                if (null == sender || sender != this.tsmUpload || null == this.cmsRmtFileMg.SourceControl)
                    return;

                if (this.cmsRmtFileMg.SourceControl == this.tlvFileTree)
                    this.btAppUpload_Click(this.tsmUpload, null);
                else if (GetAllExtStorageTLV().Exists(t => t == this.cmsRmtFileMg.SourceControl))
                {
                    BrightIdeasSoftware.TreeListView senderTLV = this.cmsRmtFileMg.SourceControl as BrightIdeasSoftware.TreeListView;
                    // Receives the number of files UploadFiles reports as uploaded, which picks
                    // the result message.
                    int ret = 0;
                    BELDEVIA.Util.Remote.RemoteFileTreeInfo rotempinfo = null;
                    // Only the first top-level object is read: its Parent is the folder whose
                    // contents the tree is showing, used as the target when nothing is selected.
                    // With an empty tree it stays null.
                    foreach (var child in senderTLV.Objects)
                    {
                        rotempinfo = (child as BELDEVIA.Util.Remote.RemoteFileTreeInfo).Parent;
                        break;
                    }
                    BELDEVIA.Util.Remote.RemoteFileTreeInfo selected = senderTLV.SelectedObject == null ? rotempinfo : senderTLV.SelectedObject as BELDEVIA.Util.Remote.RemoteFileTreeInfo;
                    // Files can only go into a folder, so a selected file ends the handler without
                    // a message.
                    if (!selected.IsFolder)
                        return;

                    //open dialog modal
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Filter = "(*.*)|*.*";
                    // Several files may be chosen; all of their paths are passed to UploadFiles in
                    // one call.
                    ofd.Multiselect = true;
                    if (DialogResult.OK != ofd.ShowDialog(Mainview.Instance))
                        return;

                    List<string> filesList = ofd.FileNames.ToList();
                    if (null == filesList || 0 == filesList.Count)
                        return;

                    // The wait cursor stays on until the refresh posted from the finally block
                    // runs on the UI thread.
                    senderTLV.UseWaitCursor = true;
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // Example: with 5 files chosen, a result of 5 gives the success box, 3
                            // gives "Upload 3 files success." as a warning, and 0 gives the
                            // failure box. Any result that is neither equal to the count nor
                            // between 1 and count minus 1 also lands on the failure box. Each
                            // message is posted with BeginInvoke because this code runs on the
                            // worker thread.
                            ret = UploadFiles(selected, filesList);
                            if (ret == filesList.Count)
                                this.BeginInvoke(new Action(() => { MessageBox.Show(Mainview.Instance, "Upload all files success.", "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk); }));
                            else if (filesList.Count > ret && ret > 0)
                                this.BeginInvoke(new Action(() => { MessageBox.Show(Mainview.Instance, string.Format( "Upload {0} files success.", ret), "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation); }));
                            else
                                this.BeginInvoke(new Action(() => { MessageBox.Show(Mainview.Instance, "Upload all files failed.", "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop); }));
                            
                        }
                        catch (System.Exception ex)
                        { this.BeginInvoke(new Action(() => { MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation); })); }
                        finally
                        {
                            // current expanded folder no change , but new files were added , so refresh its children, but not himself
                            this.BeginInvoke(new Action(() => {
                                try
                                {
                                    // Runs after both success and failure, so files that did reach
                                    // the device show up. The target folder is then expanded so
                                    // its new children are visible.
                                    RefreshExtStorageSelectedFolder(senderTLV, false);
                                
                                    senderTLV.UseWaitCursor = false;
                                    senderTLV.Expand(selected);
                                }
                                catch {} ;

                            }));
                        }
                    });
                }
            }
            catch { }
        }

        /// <summary>
        /// Download works for both the app file tree and the external storage trees: the user picks
        /// a local directory, confirms any overwrite, and the file or folder is copied there on a
        /// worker task.
        /// </summary>
        private void tsmDownload_Click(object sender, EventArgs e)
        {
            try
            {
                if (null == sender || sender != this.tsmDownload || null == this.cmsRmtFileMg.SourceControl)
                    return;

                BrightIdeasSoftware.TreeListView senderTLV = null;
                BELDEVIA.Util.Remote.RemoteFileTreeInfo selected = null;
                if (this.cmsRmtFileMg.SourceControl == this.tlvFileTree)
                    senderTLV = this.tlvFileTree;
                else if (GetAllExtStorageTLV().Exists(t => t == this.cmsRmtFileMg.SourceControl))
                    senderTLV = this.cmsRmtFileMg.SourceControl as BrightIdeasSoftware.TreeListView;
 
                // Nothing selected, or an item that is not a RemoteFileTreeInfo, ends the handler.
                selected = senderTLV.SelectedObject as BELDEVIA.Util.Remote.RemoteFileTreeInfo;
                if (null == selected)
                    return;

                //choose directory dialog
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.Description = "Choose target directory...";
                fbd.ShowNewFolderButton = true;
                if (DialogResult.OK != fbd.ShowDialog( Mainview.Instance) )
                    return;

                // The overwrite check looks for an entry with the item's name under the chosen
                // directory; e.g. folder "logs" into C:\dl checks C:\dl\logs. Answering No returns
                // before anything is downloaded.
                if (selected.IsFolder)
                {
                    //文件已存在
                    DirectoryInfo lpath = new DirectoryInfo(Path.Combine(fbd.SelectedPath, selected.Name));
                    if (lpath.Exists &&
                        DialogResult.Yes != MessageBox.Show(Mainview.Instance, "The directory already exists. Do you want to overwrite all the content in this directory?",
                            "ZALBERIO Device Manager",
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Question))
                        return;
                }
                else
                {
                    
                    if (File.Exists(Path.Combine(fbd.SelectedPath, selected.Name)) &&
                        DialogResult.Yes != MessageBox.Show(Mainview.Instance, "The file already exists. Do you want to overwrite it?",
                            "ZALBERIO Device Manager",
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Question))
                        return;
                }
                senderTLV.UseWaitCursor = true;
                // The download runs off the UI thread. An exception from DownloadFiles is shown
                // as a message and the wait cursor is cleared.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        DownloadFiles(selected, fbd.SelectedPath);
                        // Invoke blocks the worker until the success box is closed, so the wait
                        // cursor is only cleared after the user dismisses it.
                        this.Invoke(new Action(
                            () =>
                            {
                                MessageBox.Show(Mainview.Instance, "Download success.", "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                                senderTLV.UseWaitCursor = false;
                            }));
                    }
                    catch (System.Exception ex)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            // On failure the cursor is cleared first, before the modal error box,
                            // so the tree no longer looks busy while the box is open.
                            senderTLV.UseWaitCursor = false;
                            MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }));
                    }
                });
            }
            catch { }
        }

        /// <summary>
        /// Unzip runs UnzipFile on a worker task, shows the result, then refreshes whichever tree
        /// the item came from.
        /// </summary>
        private void tsmUnzip_Click(object sender, EventArgs e)
        {
            try
            {

                if (null == sender || sender != this.tsmUnzip || null == this.cmsRmtFileMg.SourceControl)
                    return;

                BrightIdeasSoftware.TreeListView senderTLV = null;
                BELDEVIA.Util.Remote.RemoteFileTreeInfo selected = null;
                if (this.cmsRmtFileMg.SourceControl == this.tlvFileTree)
                    senderTLV = this.tlvFileTree;
                else if (GetAllExtStorageTLV().Exists(t => t == this.cmsRmtFileMg.SourceControl))
                    senderTLV = this.cmsRmtFileMg.SourceControl as BrightIdeasSoftware.TreeListView;
                selected = senderTLV.SelectedObject as BELDEVIA.Util.Remote.RemoteFileTreeInfo;
                if (null == selected)
                    return;

                senderTLV.UseWaitCursor = true;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // A return of 0 counts as success; any other value shows the failure box.
                        if (UnzipFile(selected) == 0)
                            this.BeginInvoke(new Action(() =>
                                { MessageBox.Show(Mainview.Instance, "Unzip success.", "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk); }));
                        else
                            this.BeginInvoke(new Action(() =>
                                { MessageBox.Show(Mainview.Instance, "Unzip failed.", "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop); }));

                        // SourceControl is read again here, after the unzip, to choose the
                        // refresh. The app file tree is refreshed through btAppRefresh_Click with
                        // tsmRefresh as the sender; any other tree gets
                        // RefreshExtStorageSelectedFolder.
                        if (this.cmsRmtFileMg.SourceControl == this.tlvFileTree)
                            this.BeginInvoke( new Action ( () => {  btAppRefresh_Click(this.tsmRefresh, null); }));
                        else this.BeginInvoke(new Action(() =>
                        {
                            RefreshExtStorageSelectedFolder(senderTLV, true);
                        }));
                    }
                    catch (System.Exception ex)
                    { this.BeginInvoke(new Action(() => { MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop); })); }

                    // Sits outside the try, so the cursor is cleared after both success and a
                    // caught exception.
                    this.BeginInvoke(new Action(() =>
                        {        senderTLV.UseWaitCursor = false;   }));
                });
            }
            catch { }
        }

        /// <summary>
        /// Edit only applies to the startup list and is forwarded to btStartupEdit_Click; for other
        /// controls the click does nothing.
        /// </summary>
        private void tsmEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (null == sender || sender != this.tsmEdit || null == this.cmsRmtFileMg.SourceControl)
                    return;
                if (this.cmsRmtFileMg.SourceControl == this.olvAppList)
                    this.btStartupEdit_Click(this.tsmEdit, null);
            }
            catch { }
        }

        /// <summary>
        /// Auto start only applies to the app file tree and is forwarded to btSetStartup_Click.
        /// </summary>
        private void tsmAutoStart_Click(object sender, EventArgs e)
        {
            try
            {
                if (null == sender || sender != this.tsmAutoStart || null == this.cmsRmtFileMg.SourceControl)
                    return;
                if (this.cmsRmtFileMg.SourceControl == this.tlvFileTree)
                    this.btSetStartup_Click(this.tsmAutoStart, null);
            }
            catch { }
        }

        /// <summary>
        /// When the system time label changes visibility, jyflSetting is repainted from a worker
        /// task on the UI thread.
        /// </summary>
        private void lblbSysTime_VisibleChanged(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
                { 
                    // The short delay runs after this handler has returned, so the repaint happens
                    // once the visibility change has been processed.
                    Task.Delay(10).Wait();

                    try
                    {
                        // A disposed form would make Invoke throw, so the repaint is skipped in
                        // that case.
                        if (this.Disposing || this.IsDisposed)
                            return;
                        //don't use begininvoke because scroll bar AbleStyle cause flicker.                        
                        this.Invoke(new Action(()=>
                        {
                            this.jyflSetting.Update();
                            this.jyflSetting.Refresh();
                        })); 
                    }
                    catch { }
                });
        }

        /// <summary>
        /// Upgrades the device driver in two stages: an optional runtime install or upgrade when
        /// the installed runtime is older than the latest driver needs, then the driver upgrade
        /// dialog. The driver stage is local or remote, and the remote one is done with SSH
        /// credentials for the device.
        /// </summary>
        private void tsbUpgradeDrv_Click(object sender, EventArgs e)
        {
            // now must check fw rtm here. if not , we need flash firm
            PeripheralInfo currentPeripheral = _peripheralInfo;
            // Only DDA device nodes can be upgraded here; any other node type ends the handler.
            if (_controller.Node.Type != NodeType.JYDDADevice)
                return;

            // The driver upgrade needs a minimum GallaDor runtime. If the installed one is older,
            // or absent, the user is offered the runtime install first. Choosing No still
            // continues to the driver upgrade, while Cancel stops here.
            if (null != currentPeripheral.RemoteLatestDriverVersion
                && VersionManage.VersionUtility.CompareVersion((currentPeripheral.RemoteLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired, (DeviceController.Instance.View as IDeviceView).GallaDorVersion) > 0)
            {
                // A missing installed runtime version (null or empty) gives the install prompt and
                // InstallRuntime type; an existing older one gives the upgrade prompt, showing
                // both versions.
                string tips = string.Empty;
                UpgradeType utype = UpgradeType.NotSet;
                if ((DeviceController.Instance.View as IDeviceView).GallaDorVersion == null || (DeviceController.Instance.View as IDeviceView).GallaDorVersion == string.Empty)
                {
                    tips = "The GallaDor runtime (" + (currentPeripheral.RemoteLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired + "at least) " +
                            "required by this device is not installed correctly! \n " +
                            "Do you want to install the latest GallaDorRuntime now?";
                    utype = UpgradeType.InstallGallaDorRuntime;
                }
                else
                {
                    tips = "The GallaDor runtime required by this device must be " + (currentPeripheral.RemoteLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired + " at least.\n" +
                                " Current installed is V" + (DeviceController.Instance.View as IDeviceView).GallaDorVersion + ". Do you want to upgrade now?";
                    utype = UpgradeType.UpgradeGallaDorRuntime;

                }
                DialogResult tipsRes = MessageBox.Show(this, tips, "ZALBERIO Device Manager", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (DialogResult.Yes == tipsRes)
                { // install
                    // The runtime stage uses the PeripheralInfo stored in the node's Tag, while
                    // the driver stage below uses the one captured from _peripheralInfo at the
                    // start.
                    BELDEVIA.Model.PeripheralInfo pInfo = _controller.Node.Tag as BELDEVIA.Model.PeripheralInfo;
                    // This check requires a DDA device node, matching the check at the start of
                    // the method.
                    if (_controller.Node.Type != BELDEVIA.Model.NodeType.JYDDADevice)
                        return;
                    UpgradeController uController = new UpgradeController();
                    (uController.View as IUpgradeView).PeripheralInfo = pInfo;
                    (uController.View as IUpgradeView).UpgradeType = utype;
                    // After OK, a worker waits one second and then posts a device list update to
                    // DeviceView's UI thread. Its flag set differs from the one used after the
                    // driver upgrade.
                    if (Mainview.Instance.ShowDialogForm(uController.View.Form) == DialogResult.OK)
                    { Task.Factory.StartNew(() =>
                        {
                            //sleep:give 1s for closing upgradeport
                            System.Threading.Thread.Sleep(1000);
                            ((DeviceController.Instance.View as DeviceView)).BeginInvoke(new Action(() =>
                            { DeviceController.Instance.UpdateDeviceList(false, true, true, true, false, false); }));
                        }); }
                }
                else if (DialogResult.Cancel == tipsRes)
                    return;
            }

            // Set only after the runtime stage; the finally block clears it on every exit from the
            // try, including the early returns.
            _isUpgrading = true;
            try
            {
                if (_controller.Node.Type != BELDEVIA.Model.NodeType.JYDDADevice)
                    return;
                // The upgrade type is InstallDriver when the tips text contains "Install Local
                // Driver" and _upgradeLocalDriver is set, UpgradeLocalDriver otherwise, and
                // UpgradeRemoteDriver when _upgradeLocalDriver is false.
                UpgradeController uController2 = new UpgradeController();
                (uController2.View as IUpgradeView).PeripheralInfo = currentPeripheral;
                (uController2.View as IUpgradeView).UpgradeType = this._upgradeLocalDriver? (this.tbTips.Text.Contains("Install Local Driver") ? UpgradeType.InstallDriver : UpgradeType.UpgradeLocalDriver): UpgradeType.UpgradeRemoteDriver;

                // A remote upgrade needs SSH credentials cached per device UUID in _sshUserPasswd.
                // If none are cached, GetPasswd is asked for them, and a false result stops the
                // upgrade. The first IP address of the remote device is used as the target.
                if (!this._upgradeLocalDriver)
                {
                    bool hasCredentials = false;
                    if (!_sshUserPasswd.ContainsKey(this._remoteDeviceInfo.UUID))
                        hasCredentials = this.GetPasswd();
                    else
                        hasCredentials = true;
                    if (hasCredentials == false)
                        return;
                    (uController2.View as IUpgradeView).RemoteIpAddress = this._remoteDeviceInfo.IPAddress.First();
                    (uController2.View as IUpgradeView).RemoteUser = _sshUserPasswd[this._remoteDeviceInfo.UUID].User;
                    (uController2.View as IUpgradeView).RemotePasswd = _sshUserPasswd[this._remoteDeviceInfo.UUID].Passwd;
                    (uController2.View as IUpgradeView).LocalDriverPath = this._upgradeRemoteDriverLocalPath;
                }
                // The device list is refreshed only when the upgrade dialog returns OK, again
                // after a one-second wait on a worker task.
                if (Mainview.Instance.ShowDialogForm(uController2.View.Form) == DialogResult.OK)
                {
                    Task.Factory.StartNew(() =>
                    {
                        //sleep:give 1s for closing upgradeport
                        System.Threading.Thread.Sleep(1000);
                        ((DeviceController.Instance.View as DeviceView)).BeginInvoke(new Action(() =>
                        { DeviceController.Instance.UpdateDeviceList(false, false, false, false, true, true); }));
                    });
                }
            }
            catch (System.Exception ex)
            { MessageBox.Show(this, ex.Message, "ZALBERIO Device Manager", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); }
            finally
            { _isUpgrading = false; }
        }
        /// <summary>
        /// Fills the info panel from _remoteGallaDorModel, _remoteSysInfo, _remoteSysModel and
        /// _peripheralInfo, then enables or disables the online-only parts.
        /// </summary>
        private void UpdateDisplay()
        {
            try
            {
                this.lbtbAlias.TextBoxText = this._remoteGallaDorModel.AliasName;
                this.lbHostName.Label2Text = this._remoteSysInfo.HostName;
                // The first address in IPAddressList is shown; a null or empty list gives an empty
                // label, which the visibility step below then hides.
                this.lbIPAddr.Label2Text = (this._remoteSysInfo.IPAddressList != null && this._remoteSysInfo.IPAddressList.Count > 0) ? this._remoteSysInfo.IPAddressList[0] : string.Empty;
                this.lbDNSName.Label2Text = this._remoteSysInfo.DNSName;
                this.lblbModel.Label2Text = this._peripheralInfo.Model;
                this.jyllSN.Label2Text = this._remoteGallaDorModel.SerialNumber;
                this.lbVendor.Label2Text = this._peripheralInfo.Vendor;
                this.lbOS.Label2Text = this._remoteSysModel.OS;
                this.lbtbCmt.TextBoxText = this._remoteSysModel.Comment;

                // Each info label is hidden when its text is blank.
                this.lbHostName.Visible = !string.IsNullOrWhiteSpace(this.lbHostName.Label2Text);
                this.lbIPAddr.Visible = !string.IsNullOrWhiteSpace(this.lbIPAddr.Label2Text);
                this.lbDNSName.Visible = !string.IsNullOrWhiteSpace(this.lbDNSName.Label2Text);
                this.lblbModel.Visible = !string.IsNullOrWhiteSpace(this.lblbModel.Label2Text);
                this.jyllSN.Visible = !string.IsNullOrWhiteSpace(this.jyllSN.Label2Text);
                this.lbVendor.Visible   = !string.IsNullOrWhiteSpace(this.lbVendor.Label2Text);
                this.lbOS.Visible       = !string.IsNullOrWhiteSpace(this.lbOS.Label2Text);
                this.lblbSysTime.Visible = !string.IsNullOrWhiteSpace(this.lblbSysTime.Label2Text);
                // The comment box stays visible when online, even when empty, so a comment can be
                // entered; offline it shows only when it has text.
                this.lbtbCmt.Visible    = this._isOnline || !string.IsNullOrWhiteSpace(this.lbtbCmt.TextBoxText);

                this.lbStatus.Label2Text = this._isOnline ? "Connected " : _disconnectStatus ;

                // The firmware label is first built from the FWREV string and may be replaced by
                // the native read below.
                this.jyllFwVer.Label2Text = "V" + BELDEVIA.Util.Utility.ToFirmwareVersionString(this._remoteGallaDorModel.FWREV);

                #region : show 
                // When FWREV is "R0", the firmware version is read from the device itself. A
                // native handle is opened by VID, PID and alias name, and the finally block closes
                // it whenever it was opened.
                if (!String.IsNullOrEmpty(this._remoteGallaDorModel.FWREV) && this._remoteGallaDorModel.FWREV.Equals("R0"))
                {
                    IntPtr remoteDevHandle = IntPtr.Zero;
                    try
                    {
                        // get version
                        remoteDevHandle = GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)this._remoteGallaDorModel.VID, (uint)this._remoteGallaDorModel.PID, this._remoteGallaDorModel.AliasName);
                        if (remoteDevHandle != IntPtr.Zero)
                        {
                            //not all, but must get fwver
                            try { GallaDorNativeMethods.__test_only__(remoteDevHandle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX"); }
                            catch { }

                            int intfwver = 0;
                            try
                            {
                                // A return of 0 means the read worked. The value is shown as a
                                // version and stored back as "R<n>", e.g. 5 gives FWREV "R5", so
                                // the next update does not repeat this read.
                                if (GallaDorNativeMethods.GallaDor_ReadReg(remoteDevHandle, (uint)0x14, ref intfwver) == 0)
                                {
                                    jyllFwVer.Label2Text = BELDEVIA.Util.Utility.ToFirmwareVersionString(string.Format("V{0}",intfwver));
                                    this._remoteGallaDorModel.FWREV = string.Format("R{0}", intfwver);
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                    finally 
                    {
                        if (remoteDevHandle != IntPtr.Zero)
                        { GallaDorNativeMethods.GallaDor_Close(remoteDevHandle); remoteDevHandle = IntPtr.Zero; }
                    }
                }
                #endregion

                // The local driver version comes from LocalLatestDriverVersion, or else
                // LocalDriverInfoEx. Substring(1) drops the leading character, e.g. "v2.3.1" shows
                // as "2.3.1". With neither one the label is hidden.
                if (this._peripheralInfo?.LocalLatestDriverVersion != null)
                {
                    this.jyllLocalDrvVer.Visible = true;
                    this.jyllLocalDrvVer.Label2Text = (this._peripheralInfo?.LocalLatestDriverVersion as SingleDriverVersion)?.Version.Substring(1); // now remove 'v' and starts with numbers
                }
                else 
                {
                    if (this._peripheralInfo?.LocalDriverInfoEx != null)
                    {
                        this.jyllLocalDrvVer.Visible = true;
                        this.jyllLocalDrvVer.Label2Text = (this._peripheralInfo?.LocalDriverInfoEx as LocalDriverInfo)?.Version.Substring(1); // remove 'v' and starts with numbers
                    }
                    else
                        this.jyllLocalDrvVer.Visible = false;
                }
                
                // The remote driver version shows only when it is not blank and a local driver
                // version is also known.
                if(this._remoteSysInfo != null && 
                    !String.IsNullOrWhiteSpace(this._remoteSysInfo?.TargetDriverVersion?.ToString()) &&
                    ( this._peripheralInfo.LocalLatestDriverVersion != null || this._peripheralInfo.LocalDriverInfoEx != null ) )
                {
                    this.jyllRemoteDrvVer.Visible = true;
                    this.jyllRemoteDrvVer.Label2Text = this._remoteSysInfo.TargetDriverVersion.ToString();
                }
                else this.jyllRemoteDrvVer.Visible = false;


                uint v1 = 0;// hardware version 15-0
                uint v2 = 0;// hardware version 31-16
                // HWREV holds two 16-bit halves: e.g. 0x00020003 gives v2 = 2 and v1 = 3, shown as
                // "R2.3".
                v1 = (uint)BELDEVIA.Util.Utility.GetInt(this._remoteGallaDorModel.HWREV) & 0xFFFF;
                v2 = (uint)BELDEVIA.Util.Utility.GetInt(this._remoteGallaDorModel.HWREV);
                v2 = (v2 >> 16) & 0xFFFF;
                    this.jyllHwVer.Label2Text = string.Format("R{0}.{1}", v2, v1);

                // Records the comment and alias just shown as the last saved values.
                _lastSavedComment = this.lbtbCmt.TextBoxText;
                _lastSavedAlias = this.lbtbAlias.TextBoxText;

                // The pin image path is PinImagesPath, then a separator, then "Vendor_Model.png".
                // Its tab is attached to tabControl1 only when that file exists and is detached by
                // clearing its Parent otherwise.
                _pinImagePath = string.Format("{0}{1}{2}_{3}.png", BELDEVIA.Util.BELDEVIAConstants.PinImagesPath, Path.DirectorySeparatorChar, this._peripheralInfo.Vendor, this._peripheralInfo.Model);

                if (!File.Exists( _pinImagePath))
                    tabPage5.Parent = null;
                else tabPage5.Parent  = tabControl1;

                SetControlState();
                
            }
            catch { }        
            
            // Runs outside the try, so controls and tabs are still switched by online state even
            // when filling the labels failed.
            if (this._isOnline)
            {
                this.jyflSystemResource.Visible = this.tsbChangePasswd.Enabled = this.tsbReboot.Enabled= this.lbtbAlias.Enabled = this.lbtbCmt.Enabled = true;
                //tab control
                this.tabPage2.Parent = this.tabPage3.Parent = this.tabControl1;
                _isRemoteSupportTimeConfiguration = false;
                // Resource and system time updates start on a worker task, so UpdateDisplay
                // returns without waiting for the remote calls.
                Task.Factory.StartNew( () => 
                    {
                        timer_UpdateRemoteSystemResource_Tick(null, null);
                        StartUpdateSysTime();                        
                    } );
            }
            else
            {
                // When offline, the online-only tabs are detached from the tab control, and the
                // change password, reboot, alias and comment controls are disabled.
                this.jyflSystemResource.Visible = this.tsbChangePasswd.Enabled = this.tsbReboot.Enabled= this.lbtbAlias.Enabled = this.lbtbCmt.Enabled = false;
                //tabcontrol notvisible:
                this.tabPage3.Parent = null; this.tabPage2.Parent = null;
            }

        }
    }
}
