/*
 * Shows the details of the peripheral device node held by the controller and starts an external
 * test panel program for that device. On Load and on each UpdateInfo call, SetControlState and
 * UpdateDisplay refresh the labels from the PeripheralInfo in _controller.Node.Tag. Device details
 * appear only when that info's Tag is a SeeSharpDeviceModel. The toolbar button resolves the panel
 * executable from the TestPanelConfig entry keyed by the device's DisplayModel and starts it with
 * the device ID as argument. It records the process in a static dictionary shared by every
 * instance of this view, so a repeat click for the same key brings the running panel forward
 * instead of starting another.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BELDEVIA.Util;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using BELDEVIA.TestPanel;
using BELDEVIA.Controller;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Linq;
using BELDEVIA.SeeSharp.Device.Common;
using BELDEVIA.Model;
using BELDEVIA.SeeSharp;

namespace BELDEVIA.View
{
    partial class PeripheralSeeSharpView : DockContent, IPeripheralSeeSharpView
    {
        PeripheralSeeSharpController _controller;

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public Form Form
        {
            get { return this; }
        }

        public BaseController Controller
        {
            get { return _controller; }
            // The `as` cast stores null when the assigned controller is not a
            // PeripheralSeeSharpController.
            set { _controller = value as PeripheralSeeSharpController; }
        }

        public InfoType ViewType { get; set; }

        public PeripheralSeeSharpView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form loads; later refreshes come through UpdateInfo.
        /// </summary>
        private void InfoView_Load(object sender, EventArgs e)
        {
            SetControlState();
            UpdateDisplay();
        }

        private void PeripheralSeeSharpView_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keyed by the resolved executable path plus the "DeviceIDType|DeviceID" text, so one
        /// panel opened for two devices runs as two processes. Access is locked because the exit
        /// watcher removes entries from a background thread.
        /// </summary>
        static Dictionary<string, Process> _openedPanelList = new Dictionary<string, Process>();


        /// <summary>
        /// Win32 call used to bring the main window of an already running panel to the front.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        private void tsbTestPanel_Click(object sender, EventArgs e)
        {
            // A non-peripheral node or a missing model or device info returns silently. Only
            // missing driver info, a missing config, or no panel entry for DisplayModel shows the
            // message.
            var info = _controller.Node.Tag as PeripheralInfo;
            if (info == null || _controller.Node.Type != NodeType.Peripheral) { return; }
            var testPanelConfig = info.TestPanel as TestPanelConfig;
            var model = info.Tag as SeeSharpDeviceModel;
            if (model == null) { return; }
            var deviceInfo = model.DeviceInfo as SeeSharpDeviceInfo;
            if (deviceInfo == null) { return; }
            if (deviceInfo.DriverInfo == null || testPanelConfig == null || !testPanelConfig.TestPanels.ContainsKey(deviceInfo.DisplayModel))
            {
                MessageBox.Show(
                    Mainview.Instance,
                "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            string testPanelPath = testPanelConfig.TestPanels[deviceInfo.DisplayModel].Path;

            //兼容原来的绝对路径写法
            if (testPanelPath.Contains("<>"))
            {
                // The "<>" marker is replaced by Utility.BaseDrive. Otherwise a path with no
                // leading "/" on Unix, or with no ":" elsewhere, counts as relative and is joined
                // to TestPanelBasePath. For example, "Panels\X.exe" becomes TestPanelBasePath, a
                // separator, then "Panels\X.exe".
                testPanelPath = testPanelPath.Replace("<>", Utility.BaseDrive);
            }
            else
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    if (!testPanelPath.StartsWith("/"))
                    {
                        testPanelPath = $"{TestPanelUtil.TestPanelBasePath}{Path.DirectorySeparatorChar}{testPanelPath}";
                    }
                }
                else
                {
                    if (!testPanelPath.Contains(":"))
                    {
                        testPanelPath = $"{TestPanelUtil.TestPanelBasePath}{Path.DirectorySeparatorChar}{testPanelPath}";
                    }
                }
            }
            // Slashes are normalized after joining, so config paths written in either style
            // resolve on the running platform.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                testPanelPath = testPanelPath.Replace('\\', '/');
            else
                testPanelPath = testPanelPath.Replace('/', '\\');



            if (testPanelConfig == null || !File.Exists(testPanelPath))
            {
                MessageBox.Show(
                    Mainview.Instance,
                "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.",
                "ZALBERIO Device Manager",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            // Enum name, a bar, then the ID. SlotNumber with ID 3 gives "SlotNumber|3", and a null
            // DeviceID gives "SlotNumber|".
            var deviceIDPassInline = $"{deviceInfo.DeviceIDType.ToString() + "|" + deviceInfo.DeviceID?.ToString()}";
            var key = testPanelPath + deviceIDPassInline;
            lock (_openedPanelList)
            {
                // A panel still running for this key is activated, and no new process is started.
                if (_openedPanelList.ContainsKey(key))
                {
                    //显示进程
                    SwitchToThisWindow(_openedPanelList[key].MainWindowHandle, true);
                    return;
                }
            }
            Process proc = new Process();
            proc.StartInfo.FileName = testPanelPath;
            // The panel receives the same "DeviceIDType|DeviceID" text that forms part of the key.
            proc.StartInfo.Arguments = $"{deviceInfo.DeviceIDType.ToString() + "|" + deviceInfo.DeviceID?.ToString()}";
            proc.Start();
            lock (_openedPanelList)
            {
                _openedPanelList.Add(key, proc);
            }
            // BeginInvoke runs this on a pool thread. It blocks until the panel exits and then
            // frees the key, so the next click launches a fresh process.
            Action waitForProcExit = () =>
            {
                proc.WaitForExit();
                lock (_openedPanelList)
                {
                    _openedPanelList.Remove(key);
                }
            };
            waitForProcExit.BeginInvoke(null, null);
        }

        private void SetControlState()
        {
            // The tip text box is shown only when UpgradeConfig enables driver upgrades.
            tbTips.Visible = UpgradeConfig.DriverUpgradeEnabled;
        }

        private void UpdateDisplay()
        {
            // Model and vendor are written before the device-model checks, so they show even when
            // the method returns early. Name and the ID, driver and PCI fields are written only
            // after those checks pass.
            var info = _controller.Node.Tag as PeripheralInfo;
            if (_controller.Node.Type != NodeType.Peripheral) { return; }
            lbModel.Label2Text = info.Model;
            lbVendor.Label2Text = info.Vendor;
            var model = info.Tag as SeeSharpDeviceModel;
            if (model == null) { return; }
            var deviceInfo = model.DeviceInfo as SeeSharpDeviceInfo;
            if (deviceInfo == null) { return; }
            lbName.Label2Text = info.Name;
            // Exactly one ID label stays visible. Any DeviceIDType other than CardNumber or
            // SlotNumber shows the DeviceID as the resource name.
            if (deviceInfo.DeviceIDType == DeviceIDType.CardNumber)
            {
                lbCardNum.Label2Text = deviceInfo.DeviceID.ToString();
                lbCardNum.Visible = true;
                lbSlotNum.Visible = jyllResName.Visible = false;
            }
            else if (deviceInfo.DeviceIDType == DeviceIDType.SlotNumber)
            {
                lbSlotNum.Label2Text = deviceInfo.DeviceID.ToString();
                lbSlotNum.Visible = true;
                lbCardNum.Visible = jyllResName.Visible = false;
            }
            else
            {
                jyllResName.Visible = true;
                jyllResName.Label2Text = deviceInfo.DeviceID.ToString();
                lbCardNum.Visible = lbSlotNum.Visible = false;
            }
            var driverInfo = deviceInfo.DriverInfo as SeeSharpDriverInfo;
            if (driverInfo != null)
            {
                lbDriverPath.Label2Text = driverInfo.DriverPath;
                lbDriverRev.Label2Text = driverInfo.DriverVersion;
                lbDriverPath.Visible = true;
                lbDriverRev.Visible = true;
            }
            else
            {
                lbDriverPath.Visible = false;
                lbDriverRev.Visible = false;
            }
            // A negative value hides its label but still sets its text. For example, PCIBus -1
            // hides lbPCIBus with text "-1".
            lbPCIBus.Visible = info.PCIBus >= 0;
            lbPCIBus.Label2Text = info.PCIBus.ToString();
            lbPCIDev.Visible = info.PCIDevice >= 0;
            lbPCIDev.Label2Text = info.PCIDevice.ToString();
            lbPCIFunc.Visible = info.PCIFunc >= 0;
            lbPCIFunc.Label2Text = info.PCIFunc.ToString();
        }
        #region IPeripheralSeeSharpView Members
        /// <summary>
        /// Callable from any thread. Off the UI thread it re-enters itself through synchronous
        /// Invoke, then replaces the controller's Model and refreshes the state and labels.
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
            SetControlState();
            UpdateDisplay();
        }
        #endregion

        #region IView Members
        /// <summary>
        /// The explicit IView member forwards to Form.Close.
        /// </summary>
        void IView.Close()
        {
            this.Close();
        }
        #endregion
    }
}
