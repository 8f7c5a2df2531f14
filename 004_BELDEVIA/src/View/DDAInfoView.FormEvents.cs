/*
 * Event handlers for a docked view of one remote device. The handlers check network address
 * fields, poll the device's resources and clock, load each tab's data when it is selected, and
 * save the current tab's edits. They also change the password, reboot the device, close owned
 * forms, and set toolbar and list button states. Remote calls run on pool tasks, and the results
 * go back to the UI thread through Invoke or BeginInvoke. The handlers share form fields: the last
 * accepted address values, the rebooting and online flags, cached credentials per device UUID, and
 * a local timestamp that lets the displayed remote time keep ticking.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.UserControls;
using BELDEVIA.Util.Remote;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    internal partial class DDAInfoView : DockContent, IDDAInfoView
    {
        /// <summary>
        /// Runs when focus leaves an address text box. It checks all six address fields of the
        /// interface group that holds that box, not only the field that was left. When all pass, it
        /// stores them as the last accepted values and turns Save on only if they differ from the
        /// stored configuration. When any fails, it warns the user and writes the last accepted
        /// values back.
        /// </summary>
        private void LabelTextBoxLeaveEvent(object sender, object e)
        {
            // These are declared before the try so the catch block can write the previous values
            // back into the same controls that were checked.
            TextBox txtbox = null;
            JYLabelTextBox lbtbIPAddress = null;
            JYLabelTextBox lbtbMask = null;
            JYLabelTextBox lbtbGateway = null;
            JYLabelTextBox lbtbDNS1 = null;
            JYLabelTextBox lbtbDNS2 = null;
            JYLabelTextBox lbtbDNS3 = null;
            try
            {
                // Leave events raised while the view is hidden do nothing, so no warning box can
                // appear for a view the user cannot see.
                if (!Visible)
                {
                    return;
                }
                txtbox = sender as TextBox;
                // The box must sit in a JYLabelTextBox whose parent is a JYFlowLayoutControl. That
                // group's Tag later picks the interface name.
                JYFlowLayoutControl parent = (((sender as TextBox).Parent as JYLabelTextBox).Parent as JYFlowLayoutControl);
                if (parent == null)
                {
                    return;
                }
                JYLabelLabel lbMACAddr = null;
                JYLabelCombox lbConfigTYpe = null;
                // FindNetSettingsConfig fills in the group's controls through the ref parameters.
                // When it reports false, the leave event is ignored and no field is checked.
                if (!FindNetSettingsConfig(
                                                parent,
                                                ref lbMACAddr, ref lbConfigTYpe, ref lbtbIPAddress,
                                                ref lbtbMask, ref lbtbGateway,
                                                ref lbtbDNS1, ref lbtbDNS2, ref lbtbDNS3))
                {
                    return;
                }
                // IP address and mask must both be valid. Gateway and the three DNS fields may be
                // blank, because each of their checks throws only when the value is invalid and
                // also not whitespace.
                if (!CheckIPValid(lbtbIPAddress.TextBoxText))
                {
                    throw new Exception("Invalid IP Address.");
                }
                if (!CheckIPValid(lbtbMask.TextBoxText))
                {
                    throw new Exception("Invalid net mask.");
                }
                if (!CheckIPValid(lbtbGateway.TextBoxText) && !string.IsNullOrWhiteSpace(lbtbGateway.TextBoxText))
                {
                    throw new Exception("Invalid gateway.");
                }
                if (!CheckIPValid(lbtbDNS1.TextBoxText) && !string.IsNullOrWhiteSpace(lbtbDNS1.TextBoxText))
                {
                    throw new Exception("Invalid DNS1.");
                }
                if (!CheckIPValid(lbtbDNS2.TextBoxText) && !string.IsNullOrWhiteSpace(lbtbDNS2.TextBoxText))
                {
                    throw new Exception("Invalid DNS2.");
                }
                if (!CheckIPValid(lbtbDNS3.TextBoxText) && !string.IsNullOrWhiteSpace(lbtbDNS3.TextBoxText))
                {
                    throw new Exception("Invalid DNS3.");
                }
                // One set of fields holds the last accepted values for the whole view, not one set
                // per interface group. A later failure in either group restores whichever values
                // passed most recently.
                _preIPAddr = lbtbIPAddress.TextBoxText;
                _preNetMask = lbtbMask.TextBoxText;
                _preGW = lbtbGateway.TextBoxText;
                _preDNS1 = lbtbDNS1.TextBoxText;
                _preDNS2 = lbtbDNS2.TextBoxText;
                _preDNS3 = lbtbDNS3.TextBoxText;
                // The interface name is "eth" followed by the group's Tag, so Tag "1" gives
                // "eth1". Save is enabled only when CheckIPConfigChanged finds a difference from
                // that interface's stored settings.
                tsbSave.Enabled = CheckIPConfigChanged(
                                    $"eth{parent.Tag?.ToString()}",
                                        lbConfigTYpe.ComboBoxSelectedIndex,
                                        lbtbIPAddress.TextBoxText,
                                        lbtbMask.TextBoxText,
                                        lbtbGateway.TextBoxText,
                                        lbtbDNS1.TextBoxText,
                                        lbtbDNS2.TextBoxText,
                                        lbtbDNS3.TextBoxText);
            }
            catch (Exception exp)
            {
                // The text box gets focus back so the user stays on the bad entry. Any exception
                // while restoring, for example when the controls were never found, is swallowed.
                MessageBox.Show(Mainview.Instance, exp.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    txtbox?.Focus();
                    lbtbIPAddress.TextBoxText = _preIPAddr;
                    lbtbMask.TextBoxText = _preNetMask;
                    lbtbGateway.TextBoxText = _preGW;
                    lbtbDNS1.TextBoxText = _preDNS1;
                    lbtbDNS2.TextBoxText = _preDNS2;
                    lbtbDNS3.TextBoxText = _preDNS3;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Polls the device's system resources. Ticks are skipped while a reboot is running, while
        /// the view is hidden, or while the device's RemoteSystemModel says it is offline.
        /// </summary>
        private void timer_UpdateRemoteSystemResource_Tick(object sender, EventArgs e)
        {
            if (_remoteIsRebooting || !Visible)
            {
                return;
            }
            var dev = _peripheralInfo;
            // Only a RemoteSystemModel tag marked offline stops the poll. A null tag or another
            // tag type lets it continue.
            if (dev.Tag != null && dev.Tag is RemoteSystemModel && !(dev.Tag as RemoteSystemModel).IsOnline)
            {
                return;
            }
            // The timer is switched off before the background fetch, so a slow GetSystemResource
            // call cannot overlap with the next tick. Its errors are swallowed.
            timer_UpdateRemoteSystemResource.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    GetSystemResource();
                }
                catch { }
                finally
                {
                    try
                    {
                        BeginInvoke(new Action(() =>
                        {
                            // The timer restarts only if the first tab is still selected, which
                            // matches the rule in tabControl1_SelectedIndexChanged. The outer try
                            // swallows a failed BeginInvoke, such as when the window handle is
                            // gone.
                            timer_UpdateRemoteSystemResource.Enabled = (tabControl1.SelectedIndex == 0);
                        }));
                    }
                    catch { }
                }
            });
        }

        /// <summary>
        /// Refreshes the remote system time label on the first tab. It uses the same reboot,
        /// visibility and offline guards as the resource timer, and switches itself off while one
        /// request is in flight.
        /// </summary>
        private void timer_Faster_Tick(object sender, EventArgs e)
        {
            if (_remoteIsRebooting || !Visible)
            {
                return;
            }
            var dev = _peripheralInfo;
            if (dev.Tag != null && dev.Tag is RemoteSystemModel && !(dev.Tag as RemoteSystemModel).IsOnline)
            {
                return;
            }
            if (tabControl1.SelectedIndex != 0)
            {
                return;
            }
            timer_Faster.Enabled = false;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //获取系统时间
                    var rspStr = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetSysTime", false);

                    // The lambda captures sysTimeOk. Invoke is synchronous, so the flag is already
                    // set when the visibility line reads it. The label is hidden when the response
                    // is empty, cannot be parsed, or has no "SysTime" key.
                    bool sysTimeOk = false;
                    if (!string.IsNullOrWhiteSpace(rspStr))
                    {
                        try
                        {
                            var rspRes = JsonConvert.DeserializeObject<Dictionary<string, string>>(rspStr);
                            Invoke(new Action(() =>
                            {
                                try
                                {
                                    if (rspRes.ContainsKey("SysTime"))
                                    {
                                        lblbSysTime.Label2Text = rspRes["SysTime"];
                                        sysTimeOk = true;
                                    }
                                }
                                catch
                                {
                                }
                            }));
                        }
                        catch { }
                    }
                    Invoke(new Action(() => lblbSysTime.Visible = sysTimeOk));
                }
                catch
                {
                }
                finally
                {
                    // Runs whether or not the request failed. Unlike the resource timer, this
                    // timer restarts based on _isOnline and not on the selected tab; the tab check
                    // at the top of the next tick covers that.
                    Invoke(new Action(() =>
                    {
                        timer_Faster.Enabled = _isOnline;
                    }));
                }
            });
        }

        /// <summary>
        /// Guards tab changes. Switching is blocked while the wait cursor shows a background load
        /// or password change. When Save is enabled, unsaved edits must be saved, dropped or kept
        /// before the tab can change.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (UseWaitCursor)
            {
                e.Cancel = true;
                return;
            }
            if (tsbSave.Enabled)
            {
                // Yes saves through tsbSave_Click and still cancels the switch, so the user stays
                // on the saved tab. No drops the edits by turning Save off and lets the switch go
                // ahead. Cancel keeps the current tab.
                DialogResult re = MessageBox.Show(Mainview.Instance, "Save changes?", "ZALBERIO Device Manager", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if(re == DialogResult.Yes)
                {
                    tsbSave_Click(null, null);
                    e.Cancel = true;
                    return;
                }
                else if (re == DialogResult.No)
                {
                    tsbSave.Enabled = false;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Index 2 is the time tab. It opens only when the device reported time configuration
            // support.
            if (e.TabPageIndex == 2 /* Time Configuration */ && !_isRemoteSupportTimeConfiguration)
            {
                MessageBox.Show(Mainview.Instance, "Device does not support time configuration or communication error.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
                return;
            }
            // Tabs 1 to 4 need SSH credentials. Credentials are cached per device UUID, so the
            // prompt appears only once per device.
            if (e.TabPageIndex > 0 && e.TabPageIndex < 5)
            {
                bool getPasswdSuccess = false;
                if (!_sshUserPasswd.ContainsKey(_remoteDeviceInfo.UUID))
                {
                    getPasswdSuccess = GetPasswd();
                }
                else
                {
                    getPasswdSuccess = true;
                }
                // When the view is being disposed, the selection is not cancelled even though no
                // password was obtained.
                if (!IsDisposed && !Disposing && !getPasswdSuccess)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Starts loading the data for the tab just selected. Slow remote work runs on pool tasks
        /// so the UI stays responsive. Any exception in this method is swallowed.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The resource poll runs only while the first tab is shown.
                timer_UpdateRemoteSystemResource.Enabled = tabControl1.SelectedIndex == 0;
                if (tabControl1.SelectedIndex == 1)
                {
                    JYFlowLayoutControl flpNetSetting0 = null;
                    JYFlowLayoutControl flpNetSetting1 = null;
                    // FindControl looks up the two interface groups with the keys "0" and "1". The
                    // first group is disabled under a wait cursor and the second is hidden until
                    // GetNetworkInfos, running on a worker, fills them in.
                    FindControl<JYFlowLayoutControl>(flpNetworkSettings.Controls, "0", ref flpNetSetting0);
                    FindControl<JYFlowLayoutControl>(flpNetworkSettings.Controls, "1", ref flpNetSetting1);
                    flpNetSetting0.UseWaitCursor = true;
                    flpNetSetting0.Enabled = false;
                    flpNetSetting1.Visible = false;
                    Task.Factory.StartNew(GetNetworkInfos);
                }
                else if(tabControl1.SelectedIndex == 2)
                {
                    // The time zone list is filled only once. Each entry has the form key-value,
                    // for example key K with value V becomes "K-V". The current zone is later
                    // selected with this same format.
                    if (cbTimeZone.Items.Count == 0)
                    {
                        cbTimeZone.Items.AddRange(_remoteTimeZones.Select(kvp => $"{kvp.Key}-{kvp.Value}").ToArray<object>());
                    }
                    flpTimeConfiguration.Enabled = false;
                    // The semaphore starts at zero with a maximum of one. It is released only
                    // after the sync settings arrive with all seven required keys, so the PTP
                    // status poll below starts only after a good read.
                    SemaphoreSlim semGetConfigOK = new SemaphoreSlim(0, 1);
                    // This task reads the time sync settings and shows them. It then reads the
                    // remote clock and zone, and keeps the displayed clock ticking until the time
                    // tab is left or the view is hidden.
                    Task.Factory.StartNew(async () =>
                    {
                        //获取时间同步设置
                        var str1 = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetTimeSyncSettings", false);
                        // An empty response disables every sync control but enables the panel
                        // again, so time and zone can still be edited.
                        if (string.IsNullOrWhiteSpace(str1))
                        {
                            Invoke(new Action(() =>
                            {
                                cbPreferredNTPServer.Enabled = 
                                    cbPTPEnabled.Enabled =
                                        cbNTPEnabled.Enabled =
                                            cbPTPDelayMechanism.Enabled =
                                                cbPTPMode.Enabled =
                                                    btNTPServerEdit.Enabled =
                                                        numPTPPriority.Enabled = false;
                                MessageBox.Show(Mainview.Instance, "Get time sync settings failed.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                flpTimeConfiguration.Enabled = true;
                            }));
                        }
                        else
                        {
                            try
                            {
                                var cfg = JsonConvert.DeserializeObject<Dictionary<string, string>>(str1);
                                // All seven keys must be present. PTPStepThreshold is optional and
                                // defaults to 0.0 when missing.
                                if(cfg.ContainsKey("PTPEnabled") &&
                                    cfg.ContainsKey("PTPMode") &&
                                    cfg.ContainsKey("PTPPriority") &&
                                    cfg.ContainsKey("DelayMechanism") &&
                                    cfg.ContainsKey("NTPEnabled") &&
                                    cfg.ContainsKey("NTPServerList") &&
                                    cfg.ContainsKey("PreferredNTPServer"))
                                {
                                    // Text is lowered before comparing, so "True", which
                                    // tsbSave_Click writes with bool.ToString, reads back as true.
                                    bool ptpEnabled = cfg["PTPEnabled"].ToLower() == "true";
                                    string ptpMode = cfg["PTPMode"];
                                    int ptpPriority = Convert.ToInt32(cfg["PTPPriority"]);
                                    string delayMechanism = cfg["DelayMechanism"];
                                    // Invariant culture parses "1.5" the same way on any locale.
                                    // This matches the invariant "F1" format used when saving.
                                    double ptpStepThreshold = cfg.ContainsKey("PTPStepThreshold") ? Convert.ToDouble(cfg["PTPStepThreshold"], CultureInfo.InvariantCulture) : 0.0;
                                    bool ntpEnabled = cfg["NTPEnabled"].ToLower() == "true";
                                    string ntpPreferredServer = cfg["PreferredNTPServer"];
                                    // The server list arrives as a JSON array stored inside one
                                    // string value, for example ["a","b"], so it is parsed a
                                    // second time.
                                    var ntpServerList = JsonConvert.DeserializeObject<List<string>>(cfg["NTPServerList"]);
                                    // The PTP port list is fetched on the worker before the UI
                                    // update, so the UI thread never waits on a remote call.
                                    List<PTPPortInfo> ptpPortInfos = GetPTPPortInfoList();
                                    // The values just read become the last known configuration,
                                    // and only then is the status poll allowed to start.
                                    UpdateTimeSyncLastConfig(ptpEnabled, ptpMode, ptpPriority, delayMechanism, ptpStepThreshold, ntpEnabled, ntpPreferredServer, ntpServerList);
                                    semGetConfigOK.Release();
                                    Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            cbPTPEnabled.Checked = ptpEnabled;
                                            cbPTPMode.SelectedItem = ptpMode;
                                            numPTPPriority.Value = ptpPriority;
                                            numPTPStepThreshold.Value = (decimal)ptpStepThreshold;
                                            cbPTPDelayMechanism.SelectedItem = delayMechanism;
                                            cbNTPEnabled.Checked = ntpEnabled;
                                            // The handlers are called directly because assigning
                                            // Checked raises CheckedChanged only when the value
                                            // actually changes.
                                            cbPTPEnabled_CheckedChanged(null, null);
                                            cbNTPEnabled_CheckedChanged(null, null);
                                            // Servers are added to the preferred server list only
                                            // if missing, so items from earlier visits stay and
                                            // there are no duplicates. If the preferred server is
                                            // absent, the first item is selected.
                                            foreach (var serverName in ntpServerList)
                                            {
                                                if (!cbPreferredNTPServer.Items.Contains(serverName))
                                                {
                                                    cbPreferredNTPServer.Items.Add(serverName);
                                                }
                                            }
                                            if (cbPreferredNTPServer.Items.Contains(ntpPreferredServer))
                                            {
                                                cbPreferredNTPServer.SelectedItem = ntpPreferredServer;
                                            }
                                            else if (cbPreferredNTPServer.Items.Count > 0)
                                            {
                                                cbPreferredNTPServer.SelectedIndex = 0;
                                            }
                                            // The status list is replaced only when AreListsEqual
                                            // finds a difference. A null or empty result clears
                                            // the list and shows a message in its place.
                                            if (ptpEnabled)
                                            {
                                                if (ptpPortInfos != null && ptpPortInfos.Count > 0)
                                                {
                                                    if (!PTPPortInfo.AreListsEqual(olvPTPStatus.Objects as List<PTPPortInfo>, ptpPortInfos))
                                                    {
                                                        olvPTPStatus.Objects = ptpPortInfos;
                                                    }
                                                }
                                                else
                                                {
                                                    olvPTPStatus.EmptyListMsg = "No PTP port information available.";
                                                    olvPTPStatus.Objects = null;
                                                }
                                            }
                                            else
                                            {
                                                olvPTPStatus.EmptyListMsg = "PTP not enabled.";
                                                olvPTPStatus.Objects = null;
                                            }
                                            flpTimeConfiguration.Enabled = true;
                                        }
                                        catch { }
                                    }));
                                }
                                else
                                {
                                    // When keys are missing, the panel stays disabled and the
                                    // semaphore is never released, so the status poll gives up
                                    // after its timeout.
                                    Invoke(new Action(
                                        () =>
                                        {
                                            MessageBox.Show(Mainview.Instance, "Invalid response from remote system.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                        }));
                                }
                            }
                            catch { }
                        }
                        //获取远程系统时间
                        str1 = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "GetSysTime", false);
                        if (!string.IsNullOrWhiteSpace(str1))
                        {
                            try
                            {
                                // The local time when the response arrives is recorded as the base
                                // for the ticking clock. For example, a remote time of 10:00:00
                                // read 2.5 s ago displays as 10:00:02.
                                _lastUpdateTime = DateTime.Now;
                                var rspRes = JsonConvert.DeserializeObject<Dictionary<string, string>>(str1);
                                if (rspRes.ContainsKey("SysTime") && Visible)
                                {
                                    // If parsing fails, TryParse sets _remoteRealTime to
                                    // DateTime.MinValue. The editable copy starts from the same
                                    // value.
                                    DateTime.TryParse(rspRes["SysTime"], out _remoteRealTime);
                                    _remoteRealChangingTime = _remoteRealTime;
                                    Invoke(new Action(() =>
                                    {
                                        tbSettingTime.Text = _remoteRealTime.ToString("HH:mm:ss");
                                        mcRemoteDate.TodayDate = (_remoteRealTime.Date);
                                    }));
                                }
                                if (rspRes.ContainsKey("TZ") && Visible)
                                {
                                    //timezone可能超过一个匹配;
                                    //比如RTC_TimeZone = HST|HDT,10,M3.2.0,M11.1.0,这种格式,tz会返回HST|HDT这样一个string;也还可能会返回别的string;
                                    var s1 = rspRes["TZ"].Split('|');
                                    var curTimeZoneStr = s1[0];
                                    _lastChangingTimeZone = curTimeZoneStr;
                                    _remoteRealTimeZone = curTimeZoneStr;
                                    Invoke(new Action(() =>
                                    {
                                        try
                                        {
                                            // A zone not found in _remoteTimeZones throws
                                            // KeyNotFoundException. The exception is swallowed and
                                            // the combo text stays unchanged.
                                            var tzStr = $"{curTimeZoneStr}-{_remoteTimeZones[curTimeZoneStr]}";
                                            cbTimeZone.Text = tzStr;
                                        }
                                        catch { }
                                    }));
                                }
                            }
                            catch { }
                        }
                        // Invoke runs synchronously, so settingTime is updated before the loop
                        // condition is checked again. The text is not overwritten while the user
                        // has focus in the time box, which leaves their edit intact.
                        bool settingTime = true;
                        while (settingTime)
                        {
                            // The displayed time is the base remote time plus the local time
                            // elapsed since _lastUpdateTime.
                            TimeSpan ts1 = DateTime.Now - _lastUpdateTime;
                            DateTime remoteTime = _remoteRealChangingTime + ts1;
                            Invoke(new Action(() =>
                            {
                                try
                                {
                                    if (!tbSettingTime.Focused)
                                    {
                                        tbSettingTime.Text = remoteTime.ToString("HH:mm:ss");
                                    }
                                    settingTime = (tabControl1.SelectedIndex == 2 && Visible);
                                }
                                catch
                                {

                                }
                            }));
                            // The 30 ms delay keeps the seconds display smooth without blocking a
                            // pool thread between updates.
                            await Task.Delay(30);
                        }
                    });
                    Task.Factory.StartNew(async () =>
                    {
                        // Waits up to 5000 ms for the settings read. The wait blocks this pool
                        // thread. On timeout the status poll never starts.
                        if (!semGetConfigOK.Wait(5000))
                        {
                            return;
                        }
                        // Every 2 s, the PTP port status is refreshed according to the last saved
                        // PTP enabled state. Polling stops when the time tab is left, when the
                        // view is hidden, or on any exception.
                        bool settingTime = true;
                        while (settingTime)
                        {
                            try
                            {
                                List<PTPPortInfo> ptpPortInfos = GetPTPPortInfoList();
                                Invoke(new Action(() =>
                                {
                                    try
                                    {
                                        if (_lastSavedPTPEnabled)
                                        { 
                                            if (ptpPortInfos != null && ptpPortInfos.Count > 0)
                                            {
                                                if (!PTPPortInfo.AreListsEqual(olvPTPStatus.Objects as List<PTPPortInfo>, ptpPortInfos))
                                                {
                                                    olvPTPStatus.Objects = ptpPortInfos;
                                                }
                                            }
                                            else
                                            {
                                                olvPTPStatus.EmptyListMsg = "No PTP port information available.";
                                                olvPTPStatus.Objects = null;
                                            }
                                        }
                                        else
                                        {
                                            olvPTPStatus.EmptyListMsg = "PTP not enabled.";
                                            olvPTPStatus.Objects = null;
                                        }
                                        settingTime = (tabControl1.SelectedIndex == 2 && Visible);
                                    }
                                    catch
                                    {
                                        settingTime = false;
                                    }
                                }));
                                await Task.Delay(2000);
                            }catch
                            {
                                settingTime = false;
                            }
                        }
                    });
                }
                else if (tabControl1.SelectedIndex == 3)
                {
                    // The wait cursor also blocks tab changes in tabControl1_Selecting until the
                    // startup list and folder tree have loaded. It is cleared on success and on
                    // failure.
                    UseWaitCursor = true;
                    Task.Factory.StartNew(new Action(() =>
                    {
                        try
                        {
                            GetStartupAPPList();
                            GetAppFolderTree();
                            BeginInvoke(new Action(() =>
                            {
                                UseWaitCursor = false;
                            }));
                        }
                        catch
                        {
                            BeginInvoke(new Action(() =>
                            {
                                UseWaitCursor = false;
                            }));
                        }
                    }));
                }
                else if(tabControl1.SelectedIndex == 4)
                {
                    // Same pattern as the previous tab, for the external storage tree.
                    UseWaitCursor = true;
                    Task.Factory.StartNew(new Action(() =>
                    {
                        try
                        {
                            GetExtStorageTree();
                            BeginInvoke(new Action(() =>
                            {
                                UseWaitCursor = false;
                            }));
                        }
                        catch
                        {
                            BeginInvoke(new Action(() =>
                            {
                                UseWaitCursor = false;
                            }));
                        }
                    }));
                }
                else if(tabControl1.SelectedIndex == 5)
                {
                    // Nothing is shown when the pin image file is missing. Image.FromFile keeps
                    // the file open for as long as the image exists.
                    if (!File.Exists(_pinImagePath))
                    {
                        return;
                    }
                    pbDevicePins.Image = Image.FromFile(_pinImagePath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves the current tab's edits. It is also called from tabControl1_Selecting with null
        /// arguments. Address settings are saved on a worker. Alias, comment and time settings are
        /// saved on the UI thread. The wait cursor is restored in finally, which for the address
        /// tab happens right away, before the worker ends.
        /// </summary>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                if (tabControl1.SelectedIndex == 0)
                {
                    SetAliasAndComment();
                    tsbSave.Enabled = false;
                }
                else if(tabControl1.SelectedIndex == 1)
                {
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // Success or failure, Save is turned off afterwards. A failure is
                            // reported in a stop box.
                            SetIPConfig();
                        }
                        catch(Exception exp)
                        {
                            BeginInvoke(new Action(() =>
                            {
                                MessageBox.Show(Mainview.Instance, exp.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }));
                        }
                        finally
                        {
                            BeginInvoke(new Action(() =>
                            {
                                tsbSave.Enabled = false;
                            }));
                        }
                    });
                }
                else if(tabControl1.SelectedIndex == 2)
                {
                    // A time change is sent when either the time or the date was edited. The
                    // edited value is sent as it stands, while the calendar shows it plus the
                    // local time elapsed since the last stamp. For example, an edit of 12:00:00
                    // made 3 s after the stamp sends 12:00:00 and shows that date at 12:00:03.
                    if (_isRemoteTimeChanging || _isRemoteTimeDateChanging)
                    {
                        DateTime newTime = DateTime.Now;
                        TimeSpan ts1 = newTime - _lastUpdateTime;
                        _lastUpdateTime = newTime;
                        DateTime remoteTime = _remoteRealChangingTime + ts1;
                        var rspStr = RemoteDeviceUtility.SetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "SetSysTime", new Dictionary<string, string>()
                        {
                            ["Time"] =_remoteRealChangingTime.ToString("yyyy-MM-dd HH:mm:ss"),
                            ["TZ"]=_lastChangingTimeZone
                        }, false);
                        _timeInfoChanged = true;
                        // The chosen zone becomes the device's current zone in the view, and both
                        // edit flags are cleared so a second save sends nothing.
                        _remoteRealTimeZone = _lastChangingTimeZone;
                        mcRemoteDate.SetDate(remoteTime);
                        mcRemoteDate.TodayDate = remoteTime.Date;
                        mcRemoteDate.UpdateBoldedDates();
                        mcRemoteDate.Refresh();
                        _isRemoteTimeDateChanging = _isRemoteTimeChanging = false;
                    }
                    // Sync settings are sent as strings in the same format they are read in.
                    // Booleans become "True" or "False", the threshold uses invariant "F1" (2
                    // gives "2.0"), and the NTP server list, taken from the preferred server combo
                    // items, becomes a JSON array.
                    if (_isRemoteTimeSyncSettingChanging)
                    {
                        bool ptpEnabled = cbPTPEnabled.Checked;
                        string ptpMode = cbPTPMode.Text;
                        int ptpPriority = Convert.ToInt32(numPTPPriority.Value);
                        string delayMechanism = cbPTPDelayMechanism.Text;
                        double ptpStepThreshold = Convert.ToDouble(numPTPStepThreshold.Value);
                        bool ntpEnabled = cbNTPEnabled.Checked;
                        string ntpPreferredServer = cbPreferredNTPServer.Text;
                        List<string> ntpServerList = cbPreferredNTPServer.Items.Cast<string>().ToList();
                        var rspStr = RemoteDeviceUtility.SetProperty(_remoteDeviceInfo, Guid.NewGuid(), _thisGuid, "SetTimeSync", new Dictionary<string, string>()
                        {
                            { "PTPEnabled", ptpEnabled.ToString() },
                            { "PTPMode", ptpMode },
                            { "PTPPriority", ptpPriority.ToString() },
                            { "DelayMechanism", delayMechanism },
                            { "PTPStepThreshold", ptpStepThreshold.ToString("F1", CultureInfo.InvariantCulture)},
                            { "NTPEnabled", ntpEnabled.ToString() },
                            { "NTPServerList", JsonConvert.SerializeObject(ntpServerList) },
                            { "PreferredNTPServer", ntpPreferredServer }
                        }, false);
                        UpdateTimeSyncLastConfig(ptpEnabled, ptpMode, ptpPriority, delayMechanism, ptpStepThreshold, ntpEnabled, ntpPreferredServer, ntpServerList);
                    }
                    // Save is turned off even when neither kind of time edit was flagged.
                    tsbSave.Enabled = false;
                }
                
            }
            catch (Exception exp)
            {
                MessageBox.Show(Mainview.Instance, exp.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor = oldCursor;
            }
        }


        /// <summary>
        /// Fills in the user name from credentials cached for this device UUID, or leaves it empty.
        /// After OK, the change runs on a worker, and the wait cursor is cleared with the result
        /// shown on both success and failure.
        /// </summary>
        private void tsbChangePasswd_Click(object sender, EventArgs e)
        {
            var dlg = new DialogRemoteChangePasswd(_remoteDeviceInfo);
            dlg.User = _sshUserPasswd.ContainsKey(_remoteDeviceInfo.UUID) ? _sshUserPasswd[_remoteDeviceInfo.UUID].User : string.Empty;
            var diagRes = dlg.ShowDialog(Mainview.Instance);
            if (diagRes == DialogResult.OK)
            {
                UseWaitCursor = true;
                Task.Factory.StartNew(new Action(() =>
                {
                    try
                    {
                        ChangePasswd(dlg.User, dlg.OldPassword, dlg.NewPassword);
                        BeginInvoke(new Action(() =>
                        {
                            UseWaitCursor = false;
                        }));
                        BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, "Password Changed Success.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }));
                    }
                    catch(Exception exp)
                    {
                        BeginInvoke(new Action(() =>
                        {
                            UseWaitCursor = false;
                        }));
                        BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, $"Password Changed Failed. {exp.Message}.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }));
                    }
                }));
            }
        }

        /// <summary>
        /// Asks for confirmation first. While RebootRemoteSystem runs, _remoteIsRebooting makes
        /// both poll timers skip their ticks. The finally block clears the flag whether or not the
        /// reboot call threw.
        /// </summary>
        private void tsbReboot_Click(object sender, EventArgs e)
        {
            if (DialogResult.Cancel == MessageBox.Show(Mainview.Instance, "Sure to reboot remote system?", "ZALBERIO Device Manager", MessageBoxButtons.OKCancel, MessageBoxIcon.Information))
            {
                return;
            }
            Task.Factory.StartNew(() =>
            {
                _remoteIsRebooting = true;
                try
                {
                    RebootRemoteSystem();
                }
                catch (Exception exp)
                {
                    try
                    {
                        BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(Mainview.Instance, exp.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }));
                    }
                    catch { }
                }
                finally
                {
                    _remoteIsRebooting = false;
                }
            });
        }

        /// <summary>
        /// Closes every form owned by the main view apart from this one, including forms that this
        /// view did not open.
        /// </summary>
        private void RemoteSystemInfoView_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (Form f in Mainview.Instance.OwnedForms)
            {
                if (f == this)
                {
                    continue;
                }
                f.Close();
            }
        }

        /// <summary>
        /// Stops background tasks and subscriptions and the resource poll once the form has closed.
        /// </summary>
        private void RemoteSystemInfoView_FormClosed(object sender, FormClosedEventArgs e)
        {
            CancelAllTaskToken();
            CancelSubscribing();
            timer_UpdateRemoteSystemResource.Enabled = false;
        }

        /// <summary>
        /// Hiding the view cancels tasks and subscriptions. The resource timer is switched off on
        /// every visibility change, including when the view is shown again.
        /// </summary>
        private void RemoteSystemInfoView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!Visible)
                {
                    CancelAllTaskToken();
                    CancelSubscribing();
                }
                timer_UpdateRemoteSystemResource.Enabled = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Edit and delete are enabled only while a startup entry is selected.
        /// </summary>
        private void olvAppList_SelectedIndexChanged(object sender, EventArgs e)
        {
            btStartupEdit.Enabled = btStartupDelete.Enabled = olvAppList.SelectedObject != null;
        }

        /// <summary>
        /// Sets the file tree buttons from the selected node. A folder allows upload, delete and
        /// create folder. An .exe allows delete and set startup. A .zip, .tar.gz or .tar.xz allows
        /// delete and unzip. Any other file allows delete only. EndsWith is case sensitive here, so
        /// "APP.ZIP" counts as a plain file.
        /// </summary>
        private void tlvFileTree_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tlvFileTree.SelectedObject == null)
            {
                btAppUpload.Enabled = btAppDelete.Enabled = btSetStartup.Enabled = btAppUnzip.Enabled = btAppCreateFolder.Enabled = false;
                return;
            }
            // Delete is reset first; each branch below sets it again.
            btAppDelete.Enabled = false;
            var ri = tlvFileTree.SelectedObject as RemoteFileTreeInfo;
            if (ri.IsFolder)
            {
                btAppUpload.Enabled = btAppDelete.Enabled = btAppCreateFolder.Enabled = true;
                btSetStartup.Enabled = btAppUnzip.Enabled = false;
            }
            else
            {
                if (ri.Name.EndsWith(".exe"))
                {
                    btAppUpload.Enabled = btAppUnzip.Enabled = btAppCreateFolder.Enabled = false;
                    btAppDelete.Enabled = btSetStartup.Enabled = true;
                }
                else if (ri.Name.EndsWith(".zip") || ri.Name.EndsWith(".tar.gz") || ri.Name.EndsWith(".tar.xz"))
                {
                    btAppUpload.Enabled = btAppCreateFolder.Enabled = btSetStartup.Enabled = false;
                    btAppDelete.Enabled = btAppUnzip.Enabled = true;
                }
                else
                {
                    btAppUpload.Enabled = btAppUnzip.Enabled = btAppCreateFolder.Enabled = btSetStartup.Enabled = false;
                    btAppDelete.Enabled = true;
                }
            }
        }
    }
}
