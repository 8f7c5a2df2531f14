/*
 * Refreshes a device view's upgrade prompts and reads or writes a remote device's network,
 * resource, alias, comment and password settings. GetNetworkInfos fills the shared _ipConfigs
 * dictionary from remote requests and copies each entry into a per-adapter panel found by Tag
 * through FindControl and FindNetSettingsConfig. SetIPConfig reads those same panels back into a
 * new dictionary and sends it, and CheckIPConfigChanged compares panel values against _ipConfigs,
 * so both need GetNetworkInfos to have filled it first. Remote calls run on the calling thread and
 * block, while every control update is marshalled with Invoke or BeginInvoke. Failures are either
 * swallowed or turned into exceptions for the caller, depending on the method.
 */
using BELDEVIA.Model;
using BELDEVIA.UserControls;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using ElvoTro.Common;
using BELDEVIA.VersionManage.Data;
using BELDEVIA.VersionManage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading.Tasks;
using BELDEVIA.Controller;

namespace BELDEVIA.View
{
    internal partial class DDAInfoView : WeifenLuo.WinFormsUI.Docking.DockContent, IDDAInfoView, IView
    {
        /// <summary>
        /// Recomputes the driver and firmware buttons and the tip text for a JYDDADevice node. The
        /// driver case is settled first. Firmware is considered only if the driver button ends up
        /// disabled, so a pending driver action hides any firmware prompt. The tip box is shown
        /// later by a background task, not here.
        /// </summary>
        private void SetControlState()
        {
            PeripheralInfo peripheralInfo = _peripheralInfo;
            // Other node types return before SuspendLayout, so no layout suspension is left
            // unbalanced.
            if (_controller.Node.Type != NodeType.JYDDADevice)
            {
                return;
            }
            
            GallaDorDeviceModel fdi = _remoteGallaDorModel;

            // Every control is reset to its default first, and each branch below only switches on
            // what applies to it. SuspendLayout is paired with the ResumeLayout at the end.
            SuspendLayout();
            tsbUpgradeDrv.Enabled = false;
            tsbUpgradeFW.Enabled = false;
            tbTips.Text = string.Empty;
            tbTips.Visible = false;
            tsbUpgradeDrv.Text = "Upgrade Driver";
            tsbUpgradeFW.Visible = true;
            tsbTestPanel.Visible = true;

            // The driver checks need three things: a connected device, a known remote latest
            // driver version and driver upgrades enabled in UpgradeConfig.
            if (fdi.Connected && peripheralInfo.RemoteLatestDriverVersion != null && UpgradeConfig.DriverUpgradeEnabled)
            {
                // local driver need to be upgraded or installed
                if ((peripheralInfo.Type & PeripheralType.Remote) == PeripheralType.Remote)
                {
                    // The local version can come from one of two shapes. SingleDriverVersion is
                    // tried first, then LocalDriverInfo. If neither is present the driver needs
                    // installing rather than upgrading. Each "as" cast yields null when the object
                    // is of another type.
                    SingleDriverVersion localDriverVersion = peripheralInfo.LocalLatestDriverVersion as SingleDriverVersion;
                    LocalDriverInfo localDriverInfo = peripheralInfo.LocalDriverInfoEx as LocalDriverInfo;
                    SingleDriverVersion remoteDrv = peripheralInfo.RemoteLatestDriverVersion as SingleDriverVersion;
                    bool driverNeedUpgrade = false;
                    bool driverNeedInstall = false;

                    if (localDriverVersion != null)
                    {
                        // A negative result means the local driver is older, e.g. local 1.2
                        // against remote 1.3 turns on the upgrade.
                        driverNeedUpgrade = new DriverVersionComparer().Compare(localDriverVersion, remoteDrv) < 0;
                    }
                    else if (localDriverInfo != null)
                    {
                        // Same sign convention, applied to version strings: local "2.0" against
                        // remote "2.1" compares below zero and marks an upgrade.
                        driverNeedUpgrade = VersionUtility.CompareVersion(localDriverInfo.Version, remoteDrv.Version) < 0;
                    }
                    else if (peripheralInfo.RemoteLatestDriverVersion != null)
                    {
                        // The outer condition already guarantees RemoteLatestDriverVersion is set,
                        // so this branch is taken whenever no local driver information of either
                        // shape exists.
                        driverNeedInstall = true;
                    }

                    if (driverNeedInstall)
                    {
                        // In install mode the firmware and test panel buttons are hidden.
                        // _upgradeLocalDriver set to true marks the local side as the target of
                        // the driver action.
                        tsbUpgradeDrv.Text = "Install Local Driver";
                        tsbUpgradeFW.Visible = false;
                        tsbTestPanel.Visible = false;
                        tsbUpgradeDrv.Enabled = true;
                        _upgradeLocalDriver = true;
                        tbTips.AppendText("Driver " + remoteDrv.Version + " is available for installation. Please click \"Install Local Driver\" button above to install. ");
                    }
                    else if (driverNeedUpgrade)
                    {
                        tsbUpgradeDrv.Enabled = true;
                        _upgradeLocalDriver = true;
                        tbTips.AppendText("Driver " + remoteDrv.Version + " is available for upgradation. Please click \"Upgrade Driver\" button above to upgrade. ");
                    }
                    else if (jyllLocalDrvVer.Visible && !string.IsNullOrWhiteSpace(jyllLocalDrvVer.Label2Text)
                    && jyllRemoteDrvVer.Visible && !string.IsNullOrWhiteSpace(jyllRemoteDrvVer.Label2Text)
                    && VersionUtility.CompareVersion(jyllRemoteDrvVer.Label2Text, jyllLocalDrvVer.Label2Text) < 0)
                    {// remote driver need to be upgraded
                        // Reached when both version labels are visible and non-blank and the
                        // remote label compares lower than the local one, e.g. remote "1.0.0"
                        // against local "1.1.0". The code then searches the local disk for a
                        // package matching the local version.
                        string localDrvName = string.Empty;
                        try
                        {
                            // The name comes from DriverVersionsData.Name first, then from
                            // LocalDriverInfo.LocalName, otherwise it stays empty. Any exception
                            // is swallowed and leaves the name empty, which skips the search
                            // below.
                            DriverVersionsData ddd = _peripheralInfo.LocalDriverInfo as DriverVersionsData;
                            LocalDriverInfo ldi = _peripheralInfo.LocalDriverInfoEx as LocalDriverInfo;
                            localDrvName = ddd == null ? (ldi == null ? string.Empty : ldi.LocalName) : ddd.Name;
                        }
                        catch { }

                        if (!string.IsNullOrWhiteSpace(localDrvName))
                        {
                            DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
                            string hardwarePath = string.Empty;
                            foreach (DriveInfo drive in drives)
                            {
                                // Searches only fixed drives for the SeeSharp\ZALBERIO\Hardware
                                // tree, and stops at the first drive where a folder matching the
                                // driver name is found.
                                if (drive.DriveType == DriveType.Fixed && Directory.Exists(drive.Name + "SeeSharp\\ZALBERIO\\Hardware"))
                                {
                                    // FindFolderPath receives the tree root and the driver name. A
                                    // non-blank result ends the drive loop.
                                    hardwarePath = Utility.FindFolderPath(drive.Name + "SeeSharp\\ZALBERIO\\Hardware", localDrvName);
                                    if (!string.IsNullOrWhiteSpace(hardwarePath))
                                    {
                                        break;
                                    }
                                }
                            }
                            // If no drive matched, hardwarePath is still empty and no package is
                            // searched for. The search is also skipped when the "\driver\DDA"
                            // folder does not exist.
                            string[] remoteDrivers = !string.IsNullOrWhiteSpace(hardwarePath) && Directory.Exists(hardwarePath + "\\driver\\DDA")
                                ? Directory.GetFiles(hardwarePath + "\\driver\\DDA", "*.tar.gz", SearchOption.AllDirectories)
                                : new string[0];
                            // Reset so that a path found on an earlier call is not reused when no
                            // package matches now.
                            _upgradeRemoteDriverLocalPath = string.Empty;

                            if (remoteDrivers != null && remoteDrivers.Length > 0)
                            {
                                foreach (string d in remoteDrivers)
                                {
                                    // The first .tar.gz whose full path contains the local version
                                    // text is chosen. This is a substring test, so a label "1.1"
                                    // also matches a path containing "1.10".
                                    if (d.Contains(jyllLocalDrvVer.Label2Text))
                                    {
                                        _upgradeRemoteDriverLocalPath = d;
                                        break;
                                    }
                                }
                            }

                            // The button is enabled only when a package was found.
                            // _upgradeLocalDriver set to false marks the remote side, rather than
                            // the local one, as the driver target.
                            if (!string.IsNullOrWhiteSpace(_upgradeRemoteDriverLocalPath))
                            {
                                tsbUpgradeDrv.Enabled = true;
                                _upgradeLocalDriver = false;
                                tbTips.AppendText("Remote driver " + jyllRemoteDrvVer.Label2Text + " is older than currently installed. Please click \"Upgrade Driver\" button above to upgrade. ");
                            }
                        }
                    }
                }
            }
            else if (fdi.Connected && peripheralInfo.RemoteLatestDriverVersion == null && UpgradeConfig.DriverUpgradeEnabled)
            {
                // Both buttons were already disabled by the reset above and the tips stay empty,
                // so the firmware check below decides alone.
                tsbUpgradeFW.Enabled = false;
                tsbUpgradeDrv.Enabled = false;
                tbTips.Text = string.Empty;
            }

            // Runs only when no driver action is pending and firmware upgrades are enabled in
            // UpgradeConfig.
            if (!tsbUpgradeDrv.Enabled && UpgradeConfig.FirmwareUpgradeEnabled)
            {// check fw updating
                // The firmware file list comes from the device controller's view. A null list
                // skips the whole check.
                List<FirmwareFileInfo> localFwInfos = (DeviceController.Instance.View as IDeviceView).LocalFirmwareInfos;
                if (localFwInfos != null && fdi.Connected)
                {
                    // The device's current firmware revision and hardware revision are parsed from
                    // FWREV and HWREV.
                    int remoteFwVersion = Utility.ToInt32(fdi.FWREV, false);
                    int hwVer = Utility.GetInt(fdi.HWREV);
                    // A file must match the device's VID and PID, name "DDA" in its model, and
                    // list the hardware revision. When the upper 16 bits equal 0x0003, listing
                    // just the low 16 bits is enough, e.g. hwVer 0x00030005 also accepts a file
                    // listing 5. && binds tighter than ||, so that test and the low-half lookup
                    // form one alternative.
                    List<FirmwareFileInfo> fws = localFwInfos.FindAll(t => t.Info.TargetVID == fdi.VID && t.Info.TargetPID == fdi.PID && t.Info.TargerHWModel.Contains("DDA") && (t.Info.TargetHWRev.Contains(hwVer) || (hwVer & 0xFFFF0000) == 0x00030000 && t.Info.TargetHWRev.Contains(hwVer & 0xFFFF)));
                    if (fws != null && fws.Count > 0)
                    {
                        // A linear scan keeps the file with the highest Info.Rev. On ties the
                        // earlier file wins.
                        FirmwareFileInfo ff = fws[0];
                        for (int j = 1; j < fws.Count; j++)
                        {
                            if (fws[j].Info.Rev > ff.Info.Rev)
                            {
                                ff = fws[j];
                            }
                        }
                        int maxFwVer = ff.Info.Rev;

                        // The button is enabled only when the device revision is strictly lower,
                        // e.g. device 5 against file 6 enables it, while 6 against 6 does not.
                        tsbUpgradeFW.Enabled = remoteFwVersion < maxFwVer;
                        if (tsbUpgradeFW.Enabled)
                        {
                            // A line break separates the firmware tip from any tip text already
                            // present.
                            if (tbTips.Text.Length > 0)
                            {
                                tbTips.AppendText("\r\n");
                            }
                            tbTips.AppendText("Firmware V" + Utility.ToFirmwareVersionString(maxFwVer.ToString()) + " is available for upgradation. Please click \"Upgrade Firmware\" button above to upgrade. ");
                        }
                        // Tag keeps the highest-revision file whether or not the button was
                        // enabled.
                        tsbUpgradeFW.Tag = ff;// max fw
                    }
                }
            }

            // Polls every 10 ms until the device list refresh finishes, then waits one more
            // second. It then shows the tip box only if its text is non-blank. The disposal check
            // avoids invoking on a closed form, and any exception from Invoke is swallowed.
            Task.Factory.StartNew(() => {
                while (DeviceController.Instance.IsRefreshing)
                {
                    Task.Delay(10).Wait();
                }
                Task.Delay(1000).Wait();
                try
                {
                    if (Disposing || IsDisposed || !Visible)
                    {
                        return;
                    }
                    Invoke((MethodInvoker)delegate { 
                    try {
                            tbTips.Visible = !string.IsNullOrWhiteSpace(tbTips.Text);
                        }
                        catch { }
                     });
                }
                catch { }
            });
            // Layout resumes right away. The tip box visibility is applied later by the task
            // above.
            ResumeLayout(true);
        }

