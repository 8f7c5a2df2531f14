/*
 * Shows and edits one USB peripheral taken from the controller's device node: its identity and
 * version fields, a rename box, firmware and driver upgrade buttons, test-program launchers and an
 * optional pin-diagram tab. On load and on each UpdateInfo call, SetControlState runs first to
 * decide which upgrade buttons are enabled and to build the tips text, then UpdateDisplay fills
 * the fields and adds or removes the pin tab. Handlers read the node from _controller.Node and
 * return early unless it is a peripheral node, so a controller must be assigned before the form
 * loads. Launched test programs are tracked by resolved path, so a second click brings the running
 * one forward instead of starting another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util;
using BELDEVIA.VersionManage;
using BELDEVIA.VersionManage.Data;
using System.Runtime.InteropServices;
using BELDEVIA.TestPanel;
using System.IO;
using WeifenLuo.WinFormsUI.Docking;
using BELDEVIA.Event;

namespace BELDEVIA.View
{
    internal partial class PeripheralLowcostUSBInfoView : DockContent, IPeripheralGallaDorInfoView
    {
        /// <summary>
        /// Native user32 call used to bring an already running test program's main window to the
        /// front; passing true for fAltTab asks for Alt+Tab-style switching.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Holds the controller only when it is a PeripheralLowcostUSBInfoController; the
        /// Controller setter stores null for any other type.
        /// </summary>
        private PeripheralLowcostUSBInfoController _controller;
        private const string AliasName = "AliasName";
        private const int ADDRFLASH_JUMP_CMD = 0x24;
        /// <summary>
        /// Register address read from the device in SetControlState to find out which image it is
        /// running.
        /// </summary>
        private const int ADDRIMAGE_TYPE = 0x34;
        /// <summary>
        /// Value that register must hold for the device to count as being in upgrade mode, which is
        /// the only state in which the firmware upgrade button is enabled.
        /// </summary>
        private const int GoldImageID = 4964;

        /// <summary>
        /// Maps the view title onto the form caption, so a title set through the view interface
        /// shows in the dock tab.
        /// </summary>
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public System.Windows.Forms.Form Form
        {
            get { return this; }
        }

        public BaseController Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                // Uses an "as" cast, so assigning a controller of another type leaves _controller
                // null and later handlers fail on _controller.Node.
                _controller = value as PeripheralLowcostUSBInfoController;
            }
        }

        public InfoType ViewType { get; set; }

        /// <summary>
        /// Last name accepted by ValueChangedEvent; an invalid entry is rolled back to this value.
        /// </summary>
        private string _oldAliasName;

        /// <summary>
        /// Running test or self-test processes keyed by resolved executable path; it is shared
        /// between the UI thread and the delegates that wait for each process to exit, so every
        /// access is locked.
        /// </summary>
        private Dictionary<string, System.Diagnostics.Process> _openedPanelList;
        /// <summary>
        /// Pin-diagram file path computed in UpdateDisplay and read again when the pin tab is
        /// selected.
        /// </summary>
        private string _pinImagePath;
        /// <summary>
        /// Raised for the duration of an upgrade click handler and cleared in its finally block,
        /// including on early return.
        /// </summary>
        private bool _isUpgrading;
        /// <summary>
        /// Raised while the view itself writes into the name box and cleared straight after each
        /// such write.
        /// </summary>
        private bool _isSettingAlias;
        private System.Threading.Mutex _updateTemp;

        /////////////////////////////// Event handler ///////////////////////////////
        public PeripheralLowcostUSBInfoView()
        {
            InitializeComponent();
            // Created after InitializeComponent so it exists before any toolbar click can reach
            // the launch handlers.
            _openedPanelList = new Dictionary<string, System.Diagnostics.Process>();
        }

        private void InfoView_Load(object sender, EventArgs e)
        {
            // The designer leaves this callback null; it is attached here so later edits of the
            // name box reach ValueChangedEvent.
            lbtbName.TextBoxValueChanged = ValueChangedEvent;

            // State comes before display because SetControlState rebuilds the tips text and button
            // states that UpdateDisplay does not touch.
            SetControlState();
            UpdateDisplay();
        }

        /// <summary>
        /// Runs once the form is on screen, so the warning dialog has a visible owner; any
        /// exception here is swallowed so a bad node cannot stop the view from showing.
        /// </summary>
        private void PeripheralGallaDorInfoView_Shown(object sender, EventArgs e)
        {
            try
            {
                PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
                if (_controller.Node.Type != NodeType.Peripheral)
                    return;

                JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;
                if (model != null)
                {
                    // A model string that is null, empty or ends with "-" (for example "ABC-") is
                    // taken as a sign of corrupted stored device data.
                    if (model.Model == null || model.Model == string.Empty || model.Model.EndsWith("-"))
                    {
                        string text = string.Empty;
                        text = "The EEPROM data is corrupted, please contact ZALBERIO.";

                        MessageBox.Show(this, text, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // Keeps earlier tips on their own line by adding a line break only when
                        // the box already has text.
                        if (tbTips.Text.Length > 0)
                        {
                            tbTips.AppendText("\r\n");
                        }
                        tbTips.AppendText(text);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Called when the name box changes; empty text skips validation here, while any other text
        /// must pass Utility.IsValidAliasName.
        /// </summary>
        private void ValueChangedEvent(object sender, object e)
        {
            if (lbtbName.TextBoxText != string.Empty &&
                !Utility.IsValidAliasName(lbtbName.TextBoxText))
            {
                MessageBox.Show("Invalid AliasName!");
                // The rollback is written with the flag raised so this programmatic write can be
                // told apart from user input.
                _isSettingAlias = true;
                lbtbName.TextBoxText = _oldAliasName;
                _isSettingAlias = false;
                return;
            }

            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
                return;

            JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;
            // Save is enabled only while the box differs from the stored alias; typing the
            // original name back disables it again.
            tsbSave.Enabled = lbtbName.TextBoxText != model.AliasName;

            // Remembered only after validation passed, so it always holds the last valid entry.
            _oldAliasName = lbtbName.TextBoxText;
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            // Unlike ValueChangedEvent there is no exemption for empty text, so an empty name is
            // checked by IsValidAliasName like any other.
            if (!Utility.IsValidAliasName(lbtbName.TextBoxText))
            {
                MessageBox.Show(this, "Invalid alias name!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _isSettingAlias = true;
                lbtbName.TextBoxText = _oldAliasName;
                _isSettingAlias = false;
                return;
            }

            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
                return;

            JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;
            // Kept so the model can be restored if the duplicate check or the database save
            // throws.
            string oldAliasName = model.AliasName;
            // The model is updated before the duplicate check, so CheckAliasExistInAllDB sees the
            // new name.
            model.AliasName = lbtbName.TextBoxText;
            model.Renamed = true;
            try
            {
                // A duplicate throws into the catch below, sharing one error path with database
                // failures.
                if (Util.Utility.CheckAliasExistInAllDB(model.AliasName))
                {
                    throw new Exception("Alias name \"" + model.AliasName + "\" already exists.");
                }
                Util.JYUSBDBAccess.SaveDeviceInfo(model);
                node.Name = model.AliasName;
                // Tree label is model then quoted name, e.g. model M and name dev1 give M "dev1";
                // the device tree is then redrawn to show it.
                _controller.Node.DisplayName = string.Format("{0} \"{1}\"", node.Model, node.Name);
                ((DeviceController.Instance.View) as IDeviceView).RefreshDeviceTree();
                tsbSave.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Rename failed. " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Reverts the in-memory alias so model and database stay in step after a failed
                // save.
                model.AliasName = oldAliasName;

                // The box is reset to the alias before the attempt, not to _oldAliasName.
                _isSettingAlias = true;
                lbtbName.TextBoxText = oldAliasName;
                _isSettingAlias = false;
            }
        }

        /// <summary>
        /// Opens the modal driver-upgrade dialog for this peripheral and, if it ends with OK,
        /// refreshes the device list after a short delay.
        /// </summary>
        private void tsbUpgradeDrv_Click(object sender, EventArgs e)
        {
            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
                return;

            // The finally block clears this flag on every path, including the early return and any
            // exception.
            _isUpgrading = true;

            try
            {
                PeripheralInfo upgradeNode = _controller.Node.Tag as PeripheralInfo;
                if (_controller.Node.Type != NodeType.Peripheral)
                    return;

                UpgradeController upgradeConotrller = new UpgradeController();
                (upgradeConotrller.View as IUpgradeView).PeripheralInfo = upgradeNode;
                (upgradeConotrller.View as IUpgradeView).UpgradeType = UpgradeType.UpgradeDriver;

                // ShowDialogForm blocks until the dialog closes; only an OK result leads to a
                // refresh.
                if (Mainview.Instance.ShowDialogForm(upgradeConotrller.View.Form) == DialogResult.OK)
                {
                    // The refresh is started off the UI thread so the one-second wait does not
                    // freeze the window.
                    Task.Factory.StartNew(() =>
                    {
                        // Gives the system a second after the upgrade before the device list is
                        // re-read.
                        Thread.Sleep(1000);

                        (DeviceController.Instance.View as DeviceView).BeginInvoke(new Action(() =>
                        {
                            // BeginInvoke runs the update on the device view's UI thread, as
                            // required for touching its controls.
                            DeviceController.Instance.UpdateDeviceList(false, true, true, true, false, false);
                        }));
                    });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                _isUpgrading = false;
            }
        }

        /// <summary>
        /// Same dialog flow as the driver upgrade but with the firmware upgrade type and no
        /// device-list refresh afterwards.
        /// </summary>
        private void tsbUpgradeFW_Click(object sender, EventArgs e)
        {
            _isUpgrading = true;
            try
            {
                PeripheralInfo upgradeNode = _controller.Node.Tag as PeripheralInfo;
                if (_controller.Node.Type != NodeType.Peripheral)
                    return;

                UpgradeController upgradeConotrller = new UpgradeController();
                (upgradeConotrller.View as IUpgradeView).PeripheralInfo = upgradeNode;
                (upgradeConotrller.View as IUpgradeView).UpgradeType = UpgradeType.UpgradeFirmware;

                Mainview.Instance.ShowDialogForm(upgradeConotrller.View.Form);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                _isUpgrading = false;
            }
        }

        private void tbTips_TextChanged(object sender, EventArgs e)
        {
            // GetLineFromCharIndex at the end of the text gives the zero-based index of the last
            // line, so adding one gives the line count: "a\r\nb" gives 2.
            int c = tbTips.GetLineFromCharIndex(tbTips.TextLength) + 1;
            int verticalMargin = tbTips.Height - tbTips.ClientSize.Height;
            // Grows the read-only tips box to fit every line; with a font height of 15 and no
            // border margin, two lines give 15*2+3 = 33 pixels.
            tbTips.Height = tbTips.Font.Height * c + 3 + verticalMargin;
        }

        /// <summary>
        /// Starts, or brings forward, the test-panel program configured for this device model,
        /// passing the alias name as its command-line argument.
        /// </summary>
        private void tsbTestPanel_Click(object sender, EventArgs e)
        {
            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (node == null || _controller.Node.Type != NodeType.Peripheral)
                return;

            if (node.TestPanel == null)
            {
                MessageBox.Show(Mainview.Instance,
                    "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                    "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            TestPanelConfig testPanelInfo = node.TestPanel as TestPanelConfig;
            JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;
            // Nothing happens when the configuration lists no test panel for this model.
            if (testPanelInfo == null || !testPanelInfo.TestPanels.ContainsKey(model.Model))
            {
                return;
            }
            string exeFilePath = testPanelInfo.TestPanels[model.Model].Path;

            // A "<>" token is replaced with the base drive; otherwise a relative path is placed
            // under the test panel base folder.
            if (exeFilePath.Contains("<>"))
            {
                exeFilePath = exeFilePath.Replace("<>", Utility.BaseDrive);
            }
            else if (System.Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // On Unix a path counts as relative when it does not start with "/".
                if (!exeFilePath.StartsWith("/"))
                {
                    exeFilePath = string.Format("{0}{1}{2}", TestPanelUtil.TestPanelBasePath, Path.DirectorySeparatorChar, exeFilePath);
                }
            }
            else
            {
                // On Windows a path counts as relative when it has no ":", e.g. "Panels/P.exe"
                // becomes "<base>\Panels\P.exe" after the separator swap below.
                if (!exeFilePath.Contains(":"))
                {
                    exeFilePath = string.Format("{0}{1}{2}", TestPanelUtil.TestPanelBasePath, Path.DirectorySeparatorChar, exeFilePath);
                }
            }
            // Separators are normalised after the path is built so a configuration written for
            // either platform resolves on both.
            if (System.Environment.OSVersion.Platform == PlatformID.Unix)
            {
                exeFilePath = exeFilePath.Replace('\\', '/');
            }
            else
            {
                exeFilePath = exeFilePath.Replace('/', '\\');
            }

            // The same message as a missing configuration is shown when the resolved file is
            // absent.
            if (!File.Exists(exeFilePath))
            {
                MessageBox.Show(Mainview.Instance,
                    "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                    "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            // A program already running from this path is brought forward instead of starting a
            // second copy.
            lock (_openedPanelList)
            {
                if (_openedPanelList.ContainsKey(exeFilePath))
                {
                    SwitchToThisWindow(_openedPanelList[exeFilePath].MainWindowHandle, true);
                    return;
                }
            }
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = exeFilePath;
            // The device alias is handed to the program so it can open the same device.
            process.StartInfo.Arguments = model.AliasName;
            process.Start();

            lock (_openedPanelList)
            {
                _openedPanelList.Add(exeFilePath, process);
            }
            // A delegate runs on a pool thread, blocks until the program exits and then removes
            // its entry, which lets a later click start it again.
            new Action(() =>
            {
                process.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(exeFilePath);
                }
            }).BeginInvoke(null, null);
        }

        /// <summary>
        /// Self-test launcher; it reads the SelfTest table rather than TestPanels and otherwise
        /// resolves, launches and tracks the program exactly as tsbTestPanel_Click does, sharing
        /// the same process list.
        /// </summary>
        private void tsbSelfTest_Click(object sender, EventArgs e)
        {
            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (node == null || _controller.Node.Type != NodeType.Peripheral)
                return;

            if (node.TestPanel == null)
            {
                MessageBox.Show(Mainview.Instance,
                    "There's no self-test program for this device. To add self-test, please reference BELDEVIA manual.",
                    "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            TestPanelConfig testPanelInfo = node.TestPanel as TestPanelConfig;
            JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;
            // Nothing happens when no self-test entry exists for this device model.
            if (!testPanelInfo.SelfTest.ContainsKey(model.Model))
            {
                return;
            }
            string exeFilePath = testPanelInfo.SelfTest[model.Model].Path;

            if (exeFilePath.Contains("<>"))
            {
                exeFilePath = exeFilePath.Replace("<>", Utility.BaseDrive);
            }
            else if (System.Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if (!exeFilePath.StartsWith("/"))
                {
                    exeFilePath = string.Format("{0}{1}{2}", TestPanelUtil.TestPanelBasePath, Path.DirectorySeparatorChar, exeFilePath);
                }
            }
            else
            {
                if (!exeFilePath.Contains(":"))
                {
                    exeFilePath = string.Format("{0}{1}{2}", TestPanelUtil.TestPanelBasePath, Path.DirectorySeparatorChar, exeFilePath);
                }
            }
            if (System.Environment.OSVersion.Platform == PlatformID.Unix)
            {
                exeFilePath = exeFilePath.Replace('\\', '/');
            }
            else
            {
                exeFilePath = exeFilePath.Replace('/', '\\');
            }

            if (testPanelInfo == null || !File.Exists(exeFilePath))
            {
                MessageBox.Show(Mainview.Instance,
                    "There's no self-test program for this device. To add self-test, please reference BELDEVIA manual.",
                    "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            // Shares _openedPanelList with the test-panel launcher, so a path already opened by
            // either handler is only switched to.
            lock (_openedPanelList)
            {
                if (_openedPanelList.ContainsKey(exeFilePath))
                {
                    SwitchToThisWindow(_openedPanelList[exeFilePath].MainWindowHandle, true);
                    return;
                }
            }
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = exeFilePath;
            process.StartInfo.Arguments = model.AliasName;
            process.Start();

            lock (_openedPanelList)
            {
                _openedPanelList.Add(exeFilePath, process);
            }
            new Action(() =>
            {
                process.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(exeFilePath);
                }
            }).BeginInvoke(null, null);
        }

        /// <summary>
        /// Explicit interface member so code holding the view interface can close the dock window
        /// through base.Close.
        /// </summary>
        void IView.Close()
        {
            base.Close();
        }

        ////////////////////// Helper Function ///////////////////////
        private void SetControlState()
        {
            // Rebuilds the upgrade buttons and tips text from the node's driver and firmware data;
            // both buttons start disabled and the tips start empty and hidden.
            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
                return;

            JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;

            // Layout is suspended while several controls change and resumed at the end with a
            // layout pass.
            SuspendLayout();

            tsbUpgradeDrv.Enabled = false;
            tsbUpgradeFW.Enabled = false;
            tbTips.Text = string.Empty;
            tbTips.Visible = false;
            // The driver check runs only when driver upgrades are enabled and the device is
            // connected with both a local and a remote driver version known.
            if (UpgradeConfig.DriverUpgradeEnabled)
            {
                // Check whether driver is suitable or not.
                if (model.Connected && (node.LocalLatestDriverVersion != null || node.LocalDriverInfoEx != null) && node.RemoteLatestDriverVersion != null)
                {
                    // Applies only when the peripheral type flags include LowcostUSB.
                    if ((node.Type & PeripheralType.LowcostUSB) == PeripheralType.LowcostUSB)
                    {
                        SingleDriverVersion localDriver = node.LocalLatestDriverVersion as SingleDriverVersion;
                        LocalDriverInfo localDriver2 = node.LocalDriverInfoEx as LocalDriverInfo;
                        SingleDriverVersion remoteDriver = node.RemoteLatestDriverVersion as SingleDriverVersion;

                        // The structured local version is preferred; the LocalDriverInfo version
                        // string is compared only when that is missing.
                        bool hasNewDriver = false;
                        if (localDriver != null)
                        {
                            // A negative comparison result means the local driver is older than
                            // the remote one, which enables the upgrade button and adds a tip.
                            hasNewDriver = new DriverVersionComparer().Compare(localDriver, remoteDriver) < 0;
                        }
                        else if (localDriver2 != null)
                        {
                            hasNewDriver = VersionUtility.CompareVersion(localDriver2.Version, remoteDriver.Version) < 0;
                        }

                        if (hasNewDriver)
                        {
                            tsbUpgradeDrv.Enabled = true;
                            tbTips.AppendText("Driver " + remoteDriver.Version + " is available for upgradation. Please click \"Upgrade Driver\" button above to upgrade. ");
                        }
                    }
                }
                else if (model.Connected && node.RemoteLatestDriverVersion == null)
                {
                    // A connected device with no remote driver version ends with both buttons off
                    // and no tips.
                    tsbUpgradeFW.Enabled = false;
                    tsbUpgradeDrv.Enabled = false;
                    tbTips.Text = string.Empty;
                }
            }

            if (UpgradeConfig.FirmwareUpgradeEnabled &&
                node.LatestAvailableFirmware != null &&
                node.LatestAvailableFirmware is LowcostUSBFirmwareFileInfo &&
                model.Connected)
            {
                // Current firmware revision as an integer, compared below with the revision of the
                // newest firmware file.
                int currentFirmwareVersion = Utility.ToInt32(model.FWREV, true);
                LowcostUSBFirmwareFileInfo firmwareInfo = node.LatestAvailableFirmware as LowcostUSBFirmwareFileInfo;

                bool isInUpgradeMode = false;

                // VID and PID are narrowed to 16 bits before widening, so only their low halves
                // are passed to the native open call.
                UInt32 PID = (UInt32)(ushort)model.PID;
                // Opens the device by alias to read its image type; a zero handle leaves
                // isInUpgradeMode false.
                IntPtr deviceHandle = GallaDorNativeMethods.GallaDor_Init_WithAliasName((UInt32)(ushort)model.VID, PID, model.AliasName);
                if (deviceHandle != IntPtr.Zero)
                {
                    int value = 0;
                    // A return of 0 is taken as a successful read; only then is the register value
                    // compared with GoldImageID.
                    if (GallaDorNativeMethods.GallaDor_ReadReg(deviceHandle, ADDRIMAGE_TYPE, ref value) == 0)
                    {
                        isInUpgradeMode = value == GoldImageID;
                    }
                    // Closed straight after the single read so the handle is not kept open.
                    GallaDorNativeMethods.GallaDor_Close(deviceHandle);
                }

                int latestFirmwareVersion = firmwareInfo.Info.Rev;
                // Upgrading is offered only when the device is in upgrade mode and older than the
                // file; an older device outside that mode only gets a tip telling the user how to
                // enter it.
                tsbUpgradeFW.Enabled = isInUpgradeMode && currentFirmwareVersion < latestFirmwareVersion;
                if (currentFirmwareVersion < latestFirmwareVersion)
                {
                    if (tbTips.Text.Length > 0)
                    {
                        tbTips.AppendText("\r\n");
                    }
                    // The revision is passed as lowercase hex, e.g. 0x130 becomes "130", before
                    // formatting.
                    tbTips.AppendText("Firmware V" + Util.Utility.ToLowcostUSBFirmwareVersionString(latestFirmwareVersion.ToString("x")) + " is available." +
                        (isInUpgradeMode ? "Please click \"Upgrade Firmware\" button above to upgrade. " : "Please plug out device and plug in with reset button pushed to enter upgradation state. "));
                }
                // Stores the firmware file info on the button for later use.
                tsbUpgradeFW.Tag = firmwareInfo;
            }

            // The tips visibility is set later on a background task, after any device refresh has
            // finished.
            Task.Factory.StartNew(() =>
            {
                // Polls every 10 ms while the device controller is refreshing, then waits one more
                // second.
                while (DeviceController.Instance.IsRefreshing)
                {
                    Task.Delay(10).Wait();
                }
                Task.Delay(1000).Wait();
                try
                {
                    // Skips the UI update if the form was closed or hidden while waiting;
                    // exceptions from a form disposed in between are swallowed.
                    if (Disposing || IsDisposed || !Visible)
                        return;
                    // Invoke marshals back to the UI thread, where the tips box is shown only if
                    // it holds non-blank text.
                    Invoke(new Action(() =>
                    {
                        try
                        {
                            tbTips.Visible = !String.IsNullOrWhiteSpace(tbTips.Text);
                        }
                        catch { }
                    }));
                }
                catch { }
            });

            ResumeLayout(true);
        }

        private void UpdateDisplay()
        {
            // Copies the node's fields into the labels and decides which optional rows and the pin
            // tab are shown.
            PeripheralInfo node = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
                return;

            JYUSBDeviceModel model = node.Tag as JYUSBDeviceModel;

            // The name is written with the flag raised so the programmatic write is marked as not
            // coming from the user.
            _isSettingAlias = true;
            lbtbName.TextBoxText = node.Name;
            _isSettingAlias = false;

            lbModel.Label2Text = node.Model;
            lbVendor.Label2Text = node.Vendor;
            // The serial number row is hidden when the node has no serial number.
            if (string.IsNullOrWhiteSpace(node.SN))
            {
                lbSN.Visible = false;
            }
            else
            {
                lbSN.Visible = true;
                lbSN.Label2Text = node.SN;
            }
            lbFirmwareRev.Label2Text = Util.Utility.ToLowcostUSBFirmwareVersionString(model.FWREV);
            // Only the low 16 bits are shown, e.g. 0x00010002 displays as "R2".
            int hwrev = Util.Utility.GetInt(model.HWREV) & 0xFFFF;
            lbHWRev.Label2Text = string.Format("R{0}", hwrev);

            // The date row is hidden when no date is stored but its text is still assigned.
            lbProductionDate.Visible = !String.IsNullOrWhiteSpace(model.ProductionDate);
            lbProductionDate.Label2Text = model.ProductionDate;

            lbDesc.Label2Text = model.Description;
            if (node.LocalLatestDriverVersion != null)
            {
                lbDriverRev.Visible = true;
                // The first character of the version is dropped, e.g. "V1.3.0" shows as "1.3.0";
                // the row is hidden when neither version source exists.
                lbDriverRev.Label2Text = (node.LocalLatestDriverVersion as SingleDriverVersion)?.Version.Substring(1);
            }
            else if (node.LocalDriverInfoEx != null)
            {
                lbDriverRev.Visible = true;
                lbDriverRev.Label2Text = (node.LocalDriverInfoEx as LocalDriverInfo)?.Version.Substring(1);
            }
            else
            {
                lbDriverRev.Visible = false;
            }

            // The test panel button and the status text follow the connection state; the self-test
            // button is not touched here.
            if (!model.Connected)
            {
                tsbTestPanel.Enabled = false;
                lbStatus.Label2Text = "Disconnected";
            }
            else
            {
                tsbTestPanel.Enabled = true;
                lbStatus.Label2Text = "Exist";
            }

            // Built as "<pin folder>/<Vendor>_<Model>.png", e.g. vendor V and model M give
            // V_M.png.
            _pinImagePath = string.Format("{0}{1}{2}_{3}.png", BELDEVIAConstants.PinImagesPath, Path.DirectorySeparatorChar, node.Vendor, node.Model);
            if (!File.Exists(_pinImagePath))
            {
                // Clearing Parent removes the pin tab from the tab control; assigning tabControl1
                // puts it back when the file exists.
                tabPage2.Parent = null;
                return;
            }
            else
            {
                tabPage2.Parent = tabControl1;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 1 is the pin tab, which exists only when UpdateDisplay found the image;
                // the file is loaded each time that tab is selected and load errors are ignored.
                if (tabControl1.SelectedIndex == 1)
                {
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
        /// Entry point for new node data that can be called from any thread; a call off the UI
        /// thread is re-run on it through Invoke.
        /// </summary>
        public void UpdateInfo(DeviceNode node)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    this.UpdateInfo(node);
                }));
                return;
            }

            // The new node is stored on the controller first because both helpers read it back
            // through _controller.Node.
            _controller.Model = node;
            SetControlState();
            UpdateDisplay();
        }
    }
}
