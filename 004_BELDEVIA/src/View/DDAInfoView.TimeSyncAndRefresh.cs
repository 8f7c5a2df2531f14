/*
 * Provides the device view's toolbar and time-settings handlers for one remote device: it starts a
 * firmware upgrade dialog, launches a local test panel program for the device model, polls and
 * shows the remote system time, and tracks edits to time, time zone, PTP and NTP settings so that
 * tsbSave is enabled only while IsTimeConfigurationChanging holds. It also refreshes remote file
 * trees over SFTP and queries PTP port details. Upgrade and SFTP refresh both need credentials
 * cached in _sshUserPasswd under the device UUID. UpdateInfo must rebuild the cached model objects
 * through UpdateAllObjects before anything reads _remoteDeviceInfo or _remoteGallaDorModel.
 * Background time polling registers its token in _taskCancelToken, and CancelAllTaskToken stops
 * it.
 */
using BrightIdeasSoftware;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.TestPanel;
using BELDEVIA.UserControls;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    internal partial class DDAInfoView : DockContent, IDDAInfoView, IView
    {
        /// <summary>
        /// _isUpgrading stays true for the whole handler, and the finally block clears it on every
        /// exit path, including the early returns and any exception.
        /// </summary>
        private void tsbUpgradeFW_Click(object sender, EventArgs e)
        {
            _isUpgrading = true;
            try
            {
                PeripheralInfo p = _controller.Node.Tag as PeripheralInfo;

                // Only JYDDA device nodes can be upgraded; for any other node type the handler
                // returns before using p or asking for credentials.
                if (_controller.Node.Type != NodeType.JYDDADevice)
                    return;

                bool authOk = false;
                // Credentials are prompted through GetPasswd only when none are cached for this
                // UUID; if the prompt fails, the handler stops without opening the dialog.
                if (!_sshUserPasswd.ContainsKey(_remoteDeviceInfo.UUID))
                    authOk = GetPasswd();
                else
                    authOk = true;

                if (!authOk)
                    return;

                UpgradeController controller = new UpgradeController();
                (controller.View as IUpgradeView).PeripheralInfo = p;
                (controller.View as IUpgradeView).UpgradeType = UpgradeType.UpgradeFirmware;
                (controller.View as IUpgradeView).RemoteIpAddress = _remoteDeviceInfo.IPAddress.First();
                (controller.View as IUpgradeView).RemoteUser = _sshUserPasswd[_remoteDeviceInfo.UUID].User;
                (controller.View as IUpgradeView).RemotePasswd = _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd;

                if (Mainview.Instance.ShowDialogForm(controller.View.Form) == DialogResult.OK)
                {
                    // After an accepted upgrade, a background task waits one second and then posts
                    // UpdateDeviceList(false) onto the device view's UI thread. The click handler
                    // does not wait for this task.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(1000);
                        (DeviceController.Instance.View as DeviceView).BeginInvoke(new Action(() => { DeviceController.Instance.UpdateDeviceList(false); }));
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure along the way, such as a credential lookup or the dialog setup, is
                // shown to the user rather than passed on.
                MessageBox.Show(this, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                _isUpgrading = false;
            }
        }

        /// <summary>
        /// Starts the test panel program configured for the current device model, and runs at most
        /// one process per resolved executable path.
        /// </summary>
        private void tsbTestPanel_Click(object sender, EventArgs e)
        {
            PeripheralInfo p = _controller.Node.Tag as PeripheralInfo;
            if (p == null)
                return;

            if (_controller.Node.Type != NodeType.JYDDADevice)
                return;

            if (p.TestPanel == null)
            {
                MessageBox.Show(Mainview.Instance, "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            TestPanelConfig t = p.TestPanel as TestPanelConfig;
            if (t == null)
                return;

            // A model with no entry in TestPanels returns silently, whereas a missing
            // configuration or a missing file shows the information box.
            if (!t.TestPanels.ContainsKey(_remoteGallaDorModel.Model))
                return;

            string exeFilePath = t.TestPanels[_remoteGallaDorModel.Model].Path;
            // A "<>" placeholder is replaced by Utility.BaseDrive. Otherwise a relative path (on
            // Unix one not starting with "/", on Windows one with no ":") is prefixed with
            // TestPanelUtil.TestPanelBasePath; for example, "Tools\panel.exe" becomes
            // "<base>\Tools\panel.exe".
            if (exeFilePath.Contains("<>"))
                exeFilePath = exeFilePath.Replace("<>", Utility.BaseDrive);
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if (!exeFilePath.StartsWith("/"))
                    exeFilePath = $"{TestPanelUtil.TestPanelBasePath}{Path.DirectorySeparatorChar}{exeFilePath}";
            }
            else
            {
                if (!exeFilePath.Contains(":"))
                    exeFilePath = $"{TestPanelUtil.TestPanelBasePath}{Path.DirectorySeparatorChar}{exeFilePath}";
            }

            // Separators are normalized after the prefixing step, so configured paths with mixed
            // slashes match the platform. The normalized string is also the key of
            // _openedPanelList, so two spellings of one path map to the same entry.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                exeFilePath = exeFilePath.Replace('\\', '/');
            else
                exeFilePath = exeFilePath.Replace('/', '\\');

            if (!File.Exists(exeFilePath))
            {
                MessageBox.Show(Mainview.Instance, "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            lock (_openedPanelList)
            {
                // If this path already has a running process, its main window is brought forward
                // instead of starting a second copy.
                if (_openedPanelList.ContainsKey(exeFilePath))
                {
                    SwitchToThisWindow(_openedPanelList[exeFilePath].MainWindowHandle, true);
                    return;
                }
            }

            Process p1 = new Process();
            p1.StartInfo.FileName = exeFilePath;
            // The device alias name is passed as the whole argument string of the panel program.
            p1.StartInfo.Arguments = _remoteGallaDorModel.AliasName;
            p1.Start();
            lock (_openedPanelList)
            {
                _openedPanelList.Add(exeFilePath, p1);
            }
            // The wait for exit runs off the UI thread. Removing the entry when the process ends
            // lets the next click start the panel again; the same lock guards this change and the
            // lookups above.
            new Action(() =>
            {
                p1.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(exeFilePath);
                }
            }).BeginInvoke(null, null);

            return;
        }

        /// <summary>
        /// Being async void, callers cannot await the loop. StartNew with an async lambda returns a
        /// Task&lt;Task&gt;, so the outer await finishes at the lambda's first await, not when
        /// polling ends.
        /// </summary>
        private async void StartUpdateSysTime()
        {
            await Task.Factory.StartNew(async () =>
            {
                try
                {
                    // The time zone list is fetched once per call. On success, time configuration
                    // is marked as supported, and the combo box is filled only if tab index 2 is
                    // showing. Parse or request errors are swallowed, which leaves the cleared,
                    // empty dictionary in place.
                    string time_zones = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetAllTZs");
                    _remoteTimeZones.Clear();
                    if (!string.IsNullOrWhiteSpace(time_zones))
                    {
                        try
                        {
                            _remoteTimeZones = JsonConvert.DeserializeObject<Dictionary<string, string>>(time_zones);
                            Invoke(new Action(() =>
                            {
                                _isRemoteSupportTimeConfiguration = true;
                                if (tabControl1.SelectedIndex == 2)
                                {
                                    cbTimeZone.Items.Clear();
                                    // Each item has the form "key-value";
                                    // cbTimeZone_SelectedIndexChanged splits on '-' and uses the
                                    // first piece as the lookup key, so both places must agree on
                                    // this format.
                                    cbTimeZone.Items.AddRange(_remoteTimeZones.Select(kvp => $"{kvp.Key}-{kvp.Value}").ToArray());   
                                }
                            }));
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                { }

                // The semaphore is taken with a 1 ms timeout; if it is not available, this call
                // returns without starting a second polling loop.
                if (!_updateTargetSysTimeSem.WaitOne(1))
                    return;

                // The token is registered so that CancelAllTaskToken can end this loop.
                CancellationTokenSource cts = new CancellationTokenSource();
                _taskCancelToken.Add(cts);

                while (!cts.IsCancellationRequested)
                {
                    try
                    {
                        DateTime sysTime = DateTime.Now;
                        DateTime updateTime = DateTime.Now;
                        string tzName = string.Empty;
                        // Each round reads the remote time afresh. updateTime marks the local
                        // moment of the read, and later steps extrapolate the remote clock from
                        // it.
                        string container = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetSysTime");
                        bool sysTimeOk = false;
                        if (!string.IsNullOrWhiteSpace(container))
                        {
                            try
                            {
                                Dictionary<string, string> ret = JsonConvert.DeserializeObject<Dictionary<string, string>>(container);
                                if (ret.ContainsKey("TZ"))
                                {
                                    try
                                    {
                                        // The zone text after the first '|' is shown; for example,
                                        // "a|b" yields "b". A value with no '|' throws here and
                                        // leaves tzName empty.
                                        tzName = ret["TZ"].Split(new char[] { '|' })[1];
                                    }
                                    catch
                                    { }
                                }

                                if (ret.ContainsKey("SysTime"))
                                {
                                    sysTimeOk = DateTime.TryParse(ret["SysTime"], out sysTime);
                                    updateTime = DateTime.Now;
                                    // _remoteRealTime is the baseline that
                                    // mcRemoteDate_DateSelected compares a picked date against.
                                    _remoteRealTime = sysTime;
                                    Invoke(new Action(() =>
                                    {
                                        lblbSysTime.Label2Text = $"{sysTime.ToString("yyyy-MM-dd HH:mm:ss")} {tzName}";
                                    }));
                                }
                            }
                            catch
                            {
                            }
                        }

                        // The label is hidden for any round without a successfully parsed time and
                        // shown again once a read succeeds.
                        Invoke(new Action(() =>
                        {
                            if (!sysTimeOk)
                            {
                                lblbSysTime.Visible = false;
                                return;
                            }

                            lblbSysTime.Visible = true;
                        }));

                        // Between reads, the label is advanced locally in 30 steps of 20 ms, about
                        // 600 ms plus Invoke time, before the device is queried again. For
                        // example, a read of 12:00:00.700 shows 12:00:01 after about 300 ms.
                        if (sysTimeOk)
                        {
                            // Setting _timeInfoChanged elsewhere ends the stepping early, so the
                            // next read happens right away.
                            _timeInfoChanged = false;
                            for (int i = 0; i < 30; i++)
                            {
                                await Task.Delay(20);
                                if (_timeInfoChanged || cts.IsCancellationRequested)
                                    break;

                                TimeSpan timeSpan = DateTime.Now - updateTime;
                                DateTime opTime = sysTime.Add(timeSpan);

                                Invoke(new Action(() =>
                                {
                                    lblbSysTime.Label2Text = $"{opTime.ToString("yyyy-MM-dd HH:mm:ss")} {tzName}";
                                }));
                            }
                        }
                        else
                        {
                            // After a failed read, the loop waits five seconds before trying
                            // again.
                            await Task.Delay(5000);
                        }
                    }
                    catch
                    {
                        // Invoke throws once the view is gone, also when it closed before this
                        // loop registered its token: the loop ends instead of spinning.
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Each registered token is cancelled. Errors from one token are swallowed so the others
        /// are still cancelled. The list is not cleared, so later calls cancel the same tokens
        /// again.
        /// </summary>
        private void CancelAllTaskToken()
        {
            foreach (var item in _taskCancelToken)
            {
                try
                {
                    if (item != null)
                        item.Cancel();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Clicking the surrounding panel moves focus off tbSettingTime, which raises its Leave
        /// handler and commits the typed time.
        /// </summary>
        private void panel11_Click(object sender, EventArgs e)
        {
            if (tbSettingTime.Focused)
            {
                cbTimeZone.Focus();
            }
        }

        /// <summary>
        /// Same focus move as panel11_Click, for clicks on this layout control.
        /// </summary>
        private void jyFlowLayoutControl8_Click(object sender, EventArgs e)
        {
            if (tbSettingTime.Focused)
            {
                cbTimeZone.Focus();
            }
        }

        /// <summary>
        /// Same focus move as panel11_Click, for clicks on this flow panel.
        /// </summary>
        private void flowLayoutPanel3_Click(object sender, EventArgs e)
        {
            if (tbSettingTime.Focused)
            {
                cbTimeZone.Focus();
            }
        }

        private void tbSettingTime_Enter(object sender, EventArgs e)
        {
            // This snapshot is what tbSettingTime_Leave compares against to decide whether the
            // user edited the text.
            tbSettingTimeEnteredText = tbSettingTime.Text;
        }

        /// <summary>
        /// Edited text that parses as a TimeSpan (for example "13:45:00") is joined with the date
        /// selected in mcRemoteDate. _lastUpdateTime stamps this moment so that a later time zone
        /// change can advance the edited time. Text that is unchanged or cannot be parsed clears
        /// _isRemoteTimeChanging.
        /// </summary>
        private void tbSettingTime_Leave(object sender, EventArgs e)
        {
            if (tbSettingTimeEnteredText != tbSettingTime.Text)
            {
                TimeSpan time;
                if (TimeSpan.TryParse(tbSettingTime.Text, out time))
                {
                    tsbSave.Enabled = true;
                    _lastUpdateTime = DateTime.Now;
                    _remoteRealChangingTime = mcRemoteDate.SelectionStart.Date + time;
                    _isRemoteTimeChanging = true;
                }
                else
                {
                    _isRemoteTimeChanging = false;
                }
            }
            else
            {
                _isRemoteTimeChanging = false;
            }

            // This overrides the true set above, so Save depends only on the combined change
            // state.
            tsbSave.Enabled = IsTimeConfigurationChanging;
        }
        private void mcRemoteDate_DateSelected(object sender, DateRangeEventArgs e)
        {
            // The date counts as changed only if it differs from the last polled remote date, and
            // the edited time of day is kept. For example, an edit of the 2nd at 08:30 followed by
            // picking the 5th gives the 5th at 08:30.
            _isRemoteTimeDateChanging = e.Start.Date != _remoteRealTime.Date;
            _remoteRealChangingTime = e.Start.Date + _remoteRealChangingTime.TimeOfDay;
            tsbSave.Enabled = IsTimeConfigurationChanging;
        }
        private void cbTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbTimeZone.SelectedIndex >= 0)
            {
                // The region key is the text before the first '-'; for example, "A-B" gives "A".
                // Items not found in _remoteTimeZones are ignored.
                string[] tzSplit = cbTimeZone.Text.Split(new char[] { '-' });
                if (tzSplit != null && tzSplit.Length > 0)
                {
                    string tzRegion = tzSplit[0];
                    if (_remoteTimeZones.ContainsKey(tzRegion))
                    {
                        DateTime now = DateTime.Now;
                        // The edited time is moved forward by the real time elapsed since the last
                        // stamp. For example, 10:00:00 entered 90 seconds ago is converted as
                        // 10:01:30.
                        TimeSpan timeSpan = now - _lastUpdateTime;
                        _lastUpdateTime = now;

                        DateTime remoteTimeToBeConvert = _remoteRealChangingTime + timeSpan;

                        // This flag is true only when the chosen region differs from the device's
                        // current zone, and it replaces any flag set by a typed time edit.
                        _isRemoteTimeChanging = _remoteRealTimeZone != tzRegion;
                        tsbSave.Enabled = IsTimeConfigurationChanging;

                        DateTime remoteTimeAfterConverted;
                        // The device converts the time from the previously chosen zone to the new
                        // one. On success, the tracker, calendar and edited time move to the new
                        // zone. On failure, nothing changes, so the next conversion still starts
                        // from the old zone.
                        if (RemoteDeviceUtility.GetRemoteTimeByTimezone(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, _lastChangingTimeZone, tzRegion, ref remoteTimeToBeConvert, out remoteTimeAfterConverted))
                        {
                            _lastChangingTimeZone = tzRegion;
                            mcRemoteDate.SetDate(remoteTimeAfterConverted.Date);
                            mcRemoteDate.TodayDate = remoteTimeAfterConverted.Date;
                            _remoteRealChangingTime = remoteTimeAfterConverted;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// NTP may run alongside PTP only in "MasterOnly" mode. For any other mode, the chained
        /// assignment sets the NTP checkbox, its enabled state and the server controls all to
        /// false. Turning PTP off disables its own controls and enables the NTP controls again.
        /// </summary>
        private void cbPTPEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (cbPTPEnabled.Checked)
            {
                if (cbPTPMode.Text != "MasterOnly")
                {
                    cbNTPEnabled.Checked = cbNTPEnabled.Enabled = cbPreferredNTPServer.Enabled = btNTPServerEdit.Enabled = false;
                }
                else
                {
                    cbNTPEnabled.Enabled = cbPreferredNTPServer.Enabled = btNTPServerEdit.Enabled = true;
                }
                cbPTPMode.Enabled = numPTPPriority.Enabled = cbPTPDelayMechanism.Enabled = true;
            }
            else
            {
                cbPTPMode.Enabled = numPTPPriority.Enabled = cbPTPDelayMechanism.Enabled = false;
                cbNTPEnabled.Enabled = cbPreferredNTPServer.Enabled = btNTPServerEdit.Enabled = true;
            }

            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        /// <summary>
        /// For modes other than MasterOnly, the NTP checkbox is unchecked and disabled. If that
        /// uncheck changes its value, cbNTPEnabled_CheckedChanged runs and disables the server
        /// controls too.
        /// </summary>
        private void cbPTPMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbPTPMode.Text != "MasterOnly")
            {
                cbNTPEnabled.Checked = cbNTPEnabled.Enabled = false;
            }
            else
            {
                cbNTPEnabled.Enabled = cbPreferredNTPServer.Enabled = btNTPServerEdit.Enabled = true;
            }

            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        private void numPTPPriority_ValueChanged(object sender, EventArgs e)
        {
            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        private void cbPTPDelayMechanism_SelectedIndexChanged(object sender, EventArgs e)
        {
            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        /// <summary>
        /// Checking NTP while PTP is on in a mode other than MasterOnly is refused. Resetting
        /// Checked re-enters this handler, which then disables the server controls and refreshes
        /// Save, so this call returns early.
        /// </summary>
        private void cbNTPEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (cbNTPEnabled.Checked)
            {
                if (cbPTPEnabled.Checked)
                {
                    if (cbPTPMode.Text != "MasterOnly")
                    {
                        MessageBox.Show(Mainview.Instance, "NTP is not supported when PTP is enabled and PTP mode is not MasterOnly.");
                        cbNTPEnabled.Checked = false;
                        return;
                    }
                }
            }

            cbPreferredNTPServer.Enabled = btNTPServerEdit.Enabled = cbNTPEnabled.Checked;
            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        private void cbPreferredNTPServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        /// <summary>
        /// The dialog edits the items of cbPreferredNTPServer directly. After OK, the earlier
        /// choice is restored if it is still listed; otherwise the first item is selected, and an
        /// empty list leaves the text as it was. The Save state is refreshed even after Cancel.
        /// </summary>
        private void btNTPServerEdit_Click(object sender, EventArgs e)
        {
            string lastSelectedItem = cbPreferredNTPServer.Text;
            DialogNTPServerListConfigView dialog = new DialogNTPServerListConfigView(cbPreferredNTPServer);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrWhiteSpace(lastSelectedItem) && cbPreferredNTPServer.Items.Contains(lastSelectedItem))
                {
                    cbPreferredNTPServer.Text = lastSelectedItem;
                }
                else if (cbPreferredNTPServer.Items.Count > 0)
                {
                    cbPreferredNTPServer.SelectedIndex = 0;
                }
            }

            tsbSave.Enabled = IsTimeConfigurationChanging;
        }

        /// <summary>
        /// Only nodes whose children were already loaded are refreshed. The folder is listed again,
        /// children that are gone are dropped by FullName, new ones are added, and existing ones
        /// are updated in place so the tree view keeps the same objects. Loaded subtrees are then
        /// refreshed recursively.
        /// </summary>
        private void RefreshAllChild(SftpClient sftp, RemoteFileTreeInfo refreshPath)
        {
            if (refreshPath.ChildGot)
            {
                int depth = 0;
                var pti = GetPathTreeInfo(sftp, refreshPath.FullName, refreshPath.Parent, ref depth);
                refreshPath.Child.RemoveAll(t => !pti.Child.Exists(ptiChild => ptiChild.FullName == t.FullName));
                foreach (var item in pti.Child)
                {
                    int founded_index = -1;
                    if ((founded_index = refreshPath.Child.FindIndex(t => t.FullName == item.FullName)) < 0)
                    {
                        refreshPath.Child.Add(item);
                    }
                    else
                    {
                        refreshPath.Child[founded_index].UpdateFrom(item);
                    }

                    if (item.ChildGot)
                    {
                        // The recursion goes into the existing object when one matched, so the
                        // kept instance is the one refreshed, not the fresh copy.
                        RefreshAllChild(sftp, founded_index >= 0 ? refreshPath.Child[founded_index] : item);
                    }
                }
            }
        }
        /// <summary>
        /// Looks for a TreeListView inside the first child of each external storage control, using
        /// FindControl with an empty name. Each control needs at least one child for Controls[0].
        /// </summary>
        private List<BrightIdeasSoftware.TreeListView> GetAllExtStorageTLV()
        {
            List<BrightIdeasSoftware.TreeListView> tlv_list = new List<TreeListView>();
            for (int en_i = 0; en_i < _remoteExternalStorageControlList.Count; en_i++)
            {
                JYFlowLayoutControl control = _remoteExternalStorageControlList[en_i] as JYFlowLayoutControl;
                BrightIdeasSoftware.TreeListView tlv = null;
                if (FindControl(control.Controls[0].Controls, string.Empty, ref tlv))
                {
                    if (tlv != null)
                    {
                        tlv_list.Add(tlv);
                    }
                }
            }

            return tlv_list;
        }
        /// <summary>
        /// Each call opens its own SFTP connection to the first address of the remote system, using
        /// the credentials cached for the device UUID; the using declaration disposes the
        /// connection when the method ends.
        /// </summary>
        private void RefreshExtStorageSelectedFolder(BrightIdeasSoftware.TreeListView senderTLV, bool refreshParent = false)
        {
            using SftpClient sftp = new SftpClient(((_controller.Node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList[0], _sshUserPasswd[_remoteDeviceInfo.UUID].User, _sshUserPasswd[_remoteDeviceInfo.UUID].Passwd);
            sftp.Connect();

            // All top-level objects of the tree share one Parent, so the Parent of the first
            // object is taken as the root. An empty tree leaves it null.
            RemoteFileTreeInfo parent = null;
            foreach (object info in senderTLV.Objects)
            {
                parent = (info as RemoteFileTreeInfo).Parent;
                break;
            }

            // get sub folders
            RemoteFileTreeInfo selected = senderTLV.SelectedObject != null
            ? refreshParent
                ? (senderTLV.SelectedObject as RemoteFileTreeInfo).Parent.FullName.Equals(parent.FullName)
                    ? parent
                    : parent[(senderTLV.SelectedObject as RemoteFileTreeInfo).Parent.FullName.Substring(parent.FullName.Length + 1)]
                : senderTLV.SelectedObject as RemoteFileTreeInfo
            : parent;
            // The folder to refresh is chosen as follows: with no selection, the root; with
            // refreshParent, the selected item's parent, looked up in the root by its path
            // relative to the root. For example, root "/mnt/x" and selection "/mnt/x/a/b" give key
            // "a". Otherwise, the selected item itself.
            if (selected != null)
            {
                RefreshAllChild(sftp, selected);
                // With a selection, the objects are reassigned in full; without one, the existing
                // objects are updated. In both cases the tree is then rebuilt, with
                // RebuildAll(true) asking to keep its state.
                if (senderTLV.SelectedObject != null)
                    senderTLV.Objects = parent.Child;
                else
                    senderTLV.UpdateObjects(parent.Child);
                senderTLV.RebuildAll(true);
            }
        }

        /// <summary>
        /// Walks the chain from the node tag through the remote system model and system info to the
        /// device model and device info. Other handlers read these fields. A link of the wrong type
        /// becomes null, and the next step throws.
        /// </summary>
        private void UpdateAllObjects()
        {
            _peripheralInfo = _controller.Node.Tag as PeripheralInfo;
            _remoteSysModel = _peripheralInfo.Tag as RemoteSystemModel;
            _remoteSysInfo = _remoteSysModel.SystemInfo as ElvoTroSystemInfo;
            _remoteGallaDorModel = _remoteSysInfo.Tag1 as GallaDorDeviceModel;
            _remoteDeviceInfo = _remoteSysInfo.Tag2 as DeviceInfo;
        }

        /// <summary>
        /// Calls from other threads are passed synchronously to the UI thread. The order matters:
        /// the model is set first, then the cached objects are rebuilt, and only then is the
        /// display refreshed. Network details load in the background only while tab index 1 is
        /// showing.
        /// </summary>
        public void UpdateInfo(DeviceNode node)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    UpdateInfo(node);
                }));
                return;
            }

            _controller.Model = node;
            UpdateAllObjects();
            UpdateDisplay();
            if (tabControl1.SelectedIndex == 1)
                Task.Factory.StartNew(GetNetworkInfos);
        }

        private void UpdateTimeSyncLastConfig(bool ptpEnabled, string ptpMode, int ptpPriority, string ptpDelayMechanism, double ptpStepThreshold, bool ntpEnabled, string ntpPreferredServer, List<string> ntpServers)
        {
            // The stored baseline changes only when at least one value differs. Doubles are
            // compared exactly, and the server list is kept by reference, so later changes to the
            // passed list also change the baseline.
            if (ptpEnabled != _lastSavedPTPEnabled || ptpMode != _lastSavedPTPMode || ptpPriority != _lastSavedPTPPriority || ptpStepThreshold != _lastSavedPTPStepThreshold || ptpDelayMechanism != _lastSavedPTPDelayMechanism || ntpEnabled != _lastSavedNTPEnabled || ntpPreferredServer != _lastSavedNTPPreferredServer || !Utility.AreListsEqual(ntpServers, _lastSavedNTPServers))
            {
                _lastSavedPTPEnabled = ptpEnabled;
                _lastSavedPTPMode = ptpMode;
                _lastSavedPTPPriority = ptpPriority;
                _lastSavedPTPDelayMechanism = ptpDelayMechanism;
                _lastSavedPTPStepThreshold = ptpStepThreshold;
                _lastSavedNTPEnabled = ntpEnabled;
                _lastSavedNTPPreferredServer = ntpPreferredServer;
                _lastSavedNTPServers = ntpServers;
            }
        }

        /// <summary>
        /// Returns null when the count request fails or the key is missing or negative, an empty
        /// list for a count of zero, and otherwise one entry per port that answered. Failed ports
        /// are skipped, so the list can be shorter than the count.
        /// </summary>
        private List<PTPPortInfo> GetPTPPortInfoList()
        {
            List<PTPPortInfo> l = null;
            try
            {
                string resultStr = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetPTPPortCount");
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    Dictionary<string, string> ret = JsonConvert.DeserializeObject<Dictionary<string, string>>(resultStr);
                    if (ret.ContainsKey("PTPPortCount"))
                    {
                        if (int.Parse(ret["PTPPortCount"]) >= 0)
                        {
                            l = new List<PTPPortInfo>();
                            // The count is parsed again on every pass of the loop. A count that
                            // cannot be parsed is caught by the outer catch, and the method
                            // returns null.
                            for (int i = 0; i < int.Parse(ret["PTPPortCount"]); i++)
                            {
                                try
                                {
                                    string resultStr_PTPPortInfo = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "RequestGetProperty", "GetPTPPortInfo", new Dictionary<string, string>() { { "PortIndex", i.ToString() } });
                                    if (!string.IsNullOrWhiteSpace(resultStr_PTPPortInfo))
                                    {
                                        PTPPortInfo pptpi = JsonConvert.DeserializeObject<PTPPortInfo>(resultStr_PTPPortInfo);
                                        l.Add(pptpi);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return l;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base class releases the form
            // itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
