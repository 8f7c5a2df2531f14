/*
 * Event handlers for a remote device's startup-application list, its application folder tree and
 * its external-storage trees, all inside one docked view. Most handlers follow the same pattern:
 * check the selection, ask for confirmation or input in a dialog, turn on a wait cursor, and run
 * the class's remote operation on a worker task. Results and cursor resets are then posted back to
 * the UI thread with BeginInvoke. Credentials are shared through _sshUserPasswd, keyed by
 * _remoteDeviceInfo.UUID. The context menu cmsRmtFileMg decides item visibility in its Opening
 * handler from SourceControl, and each item's click handler dispatches on that same SourceControl.
 */
using BrightIdeasSoftware;
using BELDEVIA.Controller;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    /// <summary>
    /// 外设信息
    /// </summary>
    internal partial class DDAInfoView : DockContent, IDDAInfoView, IView
    {

        /// <summary>
        /// Reloads the startup-application list. The refresh and app-delete buttons are disabled
        /// before the worker starts, so the same list load is not started twice while one is
        /// running.
        /// </summary>
        private void btStartupRefresh_Click(object sender, EventArgs e)
        {
            this.jyflStartupApp.UseWaitCursor = true;
            this.btStartupRefresh.Enabled = false;
            this.btAppDelete.Enabled = false;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // GetPasswd runs only when no credentials are stored under this device's UUID, so
                // the prompt appears only on a first use of that UUID.
                if (!_sshUserPasswd.ContainsKey(_remoteDeviceInfo.UUID))
                {
                    GetPasswd();
                }
                this.GetStartupAPPList();
                // Controls must be touched on the thread that created them, so the cursor and
                // button are restored through BeginInvoke rather than directly from the worker.
                this.BeginInvoke(new Action(() =>
                {
                    this.jyflStartupApp.UseWaitCursor = false;
                    this.btStartupRefresh.Enabled = true;
                }));
            });
        }

        /// <summary>
        /// Deletes the selected startup entry by its GUID, on the UI thread, after an OK/Cancel
        /// confirmation. Any exception from the delete is shown as a warning instead of
        /// propagating.
        /// </summary>
        private void btStartupDelete_Click(object sender, EventArgs e)
        {
            if (this.olvAppList.SelectedObject == null) return;
            var APPInfo = this.olvAppList.SelectedObject as ElvoTro.Common.StartAPPInfo;
            if (System.Windows.Forms.DialogResult.Cancel == MessageBox.Show(Mainview.Instance, "Sure to delete selected startup application", "ZALBERIO Device Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk)) return;
            try
            {
                this.DeleteStartupApp(APPInfo.GUID);
                MessageBox.Show(Mainview.Instance, "Delete success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ee)
            {
                MessageBox.Show(Mainview.Instance, ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Edits the selected startup entry in DialogRemoteAddStartup. Running applications are
        /// refused up front, so the user has to kill one before changing it.
        /// </summary>
        private void btStartupEdit_Click(object sender, EventArgs e)
        {
            if (this.olvAppList.SelectedObject == null) return;
            var APPInfo = this.olvAppList.SelectedObject as ElvoTro.Common.StartAPPInfo;
            if (APPInfo.IsRunning)
            {
                MessageBox.Show(Mainview.Instance, "Application is running. You need to kill it before editting.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogRemoteAddStartup dlg = new DialogRemoteAddStartup(APPInfo, null);
            // Places the dialog up and to the left of the button, clamped at 0 so it does not go
            // off the top or left edge. For example, a button at screen X 150 gives 150 - 200 =
            // -50, which is clamped to 0.
            dlg.Location = new Point(Math.Max(0, this.btStartupEdit.PointToScreen(Point.Empty).X - 200),
                Math.Max(0, this.btStartupEdit.PointToScreen(Point.Empty).Y - 188));

            // Nothing is sent unless the dialog returned OK and also produced a StartAPPInfo.
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog(Mainview.Instance) && dlg.StartAPPInfo != null)
            {
                this.UseWaitCursor = true;
                // The SSH call runs on a worker task. Any exception it throws is shown to the
                // user.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        this.AddOrModifyStartupApp(dlg.StartAPPInfo);
                    }
                    catch (Exception ee)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }));
                    }
                    // This sits outside the try, so the wait cursor is cleared after both success
                    // and failure.
                    this.BeginInvoke(new Action(() =>
                    {
                        this.UseWaitCursor = false;
                    }));
                });
            }
        }

        /// <summary>
        /// Button-cell click in the application list. It works as a toggle: a stopped application
        /// is started right away, and a running one is killed after a Yes/No confirmation. Either
        /// way, the remote call runs on a worker task.
        /// </summary>
        private void olvAppList_ButtonClick(object sender, CellClickEventArgs e)
        {
            if (e.Model == null) return;
            var selected = e.Model as ElvoTro.Common.StartAPPInfo;
            if (!selected.IsRunning)
            {
                this.jyflStartupApp.UseWaitCursor = true;
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The success box is queued only if StartStartupApp returns without
                        // throwing. Any exception is turned into a "Start failed." box that
                        // carries its message.
                        this.StartStartupApp(selected.GUID);
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Start Success. ", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }));
                    }
                    catch (Exception ee)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Start failed. " + ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                    }
                    finally
                    {
                        // The finally block clears the wait cursor whether the start succeeded or
                        // failed.
                        this.BeginInvoke(new Action(() =>
                        {
                            this.jyflStartupApp.UseWaitCursor = false;
                        }));
                    }
                });
            }
            else
            {
                // Answering No returns at once. The braces that follow are a plain nested block
                // that runs only on Yes.
                if (MessageBox.Show(Mainview.Instance, "Sure to Kill this application.", "ZALBERIO Device Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                {
                    this.jyflStartupApp.UseWaitCursor = true;
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // Kill follows the same success, failure and finally pattern as the
                            // start branch above.
                            this.KillStartupApp(selected.GUID);
                            this.BeginInvoke(new Action(() =>
                            {
                                MessageBox.Show(Mainview.Instance, "Kill Success. ", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }));
                        }
                        catch (Exception ee)
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                MessageBox.Show(Mainview.Instance, "Kill failed. " + ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }));
                        }
                        finally
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                this.jyflStartupApp.UseWaitCursor = false;
                            }));
                        }
                    });
                }
            }

        }

        /// <summary>
        /// Reloads the application folder tree on a worker task. The sender is passed as the task
        /// state, but the lambda does not read it.
        /// </summary>
        private void btAppRefresh_Click(object sender, EventArgs e)
        {
            this.jyflRemoteTree.UseWaitCursor = true;
            System.Threading.Tasks.Task.Factory.StartNew(new Action<object>((object o) =>
            {
                try
                {
                    // Credentials are fetched first when none are stored for this UUID, as in the
                    // startup refresh.
                    if (!_sshUserPasswd.ContainsKey(_remoteDeviceInfo.UUID))
                    {
                        GetPasswd();
                    }

                    this.GetAppFolderTree();

                    this.BeginInvoke(new Action(() =>
                    {
                        this.jyflRemoteTree.UseWaitCursor = false;
                    }));
                }
                catch
                {
                }
            }), sender);
        }

        /// <summary>
        /// Deletes the selected file or folder on the UI thread, after a confirmation whose wording
        /// depends on IsFolder.
        /// </summary>
        private void btAppDelete_Click(object sender, EventArgs e)
        {
            if (this.tlvFileTree.SelectedObject == null) return;
            var fileNodeInfo = this.tlvFileTree.SelectedObject as RemoteFileTreeInfo;
            if (MessageBox.Show(Mainview.Instance, "Sure to delete selected " + (fileNodeInfo.IsFolder ? "folder? " : "file? "), "ZALBERIO Device Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel) return;
            try
            {
                this.DeleteFolderOrFile(fileNodeInfo);
                // The tree is reloaded before the success box, so the deleted node is already gone
                // when the message appears. A failure in either the delete or the reload lands in
                // the catch.
                this.GetAppFolderTree();
                MessageBox.Show(Mainview.Instance, "Delete success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ee)
            {
                MessageBox.Show(Mainview.Instance, ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Unpacks the selected archive on a worker task. UnzipFile's int result decides the
        /// message: 0 means success, and any other value means failure.
        /// </summary>
        private void btAppUnzip_Click(object sender, EventArgs e)
        {
            if (this.tlvFileTree.SelectedObject == null) return;
            var selected = this.tlvFileTree.SelectedObject as RemoteFileTreeInfo;
            this.jyflRemoteTree.UseWaitCursor = true;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    if (0 == this.UnzipFile(selected))
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Unzip success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }));
                    }
                    else
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Unzip failed.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                    }
                    // The tree is reloaded whatever the unzip result was, so any files that were
                    // extracted show up either way.
                    this.GetAppFolderTree();
                }
                catch (Exception ex)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
                this.BeginInvoke(new Action(() =>
                {
                    this.jyflRemoteTree.UseWaitCursor = false;
                }));
            });

        }

        /// <summary>
        /// Creates a sub folder under the selected node, using the name entered in
        /// DialogRemoteNewFolder. The work runs on the UI thread.
        /// </summary>
        private void btAppCreateFolder_Click(object sender, EventArgs e)
        {
            if (this.tlvFileTree.SelectedObject == null) return;
            var selected = this.tlvFileTree.SelectedObject as RemoteFileTreeInfo;
            DialogRemoteNewFolder dlg = new DialogRemoteNewFolder(selected);
            // Opens the dialog near the mouse pointer, offset by 180 and 150 pixels and clamped at
            // 0 on both axes.
            dlg.Location = new Point(Math.Max(0, Control.MousePosition.X - 180), Math.Max(0, Control.MousePosition.Y - 150));
            if (DialogResult.OK == dlg.ShowDialog(Mainview.Instance))
            {
                try
                {
                    this.CreateFolder(selected, dlg.FolderName);
                    this.GetAppFolderTree();
                    MessageBox.Show(Mainview.Instance, "Create sub folder success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ee)
                {
                    MessageBox.Show(Mainview.Instance, ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Uploads one or more local files into the selected remote folder. Selections that are not
        /// folders are ignored.
        /// </summary>
        private void btAppUpload_Click(object sender, EventArgs e)
        {
            if (this.tlvFileTree.SelectedObject == null) return;
            var selected = this.tlvFileTree.SelectedObject as RemoteFileTreeInfo;
            if (!selected.IsFolder) return;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = @"(*.*)|*.*";
            dlg.Multiselect = true;
            if (dlg.ShowDialog(Mainview.Instance) != DialogResult.OK) return;

            List<string> filesList = dlg.FileNames.ToList<string>();
            if (filesList == null || filesList.Count == 0) return;
            this.jyflRemoteTree.UseWaitCursor = true;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    int ret = 0;
                    // UploadFiles returns how many files were uploaded. An equal count reports
                    // full success. For example, if 5 files are chosen and 3 are uploaded, the
                    // second branch shows "Upload 3 files success." as a warning. A count of 0, or
                    // any other value, falls through to the failure box.
                    if (filesList.Count == (ret = this.UploadFiles(selected, filesList)))
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Upload all files success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }));
                    }
                    else if (filesList.Count > ret && ret > 0)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, string.Format("Upload {0} files success.", ret), "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }));
                    }
                    else
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Upload all files failed.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                    }
                    // The tree is reloaded after every outcome of the upload, so partial uploads
                    // are visible.
                    this.GetAppFolderTree();
                }
                catch (Exception ex)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        MessageBox.Show(Mainview.Instance, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }));
                }
                this.BeginInvoke(new Action(() =>
                {
                    this.jyflRemoteTree.UseWaitCursor = false;
                }));


            });
        }

        /// <summary>
        /// Registers the selected file as a startup application. Only a non-folder whose name ends
        /// in ".exe" (a case-sensitive check) is accepted. The dialog is given no StartAPPInfo,
        /// only the file's FullName.
        /// </summary>
        private void btSetStartup_Click(object sender, EventArgs e)
        {
            if (this.tlvFileTree.SelectedObject == null) return;
            var selected = this.tlvFileTree.SelectedObject as RemoteFileTreeInfo;
            if (selected.IsFolder || !selected.Name.EndsWith(".exe")) return;
            DialogRemoteAddStartup dlg = new DialogRemoteAddStartup(null, selected.FullName);
            dlg.Location = new Point(Math.Max(0, this.btSetStartup.PointToScreen(Point.Empty).X - 445),
                Math.Max(0, this.btSetStartup.PointToScreen(Point.Empty).Y - 308));
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog(Mainview.Instance) && dlg.StartAPPInfo != null)
            {
                this.UseWaitCursor = true;
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                        this.AddOrModifyStartupApp(dlg.StartAPPInfo);
                    }
                    catch (Exception ee)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }));
                    }
                    // Unlike the other handlers, this uses Invoke, so the worker waits until the
                    // UI thread has cleared the cursor.
                    this.Invoke(new Action(() =>
                    {
                        this.UseWaitCursor = false;
                    }));
                });
            }
        }

        /// <summary>
        /// Loads a node's children lazily the first time it is expanded in a storage tree. The SFTP
        /// listing runs synchronously on the UI thread.
        /// </summary>
        private void externalStorageTreeListView_Expanding(object sender, TreeBranchExpandingEventArgs e)
        {
            if (sender == null)
                return;

            if (sender is TreeListView)
            {
                if (e.Model != null && e.Model is RemoteFileTreeInfo)
                {
                    var node = e.Model as RemoteFileTreeInfo;
                    // ChildGot is set after the first load, so later expansions of the same node
                    // use the children already stored and make no connection.
                    if (!node.ChildGot)
                    {
                        using Renci.SshNet.SftpClient client = new Renci.SshNet.SftpClient(((_controller.Node.Tag as BELDEVIA.Model.PeripheralInfo).Tag as BELDEVIA.Model.RemoteSystemModel)
                            .IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
                        // Connects to the first address in IPAddressList using the credentials
                        // cached under this UUID. The dictionary indexer throws
                        // KeyNotFoundException if no entry exists, so credentials must have been
                        // obtained before expanding. The using declaration disposes the client
                        // when this block ends.
                        client.Connect();
                        int status = 0;
                        // Only the Child list of the returned node is used; it is appended to the
                        // existing node rather than replacing the node.
                        var childNode = GetPathTreeInfo(client, node.FullName, node.Parent, ref status, 3);
                        node.ChildGot = true;
                        node.Child.AddRange(childNode.Child);
                        ((TreeListView)sender).RebuildAll(true);
                    }
                }
            }
        }

        /// <summary>
        /// Refresh item in the context menu. It only acts when it is the sender and the menu has a
        /// SourceControl, and it then refreshes whichever view the menu was opened on.
        /// </summary>
        private void tsmRefresh_Click(object sender, EventArgs e)
        {
            if (sender == null || !sender.Equals(this.tsmRefresh) || this.cmsRmtFileMg.SourceControl == null)
                return;
            try
            {
                if (this.cmsRmtFileMg.SourceControl.Equals(this.tlvFileTree))
                {
                    // The button handlers are reused with null EventArgs, which works because they
                    // do not read their e argument.
                    btAppRefresh_Click(this.tsmRefresh, null);
                }
                else if (this.cmsRmtFileMg.SourceControl.Equals(this.olvAppList))
                {
                    btStartupRefresh_Click(this.tsmRefresh, null);
                }
                else if (this.cmsRmtFileMg.SourceControl.Equals(this.flExtStorage))
                {
                    // The external-storage overview is reloaded on a worker task with the
                    // form-wide wait cursor. Any exception is discarded.
                    this.UseWaitCursor = true;
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            this.GetExtStorageTree();

                            this.BeginInvoke(new Action(() =>
                            {
                                this.UseWaitCursor = false;
                            }));
                        }
                        catch
                        {
                        }
                    });


                }
                else if (this.GetAllExtStorageTLV().Exists(t => t.Equals(this.cmsRmtFileMg.SourceControl)))
                {
                    TreeListView tree = this.cmsRmtFileMg.SourceControl as TreeListView;
                    this.RefreshExtStorageSelectedFolder(tree, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides which menu items are visible for the control that was right-clicked. The menu is
        /// cancelled when the sender is not this menu, when SourceControl is null, or when the
        /// control matches none of the known views.
        /// </summary>
        private void cmsRmtFileMg_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender == null || !sender.Equals(this.cmsRmtFileMg) || this.cmsRmtFileMg.SourceControl == null)
            {
                e.Cancel = true;
                return;
            }

            if (this.cmsRmtFileMg.SourceControl.Equals(this.tlvFileTree))
            {
                // With no selection in the application tree, refresh is the only item made
                // visible.
                if (this.tlvFileTree.SelectedObject == null)
                {
                    this.tsmRefresh.Visible = true;
                    this.tsmNewFolder.Visible = this.tsmAutoStart.Visible = this.tsmUnzip.Visible = this.tsmUpload.Visible
                        = this.tsmDownload.Visible = this.tsmDelete.Visible = false;
                }
                else
                {
                    var selected = this.tlvFileTree.SelectedObject as RemoteFileTreeInfo;
                    // New-folder and upload apply only to folders, and auto-start applies only to
                    // names ending in ".exe". Delete is hidden on nodes without a Parent, which
                    // keeps the root node from being deleted.
                    this.tsmNewFolder.Visible = this.tsmUpload.Visible = selected.IsFolder;
                    this.tsmDownload.Visible = true;
                    this.tsmAutoStart.Visible = (selected.Name.EndsWith(".exe"));
                    // Unzip is offered for the three archive endings .zip, .tar.gz and .tar.xz.
                    this.tsmUnzip.Visible = (selected.Name.EndsWith(".zip") || selected.Name.EndsWith(".tar.gz") || selected.Name.EndsWith(".tar.xz"));
                    this.tsmDelete.Visible = selected.Parent != null;
                }
                this.tsmEdit.Visible = this.tsmCopyMountPath.Visible = false;
            }
            else if (this.cmsRmtFileMg.SourceControl.Equals(this.flExtStorage))
            {
                this.tsmEdit.Visible = this.tsmCopyMountPath.Visible = this.tsmNewFolder.Visible = this.tsmAutoStart.Visible
                        = this.tsmUnzip.Visible = this.tsmUpload.Visible = this.tsmDownload.Visible = this.tsmDelete.Visible = false;
                this.tsmRefresh.Visible = true;
            }
            else if (this.cmsRmtFileMg.SourceControl.Equals(this.olvAppList))
            {
                // In the startup list, delete and edit appear only while an entry is selected, and
                // refresh is always shown.
                this.tsmCopyMountPath.Visible = this.tsmNewFolder.Visible = this.tsmAutoStart.Visible
                        = this.tsmUnzip.Visible = this.tsmUpload.Visible = this.tsmDownload.Visible = false;
                this.tsmRefresh.Visible = true;
                this.tsmDelete.Visible = this.tsmEdit.Visible = this.olvAppList.SelectedObject != null;
            }
            else
            {
                // The lists are rebuilt on every opening. Each external-storage container is
                // paired with the first TreeListView that FindControl finds under its first child
                // control, so each container is expected to hold its tree there.
                List<TreeListView> list = new List<TreeListView>();
                List<BELDEVIA.UserControls.JYFlowLayoutControl> list2 = new List<BELDEVIA.UserControls.JYFlowLayoutControl>();

                for (int i = 0; i < this._remoteExternalStorageControlList.Count; i++)
                {
                    BELDEVIA.UserControls.JYFlowLayoutControl uc = this._remoteExternalStorageControlList[i] as BELDEVIA.UserControls.JYFlowLayoutControl;
                    TreeListView tlv = null;
                    if (FindControl<TreeListView>(uc.Controls[0].Controls, string.Empty, ref tlv))
                    {
                        if (tlv != null)
                        {
                            list2.Add(uc);
                            list.Add(tlv);
                        }
                    }
                }

                if (list.Exists(t => t.Equals(this.cmsRmtFileMg.SourceControl)))
                {
                    this.tsmEdit.Visible = this.tsmCopyMountPath.Visible = false;
                    TreeListView tlv = this.cmsRmtFileMg.SourceControl as TreeListView;
                    // In a storage tree with no selection, new folder and upload stay visible;
                    // tsmNewFolder_Click then falls back to the storage's root parent.
                    if (tlv.SelectedObject == null)
                    {
                        this.tsmRefresh.Visible = true;
                        this.tsmNewFolder.Visible = this.tsmUpload.Visible = true;
                        this.tsmAutoStart.Visible = this.tsmUnzip.Visible = this.tsmDownload.Visible = this.tsmDelete.Visible =false;
                    }
                    else
                    {
                        var selected = tlv.SelectedObject as RemoteFileTreeInfo;
                        this.tsmNewFolder.Visible = this.tsmUpload.Visible = selected.IsFolder;
                        this.tsmDownload.Visible = true;
                        this.tsmAutoStart.Visible = (selected.Name.EndsWith(".exe"));
                        this.tsmUnzip.Visible = (selected.Name.EndsWith(".zip") || selected.Name.EndsWith(".tar.gz") || selected.Name.EndsWith(".tar.xz"));
                        this.tsmDelete.Visible = selected.Parent != null;
                    }
                }
                else if (list2.Exists(t => t.Equals(this.cmsRmtFileMg.SourceControl)))
                {
                    // A right-click on the container itself, rather than on its tree, shows only
                    // the copy-mount-path item.
                    this.tsmEdit.Visible = this.tsmRefresh.Visible = this.tsmNewFolder.Visible = this.tsmAutoStart.Visible
                        = this.tsmUnzip.Visible = this.tsmUpload.Visible = this.tsmDownload.Visible = this.tsmDelete.Visible = false;
                    this.tsmCopyMountPath.Visible = true;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Copies the mount path parsed from the right-clicked container's TitleText to the
        /// clipboard.
        /// </summary>
        private void tsmCopyMountPath_Click(object sender, EventArgs e)
        {
            if (sender == null || !sender.Equals(this.tsmCopyMountPath) || this.cmsRmtFileMg.SourceControl == null)
                return;
            try
            {
                if (this._remoteExternalStorageControlList.Exists(t => t.Equals(this.cmsRmtFileMg.SourceControl)))
                {
                    string tabTilte = (this.cmsRmtFileMg.SourceControl as BELDEVIA.UserControls.JYFlowLayoutControl).TitleText;
                    // The path is the text after the first '@' and before the next ','; for
                    // example, "disk@/mnt/sda1,32G" yields "/mnt/sda1". Without an '@', IndexOf
                    // returns -1 and the text is taken from the start. Without a ',', Substring
                    // throws, the empty catch swallows the exception, and the clipboard is left
                    // unchanged.
                    string str = tabTilte.Substring(tabTilte.IndexOf('@') + 1);
                    Clipboard.SetText(str.Substring(0, str.IndexOf(',')));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// New-folder item in the context menu. For the application tree it reuses the button
        /// handler. For a storage tree it creates the folder under the selection, or under the
        /// storage root when nothing is selected.
        /// </summary>
        private void tsmNewFolder_Click(object sender, EventArgs e)
        {
            if (sender == null || !sender.Equals(this.tsmNewFolder) || this.cmsRmtFileMg.SourceControl == null)
                return;
            try
            {
                if (this.cmsRmtFileMg.SourceControl.Equals(this.tlvFileTree))
                {
                    btAppCreateFolder_Click(this.tsmNewFolder, null);
                }
                else if (this.GetAllExtStorageTLV().Exists(t => t.Equals(this.cmsRmtFileMg.SourceControl)))
                {
                    TreeListView tlv = this.cmsRmtFileMg.SourceControl as TreeListView;
                    RemoteFileTreeInfo parentNode = null;
                    // The loop reads only the first top-level object and takes its Parent as the
                    // storage root. An empty tree, or a first object without a Parent, ends the
                    // handler.
                    foreach (var item in tlv.Objects)
                    {
                        parentNode = (item as RemoteFileTreeInfo).Parent;
                        break;
                    }
                    if (parentNode == null)
                        return;

                    var selected = tlv.SelectedObject == null ? parentNode : tlv.SelectedObject as RemoteFileTreeInfo;
                    DialogRemoteNewFolder dlg = new DialogRemoteNewFolder(selected);
                    dlg.Location = new Point(Math.Max(0, Control.MousePosition.X - 180), Math.Max(0, Control.MousePosition.Y - 150));
                    if (DialogResult.OK == dlg.ShowDialog(Mainview.Instance))
                    {
                        try
                        {
                            this.CreateFolder(selected, dlg.FolderName);
                            // After creating the folder, the tree's folder is refreshed and the
                            // target node is expanded, so the new sub folder is in view before the
                            // success message appears.
                            this.RefreshExtStorageSelectedFolder(tlv, false);
                            tlv.Expand(selected);
                            MessageBox.Show(Mainview.Instance, "Create sub folder success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        catch (Exception ee)
                        {
                            MessageBox.Show(Mainview.Instance, ee.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
