/*
 * Shows a system module's details in a dockable view and, for supported models, lets the user read
 * and set its trigger line routing. On load it fills the fixed labels from the controller's node,
 * starts several background tasks that read host, operating system, BIOS, disk, CPU and memory
 * data, and marshal the results onto the UI thread. It also starts a loop that refreshes resources
 * every 5 seconds until the form closes. When the model is listed and the module is not in a PXI
 * chassis, Load opens a trigger handle and builds four dictionaries keyed 0 to 8, where 0 to 7 are
 * PXI_Trig lines and 8 is TRIG. The TriggerIO tab then repeats a cycle: ReadTrigConfig fills
 * _routeSourceType from the native calls, UpdateTrigDisplay syncs the combo boxes and switches,
 * and red arrows are drawn on panel2. User edits go from the combo boxes and switches back to the
 * native layer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.UserControls;
using BELDEVIA.Util;
using WeifenLuo.WinFormsUI.Docking;
using SeeSharpTools.JY.GUI;


namespace BELDEVIA.View
{
    internal partial class EBDSystemModuleInfoView : DockContent, IEBDSystemModuleInfoView, IView
    {
        /// <summary>
        /// Each PXI_Trig member is a single bit, so its base-2 log is the line index: PXI_Trig3 = 8
        /// and log2(8) = 3. Trig_IN_Out = 256 gives 8, the TRIG key. SoftwareIN and SoftwareOUT lie
        /// far above 256, so the test "between PXI_Trig0 and Trig_IN_Out" (1 to 256) is true only
        /// for a hardware route source.
        /// </summary>
        private enum SourceType
        {
            /// <summary>
            /// Zero is below PXI_Trig0, so every range test treats None as "not routed".
            /// </summary>
            None = 0,  
            SoftwareIN = 65521,  //User can set route and read back value.
            SoftwareOUT = 65522, //User can set value and read route info.
            PXI_Trig0 = 1,    
            PXI_Trig1 = 1 << 1, 
            PXI_Trig2 = 1 << 2, 
            PXI_Trig3 = 1 << 3, 
            PXI_Trig4 = 1 << 4, 
            PXI_Trig5 = 1 << 5, 
            PXI_Trig6 = 1 << 6, 
            PXI_Trig7 = 1 << 7, 
            /// <summary>
            /// Bit 8 matches key 8 in the dictionaries, which holds the TRIG line's switch, combo
            /// box and anchor point.
            /// </summary>
            Trig_IN_Out = 1 << 8, 
        }

        #region Private fields

        /// <summary>
        /// Set through the Controller property with "as", so it is null when an object of another
        /// controller type is assigned, and Load then does nothing.
        /// </summary>
        EBDSystemModuleInfoController _controller;

        // Task for update system resource periodically
        Task _taskUpdateSystemResources = null;
        /// <summary>
        /// Created in Load with count 0 and maximum 1. The refresh loop's WaitOne(5000) times out
        /// every 5 seconds, and the single Release in FormClosing makes WaitOne return true, which
        /// ends the loop.
        /// </summary>
        Semaphore _taskUpdateSystemResourcesExitSem = null;

        // CPU Usage counters
        Dictionary<int, PerformanceCounter> _cpuTimeCounters = new Dictionary<int, PerformanceCounter>();
        /// <summary>
        /// Both dictionaries are keyed by core index parsed from the counter instance name. They
        /// are filled once, on the first refresh, and reused so that NextValue measures across
        /// refreshes.
        /// </summary>
        Dictionary<int, PerformanceCounter> _cpuIntTimeCounters = new Dictionary<int, PerformanceCounter>();

        // List to store the models which support route triggerIO. 
        List<string> _supportTriggerRouteModels = new List<string>() { "PXIe-3115a", "PXIe-3117a", "PXIe-3123a", "PXIe-3125a", "PXIe-3127a", "PXIe-3161a","PXIe-3171", "PXIe-3171b", "PXIe-3137b"};

        // List to store the location of trigger IO.
        Dictionary<int, Point> _PXITrigLocation = new Dictionary<int, Point>();

        // The source type of the all trigger lines.
        Dictionary<int, SourceType> _routeSourceType = new Dictionary<int, SourceType>();

        // The switch controls of the all trigger lines.
        Dictionary<int, IndustrySwitch> _switchControls = new Dictionary<int, IndustrySwitch>();

        // The combobox controls which used to select route of the all trigger lines.
        Dictionary<int, ComboBox> _destCheckControls = new Dictionary<int, ComboBox>();

        //Store the previous index of the combobox controls.
        Dictionary<int, int> _previousIndex = new Dictionary<int, int>();

        // The source lines after route configuration.
        List<int> _srcLines = new List<int>();

        // The destination lines after route configuration.
        List<int> _dstLines = new List<int>();

        //Graphics for draw the line.
        Graphics g;

        // Instance Handles
        IntPtr _smHandle;

        /// <summary>
        /// True while code writes a switch Value that it read from hardware. sw_ValueChanged checks
        /// it so the value is not written back to the line.
        /// </summary>
        bool _isSetting;

        // Whether the current trigger is in PXI2 chassis.
        bool _isInPXI2Chassis;

        #endregion

        /// <summary>
        /// Maps the view title directly onto the form's Text.
        /// </summary>
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Returns this instance, so callers holding the interface can reach the underlying form.
        /// </summary>
        public Form Form
        {
            get { return this; }
        }

        #region IEBDSystemModuleInfoView Members

        /// <summary>
        /// The getter returns the typed controller. The setter keeps the value only when it is an
        /// EBDSystemModuleInfoController.
        /// </summary>
        public BELDEVIA.Controller.BaseController Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                _controller = value as EBDSystemModuleInfoController;
            }
        }
        #endregion


        #region Ctor

        /// <summary>
        /// The designer builds all the controls first, because the Graphics below is taken from
        /// panel2.
        /// </summary>
        public EBDSystemModuleInfoView()
        {
            InitializeComponent();
            // Every arrow in DrawLineArrow, and the clears in the paint and tab handlers, go
            // through this one Graphics object rather than the Graphics passed to a Paint event.
            this.g = panel2.CreateGraphics();
        }

        #endregion

        #region Load

        /// <summary>
        /// Runs once when the form loads. It fills the static labels, works out whether trigger
        /// routing applies, sets up the trigger tables or removes the tab, and then starts the
        /// background readers and the 5-second refresh loop.
        /// </summary>
        private void InfoView_Load(object sender, EventArgs e)
        {
            // Without a controller or a SystemModule node nothing is set up. The trigger
            // dictionaries stay empty and no refresh loop starts.
            if (_controller == null || _controller.Node == null || _controller.Node.Type != NodeType.SystemModule)
                return;

            // Runs before the background tasks so that lbModel already holds the model name when
            // the serial-number task compares it.
            UpdateBaseInfoDisplay();

            // If there is no parent node, or its Tag is not a ChassisInfo, _isInPXI2Chassis keeps
            // its default of false.
            BELDEVIA.Model.DeviceNode chassisNode = _controller.Node.ParentNode;
            ChassisInfo chassisInfo;
            if (chassisNode != null && chassisNode.Tag is ChassisInfo)
            {
                chassisInfo = chassisNode.Tag as ChassisInfo;
                _isInPXI2Chassis = chassisInfo.IsPXIChassis;
            }      

            // The host lookups run here on the UI thread. On an exception host stays empty, and
            // the task below hides both host labels.
            string domainName = string.Empty;
            string host = string.Empty;
            try
            {
                host = Dns.GetHostName();
                domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch { }
            // Boot time is now minus milliseconds since start. For example, a TickCount of
            // 3,600,000 gives one hour before now, formatted like "2/5/1 14:03" under the pattern
            // yyyy/M/d HH:mm.
            lbSystemStartTime.Label2Text = DateTime.Now.AddMilliseconds(-Environment.TickCount).ToString("yyyy/M/d HH:mm");

            //Whether it supports route triggerIO
            if(!_isInPXI2Chassis && _supportTriggerRouteModels.Contains((_controller.Node.Tag as SystemModuelInfo).Model)) 
            {
                //initial SM Handle.
                if (SELVAFENNativeMethods.SELVAFEN_Trig_Open((_controller.Node.Tag as SystemModuelInfo).InstanceName, ref _smHandle) != 0)
                {
                    // A failed open only shows a message. The tables below are still built, so the
                    // TriggerIO tab remains available.
                    MessageBox.Show("Open System Module failed.");
                }

                //Initial the location of trigger ios.
                _PXITrigLocation.Add(0, new Point(panel2.Width-3, 12));
                _PXITrigLocation.Add(1, new Point(panel2.Width - 3, 48));
                _PXITrigLocation.Add(2, new Point(panel2.Width - 3, 85));
                _PXITrigLocation.Add(3, new Point(panel2.Width - 3, 120));
                _PXITrigLocation.Add(4, new Point(panel2.Width - 3, 158));
                _PXITrigLocation.Add(5, new Point(panel2.Width - 3, 190));
                _PXITrigLocation.Add(6, new Point(panel2.Width - 3, 225));
                _PXITrigLocation.Add(7, new Point(panel2.Width - 3, 258));
                // TRIG's anchor is on the left edge at half height, for example y = 137 when
                // panel2 is 274 pixels tall.
                _PXITrigLocation.Add(8, new Point(1, panel2.Height/2));

                //Initial the source type of trigger ios.
                _routeSourceType.Add(0, SourceType.None);
                _routeSourceType.Add(1, SourceType.None);
                _routeSourceType.Add(2, SourceType.None);
                _routeSourceType.Add(3, SourceType.None);
                _routeSourceType.Add(4, SourceType.None);
                _routeSourceType.Add(5, SourceType.None);
                _routeSourceType.Add(6, SourceType.None);
                _routeSourceType.Add(7, SourceType.None);
                // Every line starts as None until ReadTrigConfig runs when the TriggerIO tab is
                // selected.
                _routeSourceType.Add(8, SourceType.None);

                //Store all the switch controls and destination check controls.
                _switchControls.Add(0, isPXITrig0);
                _switchControls.Add(1, isPXITrig1);
                _switchControls.Add(2, isPXITrig2);
                _switchControls.Add(3, isPXITrig3);
                _switchControls.Add(4, isPXITrig4);
                _switchControls.Add(5, isPXITrig5);
                _switchControls.Add(6, isPXITrig6);
                _switchControls.Add(7, isPXITrig7);
                // The keys follow the SourceType bit order, so _switchControls[log2(source)] is
                // the switch of a route's source line.
                _switchControls.Add(8, isTRIG);
                _destCheckControls.Add(0, cbPXITrigCfg0);
                _destCheckControls.Add(1, cbPXITrigCfg1);
                _destCheckControls.Add(2, cbPXITrigCfg2);
                _destCheckControls.Add(3, cbPXITrigCfg3);
                _destCheckControls.Add(4, cbPXITrigCfg4);
                _destCheckControls.Add(5, cbPXITrigCfg5);
                _destCheckControls.Add(6, cbPXITrigCfg6);
                _destCheckControls.Add(7, cbPXITrigCfg7);
                _destCheckControls.Add(8, cbTrigCfg);

                //Store the index of the destination check comboboxes.
                for (int i = 0; i < 9; i++)
                {
                    // Each combo box starts with index 0 recorded as its previous value.
                    // trigCfg_SelectedIndexChanged reverts to this value when it refuses a change.
                    _previousIndex.Add(i, 0);
                }
            }
            else
            {
                // Detaching the page removes it from tabControl1, so tab index 1 can never be
                // selected and the trigger handlers never run against the empty dictionaries.
                tabPage2.Parent = null;
            }

            // Get host name and dns name.
            Task.Factory.StartNew(() =>
            {
                // Each reader below runs on a thread pool task and swallows its own exceptions, so
                // one failed query leaves only its labels unchanged.
                try
                {
                    if (host != string.Empty)
                    {
                        // Invoke blocks this task until the UI thread has set the labels. The DNS
                        // label gets ".domain" only when a domain name was found.
                        this.Invoke(new Action(() =>
                        {
                            try
                            {
                                lbHostName.Visible = lbDNSName.Visible = true;
                                lbHostName.Label2Text = host;
                                lbDNSName.Label2Text = host + (string.IsNullOrWhiteSpace(domainName) ? "" : ("." + domainName));
                            }
                            catch
                            {
                            }
                        }));
                    }
                    else
                    {
                        // Hides both host labels when the earlier Dns lookup failed or returned
                        // nothing.
                        this.Invoke(new Action(() => lbHostName.Visible = lbDNSName.Visible = false));
                    }
                }
                catch
                { }
            });

            // Get operating system.
            Task.Factory.StartNew(() =>
            {
                // Only the first Win32_OperatingSystem row's Caption is used.
                string operatingSystem = string.Empty;
                try
                {
                    var search = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                    foreach (var item in search.Get())
                    {
                        operatingSystem = item["Caption"].ToString();
                        break;
                    }

                    // BeginInvoke queues the label update without waiting. An empty caption hides
                    // the row instead of showing a blank value.
                    this.BeginInvoke(new Action(() =>
                    {
                        lbOS.Visible = !string.IsNullOrWhiteSpace(operatingSystem);
                        lbOS.Label2Text = operatingSystem;
                    }));
                }
                catch
                { }
            });

            // Get serial number and firmware version.
            Task.Factory.StartNew(() =>
            {
                string serialNumber = string.Empty; 
                string fwVer = string.Empty;
                try
                {
                    // Every property of every BIOS row is scanned, so if several rows exist, the
                    // last row's SerialNumber and SMBIOSBIOSVersion win.
                    var search = new ManagementObjectSearcher("SELECT SerialNumber, SMBIOSBIOSVersion FROM Win32_BIOS");
                    foreach (var item in search.Get())
                    {
                        foreach (PropertyData property in item.Properties)
                        {
                            if (property.Name == "SerialNumber")
                            {
                                serialNumber = property.Value.ToString();
                            }
                            else if (property.Name == "SMBIOSBIOSVersion")
                            {
                                fwVer = property.Value.ToString();
                            }
                        }
                    }

                    // Only exact matches on these three model names replace the BIOS serial number
                    // with the output of the Semautil.exe query, when that tool exists and prints
                    // something.
                    if (lbModel.Label2Text.Equals("PXIe-3123") || lbModel.Label2Text.Equals("PXIe-3125") || lbModel.Label2Text.Equals("PXIe-3127"))
                    {
                        // Falls back to the ProgramFiles environment variable when GetFolderPath
                        // returns an empty string.
                        var commandPath = (Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) is string pf && pf.Length > 0 ? pf : Environment.GetEnvironmentVariable("ProgramFiles")) + @"\ADLINK" + @"\SEMA" + @"\Application" + @"\Semautil.exe";
                        // In a 32-bit process on 64-bit Windows, GetFolderPath(ProgramFiles)
                        // returns the "Program Files (x86)" folder. Removing " (x86)" points the
                        // path at the 64-bit Program Files folder.
                        commandPath = commandPath.Replace(" (x86)", "");
                        if (File.Exists(commandPath))
                        {
                            // The returned text has CR and LF removed so it fits on one label
                            // line. A blank result keeps the BIOS serial number.
                            var ret = Utility.Execute(commandPath, "/i get_bd_info 3");
                            if (!string.IsNullOrWhiteSpace(ret))
                            {
                                serialNumber = ret.Replace("\r", "");
                                serialNumber = serialNumber.Replace("\n", "");
                            }
                        }
                    }

                    this.BeginInvoke(new Action(() =>
                    {
                        // Each label is hidden when its value is empty or whitespace, rather than
                        // showing an empty field.
                        lbSN.Visible = !string.IsNullOrWhiteSpace(serialNumber);
                        lbSN.Label2Text = serialNumber;
                        lbFw.Visible = !string.IsNullOrWhiteSpace(fwVer);
                        lbFw.Label2Text = fwVer;
                    }));
                }
                catch
                { }
            });

            // Get ressource.
            // Get total disk size and available disk size(initial value).
            Task.Factory.StartNew(() =>
            {
                // The Windows folder's drive letter is taken from the text before ':', for example
                // "C:\Windows" gives "C", which DriveInfo accepts.
                var drive = new DriveInfo((Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR")).Split(':')[0]);
                string totalDiskSize = string.Empty;
                string availableDiskSize = string.Empty;
                try
                {
                    // The total is truncated to whole GB, so 255.9 GiB shows "255 GB". Free space
                    // below 1 GiB is shown in MB with one decimal (536,870,912 bytes gives "512.0
                    // MB"); otherwise it is shown in GB with one decimal.
                    totalDiskSize = ((int)(drive.TotalSize / (1024.0 * 1024 * 1024))).ToString() + " GB";
                    if (drive.AvailableFreeSpace < 1024 * 1024 * 1024)
                        availableDiskSize = (drive.AvailableFreeSpace / (1024.0 * 1024)).ToString("F1") + " MB";
                    else
                        availableDiskSize = (drive.AvailableFreeSpace / (1024.0 * 1024 * 1024)).ToString("F1") + " GB";

                    this.BeginInvoke(new Action(() =>
                    {
                        if (!string.IsNullOrWhiteSpace(totalDiskSize))
                            lbTotalMainDiskSize.Label2Text = totalDiskSize;
                        if (!string.IsNullOrWhiteSpace(availableDiskSize))
                            lbAvailableMainDiskSize.Label2Text = availableDiskSize;
                    }));
                }
                catch
                { }
            });

            // Get cpu model.
            Task.Factory.StartNew(() =>
            {
                string cpuName = string.Empty;
                try
                {
                    // Only the first processor row's Name is shown.
                    var search = new ManagementObjectSearcher("SELECT Name FROM Win32_Processor");
                    foreach (var item in search.Get())
                    {
                        cpuName = item["Name"].ToString();
                        break;
                    }
                    this.BeginInvoke(new Action(() => lbCPUModel.Label2Text = cpuName));
                }
                catch
                { }
            });

            // Get cpu cores and cpu logical cores
            Task.Factory.StartNew(() =>
            {
                string cpuCores = string.Empty;
                string cpuLogicalCores = string.Empty;
                try
                {
                    int cpuCount = 0;
                    // NumberOfCores is summed over all processor rows, so two 8-core sockets give
                    // 16. The logical count comes from Environment.ProcessorCount.
                    using (ManagementObjectSearcher searcher3 = new ManagementObjectSearcher("Select * from Win32_Processor"))
                    {
                        foreach (ManagementObject item in searcher3.Get())
                        {
                            cpuCount += int.Parse(item["NumberOfCores"].ToString());
                        }
                    }
                    cpuCores = cpuCount.ToString();
                    cpuLogicalCores = Environment.ProcessorCount.ToString();
                    this.BeginInvoke(new Action(() =>
                                                {
                                                    lbCPUCores.Label2Text = cpuCores;
                                                    lbCPULogicalCores.Label2Text = cpuLogicalCores; 
                                                }));
                }
                catch 
                { }
            });

            // Get total memory and available memory
            Task.Factory.StartNew(() =>
            {
                // ComputerInfo comes from Microsoft.VisualBasic.Devices. A total of 17,179,869,184
                // bytes shows "16.0 GB", and available memory uses the same 1 GiB threshold
                // between MB and GB as the disk figures.
                var ci = new ComputerInfo();
                string totalPhyMem = string.Empty;
                string availablePhyMem = string.Empty;
                try
                {
                    totalPhyMem = (ci.TotalPhysicalMemory / (1024.0 * 1024 * 1024)).ToString("F1") + " GB";
                    if (ci.AvailablePhysicalMemory < 1024 * 1024 * 1024)
                        availablePhyMem = (ci.AvailablePhysicalMemory / (1024.0 * 1024)).ToString("F1") + " MB";
                    else
                        availablePhyMem = (ci.AvailablePhysicalMemory / (1024.0 * 1024 * 1024)).ToString("F1") + " GB";

                    this.BeginInvoke(new Action(() =>
                    {
                        lbTotalPhyMem.Label2Text = totalPhyMem;
                        lbAvailablePhyMem.Label2Text = availablePhyMem;
                    }));
                }
                catch
                { }
            });

            // Update system resources per 5 seconds.
            _taskUpdateSystemResourcesExitSem = new Semaphore(0, 1);
            // The loop runs on its own task and keeps a reference to it. Each pass waits on the
            // exit semaphore with a 5-second timeout.
            _taskUpdateSystemResources = Task.Factory.StartNew(() =>
            {
                // False means the 5 seconds passed without a Release, so a refresh runs. True
                // means FormClosing released the semaphore, and the loop ends.
                while (!_taskUpdateSystemResourcesExitSem.WaitOne(5000))
                {
                    try
                    {                       
                        bool needUpdate = false;
                        // Visible is read on the UI thread through a blocking Invoke. If the
                        // form's handle is gone, Invoke throws, and the catch below breaks out of
                        // the loop.
                        this.Invoke(new Action(() =>
                                                {
                                                    needUpdate = this.Visible;
                                                }));

                        if (needUpdate)
                            UpdateSystemResources();
                    }
                    catch 
                    { 
                        break;
                    }
                }
            });       
        }
        #endregion

        #region Control events
        /// <summary>
        /// Index 1 is the "TriggerIO Route" page. Selecting it redraws the arrows, re-reads the
        /// routes, syncs the controls and starts polling. Leaving it stops the timer.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Clear the background and paint the panel.
            if (tabControl1.SelectedIndex == 1)
            {
                // The arrows drawn here come from the _routeSourceType values held before the
                // ReadTrigConfig call just below.
                g.Clear(SystemColors.Control);
                for (int i = 0; i < 9; i++)
                {
                    if ((_routeSourceType[i] >= SourceType.PXI_Trig0) && (_routeSourceType[i] <= SourceType.Trig_IN_Out))
                    {
                        DrawLineArrow(_PXITrigLocation[(int)Math.Log((int)_routeSourceType[i],2)].X, _PXITrigLocation[(int)Math.Log((int)_routeSourceType[i], 2)].Y, _PXITrigLocation[i].X, _PXITrigLocation[i].Y);
                    }
                }
                // Must come before UpdateTrigDisplay, which reads the table this call fills.
                ReadTrigConfig();
                UpdateTrigDisplay();
                
                //Start the timer for triggerIO read.
                timer1.Enabled = true;
            }
            else
            {
                //Close the timer for triggerIO read.
                timer1.Enabled = false;
            }
        }


        /// <summary>
        /// Read SoftwareIN value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The designer sets no Interval, so the Windows Forms timer ticks at its default of
            // 100 ms while the TriggerIO tab is shown.
            bool value=false;

            //Only read the value of the lines which are not driven by software.
            for(int i=0;i<9;i++)
            {
                if ((_routeSourceType[i] == SourceType.None) || (_routeSourceType[i] == SourceType.SoftwareIN))
                {
                    SELVAFENNativeMethods.SELVAFEN_Trig_GetValue(_smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref value);
                    // The guard stops the ValueChanged event raised by this assignment from
                    // writing the polled value back to the line.
                    _isSetting = true;
                    _switchControls[i].Value = value;
                    _isSetting = false;
                }
            }     
        }

        /// <summary>
        /// Shared by all nine combo boxes. It finds which line changed, refuses edits on route
        /// sources and refuses TRIG loops, sends the matching route and config calls, and always
        /// ends by re-reading routes through btReadRoute_Click, even after a refusal or an
        /// exception.
        /// </summary>
        private void trigCfg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var changedBox = sender as ComboBox;

            //Get the key of the changed combobox in the routeDest Dictionary
            try
            {
                // The sender is matched by reference against the nine stored boxes. If none
                // matches, Find returns the default pair, whose Key is 0.
                var changedCB = _destCheckControls.ToList().Find(t => t.Value == sender);               
                var key = changedCB.Key;

                //Only check the available source combox that not in the source list.
                //Because the source line has routed(_srcLines)
                bool cancel = false;
                // A line currently used as a route source has its box disabled and showing
                // "To->...", so any change to it is undone.
                if(_srcLines.Contains(key))
                {
                    cancel=true;
                }
                //Source 0-7 cannot route when destination 8 has been routed ,
                else if(key>=0&&key<=7&&changedBox.SelectedIndex==1&&(_routeSourceType[8]>=SourceType.PXI_Trig0)&&(_routeSourceType[8]<=SourceType.PXI_Trig7))
                {
                    // Reached when a PXI line picks "From<-TRIG" (index 1) while TRIG is already
                    // fed from a PXI line, that is, its source is in 1 to 128.
                    MessageBox.Show("Cannot route from TRIG when it's route destination.");
                    cancel = true;
                }

                if (cancel == true)
                {
                    // The handler is detached while the old index is restored, so the programmatic
                    // change does not re-enter this method.
                    changedBox.SelectedIndexChanged -= trigCfg_SelectedIndexChanged;
                    changedBox.SelectedIndex = _previousIndex[key];
                    changedBox.SelectedIndexChanged += trigCfg_SelectedIndexChanged;        
                }
                else
                {
                                      //Record the previous index.
                _previousIndex[key] = changedBox.SelectedIndex;            

                //When the selected index of the combobox controls is changed for the TRIG.
                if (key == 8)
                {
                    //Source can be software out or services request.
                    if (changedBox.SelectedIndex == 0)
                    {
                        // Index 0 ("None") clears TRIG's route source.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_Lines.None);
                    }
                    else if(changedBox.SelectedIndex>=1&&changedBox.SelectedIndex<=8)
                    {
                        // Indexes 1 to 8 mean "From<-PXI_Trig(index − 1)". For example, index 4
                        // routes from mask 1 << 3 = 8. First, the line with mask 1 << key (256
                        // here) has its route cleared and is set to Hardware.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_smHandle, (SELVAFEN_Trig_Lines)(1 << key), SELVAFEN_Trig_Lines.None);
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetConfig(_smHandle, (SELVAFEN_Trig_Lines)(1 << key), SELVAFEN_Trig_LineOperatingType.Hardware);
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, (SELVAFEN_Trig_Lines)(1 << (changedBox.SelectedIndex - 1)));
                    }
                    else if(changedBox.SelectedIndex==9)
                    {
                        // Index 9 is the "SoftwareIN" entry in TRIG's list.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetConfig(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_LineOperatingType.SoftwareIN);
                    }
                    else if (changedBox.SelectedIndex == 10)
                    {
                        // Index 10 is the "SoftwareOUT" entry in TRIG's list.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetConfig(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_LineOperatingType.SoftwareOUT);
                    }
                }
                else
                {
                    // PXI lines have only four entries: None, From<-TRIG, SoftwareIN and
                    // SoftwareOUT, at indexes 0 to 3.
                    if (changedBox.SelectedIndex == 0)
                    {
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_smHandle, (SELVAFEN_Trig_Lines)(1 << key), SELVAFEN_Trig_Lines.None);
                    }
                    else if(changedBox.SelectedIndex==1)
                    {
                        // Before routing this line from TRIG, TRIG's own route is cleared and TRIG
                        // is set to Hardware, in that order, and then the route is set on mask 1
                        // << key.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_Lines.None);
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetConfig(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_LineOperatingType.Hardware);
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_smHandle, (SELVAFEN_Trig_Lines)(1 << key), SELVAFEN_Trig_Lines.Trig_IN_Out);
                    }
                    else if(changedBox.SelectedIndex==2)
                    {
                        // Index 2 configures this PXI line as SoftwareIN. The timer then polls its
                        // value into the switch.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetConfig(_smHandle, (SELVAFEN_Trig_Lines)(1 << key), SELVAFEN_Trig_LineOperatingType.SoftwareIN);
                    }
                    else if(changedBox.SelectedIndex==3)
                    {
                        // Index 3 configures it as SoftwareOUT. UpdateTrigDisplay then enables its
                        // switch so the user can drive it.
                        SELVAFENNativeMethods.SELVAFEN_Trig_SetConfig(_smHandle, (SELVAFEN_Trig_Lines)(1 << key), SELVAFEN_Trig_LineOperatingType.SoftwareOUT);
                    }
                }
                }

                //Update switch control state.
                _switchControls[key].IsLEDMode = key > 7 ? (changedBox.SelectedIndex == 0) || (changedBox.SelectedIndex==9) : (changedBox.SelectedIndex == 0) || (changedBox.SelectedIndex ==2);                          
               
            }
            catch
            {
            }

            //Refresh the line.
            btReadRoute_Click(null, null);    
        }


        /// <summary>
        /// Writes a user toggle to the hardware line. Switches are enabled only for SoftwareOUT
        /// lines, and values written by code are skipped through _isSetting.
        /// </summary>
        private void sw_ValueChanged(object sender, EventArgs e)
        {
            IndustrySwitch sw = sender as IndustrySwitch;
            if (sw == null)
                return;

            // The line is taken from the switch name: "isTRIG" maps to Trig_IN_Out, and otherwise
            // the last character is read as a digit. For example, "isPXITrig5" gives '5' − '0' = 5
            // and mask 1 << 5 = 32.
            if (!_isSetting)
            {
                //SetValue
                SELVAFENNativeMethods.SELVAFEN_Trig_SetValue(_smHandle, sw.Name == "isTRIG" ? SELVAFEN_Trig_Lines.Trig_IN_Out : (SELVAFEN_Trig_Lines)(1 << (sw.Name[sw.Name.Length - 1] - '0')), sw.Value);
            }
        }

        /// <summary>
        /// Also called with null arguments at the end of trigCfg_SelectedIndexChanged, so every
        /// combo box edit ends with a fresh read of the hardware state.
        /// </summary>
        private void btReadRoute_Click(object sender, EventArgs e)
        {
            // Re-reads every line's mode and route source into _routeSourceType.
            ReadTrigConfig();
            // Syncs the combo boxes, switches and enabled states to the table just read.
            UpdateTrigDisplay();         
            // panel1_Paint clears panel2 and draws the routes just read.
            panel1.Invalidate();
        }

        /// <summary>
        /// Although it handles panel1's Paint, it draws on panel2 through the stored Graphics g,
        /// not through e.Graphics.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {             
            //Clear the panel and paint the line when the tigger route is changed  
            g.Clear(SystemColors.Control);
            for (int i = 0; i < 9; i++)
            {
                if ((_routeSourceType[i] >= SourceType.PXI_Trig0) && (_routeSourceType[i] <= SourceType.Trig_IN_Out))
                {
                    DrawLineArrow(_PXITrigLocation[(int)Math.Log((int)_routeSourceType[i], 2)].X, _PXITrigLocation[(int)Math.Log((int)_routeSourceType[i], 2)].Y, _PXITrigLocation[i].X, _PXITrigLocation[i].Y);
                }
            } 
        }

        private void EBDSystemModuleInfoView_Paint(object sender, PaintEventArgs e)
        {  
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Called every 5 seconds from the refresh loop's thread. Disk and CPU usage are refreshed
        /// each time. CPU model, core counts and memory are queried only while their labels still
        /// contain "Loading". The method blocks until all started subtasks end.
        /// </summary>
        void UpdateSystemResources()
        {
            var tasks = new List<Task>();

            // Update disk size
            tasks.Add(Task.Factory.StartNew(() =>
            {
                // Same drive and formatting rules as the first disk read in Load. Here Invoke
                // waits for the UI update.
                var drive = new DriveInfo((Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR")).Split(':')[0]);
                string totalDiskSize = string.Empty;
                string availableDiskSize = string.Empty;
                try
                {
                    totalDiskSize = ((int)(drive.TotalSize / (1024.0 * 1024 * 1024))).ToString() + " GB";
                    if (drive.AvailableFreeSpace < 1024 * 1024 * 1024)
                        availableDiskSize = (drive.AvailableFreeSpace / (1024.0 * 1024)).ToString("F1") + " MB";
                    else
                        availableDiskSize = (drive.AvailableFreeSpace / (1024.0 * 1024 * 1024)).ToString("F1") + " GB";

                    this.Invoke(new Action(() =>
                    {
                        if (!string.IsNullOrWhiteSpace(totalDiskSize))
                            lbTotalMainDiskSize.Label2Text = totalDiskSize;
                        if (!string.IsNullOrWhiteSpace(availableDiskSize))
                            lbAvailableMainDiskSize.Label2Text = availableDiskSize;
                    }));
                }
                catch
                { }
            }));

            // The query runs only while the label still contains "Loading", so a name shown once
            // is not read again.
            if (lbCPUModel.Label2Text.Contains("Loading"))
            {
                tasks.Add(Task.Factory.StartNew(() =>
                {
                    string cpuName = string.Empty;
                    try
                    {
                        var search = new ManagementObjectSearcher("SELECT Name FROM Win32_Processor");
                        foreach (var item in search.Get())
                        {                           
                            cpuName = item["Name"].ToString();
                            break;
                        }
                        this.Invoke(new Action(() =>
                        {
                            if (!string.IsNullOrWhiteSpace(cpuName))
                                lbCPUModel.Label2Text = cpuName;
                        }));
                    }
                    catch
                    { }
                }));
            }

            // Update cpu cores and cpu logical cores
            if (lbCPUCores.Label2Text.Contains("Loading") || lbCPULogicalCores.Label2Text.Contains("Loading"))
            {
                // Runs while either core label still shows "Loading". Values are written only when
                // they are not blank.
                tasks.Add(Task.Factory.StartNew(() =>
                {
                    string cpuCores = string.Empty;
                    string cpuLogicalCores = string.Empty;
                    try
                    {
                      
                        int cpuCount = 0;
                        using (ManagementObjectSearcher searcher3 = new ManagementObjectSearcher("Select * from Win32_Processor"))
                        {
                            foreach (ManagementObject item in searcher3.Get())
                            {
                                cpuCount += int.Parse(item["NumberOfCores"].ToString());
                            }
                        }
                        cpuCores = cpuCount.ToString();
                        cpuLogicalCores = Environment.ProcessorCount.ToString();

                        this.Invoke(new Action(() =>
                        {
                            if (!string.IsNullOrWhiteSpace(cpuCores))
                                lbCPUCores.Label2Text = cpuCores;
                            if(!string.IsNullOrWhiteSpace(cpuLogicalCores))
                                lbCPULogicalCores.Label2Text = cpuLogicalCores;
                        }));
                    }
                    catch
                    { }
                }));
            }

            // Update total memory and available memory
            if (lbTotalPhyMem.Label2Text.Contains("Loading") || lbAvailablePhyMem.Label2Text.Contains("Loading"))
            {
                // Runs while either memory label still contains "Loading". Once both show figures,
                // memory is no longer refreshed.
                tasks.Add(Task.Factory.StartNew(() =>
                {
                    string totalPhyMem = string.Empty;
                    string availablePhyMem = string.Empty;
                    var ci = new ComputerInfo();
                    try
                    {
                        totalPhyMem = (ci.TotalPhysicalMemory / (1024.0 * 1024 * 1024)).ToString("F1") + " GB";
                        if (ci.AvailablePhysicalMemory < 1024 * 1024 * 1024)
                            availablePhyMem = (ci.AvailablePhysicalMemory / (1024.0 * 1024)).ToString("F1") + " MB";
                        else
                            availablePhyMem = (ci.AvailablePhysicalMemory / (1024.0 * 1024 * 1024)).ToString("F1") + " GB";

                        this.Invoke(new Action(() =>
                        {
                            if (!string.IsNullOrWhiteSpace(totalPhyMem))
                                lbTotalPhyMem.Label2Text = totalPhyMem;
                            if (!string.IsNullOrWhiteSpace(availablePhyMem))
                                lbAvailablePhyMem.Label2Text = availablePhyMem;
                        }));
                    }
                    catch
                    { }
                }));
            }

            // Get cpu usage
            try
            {
                // Builds the counter dictionaries on first use, then formats one reading per core
                // into the CPU usage label.
                tasks.Add(Task.Factory.StartNew(() =>
                {
                    string cpuUsage = string.Empty;
                    string cpuIntUsage = string.Empty;
                    try
                    {
                       
                        int value;

                        // Get counters for each cpu core when the first time getting values.
                        if (_cpuTimeCounters.Count == 0 || _cpuIntTimeCounters.Count == 0)
                        {
                            // Counters are built once and kept. NextValue computes from the
                            // previous sample, so the first reading is 0 and later ones cover the
                            // 5 second interval.
                            // Mono has no "Processor Information" category; its "Processor" category has the
                            // same counters with instance names "0", "1", ...
                            PerformanceCounterCategory cat = new PerformanceCounterCategory(PerformanceCounterCategory.Exists("Processor Information") ? "Processor Information" : "Processor");

                            // Collects counters from every instance of the chosen category before
                            // sorting them by counter name.
                            List<PerformanceCounter> counters = new List<PerformanceCounter>();
                            string[] instances = cat.GetInstanceNames();

                            // A category without instances is read as a single-instance category,
                            // through GetCounters with no instance name.
                            if (instances.Length == 0)
                            {
                                counters.AddRange(cat.GetCounters());
                            }
                            else
                            {
                                foreach (string instance in instances)
                                {                                   
                                    counters.AddRange(cat.GetCounters(instance));                               
                                }
                            }

                            int cpuIndex = 0;
                            foreach(var counter in counters)
                            {
                                cpuIndex = 0;
                                // Instance names are "socket,core" (Mono: "core"), so "0,3" and
                                // "3" are stored under 3. "_Total" and "0,_Total" fail to parse,
                                // so totals are skipped.
                                if (int.TryParse(counter.InstanceName.Split(',').Last(), out cpuIndex))
                                {
                                    if (counter.CounterName.Equals(@"% Processor Time"))
                                    {
                                        // Dictionary.Add throws on a repeated index. The
                                        // surrounding catch then ends this refresh without
                                        // updating the label.
                                        _cpuTimeCounters.Add(cpuIndex, counter);
                                    }
                                    else if (counter.CounterName.Equals(@"% Interrupt Time"))
                                    {
                                        _cpuIntTimeCounters.Add(cpuIndex, counter);
                                    }
                                }
                            }                           
                        }

                        // read values from the counters
                        value = (int)Math.Round(_cpuTimeCounters[0].NextValue());
                        // The first value gets two trailing spaces when below 10, and later values
                        // get two leading spaces. Readings 5, 23 and 100 give "5%   | 23% | 100%".
                        cpuUsage = string.Format("{0}%{1}", value, (value < 10) ? "  " : "");
                        // Keys are looked up as 0 to Count − 1, so this relies on core indexes
                        // being contiguous from 0.
                        for (int i = 1; i < _cpuTimeCounters.Count; i++)
                        {
                            value = (int)Math.Round(_cpuTimeCounters[i].NextValue());
                            cpuUsage += string.Format(" | {0}{1}%", (value < 10) ? "  " : "", value);
                        }
                        value = (int)Math.Round(_cpuIntTimeCounters[0].NextValue());
                        cpuIntUsage = string.Format("{0}{1}%", (value < 10) ? "  " : "", value);
                        for (int i = 1; i < _cpuIntTimeCounters.Count; i++)
                        {
                            value = (int)Math.Round(_cpuIntTimeCounters[i].NextValue());
                            cpuIntUsage += string.Format(" | {0}{1}%", (value < 10) ? "  " : "", value);
                        }
                        // Invoke runs on the UI thread and waits. The label keeps its old text
                        // when the formatted string is blank.
                        this.Invoke(new Action(() => {
                            if (!string.IsNullOrWhiteSpace(cpuUsage))
                                lbCPUUsage.Label2Text = cpuUsage;
                        }));
                    }
                    catch (Exception)
                    { }

                }));
            }
            catch (Exception)
            { }         
            // Blocks the refresh loop's thread, not the UI thread. The subtasks' Invoke calls can
            // still run on the UI thread while this waits.
            Task.WaitAll(tasks.ToArray());
        }
        #endregion

        /// <summary>
        /// The null check covers a Load that returned early and never created the semaphore.
        /// </summary>
        private void EBDSystemModuleInfoView_FormClosing(object sender, FormClosingEventArgs e)
        {
            _taskUpdateSystemResourcesExitSem?.Release();
        }

        /// <summary>
        /// Draw line from the source to destination. 
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        private void DrawLineArrow(int startX, int startY, int endX, int endY)
        {
            //Define pen.
            using (Pen pen = new Pen(Color.Red))
            // Define the arrow
            using (GraphicsPath arrowHeadShape = new GraphicsPath())
            {
                //General parameters
                int tmpStartX = startX;
                int tmpStartY = startY;

                //If the source and destination are not in the same level, draw the right-angle line.
                if (endY != startY)
                {
                    // Sources in the right half (PXI anchors at Width − 3) bend left by half the
                    // panel width, and TRIG at x = 1 bends right. With a width of 233, PXI_Trig2
                    // at (230, 85) to TRIG at (1, 137) goes to (114, 85), then down to (114, 137),
                    // then the arrow runs to (1, 137).
                    if (startX > panel2.Width / 2)
                    {
                        g.DrawLine(pen, startX, startY, startX - panel2.Width / 2, startY);
                        g.DrawLine(pen, startX - panel2.Width / 2, startY, startX - panel2.Width / 2, endY);
                        tmpStartX = startX - panel2.Width / 2;
                        tmpStartY = endY;
                        // Two 10-pixel strokes meeting at the origin form the V-shaped head. The
                        // cap path is in pen coordinates, with its tip at the end point.
                        arrowHeadShape.AddLine(10, -10, 0, 0);
                        arrowHeadShape.AddLine(-10, -10, 0, 0);
                    }
                    else
                    {
                        g.DrawLine(pen, startX, startY, startX + panel2.Width / 2, startY);
                        g.DrawLine(pen, startX + panel2.Width / 2, startY, startX + panel2.Width / 2, endY);                      
                        tmpStartX = startX + panel2.Width / 2;
                        tmpStartY = endY;
                        arrowHeadShape.AddLine(-10, -10, 0, 0);
                        arrowHeadShape.AddLine(10, -10,  0, 0);
                    }
                }

                // Use the arrow shape for the Arrow
                pen.CustomEndCap = new CustomLineCap(null, arrowHeadShape);

                // The last segment carries the arrowhead. When the start and end y match, only
                // this straight segment is drawn, and its cap comes from an empty path.
                g.DrawLine(pen, tmpStartX, tmpStartY, endX, endY);                                                                                          
            }        
        }

        /// <summary>
        /// Read trigger configuration from real signal.
        /// </summary>
        private void ReadTrigConfig()
        {
            //Get the route config.
            SELVAFEN_Trig_LineOperatingType lineOperatingType = SELVAFEN_Trig_LineOperatingType.SoftwareIN;
            // Keeps None if the route-signal call does not write back a value.
            SELVAFEN_Trig_Lines routeSource = SELVAFEN_Trig_Lines.None;


            //Get operation type of TRIG. Hardware, SoftwareIN or SoftwareOUT.
            SELVAFENNativeMethods.SELVAFEN_Trig_GetConfig(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, ref lineOperatingType);
            // For TRIG, Hardware mode means it follows a routed source. Any source that casts into
            // None to Trig_IN_Out is stored, and out-of-range values leave the previous entry in
            // place.
            if (lineOperatingType == SELVAFEN_Trig_LineOperatingType.Hardware)
            {
                SELVAFENNativeMethods.SELVAFEN_Trig_GetRouteSignal(_smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, ref routeSource);
                if(((SourceType)routeSource >= SourceType.None) && ((SourceType)routeSource <= SourceType.Trig_IN_Out))
                {
                    _routeSourceType[8] = (SourceType)routeSource;
                }              
            }
            else
            {
                // Any mode other than Hardware or SoftwareIN is stored as SoftwareOUT.
                _routeSourceType[8] = (lineOperatingType == SELVAFEN_Trig_LineOperatingType.SoftwareIN) ? SourceType.SoftwareIN : SourceType.SoftwareOUT;
            }

            for(int i=0;i<8;i++)
            {              
                SELVAFENNativeMethods.SELVAFEN_Trig_GetConfig(_smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref lineOperatingType);
                if (lineOperatingType == SELVAFEN_Trig_LineOperatingType.Hardware)
                {
                    SELVAFENNativeMethods.SELVAFEN_Trig_GetRouteSignal(_smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref routeSource);
                   // A Hardware PXI line whose source is not TRIG is recorded as None.
                   _routeSourceType[i] = (routeSource == SELVAFEN_Trig_Lines.Trig_IN_Out) ? SourceType.Trig_IN_Out : SourceType.None;            
                }
                else
                {
                    _routeSourceType[i] = (lineOperatingType == SELVAFEN_Trig_LineOperatingType.SoftwareIN) ? SourceType.SoftwareIN : SourceType.SoftwareOUT;
                }
            }

        }

        /// <summary>
        /// Update the trigger IO diagram.
        /// </summary>
        private void UpdateTrigDisplay()
        {
           // Layout is suspended while many controls change, and resumed at the end.
           panel2.SuspendLayout();

            //Temporary variables.
            bool state = false;  

            //Store the route line.
            _srcLines.Clear();
            // Both lists are rebuilt from scratch. trigCfg_SelectedIndexChanged uses _srcLines to
            // refuse edits on source lines.
            _dstLines.Clear();

            //Update switch control.
            for (int i = 0; i < 9; i++)
            {
                // Only SoftwareOUT lines get an enabled switch, because only they accept a
                // user-set value.
                _switchControls[i].Enabled = (_routeSourceType[i] == SourceType.SoftwareOUT) ? true:false;
            }

            //Update route source line.

            //Detach SelectedIndexChanged to avoid call back events when configure the combobox.
            for (int i = 0; i < 9; i++)
            {
                // For each routed destination i, the source index r is log2 of its SourceType. The
                // source's box is disabled and relabelled, and the destination's box shows the
                // source.
                if ((_routeSourceType[i] >= SourceType.PXI_Trig0) && (_routeSourceType[i] <= SourceType.Trig_IN_Out))
                {        
                    int routeSource = (int)Math.Log((int)_routeSourceType[i], 2);
                    _srcLines.Add(routeSource);
                    _dstLines.Add(i);
                    _destCheckControls[routeSource].Enabled = false;
                    // Both boxes are detached before their indexes change, so these programmatic
                    // changes do not send route commands.
                    _destCheckControls[routeSource].SelectedIndexChanged -= trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].SelectedIndexChanged -= trigCfg_SelectedIndexChanged;
                    // TRIG fed from PXI line r selects index r + 1 ("From<-PXI_Trigr"). A PXI line
                    // fed from TRIG (r = 8) selects index 1 ("From<-TRIG").
                    _destCheckControls[i].SelectedIndex = routeSource == 8 ? 1 : routeSource + 1;
                    _destCheckControls[routeSource].Items[0] = "To->" + (SourceType)(1 << i);
                    _destCheckControls[routeSource].SelectedIndex = 0;                 
                    _destCheckControls[routeSource].SelectedIndexChanged += trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].SelectedIndexChanged += trigCfg_SelectedIndexChanged;            
                }

                //Update SoftwareIN value display.
                if ((_routeSourceType[i] == SourceType.None) || (_routeSourceType[i] == SourceType.SoftwareIN))
                {
                    // Seeds the switch with the current value so it is correct before the first
                    // timer tick.
                    SELVAFENNativeMethods.SELVAFEN_Trig_GetValue(_smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref state);
                    _isSetting = true;
                    _switchControls[i].Value = state;
                    _isSetting = false;
                }     
            }

            // Boxes that are not route sources are re-enabled and get "None" back as their first
            // item. Boxes that are not destinations get the enum name as Text, which on a
            // DropDownList selects the matching entry, such as "SoftwareOUT" (index 3 on PXI
            // lines, index 10 on TRIG). After that, IsLEDMode is set true when the selection is
            // None or SoftwareIN.
            for (int i = 0; i < 9; i++)
            {
                if (!_srcLines.Contains(i))
                {
                    _destCheckControls[i].SelectedIndexChanged -= trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].Enabled = true;
                    _destCheckControls[i].Items[0] = "None";
                    if(!_dstLines.Contains(i))
                    {
                        _destCheckControls[i].Text=_routeSourceType[i].ToString();
                    }
                    _destCheckControls[i].SelectedIndexChanged += trigCfg_SelectedIndexChanged;
                }     
                //Update switch control state.
                _switchControls[i].IsLEDMode = i > 7 ? (_destCheckControls[i].SelectedIndex == 0) || (_destCheckControls[i].SelectedIndex == 9) : (_destCheckControls[i].SelectedIndex == 0) || (_destCheckControls[i].SelectedIndex == 2);            
            }                                                                              
               // Resumes and performs the layout suspended at the start.
               panel2.ResumeLayout(true);        
        }

        #region IEBDSystemModuleInfoView Members
        /// <summary>
        /// Callable from any thread. Off the UI thread it re-invokes itself through Invoke, and
        /// then it stores the node and refreshes the fixed labels.
        /// </summary>
        public void UpdateInfo(BELDEVIA.Model.DeviceNode node)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    UpdateInfo(node);
                }));
                return;
            }

            _controller.Model = node;
            
            UpdateBaseInfoDisplay();
        }

        /// <summary>
        /// The explicit interface member forwards to the form's own Close.
        /// </summary>
        void IView.Close()
        {
            base.Close();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Reads each field from the node's Tag as SystemModuelInfo and writes it into the
        /// "Settings" group. PCI bus, device and function rows are hidden when their value is
        /// negative, for example −1.
        /// </summary>
        private void UpdateBaseInfoDisplay()
        {
            lbName.Label2Text = (_controller.Node.Tag as SystemModuelInfo).Name;
            lbModel.Label2Text = (_controller.Node.Tag as SystemModuelInfo).Model;
            lbVendor.Label2Text = (_controller.Node.Tag as SystemModuelInfo).Vendor;
            lbSlotNum.Label2Text = (_controller.Node.Tag as SystemModuelInfo).SlotNumber.ToString();
            lbPCIBus.Label2Text = (_controller.Node.Tag as SystemModuelInfo).PCIBus.ToString();
            lbPCIDev.Label2Text = (_controller.Node.Tag as SystemModuelInfo).PCIDevice.ToString();
            lbPCIFunc.Label2Text = (_controller.Node.Tag as SystemModuelInfo).PCIFunc.ToString();
            lbPCIBus.Visible = (_controller.Node.Tag as SystemModuelInfo).PCIBus >= 0;
            lbPCIDev.Visible = (_controller.Node.Tag as SystemModuelInfo).PCIDevice >= 0;
            lbPCIFunc.Visible = (_controller.Node.Tag as SystemModuelInfo).PCIFunc >= 0;
        }
        #endregion
    }
}