        /// <summary>
        /// Makes blocking remote requests: one returns the interface names, then one GetIPConfig
        /// request is made per name, and the results replace _ipConfigs. The finally block always
        /// queues a UI refresh from whatever _ipConfigs holds, even after an early return or an
        /// exception.
        /// </summary>
        private void GetNetworkInfos()
        {
            try
            {
                Guid reqGuid = Guid.NewGuid();
                string rtnString = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo,
                                                                    reqGuid,
                                                                    _thisGuid,
                                                                    "RequestQueryNetwork",
                                                                    "GetInterfaceList",
                                                                    string.Empty,
                                                                    false);
                // A blank reply returns early, so the queued refresh redraws the previous
                // _ipConfigs unchanged.
                if (string.IsNullOrWhiteSpace(rtnString))
                {
                    return;
                }

                // The reply is expected to be a JSON array of interface names. A parse error lands
                // in the catch, before _ipConfigs is cleared.
                List<string> cfgs = JsonConvert.DeserializeObject<List<string>>(rtnString);
                if (_ipConfigs == null)
                {
                    _ipConfigs = new Dictionary<string, IPConfig>();
                }
                // The dictionary is cleared before refilling. If a later request throws, it keeps
                // only the interfaces read so far.
                _ipConfigs.Clear();
                foreach (string cfg in cfgs)
                {
                    rtnString = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo,
                                                                    Guid.NewGuid(),
                                                                    _thisGuid,
                                                                    "RequestQueryNetwork",
                                                                    "GetIPConfig",
                                                                    new Dictionary<string, string>() { { "InterfaceName", cfg } },
                                                                    false);

                    // A null result is skipped. A name repeated in the list makes Add throw, which
                    // ends the loop through the catch.
                    IPConfig ipcfg = JsonConvert.DeserializeObject<IPConfig>(rtnString);
                    if (ipcfg != null)
                    {
                        _ipConfigs.Add(cfg, ipcfg);
                    }
                }
            }
            catch { }
            finally
            {// queue out messages to update the control
                // BeginInvoke queues the update on the UI thread and returns at once, so the
                // controls change after this method has finished.
                BeginInvoke(new Action(() =>
                {
                    if (_ipConfigs == null)
                    {
                        return;
                    }

                    try
                    {
                        // The first adapter rendered gets only the first two choices, Auto and
                        // Static, while later ones also get Disabled. isFirst is cleared only once
                        // a panel is actually found.
                        bool isFirst = true;
                        foreach (KeyValuePair<string, IPConfig> ipcfg in _ipConfigs)
                        {
                            JYFlowLayoutControl flpSubTetxs = null;
                            JYLabelLabel lblMac = null;
                            JYLabelCombox lblCfg = null;
                            JYLabelTextBox lbtbAddr = null;
                            JYLabelTextBox lbtbMask = null;
                            JYLabelTextBox lbtbGw = null;
                            JYLabelTextBox lbtbDNS1 = null;
                            JYLabelTextBox lbtbDNS2 = null;
                            JYLabelTextBox lbtbDNS3 = null;
                            // The adapter's panel is the child of flpNetworkSettings whose Tag
                            // equals, as a string, the number Utility.GetInt extracts from
                            // AdapterName.
                            int gigsIdx = Utility.GetInt(ipcfg.Value.AdapterName);

                            if (FindControl<JYFlowLayoutControl>(flpNetworkSettings.Controls, gigsIdx.ToString(), ref flpSubTetxs)
                                && flpSubTetxs != null)
                            {
                                // A missing child control exits the whole lambda, so the remaining
                                // adapters are not rendered either.
                                if (!FindNetSettingsConfig(flpSubTetxs,
                                                    ref lblMac,
                                                    ref lblCfg,
                                                    ref lbtbAddr,
                                                    ref lbtbMask,
                                                    ref lbtbGw,
                                                    ref lbtbDNS1,
                                                    ref lbtbDNS2,
                                                    ref lbtbDNS3))
                                {
                                    return;
                                }
                                flpSubTetxs.TitleText = ipcfg.Key + " Settings";
                                // Inserts colons between the first six character pairs, e.g.
                                // "001122AABBCC" becomes "00:11:22:AA:BB:CC". A string shorter
                                // than twelve characters is left unchanged.
                                lblMac.Label2Text = Regex.Replace(ipcfg.Value.MACAddr, @"(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})", "$1:$2:$3:$4:$5:$6");
                                lblCfg.ComboBoxItems.Clear();
                                if (isFirst)
                                {
                                    lblCfg.ComboBoxItems.AddRange(new object[] {
                                    IPCfgType[0],
                                    IPCfgType[1]
                                });
                                    isFirst = false;
                                }
                                else
                                {
                                    lblCfg.ComboBoxItems.AddRange(new object[] {
                                    IPCfgType[0],
                                    IPCfgType[1],
                                    IPCfgType[2]
                                });
                                }

                                if (ipcfg.Value.AdapterEnabled)
                                {
                                    lbtbAddr.Visible = lbtbMask.Visible = lbtbGw.Visible = true;

                                    // For DHCP the selector shows index 0 and every field is
                                    // read-only. Any other scheme shows Static (index 1) with
                                    // editable fields. A null scheme throws and is caught below.
                                    if (ipcfg.Value.IPAddressScheme.Equals("DHCP"))
                                    {
                                        lblCfg.ComboBoxSelectedIndex = 0;
                                        lbtbAddr.TextBoxEnabled = lbtbMask.TextBoxEnabled =
                                        lbtbGw.TextBoxEnabled = lbtbDNS1.TextBoxEnabled =
                                        lbtbDNS2.TextBoxEnabled = lbtbDNS3.TextBoxEnabled = false;
                                    }
                                    else
                                    {
                                        lblCfg.ComboBoxSelectedIndex = 1;
                                        lbtbAddr.TextBoxEnabled = lbtbMask.TextBoxEnabled =
                                        lbtbGw.TextBoxEnabled = true;
                                        lbtbDNS1.TextBoxEnabled = lbtbDNS2.TextBoxEnabled = lbtbDNS3.TextBoxEnabled = true;
                                    }
// The first address, mask and gateway are shown and also kept in the _pre fields. An empty list
// throws on [0], and the catch below ends rendering.
_preIPAddr = lbtbAddr.TextBoxText = ipcfg.Value.IPAddr[0];
_preNetMask = lbtbMask.TextBoxText = ipcfg.Value.NetMask[0];
_preGW = lbtbGw.TextBoxText = ipcfg.Value.Gateway[0];
// DNS boxes 1 and 2 are visible in Static mode or when the device reports enough entries. Box 3 is
// always hidden.
lbtbDNS1.Visible = lblCfg.ComboBoxSelectedIndex == 1 || ipcfg.Value.DnsList.Count >= 1;
lbtbDNS2.Visible = lblCfg.ComboBoxSelectedIndex == 1 || ipcfg.Value.DnsList.Count >= 2;
lbtbDNS3.Visible = false;
_preDNS1 = lbtbDNS1.TextBoxText = ipcfg.Value.DnsList.Count >= 1 && !ipcfg.Value.DnsList.Contains("0.0.0.0") ? ipcfg.Value.DnsList[0] : "";
_preDNS2 = lbtbDNS2.TextBoxText = ipcfg.Value.DnsList.Count >= 2 && !ipcfg.Value.DnsList.Contains("0.0.0.0") ? ipcfg.Value.DnsList[1] : "";
_preDNS3 = lbtbDNS3.TextBoxText = ipcfg.Value.DnsList.Count >= 3 && !ipcfg.Value.DnsList.Contains("0.0.0.0") ? ipcfg.Value.DnsList[2] : "";
                                }
                                else
                                {
                                    // A disabled adapter selects index 2 and hides every address
                                    // field.
                                    lblCfg.ComboBoxSelectedIndex = 2;
                                    lbtbAddr.Visible = lbtbMask.Visible = lbtbGw.Visible =
                                    lbtbDNS1.Visible = lbtbDNS2.Visible = lbtbDNS3.Visible = false;
                                }
                                // Only panels matched to a returned adapter are re-enabled and get
                                // their wait cursor cleared. Any other panel keeps its prior
                                // state.
                                flpSubTetxs.Enabled = true;
                                flpSubTetxs.UseWaitCursor = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }));
            }
        }
        /// <summary>
        /// Looks up the eight fields of one adapter panel by their Tags. It returns false at the
        /// first one missing, leaving earlier refs assigned and later ones as passed in. Reading
        /// and writing both use it, so the Tag names here must match the panel's controls.
        /// </summary>
        private bool FindNetSettingsConfig(JYFlowLayoutControl ctlPanel,
                                            ref JYLabelLabel mac,
                                            ref JYLabelCombox cfg,
                                            ref JYLabelTextBox addr,
                                            ref JYLabelTextBox mask,
                                            ref JYLabelTextBox gw,
                                            ref JYLabelTextBox dns1,
                                            ref JYLabelTextBox dns2,
                                            ref JYLabelTextBox dns3)
        {
            if (ctlPanel == null)
            {
                return false;
            }

            if (!FindControl<JYLabelLabel>(ctlPanel.Controls, "MAC", ref mac))
            {
                return false;
            }
            if (!FindControl<JYLabelCombox>(ctlPanel.Controls, "CFG", ref cfg))
            {
                return false;
            }
            if (!FindControl<JYLabelTextBox>(ctlPanel.Controls, "ADDR", ref addr))
            {
                return false;
            }
            if (!FindControl<JYLabelTextBox>(ctlPanel.Controls, "MASK", ref mask))
            {
                return false;
            }
            if (!FindControl<JYLabelTextBox>(ctlPanel.Controls, "GW", ref gw))
            {
                return false;
            }
            if (!FindControl<JYLabelTextBox>(ctlPanel.Controls, "DNS1", ref dns1))
            {
                return false;
            }
            if (!FindControl<JYLabelTextBox>(ctlPanel.Controls, "DNS2", ref dns2))
            {
                return false;
            }
            if (!FindControl<JYLabelTextBox>(ctlPanel.Controls, "DNS3", ref dns3))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first direct child, not a nested one, that is a TChild whose Tag text equals
        /// tag. A null Tag matches only a blank tag. children is left untouched when nothing
        /// matches. An int Tag of 1 matches tag "1" through ToString.
        /// </summary>
        private static bool FindControl<TChild>(Control.ControlCollection controlCollection, string tag, ref TChild children) where TChild : Control
        {
            foreach (Control c in controlCollection)
            {
                if (c is TChild && (((c as TChild).Tag != null && (c as TChild).Tag.ToString() == tag) ||
                ((c as TChild).Tag == null && string.IsNullOrWhiteSpace(tag))))
                {
                    children = (TChild)c;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports whether a panel's values differ from the cached config of interface eth. An
        /// unknown interface, or a cfgIdx outside 0 to 2, returns false.
        /// </summary>
        private bool CheckIPConfigChanged(string eth,
                                        int cfgIdx,
                                        string addr,
                                        string mask,
                                        string gw,
                                        string dns1,
                                        string dns2,
                                        string dns3)
        {
            if (!_ipConfigs.ContainsKey(eth))
            {
                return false;
            }

            IPConfig ipcfg = _ipConfigs[eth];
            // Auto
            if (cfgIdx == 0)
            {
                // Auto counts as changed when the cached adapter is disabled or not on DHCP.
                return !ipcfg.AdapterEnabled || !ipcfg.IPAddressScheme.Equals("DHCP");
            }
            // Static IP
            else if (cfgIdx == 1)
            {
                if (!ipcfg.AdapterEnabled || ipcfg.IPAddressScheme.Equals("DHCP"))
                {
                    return true;
                }
                // Any difference in the first address, mask, gateway or the DNS entry at each
                // position counts as a change. A DnsList shorter than three always counts as
                // changed, e.g. two unchanged DNS entries still return true.
                return ipcfg.IPAddr[0] != addr ||
                    ipcfg.NetMask[0] != mask ||
                    ipcfg.Gateway[0] != gw ||
                    ipcfg.DnsList.Count < 1 || ipcfg.DnsList[0] != dns1 ||
                    ipcfg.DnsList.Count < 2 || ipcfg.DnsList[1] != dns2 ||
                    ipcfg.DnsList.Count < 3 || ipcfg.DnsList[2] != dns3;
            }
            // Disabled
            else if (cfgIdx == 2)
            {
                // Disabled counts as changed only while the cached adapter is still enabled.
                return ipcfg.AdapterEnabled;
            }
            return false;
        }

        private bool CheckIPValid(string ipAddr)
        {
            if (string.IsNullOrWhiteSpace(ipAddr))
            {
                return false;
            }

            Regex reg1 = new Regex(@"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");

            return reg1.IsMatch(ipAddr);
        }

        /// <summary>
        /// Requests the SysRes property. On success it resets the failure counter and queues the
        /// label updates. On failure it counts the failure and always throws, skipping the comment
        /// fetch. The comment is fetched only while tsbSave is disabled, so the comment box is not
        /// refreshed while Save is enabled.
        /// </summary>
        private void GetSystemResource()
        {
            Guid reqGuid = Guid.NewGuid();
            string rspRslt = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo,
                                                            reqGuid,
                                                            _thisGuid,
                                                            "SysRes",
                                                            false);
            if (!string.IsNullOrWhiteSpace(rspRslt))
            {
                _getSystemResourceFailedCount = 0;
                try
                {
                    Dictionary<string, string> rspRes = JsonConvert.DeserializeObject<Dictionary<string, string>>(rspRslt);
                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            lbStatus.Label2Text = lbStatus.Label2Text = _connectStatus;

                            if (rspRes.ContainsKey("TotalPhysicMemeory"))
                            {
                                // The value is divided by 1024 twice and truncated, e.g.
                                // 3221225472 becomes 3072 MB. A missing key leaves its label
                                // unchanged.
                                lblbPhysicMemTotal.Label2Text = ((long)(Convert.ToDouble(rspRes["TotalPhysicMemeory"]) / 1024.0 / 1024.0)).ToString() + " MB";
                            }
                            if (rspRes.ContainsKey("AvailablePhysicMemory"))
                            {
                                lblbPhysicMemAvailable.Label2Text = ((long)(Convert.ToDouble(rspRes["AvailablePhysicMemory"]) / 1024.0 / 1024.0)).ToString() + " MB";
                            }
                            if (rspRes.ContainsKey("TotalDiskSpace"))
                            {
                                lblbMainDiskSpace.Label2Text = ((long)(Convert.ToDouble(rspRes["TotalDiskSpace"]) / 1024.0 / 1024.0)).ToString() + " MB";
                            }
                            if (rspRes.ContainsKey("AvailableDiskSpace"))
                            {
                                lblbAvailableDiskSpace.Label2Text = ((long)(Convert.ToDouble(rspRes["AvailableDiskSpace"]) / 1024.0 / 1024.0)).ToString() + " MB";
                            }
                            if (rspRes.ContainsKey("CPUUsage"))
                            {
                                lblbCPUUsage.Label2Text = rspRes["CPUUsage"];
                            }
                        }
                        catch { }
                    }));
                }
                catch { }
            }
            else
            {
                _getSystemResourceFailedCount++;
                // The counter resets only on success, so the disconnect status appears from the
                // fourth consecutive failure on.
                if (_getSystemResourceFailedCount > 3)
                {
                    BeginInvoke(new Action(() =>
                        {
                            lbStatus.Label2Text = _disconnectStatus;
                        }));
                }

                throw new Exception("Get system resource failed.");
            }

            if (!tsbSave.Enabled)
            {
                // The comment request reuses the reqGuid of the SysRes request.
                rspRslt = RemoteDeviceUtility.GetProperty(_remoteDeviceInfo,
                                                            reqGuid,
                                                            _thisGuid,
                                                            "GetComment",
                                                            false);
                if (!string.IsNullOrWhiteSpace(rspRslt))
                {
                    try
                    {
                        Dictionary<string, string> rspRes = JsonConvert.DeserializeObject<Dictionary<string, string>>(rspRslt);
                        BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                lbStatus.Label2Text = _connectStatus;
                                if (rspRes.ContainsKey("Comment"))
                                {
                                    lbtbCmt.TextBoxText = rspRes["Comment"];
                                }
                            }
                            catch { }
                        }));
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Reads every visible adapter panel on the UI thread through a synchronous Invoke, so
        /// ipcfgs is complete before the request is sent. It then sends the collected settings and
        /// blocks for the reply. A reply containing "success" in any case queues a confirmation and
        /// a device list refresh; anything else throws.
        /// </summary>
        private void SetIPConfig()
        {
            RMObject rmObj = new RMObject();
            rmObj.CommandType = RMCommandType.RequestSetIPConfig;
            rmObj.IsRequest = true;

            Dictionary<string, IPConfig> ipcfgs = new Dictionary<string, IPConfig>();

            Invoke(new Action(() =>
            {
                foreach (KeyValuePair<string, IPConfig> ipcfg in _ipConfigs)
                {
                    // get controls
                    JYFlowLayoutControl flpSubTextbox = null;
                    JYLabelLabel lblMac = null;
                    JYLabelCombox lblCfg = null;
                    JYLabelTextBox lbtbAddr = null;
                    JYLabelTextBox lbtbMask = null;
                    JYLabelTextBox lbtbGw = null;
                    JYLabelTextBox lbtbDNS1 = null;
                    JYLabelTextBox lbtbDNS2 = null;
                    JYLabelTextBox lbtbDNS3 = null;
                    int gigsIdx = Utility.GetInt(ipcfg.Value.AdapterName);
                    // Hidden panels are left out of the request. Entries are keyed by AdapterName
                    // rather than by the _ipConfigs key.
                    if (FindControl<JYFlowLayoutControl>(flpNetworkSettings.Controls, gigsIdx.ToString(), ref flpSubTextbox) &&
                        flpSubTextbox != null && flpSubTextbox.Visible)
                    {
                        if (!FindNetSettingsConfig(flpSubTextbox,
                                            ref lblMac,
                                            ref lblCfg,
                                            ref lbtbAddr,
                                            ref lbtbMask,
                                            ref lbtbGw,
                                            ref lbtbDNS1,
                                            ref lbtbDNS2,
                                            ref lbtbDNS3))
                        {
                            // This return leaves the Invoke lambda, so later adapters are skipped,
                            // yet the request below is still sent with whatever was collected.
                            return;
                        }
                        // Each entry starts as a fresh IPConfig carrying the cached MAC and
                        // adapter name, plus only the fields its chosen mode needs. Disabled sets
                        // nothing but AdapterEnabled.
                        ipcfgs.Add(ipcfg.Value.AdapterName, new IPConfig());
                        ipcfgs[ipcfg.Value.AdapterName].MACAddr = ipcfg.Value.MACAddr;
                        ipcfgs[ipcfg.Value.AdapterName].AdapterName = ipcfg.Value.AdapterName;
                        if (lblCfg.ComboBoxSelectedIndex == 0)
                        {
                            ipcfgs[ipcfg.Value.AdapterName].AdapterEnabled = true;
                            ipcfgs[ipcfg.Value.AdapterName].IPAddressScheme = "DHCP";
                            ipcfgs[ipcfg.Value.AdapterName].DnsAddressScheme = "DHCP";
                        }
                        else if (lblCfg.ComboBoxSelectedIndex == 1)
                        {
                            ipcfgs[ipcfg.Value.AdapterName].AdapterEnabled = true;
                            ipcfgs[ipcfg.Value.AdapterName].IPAddressScheme = "STATIC";
                            // Null checks cover an IPConfig whose lists start out null. The
                            // address, mask and gateway are sent as typed, without validation.
                            if (ipcfgs[ipcfg.Value.AdapterName].IPAddr == null)
                            {
                                ipcfgs[ipcfg.Value.AdapterName].IPAddr = new List<string>();
                            }
                            ipcfgs[ipcfg.Value.AdapterName].IPAddr.Clear();
                            ipcfgs[ipcfg.Value.AdapterName].IPAddr.Add(lbtbAddr.TextBoxText);
                            if (ipcfgs[ipcfg.Value.AdapterName].NetMask == null)
                            {
                                ipcfgs[ipcfg.Value.AdapterName].NetMask = new List<string>();
                            }
                            ipcfgs[ipcfg.Value.AdapterName].NetMask.Clear();
                            ipcfgs[ipcfg.Value.AdapterName].NetMask.Add(lbtbMask.TextBoxText);
                            if (ipcfgs[ipcfg.Value.AdapterName].Gateway == null)
                            {
                                ipcfgs[ipcfg.Value.AdapterName].Gateway = new List<string>();
                            }
                            ipcfgs[ipcfg.Value.AdapterName].Gateway.Clear();
                            ipcfgs[ipcfg.Value.AdapterName].Gateway.Add(lbtbGw.TextBoxText);
                            if (ipcfgs[ipcfg.Value.AdapterName].DnsList == null)
                            {
                                ipcfgs[ipcfg.Value.AdapterName].DnsList = new List<string>();
                            }
                            ipcfgs[ipcfg.Value.AdapterName].DnsList.Clear();
                            if (CheckIPValid(lbtbDNS1.TextBoxText))
                            {
                                ipcfgs[ipcfg.Value.AdapterName].DnsList.Add(lbtbDNS1.TextBoxText);
                            }
                            if (CheckIPValid(lbtbDNS2.TextBoxText))
                            {
                                ipcfgs[ipcfg.Value.AdapterName].DnsList.Add(lbtbDNS2.TextBoxText);
                            }
                            if (CheckIPValid(lbtbDNS3.TextBoxText))
                            {
                                ipcfgs[ipcfg.Value.AdapterName].DnsList.Add(lbtbDNS3.TextBoxText);
                            }
                        }
                        else if (lblCfg.ComboBoxSelectedIndex == 2)
                        {
                            ipcfgs[ipcfg.Value.AdapterName].AdapterEnabled = false;
                        }
                    }
                }
            }));

            string rspRslt = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo,
                                                                Guid.NewGuid(),
                                                                _thisGuid,
                                                                "RequestSetNetwork",
                                                                "SetIPConfig",
                                                                ipcfgs,
                                                                true);
            if (!string.IsNullOrWhiteSpace(rspRslt) &&
                rspRslt.ToLower().Contains("success"))
            {
                BeginInvoke(new Action(() =>
                {
                    MessageBox.Show(Mainview.Instance, "Config IP Success", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    (DeviceController.Instance.View as DeviceView).DeselectAllNode();
                    // The device list is refreshed after deselecting every node.
                    DeviceController.Instance.UpdateDeviceList(false, false, false, false, true, false);
                }));
            }
            else
            {
                throw new Exception("Config IP failed.");
            }
        }

        /// <summary>
        /// Saves the alias first, then the comment. An invalid alias, or a non-JYDDADevice node,
        /// returns before the comment step. Alias errors are shown in a message box and rolled
        /// back, while a comment failure throws to the caller.
        /// </summary>
        private void SetAliasAndComment()
        {
            // set alias
            if (lbtbAlias.TextBoxText != _lastSavedAlias)
            {
                if (Utility.IsValidAliasName(lbtbAlias.TextBoxText) == false)
                {
                    MessageBox.Show(this, "Invalid alias name!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    lbtbAlias.TextBoxText = _lastSavedAlias;
                    return;
                }

                // Other node types return here, skipping the comment as well.
                if (_controller.Node.Type != NodeType.JYDDADevice)
                {
                    return;
                }

                string lastAlias = _remoteGallaDorModel.AliasName;
                _remoteGallaDorModel.AliasName = lbtbAlias.TextBoxText;
                _remoteGallaDorModel.Renamed = true;

                try
                {
                    if (Utility.CheckAliasExistInAllDB(_remoteGallaDorModel.AliasName))
                    {
                        throw new Exception("Alias name \"" + _remoteGallaDorModel.AliasName + "\" already exists.");
                    }
                    GallaDorDBAccess.SaveDeviceInfo(_remoteGallaDorModel);

                    _peripheralInfo.Name = _remoteGallaDorModel.AliasName;
                    // The display name is the model with hyphens removed plus the quoted alias,
                    // e.g. "AB-12" and "Lab1" give AB12 "Lab1".
                    _controller.Node.DisplayName = _remoteGallaDorModel?.Model.Replace("-", "") + " \"" + _peripheralInfo.Name + "\"";
                    (DeviceController.Instance.View as IDeviceView).RefreshDeviceTree();

                    tsbSave.Enabled = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Rename failed. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    // The model and text box return to the previous alias when the duplicate check
                    // or the save fails.
                    _remoteGallaDorModel.AliasName = lastAlias;
                    lbtbAlias.TextBoxText = lastAlias;
                }
            }

            // Set comment
            if (lbtbCmt.TextBoxText != _lastSavedComment)
            {
                // On success the text is remembered as saved. On failure the box is restored to
                // the last saved comment before throwing.
                if (RemoteDeviceUtility.SetProperty(_remoteDeviceInfo,
                                                    Guid.NewGuid(),
                                                    _thisGuid,
                                                    "SetComment",
                                                    new Dictionary<string, string>() {
                                                        { "Comment", lbtbCmt.TextBoxText } },
                                                    true))
                {
                    _lastSavedComment = lbtbCmt.TextBoxText;
                }
                else
                {
                    lbtbCmt.TextBoxText = _lastSavedComment;
                    throw new Exception("Set comment failed.");
                }
            }
        }

        /// <summary>
        /// A reply containing "SUCCESS" in any case replaces the cached credentials for this
        /// device's UUID with the new password. Any other reply throws and leaves the cache
        /// unchanged.
        /// </summary>
        private void ChangePasswd(string user, string oldPasswd, string newPasswd)
        {
            string reqRslt = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo,
                                                                Guid.NewGuid(),
                                                                _thisGuid,
                                                                "RequestCommandExcution",
                                                                "ChangePasswd",
                                                                new Dictionary<string, string>() {
                                                                    { "user", user },
                                                                    { "old_passwd", oldPasswd },
                                                                    { "new_passwd", newPasswd } },
                                                                true);
            if (!string.IsNullOrWhiteSpace(reqRslt) &&
                reqRslt.ToUpper().Contains("SUCCESS"))
            {
                _sshUserPasswd[_remoteDeviceInfo.UUID] = new UserInfo()
                {
                    User = user,
                    Passwd = newPasswd
                };
            }
            else
            {
                throw new Exception("Change password failed.");
            }
        }

        /// <summary>
        /// Shows the password dialog modally, with the user pre-filled from the cache when this
        /// UUID has one. OK stores the entered user and password and returns true. Any other result
        /// leaves the cache untouched and returns false.
        /// </summary>
        private bool GetPasswd()
        {
            DialogRemoteGetPasswd dgrmtpwd = new DialogRemoteGetPasswd(_remoteDeviceInfo);
            dgrmtpwd.User = _sshUserPasswd.ContainsKey(_remoteDeviceInfo.UUID) ? _sshUserPasswd[_remoteDeviceInfo.UUID].User : string.Empty;
            if (dgrmtpwd.ShowDialog(Mainview.Instance) == DialogResult.OK)
            {
                _sshUserPasswd[_remoteDeviceInfo.UUID] = new UserInfo()
                {
                    User = dgrmtpwd.User,
                    Passwd = dgrmtpwd.Password,
                };
                return true;
            }

            return false;
        }
    }
}
