/*
 * Backs a docking window that shows and edits settings of a remote device: alias and comment, IPv4
 * setup for up to two network adapters, remote and external-storage file trees, a list of start-up
 * apps, and PTP/NTP time sync. On load it gathers the numbered panels from the designer layout,
 * assigns a fresh GUID, fills the data through UpdateAllObjects, then wires edit handlers and the
 * ObjectListView getters that turn RemoteFileTreeInfo and StartAPPInfo items into text and icons.
 * The edit handlers enable Save only when a control differs from the last saved value: the alias
 * and comment fields, the adapter entries in _ipConfigs, and the _lastSaved time-sync fields.
 */
using BrightIdeasSoftware;
using BELDEVIA.Controller;
using BELDEVIA.Event;
using BELDEVIA.Model;
using BELDEVIA.Properties;
using BELDEVIA.UserControls;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using ElvoTro.Common;
using Newtonsoft.Json;
using PInvoke;
using SQLite;
using System;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Microsoft.VisualBasic;

namespace BELDEVIA.View
{
    internal partial class DDAInfoView : DockContent, IDDAInfoView, IView
    {

        #region IView members

        /// <summary>
        /// Set only through Controller; any other controller type is stored as null because of the
        /// `as` cast.
        /// </summary>
        private DDAInfoController _controller;
        /// <summary>
        /// Reads and writes the form's Text, so the docking tab and caption show the title.
        /// </summary>
        public string Title
        {
            get
            {
                return this.Text;
            }

            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// The view is itself the form, so this instance is returned.
        /// </summary>
        public Form Form
        {
            get
            {
                return this;
            }
        }

        public BaseController Controller
        {
            get
            {
                return _controller;
            }

            // A value that is not a DDAInfoController leaves _controller null rather than
            // throwing.
            set
            {
                _controller = value as DDAInfoController;
            }
        }
        #endregion

        /// <summary>
        /// Win32 SwitchToThisWindow from user32, which brings the given window handle to the
        /// foreground.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow", CharSet = CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        #region View Fields

        /// <summary>
        /// Network-settings panels are looked up by the names "0" and "1", so this bounds that
        /// search.
        /// </summary>
        const int MaxAdapterCount = 2;
        /// <summary>
        /// External-storage panels are searched by the names "0" to "7"; only the ones found are
        /// added, in name order.
        /// </summary>
        const int MaxExternalStorageCount = 8;
        /// <summary>
        /// Indexes here count only the panels found, so if panel "2" is absent, panel "3" is stored
        /// at index 2.
        /// </summary>
        List<object> _remoteExternalStorageControlList = new List<object>();
        private bool _remoteIsRebooting = false;
        /// <summary>
        /// The comment and alias text last saved; the value-changed handler compares the boxes
        /// against these to set tsbSave.Enabled.
        /// </summary>
        private string _lastSavedComment;
        private string _lastSavedAlias;
        /// <summary>
        /// Keyed by "eth" plus the adapter panel's Tag, so the panel tagged 0 reads entry "eth0".
        /// </summary>
        private Dictionary<string, IPConfig> _ipConfigs;
        private string _preIPAddr;
        private string _preNetMask;
        private string _preGW;
        private string _preDNS1;
        private string _preDNS2;
        private string _preDNS3;
        private Task _statusSubscibingTask = null;
        private CancellationTokenSource _statusSubscibingTokenSrc = null;
        private string _subscribingGUID = null;
        private const int _sshPort = 21;
        private const string _appRootPath = @"/usr/ZALBERIO/Apps/";
        /// <summary>
        /// Keys match the IPv4 combo indexes tested in NetConfigChangedEvent: 0 DHCP, 1 Static, 2
        /// Disabled.
        /// </summary>
        private Dictionary<int, string> IPCfgType = new Dictionary<int, string>()
        {
            { 0, "DHCP" },
            { 1, "Static" },
            { 2, "Disabled" }
        };
        private RemoteFileTreeInfo _fileTree = null;
        private List<StartAPPInfo> _startAppList = new List<StartAPPInfo>();
        private const string _connectStatus = "Connected";
        private const string _disconnectStatus = "Disconnected";
        /// <summary>
        /// A new value is made on every Load, before UpdateAllObjects runs.
        /// </summary>
        private Guid _thisGuid;
        private List<RemoteExtStorageBaseInfo> _remoteExtStorageInfoList = new List<RemoteExtStorageBaseInfo>();
        private int _lastTabIndex;
        private string _pinImagePath;
        private int _getSystemResourceFailedCount;
        private bool _isUpgrading;
        #endregion

        #region Device Info Fields 
        private PeripheralInfo _peripheralInfo = null;
        private List<CancellationTokenSource> _taskCancelToken = new List<CancellationTokenSource>();
        private RemoteSystemModel _remoteSysModel = null;
        private ElvoTroSystemInfo _remoteSysInfo = null;
        private GallaDorDeviceModel _remoteGallaDorModel = null;
        private DeviceInfo _remoteDeviceInfo = null;
        private bool _upgradeLocalDriver = false;
        private string _upgradeRemoteDriverLocalPath = null;
        /// <summary>
        /// Created in Load rather than the constructor, so it is null until the form has loaded.
        /// </summary>
        private Dictionary<string, Process> _openedPanelList;
        private bool _isRemoteSupportTimeConfiguration = false;
        private bool _isRemoteTimeChanging = false;
        private bool _isRemoteTimeDateChanging = false;
        /// <summary>
        /// Volatile so that a write on one thread is seen by reads on other threads without cached
        /// values.
        /// </summary>
        private volatile bool _timeInfoChanged = false;
        private DateTime _lastUpdateTime = DateTime.Now;
        private DateTime _remoteRealTime = DateTime.Now;
        private DateTime _remoteRealChangingTime = DateTime.Now;
        private string _lastChangingTimeZone = "";
        private string _remoteRealTimeZone = "";
        /// <summary>
        /// True while any time edit is pending; the third flag is computed from the time-sync
        /// controls, so reading it touches UI controls.
        /// </summary>
        private bool IsTimeConfigurationChanging
        {
            get
            {
                return _isRemoteTimeChanging || _isRemoteTimeDateChanging || _isRemoteTimeSyncSettingChanging;
            }
        }
        /// <summary>
        /// Last saved PTP and NTP settings; the property below compares each one against its
        /// control to find unsaved edits.
        /// </summary>
        private bool _lastSavedPTPEnabled = false;
        private string _lastSavedPTPMode = "";
        private int _lastSavedPTPPriority = 128;
        private string _lastSavedPTPDelayMechanism = "";
        private double _lastSavedPTPStepThreshold = 0;
        private bool _lastSavedNTPEnabled = false;
        private string _lastSavedNTPPreferredServer = "";
        private List<string> _lastSavedNTPServers = new List<string>();
        /// <summary>
        /// Any field that differs from its saved value makes this true. numPTPPriority is truncated
        /// to int, so saved 128 against a control value of 128 counts as unchanged. The NTP server
        /// list is compared with the items of cbPreferredNTPServer, and Cast&lt;string&gt; throws
        /// if an item is not a string.
        /// </summary>
        private bool _isRemoteTimeSyncSettingChanging
        {
            get
            {
                return _lastSavedPTPEnabled != cbPTPEnabled.Checked ||
                     _lastSavedPTPMode != cbPTPMode.Text ||
                     _lastSavedPTPPriority != (int)numPTPPriority.Value ||
                     _lastSavedPTPDelayMechanism != cbPTPDelayMechanism.Text ||
                     _lastSavedPTPStepThreshold != (double)numPTPStepThreshold.Value ||
                    _lastSavedNTPEnabled != cbNTPEnabled.Checked ||
                    _lastSavedNTPPreferredServer != cbPreferredNTPServer.Text ||
                    !Utility.AreListsEqual(_lastSavedNTPServers, cbPreferredNTPServer.Items.Cast<string>().ToList());
            }
        }
        private Task _settingTimeTask;
        private Task _getPTPPortInfoTask;
        private Dictionary<string, string> _remoteTimeZones = new Dictionary<string, string>();
        /// <summary>
        /// Initial and maximum count of 1, so at most one holder at a time.
        /// </summary>
        private Semaphore _updateTargetSysTimeSem = new Semaphore(1, 1);
        private string tbSettingTimeEnteredText = string.Empty;
        #endregion

        /// <summary>
        /// With no remote model yet, the device is treated as online.
        /// </summary>
        private bool _isOnline
        {
            get
            {
                if (_remoteSysModel == null)
                {
                    return true;
                }
                return _remoteSysModel.IsOnline;
            }
        }
        public DDAInfoView()
        {
            InitializeComponent();
        }

        private void DDAInfoView_Load(object sender, EventArgs e)
        {
            this._openedPanelList = new Dictionary<string, Process>();
            // Any exception while collecting panels or in UpdateAllObjects is swallowed, and the
            // rest of Load still wires handlers and getters.
            try
            {
                // FindControl matches a panel by its name i.ToString() and returns it through the
                // ref argument.
                for (int i = 0; i < MaxExternalStorageCount; i++)
                {
                    JYFlowLayoutControl control = null;
                    if (FindControl(this.flExtStorage.Controls, i.ToString(), ref control))
                    {
                        this._remoteExternalStorageControlList.Add(control);
                    }
                }

                // Assigned before UpdateAllObjects so that the fill has a GUID to use.
                _thisGuid = Guid.NewGuid();
                UpdateAllObjects();
            }
            catch
            {

            }

            // Alias and comment share one handler, which tells them apart by comparing sender with
            // each box's ActiveControl.
            lbtbCmt.TextBoxValueChanged = new ValueChangedEvent(LabelTextBoxValueChangedEvent);
            lbtbAlias.TextBoxValueChanged = new ValueChangedEvent(LabelTextBoxValueChangedEvent);

            JYFlowLayoutControl JYNetworkSettingsControl = null;
            JYLabelCombox lbIPv4Cfg = null;
            JYLabelLabel lbNetAdapterDesc = null;
            JYLabelTextBox lbIPAddr = null;
            JYLabelTextBox lbMask = null;
            JYLabelTextBox lbGW = null;
            JYLabelTextBox lbDNS1 = null;
            JYLabelTextBox lbDNS2 = null;
            JYLabelTextBox lbDNS3 = null;
            // Handlers are attached only when FindNetSettingsConfig finds every child of the
            // adapter panel; otherwise that adapter gets no edit events.
            for (int i = 0; i < MaxAdapterCount; i++)
            {
                if (FindControl(flpNetworkSettings.Controls, i.ToString(), ref JYNetworkSettingsControl))
                {
                    if (JYNetworkSettingsControl != null)
                    {
                        if (FindNetSettingsConfig(JYNetworkSettingsControl, ref lbNetAdapterDesc, ref lbIPv4Cfg, ref lbIPAddr, ref lbMask, ref lbGW, ref lbDNS1, ref lbDNS2, ref lbDNS3))
                        {
                            // Choosing an IPv4 scheme runs NetConfigChangedEvent; each address box
                            // raises LabelTextBoxLeaveEvent when it loses focus.
                            lbIPv4Cfg.ComboBoxSelectedIndexChanged = new ValueChangedEvent(NetConfigChangedEvent);
                            lbIPAddr.TextBoxLeave = new LeaveEvent(LabelTextBoxLeaveEvent);
                            lbMask.TextBoxLeave = new LeaveEvent(LabelTextBoxLeaveEvent);
                            lbGW.TextBoxLeave = new LeaveEvent(LabelTextBoxLeaveEvent);
                            lbDNS1.TextBoxLeave = new LeaveEvent(LabelTextBoxLeaveEvent);
                            lbDNS2.TextBoxLeave = new LeaveEvent(LabelTextBoxLeaveEvent);
                            lbDNS3.TextBoxLeave = new LeaveEvent(LabelTextBoxLeaveEvent);
                        }
                    }
                }
            }

            // Keeps the selected row highlighted after the tree loses focus.
            tlvFileTree.HideSelection = false;
            // Only folders get an expand glyph.
            tlvFileTree.CanExpandGetter = delegate (object x)
            {
                return ((RemoteFileTreeInfo)x).IsFolder;
            };

            // If reading Child throws UnauthorizedAccessException, the folder expands to an empty
            // list instead of failing.
            tlvFileTree.ChildrenGetter = delegate (object x)
            {
                try
                {
                    return ((RemoteFileTreeInfo)x).Child;
                }
                catch (UnauthorizedAccessException)
                {
                    return new List<RemoteFileTreeInfo>();
                }

            };

            // Each storage panel's tree is found by searching the controls of the panel's first
            // child with an empty name, then gets the same folder and child getters as the main
            // tree.
            for (int i = 0; i < this._remoteExternalStorageControlList.Count; i++)
            {
                JYFlowLayoutControl control = this._remoteExternalStorageControlList[i] as JYFlowLayoutControl;
                TreeListView tlvFileTree = null;
                if (FindControl(control.Controls[0].Controls, string.Empty, ref tlvFileTree))
                {
                    tlvFileTree.HideSelection = false;
                    tlvFileTree.CanExpandGetter = delegate (object x)
                    {
                        return ((RemoteFileTreeInfo)x).IsFolder;
                    };

                    tlvFileTree.ChildrenGetter = delegate (object x)
                    {
                        try
                        {
                            return ((RemoteFileTreeInfo)x).Child;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            return new List<RemoteFileTreeInfo>();
                        }

                    };

                    (tlvFileTree.Columns[0] as OLVColumn).ImageGetter = delegate (object x)
                    {
                        // Returns an image-list key from the name's suffix, checked in this order.
                        // For example "pkg.tar.gz" gives "zip" and "a.dll" gives "dll". EndsWith
                        // is case-sensitive, so "APP.EXE" gives "unknow". Any exception, such as a
                        // null Name, also gives "unknow".
                        try
                        {
                            RemoteFileTreeInfo fileInfo = (RemoteFileTreeInfo)x;
                            if (fileInfo.IsFolder)
                            {
                                return "folder";
                            }
                            else if (fileInfo.Name.EndsWith(".exe"))
                            {
                                return "exe";
                            }
                            else if (fileInfo.Name.EndsWith(".zip") || fileInfo.Name.EndsWith(".tar.gz") || fileInfo.Name.EndsWith(".tar.xz"))
                            {
                                return "zip";
                            }
                            else if (fileInfo.Name.EndsWith(".dll"))
                            {
                                return "dll";
                            }
                            else
                            {
                                return "unknow";
                            }
                        }
                        catch
                        {
                            return "unknow";
                        }

                    };
                }
            }

            // The main file tree's name column uses the same suffix-to-key mapping as the storage
            // trees.
            olvColName.ImageGetter = delegate (object x)
            {
                try
                {
                    RemoteFileTreeInfo fileInfo = (RemoteFileTreeInfo)x;
                    if (fileInfo.IsFolder)
                    {
                        return "folder";
                    }
                    else if (fileInfo.Name.EndsWith(".exe"))
                    {
                        return "exe";
                    }
                    else if (fileInfo.Name.EndsWith(".zip") || fileInfo.Name.EndsWith(".tar.gz") || fileInfo.Name.EndsWith(".tar.xz"))
                    {
                        return "zip";
                    }
                    else if (fileInfo.Name.EndsWith(".dll"))
                    {
                        return "dll";
                    }
                    else
                    {
                        return "unknow";
                    }
                }
                catch
                {
                    return "unknow";
                }

            };

            // Returns "True" or "False" to match the string keys of the renderer below; a null or
            // wrong item gives "False".
            olvColEnabled.AspectGetter = delegate (object x)
            {
                try
                {
                    return (x as StartAPPInfo).Enabled.ToString();
                }
                catch
                {
                    return false.ToString();
                }
            };

            // Maps the Enabled strings to the Enabled and Disabled resource images, so the column
            // shows an icon instead of text.
            olvColEnabled.Renderer = new MappedImageRenderer(new object[] {
                true.ToString(), Resources.Enabled,
                false.ToString(), Resources.Disabled
            });

            olvColAppPath.AspectGetter = delegate (object x)
            {
                try
                {
                    // Removes every "/usr/" in the path, wherever it occurs; for example
                    // "/usr/app/run" shows as "app/run".
                    return (x as StartAPPInfo).Path.Replace("/usr/", "");
                }
                catch
                {
                    return "";
                }
            };

            // Enabled and running gives "Kill", enabled and stopped gives "Start", and a disabled
            // app gets empty text, so no action is offered.
            olvColOperation.AspectGetter = delegate (object x)
            {
                try
                {
                    StartAPPInfo appInfo = x as StartAPPInfo;
                    if (appInfo.Enabled)
                    {
                        if (appInfo.IsRunning)
                        {
                            return "Kill";
                        }
                        else
                        {
                            return "Start";
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
                catch
                {
                    return "";
                }

            };

            // A normal item reads "Running" or "Not Started"; only a failure yields "Not Running".
            this.olvColAppStatus.AspectGetter = delegate (object x)
            {
                try
                {
                    StartAPPInfo appInfo = x as StartAPPInfo;
                    return appInfo.IsRunning ? "Running" : "Not Started";
                }
                catch
                {
                    return "Not Running";
                }
            };

            this.olvColAppPID.AspectGetter = delegate (object x)
            {
                try
                {
                    StartAPPInfo appInfo = x as StartAPPInfo;
                    // A PID of zero or less is shown as a blank cell.
                    return appInfo.PID > 0 ? appInfo.PID.ToString() : "";
                }
                catch
                {
                    return "";
                }
            };

            // Emptied before UpdateDisplay so that time zones are not listed twice.
            cbTimeZone.Items.Clear();
            UpdateDisplay();
        }

        /// <summary>
        /// LabelTextBox's value changed event
        /// </summary>
        /// <param name="sender">the inner control of the LabelTextBox</param>
        /// <param name="e"></param>
        private void LabelTextBoxValueChangedEvent(object sender, object e)
        {
            // Any exception here is swallowed, so a failed check leaves the Save button as it was.
            try
            {
                // Sender is the inner text box, so it is matched against the ActiveControl of each
                // labelled box.
                if (sender == this.lbtbAlias.ActiveControl)
                {
                    // An empty alias is allowed; an invalid one is reverted to the last saved
                    // alias, and the method returns without changing Save.
                    if (lbtbAlias.TextBoxText != string.Empty && !Utility.IsValidAliasName(lbtbAlias.TextBoxText))
                    {
                        MessageBox.Show("Invalid AliasName!");
                        lbtbAlias.TextBoxText = _lastSavedAlias;
                        return;
                    }
                    // Only this field decides Save; a pending comment edit is not taken into
                    // account here.
                    tsbSave.Enabled = lbtbAlias.TextBoxText != _lastSavedAlias;
                }
                else if (sender == this.lbtbCmt.ActiveControl)
                {
                    tsbSave.Enabled = lbtbCmt.TextBoxText != _lastSavedComment;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// NetConfig value changed event(IP Config type, e.g. DHCP, Static, Disabled)
        /// </summary>
        /// <param name="sender">the inner ComboBox of the LabelCombox</param>
        /// <param name="e"></param>
        private void NetConfigChangedEvent(object sender, object e)
        {
            try
            {
                // Walks up from the inner combo to the labelled combo and then to its adapter
                // panel, whose siblings FindNetSettingsConfig finds again.
                JYLabelCombox cbIPv4Cfg = (sender as Control).Parent as JYLabelCombox;
                JYFlowLayoutControl JYNetworkSettingControl = cbIPv4Cfg.Parent as JYFlowLayoutControl;
                JYLabelLabel lbNetAdapterDesc = null;
                JYLabelTextBox lbIPAddr = null;
                JYLabelTextBox lbMask = null;
                JYLabelTextBox lbGW = null;
                JYLabelTextBox lbDNS1 = null;
                JYLabelTextBox lbDNS2 = null;
                JYLabelTextBox lbDNS3 = null;
                if (JYNetworkSettingControl == null)
                {
                    return;
                }
                if (!FindNetSettingsConfig(JYNetworkSettingControl, ref lbNetAdapterDesc, ref cbIPv4Cfg, ref lbIPAddr, ref lbMask, ref lbGW, ref lbDNS1, ref lbDNS2, ref lbDNS3))
                {
                    return;
                }
                // DHCP: all address boxes are read-only; the first four are shown, while DNS2 and
                // DNS3 show only if they hold a valid IP.
                if (cbIPv4Cfg.ComboBoxSelectedIndex == 0)//DHCP
                {
                    lbIPAddr.TextBoxEnabled = lbMask.TextBoxEnabled = lbGW.TextBoxEnabled = lbDNS1.TextBoxEnabled = lbDNS2.TextBoxEnabled = lbDNS3.TextBoxEnabled = false;
                    lbIPAddr.Visible = lbMask.Visible = lbGW.Visible = lbDNS1.Visible = true;
                    lbDNS2.Visible = CheckIPValid(lbDNS2.TextBoxText);
                    lbDNS3.Visible = CheckIPValid(lbDNS3.TextBoxText);
                    // Save is enabled when "eth"+Tag exists and the saved scheme is not DHCP or
                    // the adapter is disabled. For example, eth0 saved as Static and enabled turns
                    // Save on, while eth0 saved as DHCP and enabled leaves it off.
                    tsbSave.Enabled = _ipConfigs.ContainsKey(@"eth" + JYNetworkSettingControl.Tag.ToString()) && (!(_ipConfigs[@"eth" + JYNetworkSettingControl.Tag.ToString()].IPAddressScheme.Equals("DHCP")) || !_ipConfigs[@"eth" + JYNetworkSettingControl.Tag.ToString()].AdapterEnabled);
                }
                else if (cbIPv4Cfg.ComboBoxSelectedIndex == 1)//Static
                {
                    // Static: every box becomes editable; DNS3 visibility is left as it was.
                    lbIPAddr.TextBoxEnabled = lbMask.TextBoxEnabled = lbGW.TextBoxEnabled = lbDNS1.TextBoxEnabled = lbDNS2.TextBoxEnabled = lbDNS3.TextBoxEnabled = true;
                    lbIPAddr.Visible = lbMask.Visible = lbGW.Visible = lbDNS1.Visible = lbDNS2.Visible = true;
                    tsbSave.Enabled = _ipConfigs.ContainsKey(@"eth" + JYNetworkSettingControl.Tag.ToString()) && (!(_ipConfigs[@"eth" + JYNetworkSettingControl.Tag.ToString()].IPAddressScheme.Equals("Static")) || !_ipConfigs[@"eth" + JYNetworkSettingControl.Tag.ToString()].AdapterEnabled);
                }
                else if (cbIPv4Cfg.ComboBoxSelectedIndex == 2)//Disable
                {
                    // Disabled hides all address boxes; Save turns on only when the saved entry
                    // still has the adapter enabled.
                    lbIPAddr.Visible = lbMask.Visible = lbGW.Visible = lbDNS1.Visible = lbDNS2.Visible = lbDNS3.Visible = false;
                    tsbSave.Enabled = _ipConfigs.ContainsKey(@"eth" + JYNetworkSettingControl.Tag.ToString()) && (_ipConfigs[@"eth" + JYNetworkSettingControl.Tag.ToString()].AdapterEnabled);
                }
            }
            catch
            {
            }
        }
    }
}
