/*
 * Shows one peripheral device node in a docked window and lets the user rename it, start driver,
 * runtime and firmware upgrades, launch its external test programs and switch FPGA debugging over
 * XVC/JTAG. Load, and later UpdateInfo for a new node, run SetControlState to decide which upgrade
 * buttons and tips appear, then UpdateDisplay to fill the labels, probe the hardware and start
 * temperature polling. A single native handle is opened on first use by either the temperature
 * task or the XVC probe, shared by both, and closed in Dispose. While no polling task is reading,
 * the _updateTemp mutex is free, and Dispose checks it before closing the handle. The volatile
 * flags _isUpgrading and _upgradedDone, together with the _upgradeTipSem semaphore, coordinate the
 * background reminder loops for critical upgrades with the upgrade click handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Data;
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.UserControls;
using BELDEVIA.Util;
using BELDEVIA.Controller;
using WeifenLuo.WinFormsUI.Docking;
using BELDEVIA.Event;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Diagnostics;
using System.Threading.Tasks;
using BELDEVIA.VersionManage;
using BELDEVIA.VersionManage.Data;
using static BELDEVIA.Model.XvcUtil.XvcUtil;

namespace BELDEVIA.View
{
    /// <summary>
    /// Most handlers start the same way: they take the controller's Node and cast its Tag to
    /// PeripheralInfo. They return early unless the node type is Peripheral, and they then cast
    /// that info's Tag to GallaDorDeviceModel.
    /// </summary>
    internal class PeripheralGallaDorInfoView : DockContent, IPeripheralGallaDorInfoView, IView
    {

        /// <summary>
        /// Filled through the Controller property; every handler reads the current device through
        /// _controller.Node.
        /// </summary>
        private PeripheralGallaDorInfoController _controller;

        /// <summary>
        /// Stays -1 until UpdateDisplay reads a base address from the Linux JSON file or the
        /// Windows registry. Polling starts only when the value is above 0; reads go to base+512
        /// and base+1024, and the retry write goes to the base itself.
        /// </summary>
        private int _tempBaseAddr = -1;
        /// <summary>
        /// Zero until the first successful open; the temperature task and the XVC probe in
        /// UpdateDisplay both reuse it instead of opening their own.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;

        const string AliasName = "AliasName";
        /// <summary>
        /// The same key name is looked up in the Linux JSON file and in the Windows registry key of
        /// the device.
        /// </summary>
        const string TempBaseAddrName = "FPGATemp_AXIBase";
        /// <summary>
        /// {0:x4} and {1:x4} print VID and PID as lowercase hex padded to four digits, so VID
        /// 0x1A2B and PID 0x000C give /etc/GallaDor/DeviceInfo/1a2b_000c.json.
        /// </summary>
        const string LinuxCfgPathFmt = "/etc/GallaDor/DeviceInfo/{0:x4}_{1:x4}.json";


        /// <summary>
        /// Register offsets added to _tempBaseAddr. The first register's raw value is shifted and
        /// scaled one way, and the second register is read only when the first gives 0 or -1.
        /// </summary>
        const int TempOffsest1 = 512;
        const int TempOffsest2 = 1024;

        /// <summary>
        /// FPGA内部区域, 不会使用到，一般用来做为支持XVC调试
        /// </summary>
        const int XvcSupportCheckAddr = 0x000F_0000; // 983_040

        /// <summary>
        /// Used to bring the window of an already running test panel or self-test process to the
        /// front instead of starting a second copy.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);


        #region IInfoView Members
        /// <summary>
        /// Maps directly onto the form's Text, so reading and writing Title is the same as reading
        /// and writing the window caption.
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

        public Form Form
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The setter casts with "as", so assigning any other controller type leaves _controller
        /// null and every handler that touches _controller.Node would then throw.
        /// </summary>
        public BaseController Controller
        {
            get { return _controller; }
            set { _controller = value as PeripheralGallaDorInfoController; }
        }

        public InfoType ViewType { get; set; }

        #endregion

        /// <summary>
        /// Last alias text accepted by ValueChangedEvent; an invalid entry is rolled back to this
        /// value.
        /// </summary>
        private string _oldAliasName;

        /// <summary>
        /// Maps a resolved program path to its running process. Each access is locked on the
        /// dictionary itself, because a background delegate removes the entry when the process
        /// exits.
        /// </summary>
        private Dictionary<string, Process> _openedPanelList;
        /// <summary>
        /// Built by UpdateDisplay from vendor and model and read again when the pin tab is
        /// selected.
        /// </summary>
        private string _pinImagePath;
        /// <summary>
        /// True while an upgrade click handler runs its dialogs. Timer ticks skip their reading and
        /// the reminder loops do not prompt while it is set.
        /// </summary>
        private volatile bool _isUpgrading;
        /// <summary>
        /// Set after an upgrade dialog returns OK; every reminder loop checks it and exits, and the
        /// loop's finally block sets it back to false.
        /// </summary>
        private volatile bool _upgradedDone;
        /// <summary>
        /// The semaphore starts with one free slot, so only one critical-upgrade reminder loop can
        /// hold it at a time. The temperature mutex is created later, on the first timer tick.
        /// </summary>
        public PeripheralGallaDorInfoView()
        {
            InitializeComponent();
            _upgradeTipSem = new Semaphore(1, 1);
            _openedPanelList = new Dictionary<string, Process>();
        }

        /// <summary>
        /// The callback is hooked before UpdateDisplay writes the alias into the box, so that write
        /// already goes through ValueChangedEvent with _isSettingAlias raised.
        /// </summary>
        private void InfoView_Load(object sender, EventArgs e)
        {
            lbtbName.TextBoxValueChanged = this.ValueChangedEvent;
            SetControlState();
            UpdateDisplay();
        }
        /// <summary>
        /// Raised around every write to lbtbName made by this class, so ValueChangedEvent does not
        /// treat the change as a user edit and leaves the JTAG button alone.
        /// </summary>
        private bool _isSettingAlias = false;

        /// <summary>
        /// Runs once the form is first visible and shows up to two warnings, each also appended to
        /// tbTips. Any exception, for example from a missing tag, is swallowed so the view still
        /// opens.
        /// </summary>
        private void PeripheralGallaDorInfoView_Shown(object sender, EventArgs e)
        {
            try
            {
                PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
                // Nodes of any other type get no warnings at all.
                if (_controller.Node.Type != NodeType.Peripheral)
                {
                    return;
                }
                GallaDorDeviceModel _galladordevice = cardInfo.Tag as GallaDorDeviceModel;
                if (_galladordevice != null)
                {
                    // An empty model string, or one ending in "-", is reported as corrupted stored
                    // device data.
                    if (string.IsNullOrEmpty(_galladordevice.Model) || _galladordevice.Model.EndsWith("-"))
                    {
                        String msg = string.Empty;
                        msg = "The EEPROM data is corrupted, please contact ZALBERIO.";
                        MessageBox.Show(this,
                                        msg, "ZALBERIO Device Manager",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        if (this.tbTips.Text.Length > 0)
                            this.tbTips.AppendText("\r\n");
                        this.tbTips.AppendText(msg);
                    }
                }
                // Warns when CompareVersion(required runtime of the local latest driver, installed
                // runtime) is positive. The check is skipped when no local latest driver version
                // is known.
                if (cardInfo.LocalLatestDriverVersion != null && VersionUtility.CompareVersion((cardInfo.LocalLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired, (DeviceController.Instance.View as IDeviceView).GallaDorVersion) > 0)
                {
                    String msg = string.Empty;
                    
                    // A null or empty installed runtime version gets the not-installed wording;
                    // any other value is quoted back as the current version.
                    if ((DeviceController.Instance.View as IDeviceView).GallaDorVersion == null||(DeviceController.Instance.View as IDeviceView).GallaDorVersion==string.Empty)
                        msg = "The GallaDor runtime (" + (cardInfo.LocalLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired + " at least) required by this device is not installed correctly!";
                    else
                        msg = "The GallaDor runtime required by this device must be " + (cardInfo.LocalLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired + " at least. Current installed is V" + (DeviceController.Instance.View as IDeviceView).GallaDorVersion + ". ";
                    MessageBox.Show(this,
                                    msg, "ZALBERIO Device Manager",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    if (this.tbTips.Text.Length > 0)
                        this.tbTips.AppendText("\r\n");
                    this.tbTips.AppendText(msg);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Called on every change of the name box, including changes made by the code itself. Empty
        /// text skips the validity check, so clearing the box is accepted here and only rejected
        /// later by Save.
        /// </summary>
        private void ValueChangedEvent(object sender, object e)
        {
            if ((this.lbtbName.TextBoxText != string.Empty)
                && !BELDEVIA.Util.Utility.IsValidAliasName(this.lbtbName.TextBoxText))
            {
                // The rollback write below fires this handler again with the old, valid text, and
                // the raised flag keeps that nested call from disabling the JTAG button.
                MessageBox.Show("Invalid AliasName!");
                _isSettingAlias = true;
                this.lbtbName.TextBoxText = _oldAliasName;
                _isSettingAlias = false;
                return;
            }

            PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
            if( _controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }
            GallaDorDeviceModel _galladordevice = cardInfo.Tag as GallaDorDeviceModel;
            // Save is enabled only while the box differs from the alias stored in the model;
            // typing the original name back disables it again.
            this.tsbSave.Enabled = this.lbtbName.TextBoxText != _galladordevice.AliasName;
            // Recorded after validation, so the next invalid entry rolls back to this text rather
            // than to the stored alias.
            _oldAliasName = this.lbtbName.TextBoxText;
            // Only real user edits disable the JTAG button; tsbSave_Click enables it again after a
            // successful save.
            if(false == _isSettingAlias)
            {
                if (tsbFPGADebug.Visible)
                {
                    tsbFPGADebug.Enabled = false;
                    tsbFPGADebug.ToolTipText = "Cannot config Virtual Cable when editing alias name.";
                }
            }
        }

        /// <summary>
        /// Fired every 3000 ms by the timer and once directly from UpdateDisplay. The mutex is only
        /// probed here and released at once, so a tick is skipped while an earlier reading task
        /// still holds it.
        /// </summary>
        private void tmUpdateTemperature_Tick(object sender, EventArgs e)
        {
            if (_isUpgrading)
                return;

            if (null == _updateTemp)
                _updateTemp = new Mutex();

            if (false == _updateTemp.WaitOne(0))
                return;
            _updateTemp.ReleaseMutex();

            // The register reads run on a pool thread; every label change goes back through Invoke
            // to the UI thread.
            Task.Factory.StartNew(() =>
            {

                // The task takes the mutex itself, because a Mutex must be released by the thread
                // that acquired it. Returning here happens outside the try, so the finally release
                // is not run for a mutex that was never taken.
                if (false == _updateTemp.WaitOne(0))
                {
                    return;
                }

                try
                {
                    int val = 0;

                    PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
                    if (_controller.Node.Type != NodeType.Peripheral)
                    {
                        return;
                    }
                    GallaDorDeviceModel _galladordevice = cardInfo.Tag as GallaDorDeviceModel;
                    // Opens the shared handle on the first tick. If the open fails, the label is
                    // hidden and the handle stays zero, so the next tick tries again.
                    if (this._handle == IntPtr.Zero)
                    {
                        this._handle = BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)_galladordevice.VID, (uint)_galladordevice.PID, _galladordevice.AliasName);
                        if (IntPtr.Zero == this._handle)
                        {
                            Invoke(new Action(() =>
                            {
                                lbTemperature.Visible = false;
                            }));
                            return;
                        }
                        else
                        {
                            try
                            {
                                // Called once right after each successful open; any exception from
                                // it is ignored and the reading goes on.
                                BELDEVIA.Util.GallaDorNativeMethods.__test_only__(this._handle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
                            }
                            catch
                            {

                            }

                        }
                    }
                    try
                    {
                        bool okFlag = false;
                        // At most two attempts. After an attempt with no accepted reading, 0x0a is
                        // written to the base register before trying again; this also happens
                        // after the second attempt.
                        for (int i = 0; i < 2; i++)
                        {
                            // A negative return from ReadReg counts as a failed read; the label is
                            // hidden and the task ends.
                            if (0 > BELDEVIA.Util.GallaDorNativeMethods.GallaDor_ReadReg(_handle, (uint)(_tempBaseAddr + TempOffsest1), ref val))
                            {
                                Invoke(new Action(() =>
                                {
                                    lbTemperature.Visible = false;
                                }));
                                return;
                            }

                            // Raw values 0 and -1 are treated as no reading from this register,
                            // and the second register is tried instead.
                            if ((0 != val) && (-1 != val))
                            {
                                // Example: raw 0xA000 shifted right by 4 is 2560; 2560 × 503.975 /
                                // 4096 = 314.98, and 314.98 - 273.15 = 41.8, shown as "41.8 ℃".
                                val = val >> 4;
                                double T = ((val * 503.975) / 4096) - 273.15;
                                // Only results strictly between 0 and 150 are accepted; anything
                                // else falls through to the retry write.
                                if ((T > 0) && (T < 150))
                                {
                                    okFlag = true;
                                    Invoke(new Action(() =>
                                    {
                                        lbTemperature.Label2Text = T.ToString(".0") + " ℃";
                                        lbTemperature.Visible = true;
                                    }));
                                    break;
                                }
                            }
                            else
                            {
                                // Second register, read only when the first gave 0 or -1.
                                if (0 > BELDEVIA.Util.GallaDorNativeMethods.GallaDor_ReadReg(_handle, (uint)(_tempBaseAddr + TempOffsest2), ref val))
                                {
                                    Invoke(new Action(() =>
                                    {
                                        lbTemperature.Visible = false;
                                    }));
                                    return;
                                }

                                if ((0 != val) && (-1 != val))
                                {
                                    // Example: raw 41001 / 65536 = 0.62563; 0.62563 /
                                    // 0.00199451786 = 313.67; 313.67 - 273.67 = 40.0 ℃.
                                    double TL4 = (((double)val) / 65536d) / 0.00199451786 - 273.67;
                                    if ((TL4 > 0) && (TL4 < 150))
                                    {
                                        okFlag = true;
                                        Invoke(new Action(() =>
                                        {
                                            lbTemperature.Label2Text = TL4.ToString(".0") + " ℃";
                                            lbTemperature.Visible = true;
                                        }));
                                        break;
                                    }
                                }
                            }



                            // Reached when neither register gave an accepted value in this
                            // attempt. A failed write hides the label and ends the task.
                            if (!okFlag)
                            {
                                if (0 > BELDEVIA.Util.GallaDorNativeMethods.GallaDor_WriteReg(_handle, (uint)_tempBaseAddr, 0x0a))
                                {
                                    Invoke(new Action(() =>
                                    {
                                        lbTemperature.Visible = false;
                                    }));
                                    return;
                                }
                            }


                        }

                        // Both attempts ended without an accepted value, so no stale temperature
                        // stays on screen.
                        if (!okFlag)
                        {
                            Invoke(new Action(() =>
                            {
                                lbTemperature.Visible = false;
                            }));
                        }
                    }
                    catch
                    {
                        Invoke(new Action(() =>
                        {
                            lbTemperature.Visible = false;
                        }));
                    }

                }
                catch (System.ObjectDisposedException)
                {
                    return;
                }
                catch
                {
                    Invoke(new Action(() =>
                    {
                        lbTemperature.Visible = false;
                    }));
                    return;
                }
                finally
                {
                    // Released on the same pool thread that acquired it, on every path past the
                    // WaitOne above.
                    _updateTemp.ReleaseMutex();
                }
            });
        }


        /// <summary>
        /// Validates again because ValueChangedEvent lets empty text through. It writes the new
        /// alias into the model, rejects names already used in any database, saves, and updates the
        /// tree caption; any failure rolls the alias back.
        /// </summary>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            if (false == BELDEVIA.Util.Utility.IsValidAliasName(this.lbtbName.TextBoxText))
            {
                MessageBox.Show(this,
                    "Invalid alias name!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                _isSettingAlias = true;
                this.lbtbName.TextBoxText = this._oldAliasName;
                _isSettingAlias = false;
                return;
            }

            PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }


            GallaDorDeviceModel _galladordevice = cardInfo.Tag as GallaDorDeviceModel;
            String oldAlias = _galladordevice.AliasName;

            // The model alias changes before the duplicate check and the save; the catch block
            // restores oldAlias, so a failed rename leaves the model and the box at the previous
            // name.
            _galladordevice.AliasName = this.lbtbName.TextBoxText;
            _galladordevice.Renamed = true;
            try
            {
                if (BELDEVIA.Util.Utility.CheckAliasExistInAllDB(_galladordevice.AliasName))
                {
                    throw new Exception("Alias name \"" + _galladordevice.AliasName + "\" already exists.");
                }

                BELDEVIA.Util.GallaDorDBAccess.SaveDeviceInfo(_galladordevice);
                cardInfo.Name = _galladordevice.AliasName;
                // Example: slot 3, model "M1" and name "Card1" give the caption 3: M1 "Card1".
                _controller.Node.DisplayName = string.Format("{0}: {1} \"{2}\"", cardInfo.SlotNumber, cardInfo.Model, cardInfo.Name);
                (DeviceController.Instance.View as IDeviceView).RefreshDeviceTree();
                this.tsbSave.Enabled = false;
                // Undoes the JTAG lock set by ValueChangedEvent while the alias was being edited.
                if(this.tsbFPGADebug.Visible)
                {
                    this.tsbFPGADebug.ToolTipText = "Start Virtual Cable.";
                    this.tsbFPGADebug.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                    "Rename failed. " + ex.Message,
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // The box is rewritten with the flag raised, so the rollback does not count as a
                // user edit.
                _galladordevice.AliasName = oldAlias;
                _isSettingAlias = true;
                this.lbtbName.TextBoxText = oldAlias;
                _isSettingAlias = false;
            }
        }




        /// <summary>
        /// Also called with null arguments from the critical-driver reminder loop, which is fine
        /// because sender and e are never read. Runtime requirements of the remote latest driver
        /// are checked first; Yes runs the runtime dialog and then continues, No goes straight to
        /// the driver upgrade, and Cancel stops.
        /// </summary>
        private void tsbUpgradeDrv_Click(object sender, EventArgs e)
        {
            PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }

            //check gallador runtime

            if (cardInfo.RemoteLatestDriverVersion!=null && VersionUtility.CompareVersion((cardInfo.RemoteLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired, (DeviceController.Instance.View as IDeviceView).GallaDorVersion) > 0)
            {
                String msg = string.Empty;
                // The installed runtime version decides the dialog type: null or empty means an
                // install, anything else an upgrade.
                UpgradeType upType = UpgradeType.NotSet;

                if ((DeviceController.Instance.View as IDeviceView).GallaDorVersion == null||(DeviceController.Instance.View as IDeviceView).GallaDorVersion==string.Empty)
                {
                    msg = "The GallaDor runtime (" + (cardInfo.RemoteLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired + "at least) required by this device is not installed correctly! \n Do you want to install the latest GallaDorRuntime now?";
                    upType = UpgradeType.InstallGallaDorRuntime;
                }
                else
                {
                    msg = "The GallaDor runtime required by this device must be " + (cardInfo.RemoteLatestDriverVersion as SingleDriverVersion).GallaDorVersionRequired + " at least.\n Current installed is V" + (DeviceController.Instance.View as IDeviceView).GallaDorVersion + ". Do you want to upgrade now?";
                    upType = UpgradeType.UpgradeGallaDorRuntime;
                }
                var res = MessageBox.Show(this, 
                                msg,
                                "ZALBERIO Device Manager",
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning);
                // The node is read again after the modal message box before the runtime dialog is
                // built.
                if (DialogResult.Yes == res)
                {
                    PeripheralInfo _cardInfo = _controller.Node.Tag as PeripheralInfo;
                    if (_controller.Node.Type != NodeType.Peripheral)
                    {
                        return;
                    }

                    UpgradeController controller = new UpgradeController();
                    (controller.View as IUpgradeView).PeripheralInfo = _cardInfo;
                    (controller.View as IUpgradeView).UpgradeType = upType;
                    // After an OK, the device list refresh waits one second on a pool thread and
                    // is then posted to the device view's thread with BeginInvoke, so this handler
                    // does not block.
                    if (Mainview.Instance.ShowDialogForm(controller.View.Form) == DialogResult.OK)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            Thread.Sleep(1000);
                            (DeviceController.Instance.View as DeviceView).BeginInvoke(new Action(() =>
                            {
                                DeviceController.Instance.UpdateDeviceList(false, true, true, true, false, false);
                            }));
                        });
                    }

                }
                else if (DialogResult.Cancel == res)
                {
                    return;
                }

            }

            // Set only around the driver upgrade dialog, not the runtime dialog above; finally
            // clears it on every path, including the early returns inside try.
            _isUpgrading = true;
            try
            {
                PeripheralInfo _cardInfo = _controller.Node.Tag as PeripheralInfo;
                if (_controller.Node.Type != NodeType.Peripheral)
                {
                    return;
                }

                UpgradeController controller = new UpgradeController();
                (controller.View as IUpgradeView).PeripheralInfo = _cardInfo;
                (controller.View as IUpgradeView).UpgradeType = UpgradeType.UpgradeDriver;
                if (Mainview.Instance.ShowDialogForm(controller.View.Form) == DialogResult.OK)
                {
                    Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(1000);
                        (DeviceController.Instance.View as DeviceView).BeginInvoke(new Action(() =>
                        {
                            DeviceController.Instance.UpdateDeviceList(false, true, true, true, false, false);
                        }));
                    });
                    // A successful driver upgrade clears and hides the tips, and _upgradedDone
                    // makes any running reminder loop exit.
                    this.tbTips.Text = string.Empty;
                    this.tbTips.Visible = false;
                    _upgradedDone = true;
                }
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                    ex.Message,
                    "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            finally
            {
                _isUpgrading = false;
            }
        }

        /// <summary>
        /// Also called from the firmware reminder loop with null arguments. A device in recovery
        /// mode takes the manual path, where the user picks the firmware file; otherwise the normal
        /// firmware upgrade dialog opens. _isUpgrading holds the timer and the reminders off
        /// throughout.
        /// </summary>
        private void tsbUpgradeFW_Click(object sender, EventArgs e)
        {
            _isUpgrading = true;
            try
            {
                PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
                if (_controller.Node.Type != NodeType.Peripheral)
                {
                    return;
                }

                // _isGoldImage was computed by the last SetControlState call.
                if (_isGoldImage)
                {
                    ManualUpgradeFirmware form=new ManualUpgradeFirmware(cardInfo);
                    if( form.ShowDialog() == DialogResult.OK)
                    {
                        VersionManage.Data.FirmwareFileInfo fareFileInfo = new VersionManage.Data.FirmwareFileInfo();
                        fareFileInfo.Info = form.FirmwareInfo;
                        fareFileInfo.Path= form.FirmwareFilePath;
                        // The chosen file replaces LatestAvailableFirmware on the shared
                        // PeripheralInfo before the upgrade controller receives it, so the manual
                        // upgrade uses the user's file.
                        cardInfo.LatestAvailableFirmware = fareFileInfo;
                        UpgradeController controller = new UpgradeController();
                        (controller.View as IUpgradeView).PeripheralInfo = cardInfo;
                        (controller.View as IUpgradeView).UpgradeType = UpgradeType.ManualUpgradeFirmware;
                        if (Mainview.Instance.ShowDialogForm(controller.View.Form) == DialogResult.OK)
                        {
                            _upgradedDone = true;
                        }
                    }
                }
                else
                {
                    UpgradeController controller = new UpgradeController();
                    (controller.View as IUpgradeView).PeripheralInfo = cardInfo;
                    (controller.View as IUpgradeView).UpgradeType = UpgradeType.UpgradeFirmware;
                    if ( Mainview.Instance.ShowDialogForm(controller.View.Form) == DialogResult.OK)
                    {
                        _upgradedDone = true;
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this,
                      ex.Message,
                      "ZALBERIO Device Manager",
                      MessageBoxButtons.OK,
                      MessageBoxIcon.Warning);
            }
            finally
            {
                _isUpgrading = false;
            }
        }
        #region IPeripheralGallaDorInfoView Members


        /// <summary>
        /// Callable from any thread; Invoke runs the same call on the UI thread and waits for it.
        /// It then replays the Load sequence for the new node: state first, then display.
        /// </summary>
        public void UpdateInfo(DeviceNode node)
        {
            if (this.InvokeRequired)
            {

                this.Invoke(new Action(() =>
                {
                    this.UpdateInfo(node);
                }));

                return;
            }

            _controller.Model = node;
            SetControlState();
            UpdateDisplay();
        }

        #endregion

        /// <summary>
        /// Resizes the tips box to fit its text. GetLineFromCharIndex(TextLength) gives the index
        /// of the last line, so adding 1 gives the line count; with font height 15, 3 lines and a
        /// border difference of 0, the height becomes 15 × 3 + 3 = 48.
        /// </summary>
        private void tbTips_TextChanged(object sender, EventArgs e)
        {
            int lineCount = this.tbTips.GetLineFromCharIndex(this.tbTips.TextLength) + 1;
            int hDiff = this.tbTips.Height - this.tbTips.ClientSize.Height;
            this.tbTips.Height = this.tbTips.Font.Height * lineCount + 3 + hDiff;
        }

        /// <summary>
        /// Resolves the test panel program configured for this model, starts it with the alias as
        /// its argument, and tracks it until it exits. A second click while it runs only brings its
        /// window forward.
        /// </summary>
        private void tsbTestPanel_Click(object sender, EventArgs e)
        {
            PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
            if(cardInfo == null ||  _controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }

            if(cardInfo.TestPanel == null)
            {
                MessageBox.Show(Mainview.Instance,
                                    "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                                    "ZALBERIO Device Manager",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                return;
            }

            BELDEVIA.TestPanel.TestPanelConfig testPanel = cardInfo.TestPanel as BELDEVIA.TestPanel.TestPanelConfig;
            GallaDorDeviceModel deviceModel = cardInfo.Tag as GallaDorDeviceModel;
            // A model without an entry in TestPanels ends the click with no message.
            if(testPanel == null ||  testPanel.TestPanels.ContainsKey(deviceModel.Model) == false)
            {
                return;
            }

            String path = testPanel.TestPanels[deviceModel.Model].Path;
            // A "<>" placeholder is replaced with Utility.BaseDrive. Otherwise a relative path,
            // one without a leading "/" on Unix or without ":" on Windows, is joined to
            // TestPanelBasePath; on Windows, "Panels\X.exe" becomes TestPanelBasePath +
            // "\Panels\X.exe".
            if (path.Contains("<>"))
            {
                path = path.Replace("<>", Utility.BaseDrive);
            }
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if(false == path.StartsWith("/"))
                {
                    path = String.Format("{0}{1}{2}", BELDEVIA.TestPanel.TestPanelUtil.TestPanelBasePath,
                                                      Path.DirectorySeparatorChar,
                                                      path);
                }
                
            }
            else
            {
                if (false == path.Contains(":"))
                {
                    path = String.Format("{0}{1}{2}", BELDEVIA.TestPanel.TestPanelUtil.TestPanelBasePath,
                                                      Path.DirectorySeparatorChar,
                                                      path);
                }
            }
            // Separators are converted after joining, so configured paths may use either slash on
            // either platform.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                path = path.Replace('\\', '/');
            }
            else
            {
                path = path.Replace('/', '\\');
            }
            if (File.Exists(path) == false)
            {
                MessageBox.Show(Mainview.Instance,
                                "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                                "ZALBERIO Device Manager",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return;
            }

            // Matching uses the fully resolved path, so two models that resolve to the same
            // program share one running process.
            lock(_openedPanelList)
            {
                if(_openedPanelList.ContainsKey(path))
                {
                    SwitchToThisWindow(_openedPanelList[path].MainWindowHandle, true);
                    return;
                }
            }

            var process = new Process();
            process.StartInfo.FileName = path;
            process.StartInfo.Arguments = $"{deviceModel.AliasName}";
            // The entry is added only after Start returns; if Start throws, nothing is recorded.
            process.Start();

            lock (_openedPanelList)
            {
                _openedPanelList.Add(path, process);
            }

            // Delegate BeginInvoke runs this on a pool thread. It waits for the process to exit
            // and removes the entry, so the next click starts a new process.
            new Action(() =>
            {
                process.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(path);
                }

            }).BeginInvoke(null, null);
        }

        /// <summary>
        /// Follows the same resolve, reuse and launch steps as tsbTestPanel_Click, but looks the
        /// model up in SelfTest and uses self-test messages. The designer creates this button
        /// hidden.
        /// </summary>
        private void tsbSelfTest_Click(object sender, EventArgs e)
        {
            PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
            if (cardInfo == null || _controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }

            if (cardInfo.TestPanel == null)
            {
                MessageBox.Show(Mainview.Instance,
                                    "There's no self-test program for this device. To add self-test, please reference BELDEVIA manual.",
                                    "ZALBERIO Device Manager",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                return;
            }



            BELDEVIA.TestPanel.TestPanelConfig testPanel = cardInfo.TestPanel as BELDEVIA.TestPanel.TestPanelConfig;
            GallaDorDeviceModel deviceModel = cardInfo.Tag as GallaDorDeviceModel;
            // A model with no SelfTest entry ends the click with no message.
            if (testPanel.SelfTest.ContainsKey(deviceModel.Model) == false)
            {
                return;
            }
            String path = testPanel.SelfTest[deviceModel.Model].Path;
            if (path.Contains("<>"))
            {
                path = path.Replace("<>", Utility.BaseDrive);
            }
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if (false == path.StartsWith("/"))
                {
                    path = String.Format("{0}{1}{2}", BELDEVIA.TestPanel.TestPanelUtil.TestPanelBasePath,
                                                      Path.DirectorySeparatorChar,
                                                      path);
                }

            }
            else
            {
                if (false == path.Contains(":"))
                {
                    path = String.Format("{0}{1}{2}", BELDEVIA.TestPanel.TestPanelUtil.TestPanelBasePath,
                                                      Path.DirectorySeparatorChar,
                                                      path);
                }
            }
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                path = path.Replace('\\', '/');
            }
            else
            {
                path = path.Replace('/', '\\');
            }
            if (null == testPanel  ||  File.Exists(path) == false)
            {
                MessageBox.Show(Mainview.Instance,
                            "There's no self-test program for this device. To add self-test, please reference BELDEVIA manual.",
                            "ZALBERIO Device Manager",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                return;
            }

            lock (_openedPanelList)
            {
                if (_openedPanelList.ContainsKey(path))
                {
                    SwitchToThisWindow(_openedPanelList[path].MainWindowHandle, true);
                    return;
                }
            }

            var process = new Process();
            process.StartInfo.FileName = path;
            process.StartInfo.Arguments = $"{deviceModel.AliasName}";
            process.Start();

            lock (_openedPanelList)
            {
                _openedPanelList.Add(path, process);
            }

            new Action(() =>
            {
                process.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(path);
                }

            }).BeginInvoke(null, null);
        }

        /// <summary>
        /// True when the device reports its recovery firmware; it switches the firmware button to
        /// the manual path and disables the test panel button.
        /// </summary>
        private bool _isGoldImage = false;
        /// <summary>
        /// Decides which upgrade buttons are enabled, writes the tips text, and may start one
        /// reminder loop for a critical driver or firmware update. Both buttons are reset first, so
        /// nothing carries over from a previous node. The blocks use do/while(false): inside it,
        /// continue jumps to the false condition, so it leaves the block exactly like break.
        /// </summary>
        private void SetControlState()
        {
            PeripheralInfo pi = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }

            GallaDorDeviceModel cardInfo = pi.Tag as GallaDorDeviceModel;
            // A missing device model counts as not in recovery mode.
            _isGoldImage = (null != cardInfo) && cardInfo.isGoldImage();

            SuspendLayout();

            tsbUpgradeDrv.Enabled = false;
            tsbUpgradeFW.Enabled = false;
            this.tbTips.Text = string.Empty;
            this.tbTips.Visible = false;
            #region Driver upgrade.

            // The driver button is enabled only if upgrades are enabled in config, the device is
            // connected, some local driver version is known, a remote version exists, the
            // peripheral carries the GallaDor type flag, and the local version compares lower.
            do
            {
                if (!UpgradeConfig.DriverUpgradeEnabled)
                    break;
                if (cardInfo.Connected == false)
                    continue;
                if ((pi.LocalLatestDriverVersion == null && pi.LocalDriverInfoEx == null))
                    continue;


                if (pi.RemoteLatestDriverVersion == null)
                    continue;

                if ((pi.Type & PeripheralType.GallaDor) != PeripheralType.GallaDor)
                {
                    break;
                }
                SingleDriverVersion localLatestDriver = pi.LocalLatestDriverVersion as SingleDriverVersion;
                LocalDriverInfo localDrvEx =  pi.LocalDriverInfoEx as LocalDriverInfo;

                var remoteLasterDrv = pi.RemoteLatestDriverVersion as SingleDriverVersion;

                bool needUpgrade = false;
                // The local latest driver is compared with DriverVersionComparer; only when it is
                // missing is the LocalDriverInfoEx version string compared with CompareVersion.
                if (localLatestDriver != null)
                    needUpgrade = (new DriverVersionComparer()).Compare(localLatestDriver, remoteLasterDrv) < 0;
                else if (localDrvEx != null)
                    needUpgrade = VersionUtility.CompareVersion(localDrvEx.Version, remoteLasterDrv.Version) < 0;

                if (!needUpgrade)
                    break;

                this.tsbUpgradeDrv.Enabled = true;


                // Only the exact string "Critical" starts the reminder loop; any other level just
                // adds a tip that names the level.
                if (pi.DriverImportanceLevel == "Critical")
                {
                    this.tbTips.AppendText("Driver " + remoteLasterDrv.Version + " fixes critical bugs is available. You must upgrade to ensure normal functionality.");
                    {
                        // The loop takes the semaphore with WaitOne(0), so a second critical
                        // reminder is not started while one runs. It waits 2 s (20 × 100 ms),
                        // prompts on the UI thread, waits 10 s (100 × 100 ms), and repeats until
                        // the form is disposed or hidden or an upgrade is done.
                        Task.Factory.StartNew(() =>
                        {
                            if (_upgradeTipSem.WaitOne(0))
                            {
                                try
                                {
                                    while (true)
                                    {
                                        for (int i = 0; i < 20; i++) 
                                        {
                                            if (this.Disposing || this.IsDisposed || !this.Visible || _upgradedDone) { return; }
                                            Task.Delay(100).Wait();
                                        }

                                        try
                                        {
                                            this.Invoke(new Action(() =>
                                            {
                                                try
                                                {
                                                    if (this.Disposing || this.IsDisposed || !this.Visible || _upgradedDone) { return; }
                                                    // The prompt is skipped while an upgrade dialog is
                                                    // open. The level is checked again because the
                                                    // node's info may have changed since the loop
                                                    // started.
                                                    if (!_isUpgrading && pi.DriverImportanceLevel == "Critical")
                                                        if (DialogResult.Yes == MessageBox.Show(this,
                                                                    "Driver " + remoteLasterDrv.Version + " fixes critical bugs is available. You must upgrade to ensure normal functionality.",
                                                                    "ZALBERIO Device Manager",
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Warning))
                                                        {
                                                            // Yes runs the same handler as the toolbar button,
                                                            // including its runtime check.
                                                            this.tsbUpgradeDrv_Click(null, null);
                                                        }
                                                }
                                                catch { }
                                            }));
                                        }
                                        catch { }

                                        for (int i = 0; i < 100; i++)
                                        {
                                            if (this.Disposing || this.IsDisposed || !this.Visible || _upgradedDone) { return; }
                                            Task.Delay(100).Wait();
                                        }
                                    }
                                }
                                catch { return; }
                                finally
                                {
                                    _upgradeTipSem.Release();
                                    // Cleared after the loop ends so that a later reminder loop is
                                    // not stopped by an old upgrade.
                                    this._upgradedDone = false;
                                }
                            }
                        });
                    }
                }
                else
                {
                    this.tbTips.AppendText("Driver " + remoteLasterDrv.Version + "(" + pi.DriverImportanceLevel + ")  is available for upgradation. Please click \"Upgrade Driver\" button above to upgrade. ");
                }
            } while (false);

            // A connected device with no remote driver version loses both upgrade buttons and the
            // tips; the firmware block below can enable its button again. Disconnected devices
            // skip this block.
            do
            {
                if (!cardInfo.Connected)
                    break;
                if (pi.RemoteLatestDriverVersion != null)
                    break;
                this.tsbUpgradeFW.Enabled = false;
                this.tsbUpgradeDrv.Enabled = false;
                this.tbTips.Text = string.Empty;
            } while (false);

            #endregion 
            #region FW upgrade.
            // The firmware button is enabled only when the available firmware's Rev is strictly
            // above the current FWREV. For example, current 5 and available 6 enable it, while 6
            // and 6 do not.
            if (UpgradeConfig.FirmwareUpgradeEnabled)
            {
                do
                {
                    // Only a FirmwareFileInfo object is accepted as the available firmware;
                    // anything else leaves the button disabled.
                    if ((pi.LatestAvailableFirmware == null) || !(pi.LatestAvailableFirmware is BELDEVIA.VersionManage.Data.FirmwareFileInfo))
                        break;

                    if (false == cardInfo.Connected)
                        continue;

                    int currentVer = Utility.ToInt32(cardInfo.FWREV, false);
                    BELDEVIA.VersionManage.Data.FirmwareFileInfo fri = pi.LatestAvailableFirmware as BELDEVIA.VersionManage.Data.FirmwareFileInfo;
                    Int32 availableFWVer = fri.Info.Rev;

                    this.tsbUpgradeFW.Enabled = currentVer < availableFWVer;

                    if (tsbUpgradeFW.Enabled)
                    {
                        if (tbTips.Text.Length > 0)
                            tbTips.AppendText("\r\n");

                        // ImportanceLevel above 1 counts as critical. Its reminder starts only
                        // when the driver is not also critical and the semaphore is free. The
                        // semaphore is taken here on the UI thread and released in the task; a
                        // Semaphore, unlike a Mutex, allows that.
                        if(fri.Info.ImportanceLevel > 1)
                        {
                            tbTips.AppendText("Firmware V" + Utility.ToFirmwareVersionString(availableFWVer.ToString()) + " fixes critical bugs is available. You must upgrade to ensure normal functionality.");

                            {
                                if (pi.DriverImportanceLevel != "Critical")
                                    if (_upgradeTipSem.WaitOne(0))
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            try
                                            {
                                                while (true)
                                                {
                                                    // Same 2 s and 10 s rhythm as the driver reminder,
                                                    // but here each state check comes after its delay
                                                    // instead of before it.
                                                    for (int i = 0; i < 20; i++) { Task.Delay(100).Wait(); if (this.Disposing || this.IsDisposed || !this.Visible || _upgradedDone) { return; } }

                                                    try
                                                    {
                                                        this.Invoke(new Action(() =>
                                                        {
                                                            try
                                                            {
                                                                if (this.Disposing || this.IsDisposed || !this.Visible || _upgradedDone) { return; }
                                                                if (!_isUpgrading)
                                                                    if (DialogResult.Yes == MessageBox.Show(this,
                                                                                "Firmware V" + Utility.ToFirmwareVersionString(availableFWVer.ToString()) + " fixes critical bugs is available. You must upgrade to ensure normal functionality.",
                                                                                "ZALBERIO Device Manager",
                                                                                MessageBoxButtons.YesNo,
                                                                                MessageBoxIcon.Warning))
                                                                    {
                                                                        this.tsbUpgradeFW_Click(null, null);
                                                                    }
                                                            }
                                                            catch { }
                                                        }));
                                                    }
                                                    catch { }

                                                    for (int i = 0; i < 100; i++)
                                                    {
                                                        Task.Delay(100).Wait();
                                                        if (this.Disposing || this.IsDisposed || !this.Visible || _upgradedDone) { return; }
                                                    }
                                                }
                                            }
                                            catch { return; }
                                            finally
                                            {
                                                _upgradeTipSem.Release();
                                                this._upgradedDone = false;
                                            }
                                        });
                                    }
                            }
                        }
                        else
                           tbTips.AppendText("Firmware V" + Utility.ToFirmwareVersionString(availableFWVer.ToString()) + " is available for upgradation. Please click \"Upgrade Firmware\" button above to upgrade. ");
                    }

                    // The firmware info is stored on the button even when no upgrade is offered.
                    this.tsbUpgradeFW.Tag = fri;
                } while (false);
            }
            #endregion
            // Tips visibility is set later on a pool thread. The task waits until the device
            // controller finishes refreshing, then waits one more second, and shows the box only
            // if its text is not blank at that moment.
            Task.Factory.StartNew(() =>
            {
                while (DeviceController.Instance.IsRefreshing) { Task.Delay(10).Wait(); }
                Task.Delay(1000).Wait();
                try
                {
                    if (this.Disposing || this.IsDisposed || !this.Visible) { return; }
                    this.Invoke(new Action(() => 
                    {
                        try
                        {
                            this.tbTips.Visible = !string.IsNullOrWhiteSpace(this.tbTips.Text);
                        }
                        catch { }
                        
                    }));
                }
                catch
                { }
            });

            // Recovery mode overrides the version rules: the firmware button is enabled and the
            // tips are replaced. The delayed task above reads the text later, so it shows this
            // message.
            if (_isGoldImage)
            {
                this.tsbUpgradeFW.Enabled = true;
                tbTips.Text = "The device firmware is currently in recovery mode. Please confirm the device hardware version and firmware file before performing firmware upgrade.";
            }

            ResumeLayout(true);
        }

        /// <summary>
        /// Fills the labels from the node and probes the hardware. For a USB device whose FWREV is
        /// "R0", it reads the firmware version from a register. For a connected device, it finds
        /// the temperature base address and starts polling. It then shows or removes the pin tab,
        /// tests XVC support, and sets the JTAG button.
        /// </summary>
        private void UpdateDisplay()
        {
            PeripheralInfo cardInfo = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral)
            {
                return;
            }

            GallaDorDeviceModel deviceModel = cardInfo.Tag as GallaDorDeviceModel;

            // The box is written with the flag raised, so the hooked change callback does not lock
            // the JTAG button.
            _isSettingAlias = true;
            this.lbtbName.TextBoxText = cardInfo.Name;
            _isSettingAlias = false;

            this.lbModel.Label2Text = cardInfo.Model;
            this.lbVendor.Label2Text = cardInfo.Vendor;

            // Any PlatformType starting with "USB" counts as a USB device; those get the
            // register-based firmware readout and no slot or PCI labels.
            bool isUSBDevice = deviceModel.PlatformType.StartsWith("USB");

            // Only an exactly empty serial number hides the label.
            if ("" == cardInfo.SN)
                this.lbSN.Visible = false;
            else
            {
                this.lbSN.Visible = true;
                this.lbSN.Label2Text = cardInfo.SN;
            }





            this.lbFirmwareRev.Label2Text = "V" + BELDEVIA.Util.Utility.ToFirmwareVersionString(deviceModel.FWREV);

            // Only a USB device whose FWREV is exactly "R0" has its firmware label replaced by the
            // register value.
            if( isUSBDevice && false == string.IsNullOrEmpty(deviceModel.FWREV) && deviceModel.FWREV.Equals("R0"))
            {
                // A private handle, not _handle, so this read cannot collide with the polling
                // task; finally closes it on every path.
                IntPtr _h = IntPtr.Zero;

                try
                {
                    _h = BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)deviceModel.VID, (uint)deviceModel.PID, deviceModel.AliasName);
                    if (IntPtr.Zero != _h)
                    {
                        try
                        {
                            BELDEVIA.Util.GallaDorNativeMethods.__test_only__(_h, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
                        }
                        catch
                        {

                        }

                        // read fw version from register 20.
                        try
                        {
                            int regVal = 0;
                            // Here a return of 0 means success. For example, regVal 130 is
                            // formatted as "V130" and passed to ToFirmwareVersionString, and the
                            // result is shown without the "V" prefix added above.
                            if( 0 == BELDEVIA.Util.GallaDorNativeMethods.GallaDor_ReadReg(_h, 20, ref regVal))
                            {
                                this.lbFirmwareRev.Label2Text = BELDEVIA.Util.Utility.ToFirmwareVersionString(string.Format("V{0}", regVal));
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if(_h != IntPtr.Zero)
                    {
                        BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Close(_h);
                        _h = IntPtr.Zero;
                    }
                }
            }
            
            // The upper 16 bits of HWREV give the major number and the lower 16 bits the minor; if
            // GetInt yields 0x00010002, the label reads R1.2.
            int majorRev = (BELDEVIA.Util.Utility.GetInt(deviceModel.HWREV) >> 16) & 0xFFFF;
            int minorRev = (BELDEVIA.Util.Utility.GetInt(deviceModel.HWREV) >> 0) & 0xFFFF;

            this.lbHWRev.Label2Text = string.Format("R{0}.{1}", majorRev, minorRev);
            this.lbProductionDate.Label2Text = deviceModel.ProductionDate;
            // The label is hidden when the date is null, empty or whitespace.
            this.lbProductionDate.Visible = (false == string.IsNullOrWhiteSpace(deviceModel.ProductionDate));


            this.lbDesc.Label2Text = deviceModel.Description;


            // The first character of the version string is dropped, so "V1.3.0" is shown as
            // "1.3.0"; a failed cast gives null through ?. and an empty label.
            if (cardInfo.LocalLatestDriverVersion != null)
            {
                this.lbDriverRev.Visible = true;
                this.lbDriverRev.Label2Text = (cardInfo.LocalLatestDriverVersion as BELDEVIA.VersionManage.Data.SingleDriverVersion)?.Version.Substring(1);
            }
            else if (cardInfo.LocalDriverInfoEx != null)
            {
                this.lbDriverRev.Visible = true;
                this.lbDriverRev.Label2Text = (cardInfo.LocalDriverInfoEx as BELDEVIA.VersionManage.Data.LocalDriverInfo)?.Version.Substring(1);
            }
            else
            {
                this.lbDriverRev.Visible = false;
            }

            // For a disconnected device the hardware labels are hidden and polling stops, but the
            // test panel state set here is overwritten below.
            if (false == deviceModel.Connected)
            {
                lbTemperature.Visible = false;
                lbSlotNum.Visible = false;
                lbPCIBus.Visible = false;
                lbPCIDev.Visible = false;
                lbPCIFunc.Visible = false;
                tmUpdateTemperature.Enabled = false;
                tsbTestPanel.Enabled = false;
                lbStatus.Label2Text = "Disconnected";
            }
            else
            {
                // Slot and PCI labels appear only for non-USB devices with a slot number of 0 or
                // more; models starting with "PXI" get the caption "Slot Number", and all others
                // get "CardNumber".
                if (false == isUSBDevice && cardInfo.SlotNumber >= 0)
                {

                    lbSlotNum.Visible = true;
                    lbSlotNum.Label1Text = (cardInfo.Model.StartsWith("PXI")) ? "Slot Number" : "CardNumber";
                    lbSlotNum.Label2Text = cardInfo.SlotNumber.ToString();

                    lbPCIBus.Visible = lbPCIDev.Visible = lbPCIFunc.Visible = true;
                    lbPCIBus.Label2Text = cardInfo.PCIBus.ToString();
                    lbPCIDev.Label2Text = cardInfo.PCIDevice.ToString();
                    lbPCIFunc.Label2Text = cardInfo.PCIFunc.ToString();
                }
                else
                {
                    lbSlotNum.Visible = lbPCIBus.Visible = lbPCIDev.Visible = lbPCIFunc.Visible = false;
                }

                // Obtain FPGA core temperature.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    try
                    {
                        // Any missing file, parse error or absent key leaves _tempBaseAddr at its
                        // earlier value, which is -1 on first display.
                        String cfgPath = String.Format(LinuxCfgPathFmt, deviceModel.VID, deviceModel.PID);
                        using (FileStream fs = new FileStream(cfgPath, FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fs))
                            {
                                String content = sr.ReadToEnd();
                                JObject jsonCfg = JObject.Parse(content);

                                if (jsonCfg.ContainsKey(TempBaseAddrName))
                                    _tempBaseAddr = jsonCfg.Value<int>(TempBaseAddrName);
                            }
                        }
                    }
                    catch
                    { }
                }
                else
                {
                    // The device's registry path is opened under HKLM. A missing key leaves the
                    // address unchanged, while a missing value converts null to 0, which turns
                    // polling off.
                    RegistryKey gallaDorKey = Registry.LocalMachine.OpenSubKey(deviceModel.RegistryCfgPath);

                    if (null != gallaDorKey)
                    {
                        try
                        {
                            this._tempBaseAddr = Convert.ToInt32(gallaDorKey.GetValue(TempBaseAddrName));
                            String[] names = gallaDorKey.GetValueNames();

                        }
                        catch
                        { }
                    }
                }

                // The immediate tick fills the label without waiting the timer's first 3000 ms.
                if (_tempBaseAddr > 0)
                {
                    tmUpdateTemperature.Enabled = true;
                    lbTemperature.Visible = true;
                    tmUpdateTemperature_Tick(null, null);
                }
                else
                {
                    tmUpdateTemperature.Enabled = false;
                    lbTemperature.Visible = false;
                }
            }

            // This runs for connected and disconnected devices alike, so the recovery-mode flag
            // alone decides the final state of the test panel button.
            tsbTestPanel.Enabled = !_isGoldImage;

            // For example, vendor "V" and model "M" look for PinImagesPath/V_M.png. Without that
            // file the pin tab is detached from the tab control; otherwise it is attached again.
            _pinImagePath = $"{BELDEVIAConstants.PinImagesPath}{Path.DirectorySeparatorChar}{cardInfo.Vendor}_{cardInfo.Model}.png";
            if(false == File.Exists(_pinImagePath))
            {
                tabPage2.Parent = null;
            }
            else
            {
                tabPage2.Parent = tabControl1;
            }
            // XVC support is found by reading the original value at XvcSupportCheckAddr, writing
            // 0x5A, and reading it back. The original is written back only when the read-back
            // succeeds, and any failure leaves suppportXvc false.
            bool suppportXvc = false;
            if (BELDEVIA.Model.XvcUtil.XvcUtil.GetXvcEnabled())
            {
                try
                {
                    int originalVal = 0;
                    int val = 0;
                    // The probe opens _handle if it is not open yet, then runs on the shared
                    // handle. If no handle can be opened, suppportXvc stays false and the JTAG
                    // button is hidden.
                    {
                        if (this._handle == IntPtr.Zero)
                            this._handle = BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)deviceModel.VID, (uint)deviceModel.PID, deviceModel.AliasName);
                        if (IntPtr.Zero != this._handle)
                        {
                            try
                            {
                                BELDEVIA.Util.GallaDorNativeMethods.__test_only__(this._handle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
                            }
                            catch
                            {

                            }

                            try
                            {
                                // read ori 
                                if (0 != BELDEVIA.Util.GallaDorNativeMethods.GallaDor_ReadReg(_handle, XvcSupportCheckAddr, ref originalVal)) { throw new Exception(); }

                                // write test
                                if (0 != BELDEVIA.Util.GallaDorNativeMethods.GallaDor_WriteReg(_handle, XvcSupportCheckAddr, 0x5A)) { throw new Exception(); }


                                // read verify.
                                if (0 == BELDEVIA.Util.GallaDorNativeMethods.GallaDor_ReadReg(this._handle, XvcSupportCheckAddr, ref val))
                                {
                                    if (val == 0x5A) suppportXvc = true;
                                    BELDEVIA.Util.GallaDorNativeMethods.GallaDor_WriteReg(_handle, XvcSupportCheckAddr, originalVal);
                                }
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                catch
                {

                }
            }

            // When XVC is supported and enabled and the debug config file lists this alias, the
            // saved running state and port are restored to the button. A supported device without
            // an entry keeps the button as the designer created it.
            if (suppportXvc && BELDEVIA.Model.XvcUtil.XvcUtil.GetXvcEnabled())
            {
                var debugSetting = BELDEVIA.Model.XvcUtil.XvcUtil.GetXvcDebugConfigFromFile();
                if (debugSetting != null && debugSetting.DeviceList != null && debugSetting.DeviceList.ContainsKey(deviceModel.AliasName))
                {
                    if (debugSetting.DeviceList[deviceModel.AliasName].XvcRunning)
                    {
                        this.tsbFPGADebug.Checked = true;
                        _xvcPort = debugSetting.DeviceList[deviceModel.AliasName].XvcPort;
                    }

                    XvcControlSet(debugSetting.DeviceList[deviceModel.AliasName].XvcRunning);
                    return;
                }
            }
            else
            {
                // The JTAG button is hidden when the probe failed or XVC is off.
                tsbFPGADebug.Visible = false;
            }
        }

        /// <summary>
        /// Loads the pin image each time the second tab is selected; a missing file or a load error
        /// leaves the picture unchanged.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabControl1.SelectedIndex == 1)
                {
                    if (false == File.Exists(_pinImagePath))
                        return;

                    pbDevicePins.Image = Image.FromFile(_pinImagePath);
                }
            }
            catch (Exception)
            {

            }
        }

        private Mutex _updateTemp;
        private Semaphore _upgradeTipSem;
        /// <summary>
        /// The port last chosen in DialogNewXvc or restored from the debug config; 0 when neither
        /// has happened.
        /// </summary>
        private Int32 _xvcPort = 0;
        /// <summary>
        /// CheckOnClick has already toggled Checked by the time this runs, so true means the user
        /// asked to start. Cancelling the port dialog or a failed ReqXvc restores the previous
        /// check state. On stop, the last port is still passed to ReqXvc.
        /// </summary>
        private void tsbFPGADebug_Click(object sender, EventArgs e)
        {
            var isRunning = this.tsbFPGADebug.Checked;
            if (isRunning)
            {
                _xvcPort = 0;
            }
            if (isRunning)
            {
                DialogNewXvc dlg = new DialogNewXvc();
                if (dlg.ShowDialog() == DialogResult.Cancel)
                {
                    tsbFPGADebug.Checked = false;
                    return;
                }
                else
                {
                    this._xvcPort = dlg.Port;
                }
            }
            // The request names the device by the alias in the box, which XvcControlSet locks
            // while XVC runs, so start and stop use the same name.
            if(false == BELDEVIA.Model.XvcUtil.XvcUtil.ReqXvc(DeviceView.Instance.tvDevices, lbtbName.TextBoxText, isRunning, _xvcPort, 5000))
            {
                tsbFPGADebug.Checked = !tsbFPGADebug.Checked;
                MessageBox.Show(Mainview.Instance, "Operation faild.", "BELDEVIA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            XvcControlSet(isRunning);
        }
        /// <summary>
        /// Shows a pressed background while the button is checked.
        /// </summary>
        private void tsbFPGADebug_CheckedChanged(object sender, EventArgs e)
        {
            if (tsbFPGADebug.Checked == true)
            {
                tsbFPGADebug.BackgroundImage = BELDEVIA.Properties.Resources.button_down;
            }
            else
            {
                tsbFPGADebug.BackgroundImage = null;
            }
        }
        /// <summary>
        /// Applies the running state to the button caption and tooltip and to the tree icon. Name
        /// editing stays locked while XVC runs, because the alias is the key for the device in the
        /// XVC requests and the debug config.
        /// </summary>
        private void XvcControlSet(bool isRunning)
        {
            tsbFPGADebug.Text = isRunning ? $"JTAG({_xvcPort})" : "JTAG";
            tsbFPGADebug.ToolTipText = isRunning ? $"JTAG is enabled at port {_xvcPort} \r\nClick to disable" : "Click to enable JTAG";
            lbtbName.Enabled = !isRunning;
            BELDEVIA.Model.XvcUtil.XvcUtil.UpdateDeviceListDebugIcon(DeviceView.Instance.tvDevices, lbtbName.TextBoxText, isRunning);
        }

        /// <summary>
        /// IView.Close is implemented explicitly and just forwards to the form's own Close.
        /// </summary>
        void IView.Close()
        {
            base.Close();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // A temperature task still running holds _updateTemp and uses the handle, so the
            // handle is closed only when no task holds it.
            if (_handle != IntPtr.Zero && (_updateTemp == null || _updateTemp.WaitOne(0)))
            {
                BELDEVIA.Util.GallaDorNativeMethods.GallaDor_Close(_handle);
                _handle = IntPtr.Zero;
                // The mutex was taken by WaitOne(0) on this thread in the condition above, so it
                // is released on the same thread as a Mutex requires.
                _updateTemp?.ReleaseMutex();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a fixed 30-pixel toolbar above a bottom-aligned tab control with the
        /// General and Device Pins tabs. It also wires the events and sets the 3000 ms temperature
        /// timer and the JTAG button's CheckOnClick. The designer's sample label texts are replaced
        /// by UpdateDisplay.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeripheralGallaDorInfoView));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tbTips = new System.Windows.Forms.TextBox();
            this.jyflSettings = new BELDEVIA.UserControls.JYFlowLayoutControl();
            this.lbtbName = new BELDEVIA.UserControls.JYLabelTextBox();
            this.lbVendor = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbModel = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSlotNum = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbSN = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbFirmwareRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDriverRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbHWRev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbProductionDate = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbDesc = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIBus = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIDev = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbPCIFunc = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbStatus = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbTemperature = new BELDEVIA.UserControls.JYLabelLabel();
            this.lbVirtualCablePort = new BELDEVIA.UserControls.JYLabelLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUpgradeFW = new System.Windows.Forms.ToolStripButton();
            this.tsbUpgradeDrv = new System.Windows.Forms.ToolStripButton();
            this.tss2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSelfTest = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTestPanel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFPGADebug = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbDevicePins = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tmUpdateTemperature = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.jyflSettings.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevicePins)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.tbTips);
            this.flowLayoutPanel1.Controls.Add(this.jyflSettings);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(18);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(843, 647);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // tbTips
            // 
            this.tbTips.BackColor = System.Drawing.SystemColors.Window;
            this.tbTips.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbTips.ForeColor = System.Drawing.Color.DarkRed;
            this.tbTips.Location = new System.Drawing.Point(21, 21);
            this.tbTips.Multiline = true;
            this.tbTips.Name = "tbTips";
            this.tbTips.ReadOnly = true;
            this.tbTips.Size = new System.Drawing.Size(654, 21);
            this.tbTips.TabIndex = 2;
            this.tbTips.Text = "Tips\r\nsdlfj\r\n";
            this.tbTips.TextChanged += new System.EventHandler(this.tbTips_TextChanged);
            // 
            // jyflSettings
            // 
            this.jyflSettings.AutoSize = true;
            this.jyflSettings.BackColor = System.Drawing.Color.White;
            this.jyflSettings.Controls.Add(this.lbtbName);
            this.jyflSettings.Controls.Add(this.lbVendor);
            this.jyflSettings.Controls.Add(this.lbModel);
            this.jyflSettings.Controls.Add(this.lbSlotNum);
            this.jyflSettings.Controls.Add(this.lbSN);
            this.jyflSettings.Controls.Add(this.lbFirmwareRev);
            this.jyflSettings.Controls.Add(this.lbDriverRev);
            this.jyflSettings.Controls.Add(this.lbHWRev);
            this.jyflSettings.Controls.Add(this.lbProductionDate);
            this.jyflSettings.Controls.Add(this.lbDesc);
            this.jyflSettings.Controls.Add(this.lbPCIBus);
            this.jyflSettings.Controls.Add(this.lbPCIDev);
            this.jyflSettings.Controls.Add(this.lbPCIFunc);
            this.jyflSettings.Controls.Add(this.lbStatus);
            this.jyflSettings.Controls.Add(this.lbTemperature);
            this.jyflSettings.Controls.Add(this.lbVirtualCablePort);
            this.jyflSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.jyflSettings.Location = new System.Drawing.Point(21, 49);
            this.jyflSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.jyflSettings.Name = "jyflSettings";
            this.jyflSettings.Padding = new System.Windows.Forms.Padding(12, 32, 80, 12);
            this.jyflSettings.Radious = 12;
            this.jyflSettings.Size = new System.Drawing.Size(654, 496);
            this.jyflSettings.TabIndex = 1;
            this.jyflSettings.TitleBackColor = System.Drawing.Color.Gainsboro;
            this.jyflSettings.TitleFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jyflSettings.TitleForeColor = System.Drawing.SystemColors.ControlText;
            this.jyflSettings.TitleText = "Settings";
            this.jyflSettings.WrapContents = false;
            // 
            // lbtbName
            // 
            this.lbtbName.LabelText = "Name";
            this.lbtbName.Location = new System.Drawing.Point(15, 34);
            this.lbtbName.Margin = new System.Windows.Forms.Padding(3, 2, 12, 2);
            this.lbtbName.Name = "lbtbName";
            this.lbtbName.Size = new System.Drawing.Size(412, 28);
            this.lbtbName.TabIndex = 14;
            this.lbtbName.TextBoxEnabled = true;
            this.lbtbName.TextBoxLeave = null;
            this.lbtbName.TextBoxText = "PXIeSlot2";
            this.lbtbName.TextBoxValueChanged = null;
            // 
            // lbVendor
            // 
            this.lbVendor.Label1Text = "Vendor";
            this.lbVendor.Label2LocationXOffset = 0;
            this.lbVendor.Label2Text = "";
            this.lbVendor.Location = new System.Drawing.Point(15, 64);
            this.lbVendor.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbVendor.Name = "lbVendor";
            this.lbVendor.Size = new System.Drawing.Size(412, 28);
            this.lbVendor.TabIndex = 0;
            // 
            // lbModel
            // 
            this.lbModel.Label1Text = "Model";
            this.lbModel.Label2LocationXOffset = 0;
            this.lbModel.Label2Text = "";
            this.lbModel.Location = new System.Drawing.Point(15, 92);
            this.lbModel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(412, 28);
            this.lbModel.TabIndex = 2;
            // 
            // lbSlotNum
            // 
            this.lbSlotNum.Label1Text = "Slot Number";
            this.lbSlotNum.Label2LocationXOffset = 0;
            this.lbSlotNum.Label2Text = "";
            this.lbSlotNum.Location = new System.Drawing.Point(15, 120);
            this.lbSlotNum.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbSlotNum.Name = "lbSlotNum";
            this.lbSlotNum.Size = new System.Drawing.Size(412, 28);
            this.lbSlotNum.TabIndex = 10;
            // 
            // lbSN
            // 
            this.lbSN.Label1Text = "Serial Number";
            this.lbSN.Label2LocationXOffset = 0;
            this.lbSN.Label2Text = "";
            this.lbSN.Location = new System.Drawing.Point(15, 148);
            this.lbSN.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lbSN.Name = "lbSN";
            this.lbSN.Size = new System.Drawing.Size(412, 28);
            this.lbSN.TabIndex = 4;
            // 
            // lbFirmwareRev
            // 
            this.lbFirmwareRev.Label1Text = "Firmware Version";
            this.lbFirmwareRev.Label2LocationXOffset = 0;
            this.lbFirmwareRev.Label2Text = "1.3.0";
            this.lbFirmwareRev.Location = new System.Drawing.Point(15, 176);
            this.lbFirmwareRev.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbFirmwareRev.Name = "lbFirmwareRev";
            this.lbFirmwareRev.Size = new System.Drawing.Size(412, 28);
            this.lbFirmwareRev.TabIndex = 3;
            // 
            // lbDriverRev
            // 
            this.lbDriverRev.Label1Text = "Driver Version";
            this.lbDriverRev.Label2LocationXOffset = 0;
            this.lbDriverRev.Label2Text = "1.3.0";
            this.lbDriverRev.Location = new System.Drawing.Point(15, 204);
            this.lbDriverRev.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbDriverRev.Name = "lbDriverRev";
            this.lbDriverRev.Size = new System.Drawing.Size(412, 28);
            this.lbDriverRev.TabIndex = 18;
            // 
            // lbHWRev
            // 
            this.lbHWRev.Label1Text = "Hardware Version";
            this.lbHWRev.Label2LocationXOffset = 0;
            this.lbHWRev.Label2Text = "R1";
            this.lbHWRev.Location = new System.Drawing.Point(15, 232);
            this.lbHWRev.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbHWRev.Name = "lbHWRev";
            this.lbHWRev.Size = new System.Drawing.Size(412, 28);
            this.lbHWRev.TabIndex = 15;
            // 
            // lbProductionDate
            // 
            this.lbProductionDate.Label1Text = "Calibration Date";
            this.lbProductionDate.Label2LocationXOffset = 0;
            this.lbProductionDate.Label2Text = "2020/Week08";
            this.lbProductionDate.Location = new System.Drawing.Point(15, 260);
            this.lbProductionDate.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbProductionDate.Name = "lbProductionDate";
            this.lbProductionDate.Size = new System.Drawing.Size(412, 28);
            this.lbProductionDate.TabIndex = 16;
            // 
            // lbDesc
            // 
            this.lbDesc.Label1Text = "Description";
            this.lbDesc.Label2LocationXOffset = 0;
            this.lbDesc.Label2Text = "";
            this.lbDesc.Location = new System.Drawing.Point(15, 288);
            this.lbDesc.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbDesc.Name = "lbDesc";
            this.lbDesc.Size = new System.Drawing.Size(545, 28);
            this.lbDesc.TabIndex = 17;
            // 
            // lbPCIBus
            // 
            this.lbPCIBus.Label1Text = "PCI Bus";
            this.lbPCIBus.Label2LocationXOffset = 0;
            this.lbPCIBus.Label2Text = "";
            this.lbPCIBus.Location = new System.Drawing.Point(15, 316);
            this.lbPCIBus.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbPCIBus.Name = "lbPCIBus";
            this.lbPCIBus.Size = new System.Drawing.Size(412, 28);
            this.lbPCIBus.TabIndex = 11;
            // 
            // lbPCIDev
            // 
            this.lbPCIDev.Label1Text = "PCI Device";
            this.lbPCIDev.Label2LocationXOffset = 0;
            this.lbPCIDev.Label2Text = "";
            this.lbPCIDev.Location = new System.Drawing.Point(15, 344);
            this.lbPCIDev.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbPCIDev.Name = "lbPCIDev";
            this.lbPCIDev.Size = new System.Drawing.Size(412, 28);
            this.lbPCIDev.TabIndex = 12;
            // 
            // lbPCIFunc
            // 
            this.lbPCIFunc.Label1Text = "PCI Function";
            this.lbPCIFunc.Label2LocationXOffset = 0;
            this.lbPCIFunc.Label2Text = "";
            this.lbPCIFunc.Location = new System.Drawing.Point(15, 372);
            this.lbPCIFunc.Margin = new System.Windows.Forms.Padding(3, 0, 12, 0);
            this.lbPCIFunc.Name = "lbPCIFunc";
            this.lbPCIFunc.Size = new System.Drawing.Size(412, 28);
            this.lbPCIFunc.TabIndex = 13;
            // 
            // lbStatus
            // 
            this.lbStatus.Label1Text = "Status";
            this.lbStatus.Label2LocationXOffset = 0;
            this.lbStatus.Label2Text = "Exist";
            this.lbStatus.Location = new System.Drawing.Point(15, 400);
            this.lbStatus.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(412, 28);
            this.lbStatus.TabIndex = 20;
            // 
            // lbTemperature
            // 
            this.lbTemperature.Label1Text = "FPGA Temperature";
            this.lbTemperature.Label2LocationXOffset = 0;
            this.lbTemperature.Label2Text = "----";
            this.lbTemperature.Location = new System.Drawing.Point(15, 428);
            this.lbTemperature.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.lbTemperature.Name = "lbTemperature";
            this.lbTemperature.Size = new System.Drawing.Size(412, 28);
            this.lbTemperature.TabIndex = 19;
            // 
            // lbVirtualCablePort
            // 
            this.lbVirtualCablePort.Label1Text = "Virtual Cable Port";
            this.lbVirtualCablePort.Label2LocationXOffset = 0;
            this.lbVirtualCablePort.Label2Text = "10200";
            this.lbVirtualCablePort.Location = new System.Drawing.Point(15, 456);
            this.lbVirtualCablePort.Margin = new System.Windows.Forms.Padding(3, 0, 16, 0);
            this.lbVirtualCablePort.Name = "lbVirtualCablePort";
            this.lbVirtualCablePort.Size = new System.Drawing.Size(412, 28);
            this.lbVirtualCablePort.TabIndex = 19;
            this.lbVirtualCablePort.Visible = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSave,
            this.tss1,
            this.tsbUpgradeFW,
            this.tsbUpgradeDrv,
            this.tss2,
            this.tsbSelfTest,
            this.toolStripSeparator1,
            this.tsbTestPanel,
            this.toolStripSeparator2,
            this.tsbFPGADebug});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(851, 30);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbSave
            // 
            this.tsbSave.Enabled = false;
            this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(57, 27);
            this.tsbSave.Text = "Save";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tss1
            // 
            this.tss1.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tss1.Name = "tss1";
            this.tss1.Size = new System.Drawing.Size(6, 30);
            // 
            // tsbUpgradeFW
            // 
            this.tsbUpgradeFW.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpgradeFW.Image")));
            this.tsbUpgradeFW.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpgradeFW.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.tsbUpgradeFW.Name = "tsbUpgradeFW";
            this.tsbUpgradeFW.Size = new System.Drawing.Size(142, 27);
            this.tsbUpgradeFW.Text = "Upgrade Firmware";
            this.tsbUpgradeFW.Click += new System.EventHandler(this.tsbUpgradeFW_Click);
            // 
            // tsbUpgradeDrv
            // 
            this.tsbUpgradeDrv.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpgradeDrv.Image")));
            this.tsbUpgradeDrv.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpgradeDrv.Name = "tsbUpgradeDrv";
            this.tsbUpgradeDrv.Size = new System.Drawing.Size(123, 27);
            this.tsbUpgradeDrv.Text = "Upgrade Driver";
            this.tsbUpgradeDrv.Click += new System.EventHandler(this.tsbUpgradeDrv_Click);
            // 
            // tss2
            // 
            this.tss2.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tss2.Name = "tss2";
            this.tss2.Size = new System.Drawing.Size(6, 30);
            // 
            // tsbSelfTest
            // 
            this.tsbSelfTest.Image = ((System.Drawing.Image)(resources.GetObject("tsbSelfTest.Image")));
            this.tsbSelfTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSelfTest.Name = "tsbSelfTest";
            this.tsbSelfTest.Size = new System.Drawing.Size(74, 27);
            this.tsbSelfTest.Text = "SelfTest";
            this.tsbSelfTest.Visible = false;
            this.tsbSelfTest.Click += new System.EventHandler(this.tsbSelfTest_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 30);
            this.toolStripSeparator1.Visible = false;
            // 
            // tsbTestPanel
            // 
            this.tsbTestPanel.Image = ((System.Drawing.Image)(resources.GetObject("tsbTestPanel.Image")));
            this.tsbTestPanel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTestPanel.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.tsbTestPanel.Name = "tsbTestPanel";
            this.tsbTestPanel.Size = new System.Drawing.Size(86, 27);
            this.tsbTestPanel.Text = "TestPanel";
            this.tsbTestPanel.Click += new System.EventHandler(this.tsbTestPanel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 30);
            // 
            // tsbFPGADebug
            // 
            this.tsbFPGADebug.BackColor = System.Drawing.SystemColors.Control;
            this.tsbFPGADebug.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tsbFPGADebug.CheckOnClick = true;
            this.tsbFPGADebug.Image = global::BELDEVIA.Properties.Resources.debug;
            this.tsbFPGADebug.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFPGADebug.Name = "tsbFPGADebug";
            this.tsbFPGADebug.Size = new System.Drawing.Size(59, 27);
            this.tsbFPGADebug.Text = "JTAG";
            this.tsbFPGADebug.CheckedChanged += new System.EventHandler(this.tsbFPGADebug_CheckedChanged);
            this.tsbFPGADebug.Click += new System.EventHandler(this.tsbFPGADebug_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1MinSize = 30;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(851, 706);
            this.splitContainer1.SplitterDistance = 30;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(851, 675);
            this.tabControl1.TabIndex = 9;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.flowLayoutPanel1);
            this.tabPage1.ImageKey = "General";
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(843, 647);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.ImageIndex = 1;
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(843, 647);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Device Pins";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8);
            this.panel1.Size = new System.Drawing.Size(843, 647);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.pbDevicePins);
            this.panel2.Location = new System.Drawing.Point(11, 11);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 28);
            this.panel2.Size = new System.Drawing.Size(132, 616);
            this.panel2.TabIndex = 1;
            // 
            // pbDevicePins
            // 
            this.pbDevicePins.BackColor = System.Drawing.SystemColors.Window;
            this.pbDevicePins.Location = new System.Drawing.Point(0, 0);
            this.pbDevicePins.Margin = new System.Windows.Forms.Padding(3, 3, 3, 11);
            this.pbDevicePins.Name = "pbDevicePins";
            this.pbDevicePins.Size = new System.Drawing.Size(129, 577);
            this.pbDevicePins.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbDevicePins.TabIndex = 0;
            this.pbDevicePins.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "General");
            this.imageList1.Images.SetKeyName(1, "DevicePins");
            // 
            // tmUpdateTemperature
            // 
            this.tmUpdateTemperature.Interval = 3000;
            this.tmUpdateTemperature.Tick += new System.EventHandler(this.tmUpdateTemperature_Tick);
            // 
            // PeripheralGallaDorInfoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(851, 706);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PeripheralGallaDorInfoView";
            this.Load += new System.EventHandler(this.InfoView_Load);
            this.Shown += new System.EventHandler(this.PeripheralGallaDorInfoView_Shown);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.jyflSettings.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevicePins)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Control fields created by InitializeComponent; the handlers above refer to them by these
        /// names.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbUpgradeFW;
        private System.Windows.Forms.ToolStripButton tsbUpgradeDrv;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private JYFlowLayoutControl jyflSettings;
        private JYLabelTextBox lbtbName;
        private JYLabelLabel lbVendor;
        private JYLabelLabel lbModel;
        private JYLabelLabel lbSN;
        private JYLabelLabel lbSlotNum;
        private JYLabelLabel lbPCIBus;
        private JYLabelLabel lbPCIDev;
        private JYLabelLabel lbPCIFunc;
        private JYLabelLabel lbFirmwareRev;
        private JYLabelLabel lbHWRev;
        private JYLabelLabel lbProductionDate;
        private JYLabelLabel lbDesc;
        private JYLabelLabel lbDriverRev;
        private JYLabelLabel lbTemperature;
        private System.Windows.Forms.ToolStripSeparator tss1;
        private System.Windows.Forms.ToolStripSeparator tss2;
        private System.Windows.Forms.Timer tmUpdateTemperature;
        private System.Windows.Forms.ToolStripButton tsbTestPanel;
        private System.Windows.Forms.TextBox tbTips;
        private JYLabelLabel lbStatus;
        private System.Windows.Forms.ToolStripButton tsbSelfTest;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PictureBox pbDevicePins;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripButton tsbFPGADebug;
        private JYLabelLabel lbVirtualCablePort;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
