/*
 * Shows the details of one peripheral device node and opens that device's external test panel
 * program. When the form loads, and again on each UpdateInfo call, the labels are filled from the
 * node held by the controller. Rows that do not apply to the device are hidden. Clicking the test
 * panel button finds the panel executable from the test panel configuration and starts it with the
 * device ID as its argument. A static table shared by every instance of this view tracks running
 * panels, so a second click brings the running panel forward instead of starting another one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.SeeSharp;
using BELDEVIA.SeeSharp.Device.Common;
using BELDEVIA.TestPanel;
using BELDEVIA.Util;
using System.Runtime.InteropServices;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    /// <summary>
    /// Disaplay detailed remote info
    /// </summary>
    internal partial class PeripheralRemoteDeviceView : DockContent, IPeripheralRemoteDeviceView, IView
    {
        /// <summary>
        /// Maps executable path plus device argument to the running panel process. Every access is
        /// inside a lock because a background thread removes entries when a panel exits.
        /// </summary>
        private static Dictionary<string, Process> _openedPanelList = new Dictionary<string, Process>();

        /// <summary>
        /// Native call used to bring an already running panel's main window to the front.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow", CharSet = CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);  
        
        #region Field
        private PeripheralRemoteDeviceController _controller;
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public Form Form
        {
            get { return this; }
        }

        public BaseController Controller
        {
            get { return _controller; }
            // If the value is not a PeripheralRemoteDeviceController, the `as` cast leaves the
            // field null.
            set { _controller = value as PeripheralRemoteDeviceController; }
        }

        public InfoType ViewType { get; set; }
        #endregion

        #region Constructor
        public PeripheralRemoteDeviceView()
        {
            InitializeComponent();
        }
        #endregion

        #region Control Event
        /// <summary>
        /// Fills the labels once, from whatever node the controller holds when the form first
        /// loads.
        /// </summary>
        private void InfoView_Load(object sender, EventArgs e)
        {
            SetControlState();
            UpdateDisplay();

        }

        private void PeripheralSeeSharpView_Shown(object sender, EventArgs e)
        {

        }
        #endregion

        private void tsbTestPanel_Click(object sender, EventArgs e)
        {
            // Every check from here on returns without a message, unless the driver info or a
            // matching test panel entry is missing.
            var info = _controller.Node.Tag as PeripheralInfo;
            if (info == null) return;
            if (_controller.Node.Type != NodeType.Peripheral) return;
            var testPanels = info.TestPanel as TestPanelConfig;
            var seeSharpInfo = info.Tag as SeeSharpDeviceModel;
            if (seeSharpInfo == null) return;
            var data = seeSharpInfo.DeviceInfo as SeeSharpDeviceInfo;
            if (data == null) return;
            // Test panels are looked up by the device's DisplayModel. A device with no driver info
            // is treated the same as one with no configured panel.
            if (data.DriverInfo == null ||
                testPanels == null || !testPanels.TestPanels.ContainsKey(data.DisplayModel))
            {
                MessageBox.Show(Mainview.Instance,
                    "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                    "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            string testPanelPath = testPanels.TestPanels[data.DisplayModel].Path;
            // A "<>" marker in the configured path is replaced with Utility.BaseDrive. Any other
            // path counts as relative when it does not start with "/" on Unix, or has no ":" on
            // Windows. A relative path is placed under TestPanelUtil.TestPanelBasePath.
            if (testPanelPath.Contains("<>"))
            {
                testPanelPath = testPanelPath.Replace("<>", Utility.BaseDrive);
            }
            else
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    if (!testPanelPath.StartsWith("/"))
                    {
                        testPanelPath = $@"{TestPanelUtil.TestPanelBasePath}{Path.DirectorySeparatorChar}{testPanelPath}";
                    }
                }
                else
                {
                    if (!testPanelPath.Contains(":"))
                    {
                        testPanelPath = $@"{TestPanelUtil.TestPanelBasePath}{Path.DirectorySeparatorChar}{testPanelPath}";
                    }
                }
            }
            // Slashes are switched to the platform's own separator. For example, "Panels/X.exe" on
            // Windows becomes "<base>\Panels\X.exe".
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                testPanelPath = testPanelPath.Replace('\\', '/');
            else
                testPanelPath = testPanelPath.Replace('/', '\\');

            if (testPanels == null || !File.Exists(testPanelPath))
            {
                MessageBox.Show(Mainview.Instance,
                    "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.", "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }
            // For a device found by card number 2, this gives "CardNumber|2". The key joins it to
            // the path, so the same panel can run once for each device.
            string deviceIdArg = data.DeviceIDType.ToString() + "|" + (data.DeviceID?.ToString());
            string key = testPanelPath + deviceIdArg;

            lock (_openedPanelList)
            {
                if (_openedPanelList.ContainsKey(key))
                {
                    // Returns after bringing the running panel forward, so no second process is
                    // started.
                    SwitchToThisWindow(_openedPanelList[key].MainWindowHandle, true);
                    return;
                }
            }

            var p = new Process();
            p.StartInfo.FileName = testPanelPath;
            // The panel program receives the same "type|id" text used in the key.
            p.StartInfo.Arguments = data.DeviceIDType.ToString() + "|" + (data.DeviceID?.ToString());
            p.Start();
            lock (_openedPanelList)
            {
                _openedPanelList.Add(key, p);
            }

            // Waits for the panel to exit on a background thread, then removes its entry. After
            // that, the next click starts a new process.
            Action act = new Action(() =>
            {
                p.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(key);
                }
            });
            act.BeginInvoke(null, null);
        }

        #region Private Methods
        private void SetControlState()
        {

        }

        private void UpdateDisplay()
        {
            // Model and vendor are shown for any peripheral node. The remaining fields need the
            // tag to carry SeeSharp device info.
            var data = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral) return;
            lbModel.Label2Text = data.Model;
            lbVendor.Label2Text = data.Vendor;


            var seeSharpInfo = data.Tag as SeeSharpDeviceModel;
            if (seeSharpInfo == null) return;
            var deviceInfo = seeSharpInfo.DeviceInfo as SeeSharpDeviceInfo;
            if (deviceInfo == null) return;

            lbName.Label2Text = data.Name;
            // Only one of the card-number and slot-number rows is visible, depending on how the
            // device is identified.
            if (deviceInfo.DeviceIDType == DeviceIDType.CardNumber)
            {
                lbCardNum.Label2Text = deviceInfo.DeviceID.ToString();
                lbCardNum.Visible = true;
                lbSlotNum.Visible = false;
            }
            else
            {
                lbSlotNum.Label2Text = deviceInfo.DeviceID.ToString();
                lbSlotNum.Visible = true;
                lbCardNum.Visible = false;
            }

            if (deviceInfo.DriverInfo != null)
            {
                lbDriverPath.Label2Text = deviceInfo.DriverInfo.DriverPath;
                lbDriverRev.Label2Text = deviceInfo.DriverInfo.DriverVersion;
                lbDriverPath.Visible = true;
                lbDriverRev.Visible = true;
            }
            else
            {
                lbDriverPath.Visible = false;
                lbDriverRev.Visible = false;
            }

            // A negative PCI value hides its row. The text is still set, so the row shows the
            // current value if it later becomes visible.
            lbPCIBus.Visible = data.PCIBus >= 0;
            lbPCIBus.Label2Text = data.PCIBus.ToString();
            lbPCIDev.Visible = data.PCIDevice >= 0;
            lbPCIDev.Label2Text = data.PCIDevice.ToString();
            lbPCIFunc.Visible = data.PCIFunc >= 0;
            lbPCIFunc.Label2Text = data.PCIFunc.ToString();
        }
        #endregion

        #region IInfoView implementation
        public void UpdateInfo(DeviceNode node)
        {
            // Calls from other threads are moved onto the UI thread before any control is touched.
            if (InvokeRequired)
            {
                Invoke(new Action(() => UpdateInfo(node)));
                return;
            }
            // The node is stored on the controller first, because UpdateDisplay reads the node
            // back from the controller.
            _controller.Model = node;
            SetControlState();
            UpdateDisplay();
        }

        void IView.Close()
        {
            // Explicit IView member that forwards to the form's own Close.
            base.Close();
        }
        #endregion
    }
}
