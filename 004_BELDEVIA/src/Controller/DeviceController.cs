/*
 * Builds the instrument tree shown by DeviceView from several sources, then adds driver and
 * firmware details to each device. UpdateDeviceList holds a one-slot semaphore for the whole
 * refresh. It starts a GallaDor refresh and a read of the local driver and firmware catalogue,
 * then runs a local scan, a remote scan or both on pool threads. The local scan enumerates PCI
 * functions through SetupAPI and reads chassis, system modules and slots from the resource
 * manager's ini files. It then merges in GallaDor, low-cost USB, SeeSharp and driver-mapped PCI
 * devices. Each scan decrements a shared counter, and the scan that brings it to zero refreshes
 * the view and releases the semaphore.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Net.Http;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using BELDEVIA.View;
using BELDEVIA.Util;
using BELDEVIA.TestPanel;
using BELDEVIA.Model;
using BELDEVIA.Model.ChassisOp;
using BELDEVIA.VersionManage;
using BELDEVIA.VersionManage.Data;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using PInvoke;
using System.Runtime.CompilerServices;
using BELDEVIA.Util.Remote;
using SeeSharp = BELDEVIA.SeeSharp;
using GallaDor.Flash.FirmwareConverter.Ultility;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using static BELDEVIA.Util.Utility;
using static System.Management.ManagementObjectCollection;
using static PInvoke.SetupApi;

namespace BELDEVIA.Controller
{
    class DeviceController : BaseController
    {
        /// <summary>
        /// Guards the lazy creation of the single instance in the Instance getter.
        /// </summary>
        private static object _singletonLock = new object();
        /// <summary>
        /// Created on the first read of Instance. No shown code resets it, so every later caller
        /// gets the same controller.
        /// </summary>
        private static DeviceController instance = null;
        /// <summary>
        /// A counting semaphore with one slot lets only one refresh run at a time. Unlike a Monitor
        /// lock, it may be released from a different thread than the one that took it. That matters
        /// here, because the release usually happens in whichever scan task finishes last.
        /// </summary>
        private Semaphore _updateLock = new Semaphore(1, 1);
        /// <summary>
        /// Set by UpdateDeviceList. When true, RefreshResourceManager reads the resource manager
        /// settings and holds a write lock on their configuration file before it waits for
        /// pxiesys.ini to change.
        /// </summary>
        private bool _needChangeResourceManager = false;
        /// <summary>
        /// Set by UpdateDeviceList. When false, RefreshResourceManager returns at once, so the
        /// local scan reads the ini files as they are.
        /// </summary>
        private bool _needWaitResourceManager = false;
        /// <summary>
        /// Set by UpdateDeviceList. It decides whether the local scan starts, and it is read again
        /// in that method's finally block to decide who releases _updateLock.
        /// </summary>
        private bool _needRefreshLocalDevice = false;
        /// <summary>
        /// Remote counterpart of _needRefreshLocalDevice. It is also read in the finally block of
        /// UpdateDeviceList.
        /// </summary>
        private bool _needRefreshRemoteDevice = false;
        /// <summary>
        /// Number of scan tasks that have not yet finished. It is 0, 1 or 2. It is written by
        /// UpdateDeviceList and decremented under _asyncCountLock. It is volatile so that
        /// IsRefreshing on another thread sees the current value.
        /// </summary>
        private volatile int _asyncRefreshCount = 0;
        /// <summary>
        /// Makes the decrement and the test for zero one step, so exactly one scan sees zero and
        /// does the final view refresh and semaphore release.
        /// </summary>
        private object _asyncCountLock = new object();
        /// <summary>
        /// PCI functions from the latest local scan. The list object is created once and kept; its
        /// contents are replaced on every local scan.
        /// </summary>
        internal List<PCIDeviceInfo> PCIDeviceList;
        /// <summary>
        /// Keys are older chassis model names found in the ini files. Values are the ZALBERIO names
        /// shown instead. A match also sets the vendor to ZALBERIO.
        /// </summary>
        private Dictionary<string, string> _needRenameToZALBERIOChassisList = new Dictionary<string, string>()
        {
            {"PXIe-2301", "PXIe-62301" },
            {"PXIe-2590", "PXIe-62590" },
            {"PXIe-2780", "PXIe-62780" },
            {"PXES-2301", "PXIe-62301" },
            {"PXES-2590", "PXIe-62590" },
            {"PXES-2780", "PXIe-62780" },
            {"PXES-2785", "PXIe-62785" },
            {"PXES-2780RP", "PXIe-62780RP" },
            {"PXES-2314T", "PXIe-62314T" },
            {"PXES-2304T", "PXIe-62304T" },
            {"PXES-2305", "PXIe-62305"}
        };
        /// <summary>
        /// System module models found under old names are mapped to new names, and a match also
        /// sets the vendor. The map is applied to modules read from pxiesys.ini and to modules
        /// reported by a PXI system module driver.
        /// </summary>
        private Dictionary<string, string> _needRenameToZALBERIOSystemModuleList = new Dictionary<string, string>()
        {
            {"PXIe-3935", "PXIe-63935" },
            {"PXIe-3937", "PXIe-63937" },
            {"PXIe-3975", "PXIe-63975" },
            {"PXIe-3985", "PXIe-63985" },
            {"PXIe-3977", "PXIe-63977" },
            {"PXIe-3997", "PXIe-63997" },
            {"PXIe-3987", "PXIe-63987" },
            {"PXIe-3937-ADP", "PXIe-3123" },
            {"PXIe-3977-ADP", "PXIe-3125" },
            {"PXIe-3987-ADP", "PXIe-3127" },
            {"PXIe-2314T", "PXIe-62314T" },
            {"PXIe-2304T", "PXIe-62304T" },
            {"PXIe-3988", "PXIe-63988"}
        };
        private DateTime _lastUpdateTime = DateTime.MinValue;
        public DeviceController()
        {
            // All view calls below cast this DeviceView to IDeviceView. This includes calls made
            // from background threads.
            View = DeviceView.Instance;
        }
        public override IView View { get; set; }

        /// <summary>
        /// True from the moment UpdateDeviceList sets the counter until the last scan task
        /// decrements it to zero.
        /// </summary>
        public bool IsRefreshing => _asyncRefreshCount > 0;

        public override BaseModel Model { get; set; }

        /// <summary>
        /// Typed access to Model. The getter returns null when Model is not a DeviceNode, because
        /// it uses an as-cast.
        /// </summary>
        public DeviceNode DeviceManagerInfos
        {
            get
            {
                return Model as DeviceNode;
            }
            set
            {
                Model = value;
            }
        }

        /// <summary>
        /// Lazy singleton. The instance is created under the lock and never replaced, so returning
        /// it outside the lock always yields the same object.
        /// </summary>
        public static DeviceController Instance
        {
            get
            {
                lock (_singletonLock)
                {
                    if (instance == null)
                    {
                        instance = new DeviceController();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Rebuilds the device tree. Local and remote scans run in parallel, and both share one
        /// GallaDor refresh and one local driver version read. The option fields below are only
        /// written while _updateLock is held.
        /// </summary>
        public async void UpdateDeviceList(bool forceGallaDor, bool needChangeRM = true, bool needWaitRM = true, bool needRefreshLocalDevice = true, bool needRefreshRemoteDevice = false, bool needWaitRemoteRefresh = false)
        {
            // If another refresh holds the semaphore for more than 100 ms, this call does nothing
            // at all. The request is not queued or retried.
            if (_updateLock.WaitOne(100))
            {
                // Records that the catch block has already released the semaphore, so the finally
                // block does not release it a second time.
                bool isException = false;
                try
                {
                    // The options are copied into fields because the background scans,
                    // RefreshResourceManager and the finally block below read them after this
                    // method has moved on.
                    _needWaitResourceManager = needWaitRM;
                    _needChangeResourceManager = needChangeRM;
                    _needRefreshLocalDevice = needRefreshLocalDevice;
                    _needRefreshRemoteDevice = needRefreshRemoteDevice;
                    // Index 0 holds the local tree, whose first child is the container for chassis
                    // and local devices. Index 1 is the remote root. The scans below rely on this
                    // layout.
                    var rootNodes = DeviceNode.GetRootNodes();
                    (View as IDeviceView).SetDeviceTreeObject(rootNodes);
                    // The busy status is shown only when a scan will actually run. Otherwise the
                    // method just rebinds the tree and releases the lock in its finally block.
                    Mainview.Instance.SetRefreshStatus(_needRefreshLocalDevice || _needRefreshRemoteDevice);
                    if (_needRefreshLocalDevice || _needRefreshRemoteDevice)
                    {
                        // Holds only the scan tasks. The GallaDor and catalogue tasks are awaited
                        // inside the scans instead.
                        var tasks = new List<Task>();
                        //刷新GallaDor设备
                        Task tskGallaDor = RefreshGallaDorDevice(forceGallaDor);
                        //获取本地驱动版本信息
                        Task tskGetLocalDriverVersion = Task.Factory.StartNew((Action)GetLocalDriverVersionsTask);
                        // Set before either scan task starts, so the first scan to finish cannot
                        // see zero too early. With both flags true the counter is 2: the first
                        // finisher takes it to 1 and the second to 0, and that second one releases
                        // the semaphore.
                        _asyncRefreshCount = (_needRefreshLocalDevice ? 1 : 0) + (_needRefreshRemoteDevice ? 1 : 0);
                        if (_needRefreshLocalDevice)
                        {
                            (View as IDeviceView).SetBusy(rootNodes[0].Child[0], true);
                            (SystemConfigController.Instance.View as ISystemConfigView).SetBusy(true);
                            // Both shared tasks are passed in, so the local scan can wait for the
                            // GallaDor refresh before it reads devices and for the catalogue
                            // before the driver pass.
                            tasks.Add(Task.Factory.StartNew(() => AsyncGetAllLocalDevices(forceGallaDor, tskGallaDor, tskGetLocalDriverVersion)));
                        }
                        if (_needRefreshRemoteDevice)
                        {
                            (View as IDeviceView).SetBusy(rootNodes[1], true);
                            (SystemConfigController.Instance.View as ISystemConfigView).SetBusy(true);
                            // The remote scan gets the same shared GallaDor and catalogue tasks.
                            // needWaitRemoteRefresh adds an optional wait on the device status
                            // file queue first.
                            tasks.Add(Task.Factory.StartNew(() => AsyncGetAllRemoteDevices(tskGallaDor, tskGetLocalDriverVersion, needWaitRemoteRefresh)));
                        }
                        // The blocking WaitAll runs on a pool thread and is awaited, so the
                        // caller's thread is not blocked while the scans run. The semaphore is not
                        // released here; the last scan releases it.
                        await Task.Factory.StartNew(() =>
                        {
                            Task.WaitAll(tasks.ToArray());
                        });
                       
                    }

                }
                catch
                {
                    // A failure before or while the scans are being started gives the semaphore
                    // back right away, so a later refresh can still take it.
                    _updateLock.Release();
                    isException = true;
                }
                finally
                {
                    // The semaphore is released here only when no scan was started. When a scan
                    // was started, the scan that brings _asyncRefreshCount to zero releases it.
                    if (!isException && !_needRefreshLocalDevice && !_needRefreshRemoteDevice)
                    {
                        _updateLock.Release();
                    }
                }
            }
        }
        /// <summary>
        /// Runs on a pool thread. It builds the local tree, waits for the driver catalogue, clears
        /// the busy markers, then starts the driver and firmware pass over the local container.
        /// </summary>
        private void AsyncGetAllLocalDevices(bool forceGallaDor, Task tskGallaDor, Task getLoalDriverVersionTask)
        {
            try
            {
                // The argument array must match what GetAllLocalDevicesTask unpacks: element 0 is
                // the GallaDor refresh task and element 1 is the force flag.
                object[] param = new object[2] { tskGallaDor, forceGallaDor };
                GetAllLocalDevicesTask(param);
                // The driver pass reads LocalDriverVersions, LocalDriverInfoEx and the firmware
                // lists from the view, and GetLocalDriverVersionsTask stores them there. So this
                // wait must come before the pass starts.
                getLoalDriverVersionTask.Wait();
                (View as IDeviceView).SetBusy(DeviceNode.GetRootNodes()[0].Child[0], false);
                (SystemConfigController.Instance.View as ISystemConfigView).SetBusy(false);
                // Cleared before the driver pass, which asks DriverManager for remote driver data
                // for each device.
                DriverManager.ClearRemoteDriverCache();
                // This call is async void and returns before the pass finishes. The counter below
                // can therefore reach zero, and the tree can be refreshed, while driver details
                // are still being filled in. Each processed node is refreshed on its own.
                GetDriverFWInfoForAllDeviceTask(DeviceNode.GetRootNodes()[0].Child[0]); //在此获得所有本地设备的驱动或者固件信息
            }
            catch
            {

            }
            finally
            {
                // The finally block runs even when the scan throws, because the catch above is
                // empty. So the counter always drops and the semaphore is always released by the
                // last scan.
                lock (_asyncCountLock)
                {
                    _asyncRefreshCount--;
                    if (_asyncRefreshCount == 0)
                    {
                        (View as IDeviceView).RefreshDeviceTree();
                        Mainview.Instance.SetRefreshStatus(false);
                        (View as IDeviceView).ResumeTreeDisplay(false);
                        _updateLock.Release();
                    }
                }
            }
        }
        /// <summary>
        /// Order matters here. The GallaDor refresh must finish before the resource manager is
        /// prodded. PCI enumeration runs while the resource manager rewrites its ini files, and the
        /// ini files are only read after tskResMgr completes.
        /// </summary>
        private void GetAllLocalDevicesTask(object param)
        {
            // The object array is unpacked by position. It throws if a caller passes a different
            // layout.
            Task tskGallaDorRefresh = (param as object[])[0] as Task;
            bool forceGallaDor = (bool)(param as object[])[1];
            // The GallaDor refresh must be finished before the resource manager step and the
            // GallaDor database reads below.
            tskGallaDorRefresh.Wait();
            // Runs the resource manager wait in parallel with the PCI enumeration below. It
            // returns at once when no wait was requested.
            Task tskResMgr = Task.Factory.StartNew(RefreshResourceManager);

            // Started now and awaited only at the end, and only if some PCI device needs a driver
            // mapping.
            Task<Dictionary<string, DriverMappingInfo>> tskLoadDriverMappingInfo = DriverMappingUtility.ReLoadDriverMappingInfo();

            // The local container. Chassis nodes and root-level peripherals are added under it.
            var root = DeviceNode.GetRootNodes()[0].Child[0];
            List<PCIDeviceInfo> pciDevList = new List<PCIDeviceInfo>();
            // The container is emptied first, so every Find under root in this method sees only
            // nodes made earlier in this same pass. For example, two chassis numbers that report
            // the same serial number share one node.
            root.Child.Clear();
            // Fills a fresh list that the slot matching, GallaDor matching and no-driver steps
            // below all use. PCIDeviceList gets a copy of its entries.
            EnumeratePCIDevice(pciDevList);
            if (PCIDeviceList == null)
            {
                PCIDeviceList = new List<PCIDeviceInfo>();
            }
            PCIDeviceList.Clear();
            PCIDeviceList.AddRange(pciDevList);
            // The ini files are read only after RefreshResourceManager has returned, so they
            // reflect the resource manager's latest write or its 20 s timeout.
            tskResMgr.Wait();
            //Construct and Update infomation
            var chassisList = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, "System", "ChassisList", string.Empty).Split(',');
            var pxiChassisList = IniReader.ReadString(BELDEVIAConstants.pxisys_ini_path, "System", "ChassisList", string.Empty).Split(',');
            List<string> pChassisList = new List<string>(chassisList);
            pChassisList.AddRange(pxiChassisList);

            // Chassis numbers are compared as raw strings, so a number present in both files is
            // handled once. It is handled as PXIe because isnewpxie checks the pxiesys list.
            var union = pChassisList.Distinct();
            // Gives chassis without a serial number distinct placeholder keys: InvalidSN1,
            // InvalidSN2 and so on, in the order they are met.
            int invalidSNCount = 1;
            foreach (var i in union)
            {
                if (i == string.Empty)
                {
                    continue;
                }
                // A chassis listed in pxiesys.ini uses that file for everything below. Otherwise
                // pxisys.ini is used.
                bool isnewpxie = chassisList.Contains(i);
                var tmpIniPath = isnewpxie ? BELDEVIAConstants.pxiesys_ini_path : BELDEVIAConstants.pxisys_ini_path;
                string chassisSN = string.Empty;
                if (isnewpxie)
                {
                    // The serial number is the key used to find or create the chassis node.
                    chassisSN = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "SerialNumber", string.Empty);
                    if (chassisSN == string.Empty)
                    {
                        // A section with neither Vendor nor Model is skipped without a message. A
                        // section with either of them but no serial number produces a warning and
                        // a placeholder key, so the chassis still shows up.
                        if (string.IsNullOrEmpty(IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "Vendor", string.Empty)) &&
                            string.IsNullOrEmpty(IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "Model", string.Empty)))
                        {
                            continue;
                        }
                        else
                        {
                            string model = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "Model", string.Empty);
                            string message = "The chassis serial number [" + chassisSN + "] of Chassis" + i.Trim() + "(" + model + ") is invalid, please contact the Vendor of chassis to fix.";
                            (View as IDeviceView).ShowMessageBox(message);
                            // For example, the first such chassis becomes InvalidSN1 and the next
                            // InvalidSN2.
                            chassisSN = string.Format("InvalidSN{0}", invalidSNCount++);
                        }
                    }
                }
                else
                {
                    // PXI-only chassis have no serial number lookup and are keyed by number. For
                    // example, " 2" becomes PXIChassis_2.
                    chassisSN = "PXIChassis_" + i.Trim();
                }
                ChassisInfo newChassis = null;
                DeviceNode newChassisNode = null;
                // Because the container was cleared, this finds a node only when an earlier
                // chassis in this pass had the same key. The later chassis then overwrites that
                // node's fields.
                if ((newChassisNode = root.Child.Find(c => (c.Tag as ChassisInfo)?.SN == chassisSN)) == null)
                {
                    newChassisNode = new DeviceNode();
                    newChassis = new ChassisInfo();
                    newChassisNode.Tag = newChassis;
                    newChassisNode.ParentNode = root;
                    newChassisNode.Type = NodeType.Chassis;
                    root.Child.Add(newChassisNode);
                }
                else
                {
                    newChassis = newChassisNode.Tag as ChassisInfo;
                }
                newChassis.Name = "Chassis" + i.Trim();
                newChassis.Vendor = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "Vendor", string.Empty);
                newChassis.Model = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "Model", string.Empty);
                newChassis.SN = chassisSN;
                // Convert.ToInt32 accepts surrounding spaces but throws on anything that is not a
                // number. Such an exception leaves this method and ends the local scan in the
                // caller's empty catch.
                newChassis.Number = Convert.ToInt32(i);
                // The node was already added above, so a chassis without vendor or model stays in
                // the tree with its name and number, but without slots or a system module.
                if (newChassis.Vendor == string.Empty || newChassis.Model == string.Empty)
                {
                    continue;
                }
                else
                {
                    // Older chassis model names are mapped to their ZALBERIO names. The vendor is
                    // changed only when the model is on that list.
                    if (_needRenameToZALBERIOChassisList.ContainsKey(newChassis.Model))
                    {
                        newChassis.Model = _needRenameToZALBERIOChassisList[newChassis.Model];
                        newChassis.Vendor = "ZALBERIO";
                    }
                }
                // For a PXIe chassis the same SlotList value is parsed into both slot lists. The
                // union built further down removes the doubled entries.
                if (isnewpxie)
                {
                    var pxieslotlist = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "SlotList", string.Empty);
                    ListStringToListInt(pxieslotlist.Trim(), ',', newChassis.PXIeSlotList);
                }
                var slotlist = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "SlotList", string.Empty);
                ListStringToListInt(slotlist.Trim(), ',', newChassis.PXISlotList);
                //Read Trigger Bus ListString
                var triggerbuslist = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "TriggerBusList", string.Empty);
                // The trigger bus list and its slot map are cleared before filling. This matters
                // when a node is reused for a duplicate serial number.
                newChassis.TriggerBusList.Clear();
                ListStringToListInt(triggerbuslist.Trim(), ',', newChassis.TriggerBusList);
                //Read all Trigger Bus Slot Lists
                newChassis.TrigerBusSlots.Clear();
                // Each bus has its own ini section. For example, bus 2 of chassis 1 is read from
                // section Chassis1TriggerBus2.
                foreach (var j in newChassis.TriggerBusList)
                {
                    newChassis.TrigerBusSlots.Add(j, new List<int>());
                    var busslotlist = IniReader.ReadString(tmpIniPath, $"Chassis{i.Trim()}TriggerBus{j}", "SlotList", string.Empty);
                    ListStringToListInt(busslotlist.Trim(), ',', newChassis.TrigerBusSlots[j]);
                }
                newChassis.TriggerManager = IniReader.ReadString(tmpIniPath, "Chassis" + i.Trim(), "TriggerManager", string.Empty);
                // For example: PXIe-62780 "Chassis1".
                newChassisNode.DisplayName = newChassis.Model + " \"" + newChassis.Name + "\"";
                newChassisNode.AliasName = newChassis.Name;
                if (isnewpxie)
                {
                    // Slot 1 of a PXIe chassis holds the system module. Its address and instance
                    // name come from that slot's section.
                    var sysmoduleslotname = $"chassis{i.Trim()}Slot{1}";
                    var sysModAddrInfo = IniReader.ReadString(tmpIniPath, sysmoduleslotname, "AddressInfo", string.Empty);
                    var instanceName = IniReader.ReadString(tmpIniPath, sysmoduleslotname, "InstanceName", string.Empty);
                    SystemModuelInfo newSysModule = null;
                    DeviceNode newSysModuleNode = null;
                    // An existing system module under this chassis is reused when its AddressInfo
                    // matches. Otherwise a new node is added.
                    if ((newSysModuleNode = newChassisNode.Child.Find(c => ((c.Tag is SystemModuelInfo) && (c.Tag as SystemModuelInfo).AddressInfo == sysModAddrInfo))) == null)
                    {
                        newSysModuleNode = new DeviceNode();
                        newSysModule = new SystemModuelInfo();
                        newSysModuleNode.Tag = newSysModule;
                        newSysModuleNode.Type = NodeType.SystemModule;
                        newSysModuleNode.ParentNode = newChassisNode;
                        newChassisNode.Child.Add(newSysModuleNode);
                    }
                    else
                    {
                        newSysModule = newSysModuleNode.Tag as SystemModuelInfo;
                    }
                    newSysModule.AddressInfo = sysModAddrInfo;
                    // The name, for example Chassis1Slot1, is also the ini section from which
                    // Vendor and Model are read.
                    newSysModule.Name = string.Format("{0}{1}{2}{3}", "Chassis", i.Trim(), "Slot", 1);
                    newSysModule.InstanceName = instanceName;
                    newSysModule.Vendor = IniReader.ReadString(tmpIniPath, newSysModule.Name, "Vendor", string.Empty);
                    newSysModule.Model = IniReader.ReadString(tmpIniPath, newSysModule.Name, "Model", string.Empty);
                    newSysModule.SlotNumber = 1;
                    if (_needRenameToZALBERIOSystemModuleList.ContainsKey(newSysModule.Model))
                    {
                        newSysModule.Model = _needRenameToZALBERIOSystemModuleList[newSysModule.Model];
                        newSysModule.Vendor = "ZALBERIO";
                    }
                    // The address is split on ':' with empty pieces dropped. Pieces 1 to 3 are
                    // bus, device and function, so X:4:0:1 gives bus 4, device 0, function 1. On a
                    // parse failure the node keeps no display name or alias.
                    try
                    {
                        var parts = sysModAddrInfo.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        newSysModule.PCIBus = Convert.ToInt32(parts[1]);
                        newSysModule.PCIDevice = Convert.ToInt32(parts[2]);
                        newSysModule.PCIFunc = Convert.ToInt32(parts[3]);
                        newSysModuleNode.DisplayName = $"{newSysModule.SlotNumber}: {newSysModule.Model} \"{newSysModule.Name}\"";
                        newSysModuleNode.AliasName = newSysModule.Name;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // PXI chassis have no system module section. Instead, all system module
                    // drivers are loaded, and the first one reporting at least one module
                    // describes slot 1. The drivers are unloaded again at the end of this branch.
                    PXISASystemModuleProber prober = new PXISASystemModuleProber();
                    prober.LoadAllModulesDriver();
                    SystemModuleDriverOperator chassisOperator = null;
                    foreach (var driver in prober.LoadedOperators)
                    {
                        if (driver.Value.GetModuleCount() > 0)
                        {
                            chassisOperator = driver.Value;
                            break;
                        }
                    }
                    SystemModuelInfo newSysModule = null;
                    DeviceNode newSysModuleNode = null;
                    // Unlike the PXIe branch, a new system module node is always added here. There
                    // is no reuse by address.
                    newSysModuleNode = new DeviceNode();
                    newSysModule = new SystemModuelInfo();
                    newSysModuleNode.Tag = newSysModule;
                    newSysModuleNode.Type = NodeType.SystemModule;
                    newSysModuleNode.ParentNode = newChassisNode;
                    newChassisNode.Child.Add(newSysModuleNode);
                    if (chassisOperator != null)
                    {
                        // Module 1's value is parsed the same way as the PXIe address: pieces 1 to
                        // 3 after splitting on ':'.
                        var infoKV = chassisOperator.GetModuleName(1);
                        newSysModule.AddressInfo = infoKV.Value;
                        newSysModule.Name = "Chassis" + i.Trim() + "Slot1";
                        var parts = infoKV.Value.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        newSysModule.PCIBus = Convert.ToInt32(parts[1]);
                        newSysModule.PCIDevice = Convert.ToInt32(parts[2]);
                        newSysModule.PCIFunc = Convert.ToInt32(parts[3]);
                        newSysModule.SlotNumber = 1;
                        // The driver's own vendor and model are kept in the raw fields before the
                        // rename map may replace the displayed ones.
                        newSysModule.Vendor = newSysModule._RawVendor = chassisOperator.Vendor;
                        newSysModule.Model = newSysModule._RawModel = chassisOperator.Model;
                        if (_needRenameToZALBERIOSystemModuleList.ContainsKey(newSysModule.Model))
                        {
                            newSysModule.Model = _needRenameToZALBERIOSystemModuleList[newSysModule.Model];
                            newSysModule.Vendor = "ZALBERIO";
                        }
                    }
                    else
                    {
                        // With no responding driver, the system module still appears, with
                        // placeholder names and -1 for every PCI number.
                        newSysModule.AddressInfo = "";
                        newSysModule.Name = "Chassis" + i.Trim() + "Slot1";
                        newSysModule.Vendor = "Unknown Vendor";
                        newSysModule.Model = "Unknown Model";
                        newSysModule.PCIBus = -1;
                        newSysModule.PCIDevice = -1;
                        newSysModule.PCIFunc = -1;
                        newSysModule.SlotNumber = 1;
                    }
                    newSysModuleNode.DisplayName = $"{newSysModule.SlotNumber}: {newSysModule.Model} \"{newSysModule.Name}\"";
                    newSysModuleNode.AliasName = newSysModule.Name;
                    prober.UnloadAll();
                }
                // The union of both slot lists, without duplicates. Slot 1 is skipped because it
                // was handled as the system module above.
                List<int> pxiSlotList = new List<int>(newChassis.PXIeSlotList);
                pxiSlotList.AddRange(newChassis.PXISlotList);
                var slotRepeatRemovedList = pxiSlotList.Distinct();
                foreach (var j in slotRepeatRemovedList)
                {
                    if (j == 1)
                        continue;
                    // For example, Chassis1Slot3. This section name is looked up in both ini files
                    // below.
                    var slotnameinChassis = $"{"Chassis"}{i.Trim()}{"Slot"}{j}";
                    // Slot details are always looked up in pxiesys.ini, even for PXI chassis. An
                    // empty Model sends the slot to the PCI-matching branch, which uses
                    // pxisys.ini.
                    var slotModel = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, slotnameinChassis, "Model", string.Empty);
                    PeripheralInfo peripheralDev = null;
                    if (slotModel != string.Empty)
                    {
                        peripheralDev = new PeripheralInfo() { Type = PeripheralType.Standard };
                        peripheralDev.Model = slotModel;
                        peripheralDev.Vendor = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, slotnameinChassis, "Vendor", string.Empty);
                        peripheralDev.InstanceName = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, slotnameinChassis, "InstanceName", string.Empty);
                        peripheralDev.AddressInfo = IniReader.ReadString(BELDEVIAConstants.pxiesys_ini_path, slotnameinChassis, "AddressInfo", string.Empty);
                        // The serial number is the text after the last '#', cut at the first space
                        // or '('. For example, an instance name ending in #12345 (x) gives 12345.
                        if (peripheralDev.InstanceName.Contains("#"))
                        {
                            var tmpSN = peripheralDev.InstanceName.Substring(peripheralDev.InstanceName.LastIndexOf('#') + 1);
                            peripheralDev.SN = tmpSN.Split(' ', '(')[0];
                        }
                        peripheralDev.SlotNumber = j;
                        // Rewritten to the PXI0:: form that the other branches build. The match on
                        // AddressInfo near the end of this loop relies on that form.
                        peripheralDev.AddressInfo = peripheralDev.AddressInfo.Replace("PXI::", "PXI0::");
                        peripheralDev.Name = $"PXI{i.Trim()}Slot{j}";
                        // A device is treated as a SeeSharp candidate when its vendor starts with
                        // the first listed prefix. It also qualifies when its vendor starts with
                        // the second prefix and its model, with dashes removed, is in the OEM
                        // model list.
                        if (peripheralDev.Vendor.StartsWith(SeeSharp.SeeSharpConstants.Vendors[SeeSharp.SeeSharpVendor.ADLink]) ||
                            (peripheralDev.Vendor.StartsWith(SeeSharp.SeeSharpConstants.Vendors[SeeSharp.SeeSharpVendor.ZALBERIO]) &&
                                SeeSharp.SeeSharpConstants.ZALBERIO_OEM_Models.Contains(peripheralDev.Model.Replace("-", ""))))
                        {
                            if (peripheralDev.Vendor.StartsWith(SeeSharp.SeeSharpConstants.Vendors[SeeSharp.SeeSharpVendor.ADLink]))
                            {
                                // ADLink models are renamed into the ZALBERIO numbering by
                                // inserting 6 after every dash. For example, "PXIe-9529" becomes
                                // "PXIe-69529".
                                peripheralDev.Model = peripheralDev.Model.Replace("-", "-6");
                                peripheralDev.Vendor = "ZALBERIO";
                            }
                            string modelWithoutDash = peripheralDev.Model.Replace("-", "");
                            // The default driver key is JY plus the model without dashes. For
                            // example, PXIe-69529 gives JYPXIe69529. It is replaced by the key of
                            // the first driver config whose ModelsConfig lists the dashless model.
                            string driverKeyname = string.Format("JY{0}", peripheralDev.Model.Replace("-", ""));
                            if (SeeSharp.SeeSharpDriverConfig.ConfigList != null)
                            {
                                foreach (var c in SeeSharp.SeeSharpDriverConfig.ConfigList)
                                {
                                    if (c.Value.ModelsConfig.ContainsKey(modelWithoutDash))
                                    {
                                        driverKeyname = c.Key;
                                        break;
                                    }
                                }
                            }
                            // Without a matching driver config, the slot stays a plain Standard
                            // peripheral.
                            if (SeeSharp.SeeSharpDriverConfig.ConfigList != null && SeeSharp.SeeSharpDriverConfig.ConfigList.ContainsKey(driverKeyname))
                            {
                                var driverFile = SeeSharp.SeeSharpDriverConfig.ConfigList[driverKeyname].GetDriverFullPath();
                                SeeSharp.SeeSharpDriverInfo seeSharpDriver = null;
                                // Driver details are filled only when the driver file exists and
                                // its assembly loads. Otherwise the device is still flagged
                                // SeeSharp, but its DriverInfo stays null.
                                if (File.Exists(driverFile))
                                {
                                    Assembly assembly = null;
                                    try
                                    {
                                        assembly = SeeSharp.SeeSharpDriverCache.GetDriverAssembly(driverFile);
                                    }
                                    catch
                                    {
                                    }
                                    if (assembly != null)
                                    {
                                        seeSharpDriver = new SeeSharp.SeeSharpDriverInfo();
                                        seeSharpDriver.DriverName = SeeSharp.SeeSharpDriverConfig.ConfigList[driverKeyname].DriverName;
                                        seeSharpDriver.DriverPath = driverFile;
                                        seeSharpDriver.Updating = false;
                                        try
                                        {
                                            // GetAssemblyAttribute hands null to the selector when
                                            // the attribute is missing. The selector then throws,
                                            // and the catch leaves Company or DriverVersion unset.
                                            seeSharpDriver.Company = GetAssemblyAttribute<AssemblyCompanyAttribute>(assembly, (a) => a.Company);
                                            seeSharpDriver.DriverVersion = GetAssemblyAttribute<AssemblyFileVersionAttribute>(assembly, (a) => a.Version);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                peripheralDev.Type = PeripheralType.Standard | PeripheralType.SeeSharp;
                                var seeSharpDevice = new SeeSharpDeviceModel();
                                seeSharpDevice.Vendor = peripheralDev.Vendor;
                                seeSharpDevice.Model = peripheralDev.Model;
                                seeSharpDevice.DriverInfo = seeSharpDriver;
                                //获取驱动信息
                                var seeSharpDeviceInfo = new SeeSharp.Device.Common.SeeSharpDeviceInfo(peripheralDev.Model);
                                seeSharpDeviceInfo.DriverInfo = seeSharpDriver;
                                // SeeSharp devices in chassis slots are identified by slot number.
                                // The DeviceIDType and DeviceID pair is what the later SeeSharp
                                // scan compares.
                                seeSharpDeviceInfo.DeviceIDType = SeeSharp.Device.Common.DeviceIDType.SlotNumber;
                                seeSharpDeviceInfo.DeviceID = j;
                                seeSharpDevice.DeviceInfo = seeSharpDeviceInfo;
                                peripheralDev.Tag = seeSharpDevice;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // Slots without a pxiesys.ini model are tied to hardware through the
                            // bus and device numbers that pxisys.ini records for the slot.
                            int busNumInIni = Utility.ToInt32(IniReader.ReadString(BELDEVIAConstants.pxisys_ini_path, slotnameinChassis, "PCIBusNumber", string.Empty), false);
                            int devNumInIni = Utility.ToInt32(IniReader.ReadString(BELDEVIAConstants.pxisys_ini_path, slotnameinChassis, "PCIDeviceNumber", string.Empty), false);
                            // The PCI function is not compared, so the first enumerated function
                            // with that bus and device is used. A slot with no match is skipped.
                            PCIDeviceInfo slotPciDev = pciDevList.Find(t => t.PCIBus == busNumInIni && t.PCIDevice == devNumInIni);
                            if (slotPciDev == null)
                            {
                                continue;
                            }
                            peripheralDev = new PeripheralInfo() { Type = PeripheralType.Standard };
                            bool isSeeSharpDevice = false;
                            // Only devices with the first listed vendor prefix are tried as
                            // SeeSharp devices. All others go straight to the plain naming below.
                            if (slotPciDev.Vendor.StartsWith(SeeSharp.SeeSharpConstants.Vendors[SeeSharp.SeeSharpVendor.ADLink]))
                            {
                                // Finds the first run of digits in the description. For example,
                                // PCI-9524 Card gives start 4 and end 8, so the digits are 9524.
                                int charIndex = 0;
                                int numberStart = -1;
                                int numberEnd = -1;
                                for (; charIndex < slotPciDev.Desc.Length; charIndex++)
                                {
                                    if (numberStart < 0 && slotPciDev.Desc[charIndex] >= '0' && slotPciDev.Desc[charIndex] <= '9')
                                    {
                                        numberStart = charIndex;
                                    }
                                    else if (numberStart > 0 && (slotPciDev.Desc[charIndex] < '0' || slotPciDev.Desc[charIndex] > '9'))
                                    {
                                        numberEnd = charIndex;
                                        break;
                                    }
                                }
                                string seeSharpModel = string.Empty;
                                string seeSharpDriverKey = string.Empty;
                                if (numberStart >= 0)
                                {
                                    numberEnd = numberEnd > 0 ? numberEnd : charIndex;
                                    // The digits are turned into a SeeSharp model and driver key.
                                    // For example, 9524 gives the model PXI-69524 and the key
                                    // JYPXI69524.
                                    seeSharpModel = string.Format("PXI-6{0}", slotPciDev.Desc.Substring(numberStart, numberEnd - numberStart));
                                    seeSharpDriverKey = string.Format("JY{0}", seeSharpModel.Replace("-", ""));
                                }
                                // With no config for the derived key, or no digits at all, the
                                // slot falls through to the plain naming.
                                if (SeeSharp.SeeSharpDriverConfig.ConfigList == null || !SeeSharp.SeeSharpDriverConfig.ConfigList.ContainsKey(seeSharpDriverKey))
                                {
                                    isSeeSharpDevice = false;
                                }
                                else
                                {
                                    var driverFile = SeeSharp.SeeSharpDriverConfig.ConfigList[seeSharpDriverKey].GetDriverFullPath();
                                    SeeSharp.SeeSharpDriverInfo seeSharpDriver = null;
                                    if (File.Exists(driverFile))
                                    {
                                        Assembly assembly = null;
                                        try
                                        {
                                            assembly = SeeSharp.SeeSharpDriverCache.GetDriverAssembly(driverFile);
                                        }
                                        catch
                                        {
                                        }
                                        if (assembly != null)
                                        {
                                            seeSharpDriver = new SeeSharp.SeeSharpDriverInfo();
                                            seeSharpDriver.DriverName = SeeSharp.SeeSharpDriverConfig.ConfigList[seeSharpDriverKey].DriverName;
                                            seeSharpDriver.DriverPath = driverFile;
                                            seeSharpDriver.Updating = false;
                                            try
                                            {
                                                seeSharpDriver.Company = GetAssemblyAttribute<AssemblyCompanyAttribute>(assembly, (a) => a.Company);
                                                seeSharpDriver.DriverVersion = GetAssemblyAttribute<AssemblyFileVersionAttribute>(assembly, (a) => a.Version);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    isSeeSharpDevice = true;
                                    peripheralDev.Model = seeSharpModel;
                                    peripheralDev.SlotNumber = j;
                                    // The address always uses function 0. For example, bus 5,
                                    // device 12 gives PXI0::5-12.0::INSTR and the instance name
                                    // PXI5::12::INSTR.
                                    peripheralDev.AddressInfo = string.Format("PXI0::{0}-{1}.{2}::INSTR", busNumInIni, devNumInIni, 0);
                                    peripheralDev.InstanceName = string.Format("PXI{0}::{1}::INSTR", busNumInIni, devNumInIni);
                                    peripheralDev.Vendor = "ZALBERIO";
                                    peripheralDev.Name = $"PXI{i.Trim()}Slot{j}";
                                    peripheralDev.Type = PeripheralType.Standard | PeripheralType.SeeSharp;
                                    var seeSharpDevice = new SeeSharpDeviceModel();
                                    seeSharpDevice.Vendor = peripheralDev.Vendor;
                                    seeSharpDevice.Model = peripheralDev.Model;
                                    seeSharpDevice.DriverInfo = seeSharpDriver;
                                    var seeSharpDeviceInfo = new SeeSharp.Device.Common.SeeSharpDeviceInfo(seeSharpModel);
                                    seeSharpDeviceInfo.DriverInfo = seeSharpDriver;
                                    seeSharpDeviceInfo.DeviceIDType = SeeSharp.Device.Common.DeviceIDType.SlotNumber;
                                    seeSharpDeviceInfo.DeviceID = j;
                                    seeSharpDevice.DeviceInfo = seeSharpDeviceInfo;
                                    peripheralDev.Tag = seeSharpDevice;
                                }
                            }
                            if (!isSeeSharpDevice)
                            {
                                // For example, a description PCI 6220 becomes PCI6220 after
                                // removing spaces and then PXI6220.
                                peripheralDev.Model = slotPciDev.Desc.Replace("ADLINK", "").Replace(" ", "").Replace("PCI", "PXI");
                                peripheralDev.SlotNumber = j;
                                peripheralDev.AddressInfo = string.Format("PXI0::{0}-{1}.{2}::INSTR", busNumInIni, devNumInIni, 0);
                                peripheralDev.InstanceName = string.Format("PXI{0}::{1}::INSTR", busNumInIni, devNumInIni);
                                peripheralDev.Vendor = slotPciDev.Vendor;
                                peripheralDev.Name = $"PXI{i.Trim()}Slot{j}";
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure while reading or parsing this slot skips it. The rest of
                            // the chassis is still processed.
                            continue;
                        }
                    }
                    DeviceNode newPeripheralNode = null;
                    // A peripheral under this chassis with the same AddressInfo is updated with
                    // CopyFrom. Otherwise a new node is added, so slots that produce the same
                    // address end up in one node.
                    if ((newPeripheralNode = newChassisNode.Child.Find(c => ((c.Tag is PeripheralInfo) && (c.Tag as PeripheralInfo).AddressInfo == peripheralDev.AddressInfo))) == null)
                    {
                        newPeripheralNode = new DeviceNode();
                        newPeripheralNode.Tag = peripheralDev;
                        newPeripheralNode.Type = NodeType.Peripheral;
                        newPeripheralNode.ParentNode = newChassisNode;
                        newChassisNode.Child.Add(newPeripheralNode);
                    }
                    else
                    {
                        (newPeripheralNode.Tag as PeripheralInfo).CopyFrom(peripheralDev);
                    }
                    // For example: 3: PXIe-69529.
                    newPeripheralNode.DisplayName = $"{peripheralDev.SlotNumber}: {peripheralDev.Model}";
                    newPeripheralNode.AliasName = peripheralDev.Name;
                }
            }
            List<GallaDorDeviceModel> galladorlist;
            try
            {
                // Only devices whose registry path starts with SYSTEM are loaded. If the database
                // cannot be read, it counts as empty and no GallaDor devices are listed.
                galladorlist = GallaDorDBAccess.LoadDeviceInfo("select * from DeviceInfo where REGISTRYCFGPATH LIKE 'SYSTEM%'");
            }
            catch
            {
                galladorlist = new List<GallaDorDeviceModel>();
            }
            foreach (var item in galladorlist)
            {
                // Gold image devices get a model from their platform type. PID 30737 gives the
                // 1011 suffix and any other PID gives 1010, so PCIe with PID 30737 becomes
                // PCIe1011. Without a platform type, the prefix PXIe is used.
                if (item.isGoldImage())
                {
                    if (!string.IsNullOrWhiteSpace(item.PlatformType))
                    {
                        item._model = item.PID == 30737 ? item.PlatformType + "1011" : item.PlatformType + "1010";
                    }
                    else
                    {
                        item._model = item.PID == 30737 ? "PXIe1011" : "PXIe1010";
                    }
                }

                // For a disconnected device, every node that FindGallaDorNodeBySN finds for its
                // serial number is detached from its parent first. Then a root-level entry built
                // from the database is added.
                if (!item.Connected)
                {
                    DeviceNode gallaDorNode = new DeviceNode();
                    PeripheralInfo gallaDorPeriph = new PeripheralInfo() { Type = PeripheralType.GallaDor };
                    gallaDorNode.Tag = gallaDorPeriph;
                    gallaDorNode.DisplayName = item.Model + " \"" + item.AliasName + "\"";
                    gallaDorNode.AliasName = item.AliasName;
                    gallaDorNode.Type = NodeType.Peripheral;
                    gallaDorNode.ParentNode = root;
                    gallaDorPeriph.Tag = item;
                    gallaDorPeriph.Model = item.Model;
                    gallaDorPeriph.Vendor = item.Vendor;
                    gallaDorPeriph.SN = item.SerialNumber;
                    gallaDorPeriph.InstanceName = item.AliasName;
                    gallaDorPeriph.Name = item.AliasName;
                    var deviceNodes = root.FindGallaDorNodeBySN(item.SerialNumber);
                    if (deviceNodes != null && deviceNodes.Count > 0)
                    {
                        for (int i = 0; i < deviceNodes.Count; i++)
                        {
                            deviceNodes[i].ParentNode.Child.Remove(deviceNodes[i]);
                        }
                    }
                    root.Child.Add(gallaDorNode);
                }
                else
                {
                    PCIDeviceInfo pxiDevInfo = null;
                    List<DeviceNode> nodes = null;
                    bool isUsbDevice = false;
                    bool isDDADevice = false;
                    // USB and DDA devices have no PCI address, so they are matched by
                    // DeviceBasePath, and no slot or address is set for them below.
                    if (item.PlatformType != null && item.PlatformType.StartsWith("USB"))
                    {
                        nodes = root.FindPeripheralNode(item.DeviceBasePath);
                        isUsbDevice = true;
                    }
                    else if (item.PlatformType != null && item.PlatformType.StartsWith("DDA"))
                    {
                        nodes = root.FindPeripheralNode(item.DeviceBasePath);
                        isDDADevice = true;
                    }
                    else
                    {
                        // The device instance ID is the text between the \Enum\ segment and the
                        // first \Device in the registry path. For example,
                        // ...\Enum\PCI\VEN_A&DEV_B\4&1\Device Parameters gives
                        // PCI\VEN_A&DEV_B\4&1.
                        var strRegistryCfgPath = item.RegistryCfgPath.Substring(item.RegistryCfgPath.IndexOf(@"\Enum\") + @"\Enum\".Length);
                        var gallaDorInstance = strRegistryCfgPath.Substring(0, strRegistryCfgPath.IndexOf(@"\Device"));
                        // The ID of a multifunction child is replaced by its parent PCI device, so
                        // it can match the enumerated list.
                        if (gallaDorInstance.StartsWith(@"MF\PCI#VEN"))
                        {
                            gallaDorInstance = PCIeDeviceRelationHelper.GetParentDeviceFromChildRegistry(gallaDorInstance);
                        }
                        // A GallaDor PCI device that the current enumeration did not find is left
                        // out of the tree entirely.
                        pxiDevInfo = pciDevList.Find(t => t.Instance == gallaDorInstance);
                        if (pxiDevInfo == null)
                        {
                            continue;
                        }
                        // Looks for existing slot nodes at the same bus and device, so a chassis
                        // slot can take on the GallaDor details.
                        nodes = root.FindPeripheralNode(pxiDevInfo.PCIBus, pxiDevInfo.PCIDevice);
                    }
                    // With no existing node, the device is added at root level. Only PCI devices
                    // get a slot number and a PXI0::bus-device.function address.
                    if (nodes == null || nodes.Count == 0)
                    {
                        DeviceNode gallaDorNode = new DeviceNode();
                        PeripheralInfo gallaDorPeriph = new PeripheralInfo() { Type = PeripheralType.GallaDor };
                        gallaDorNode.Tag = gallaDorPeriph;
                        gallaDorNode.Type = NodeType.Peripheral;
                        gallaDorNode.ParentNode = root;
                        gallaDorPeriph.Tag = item;
                        gallaDorPeriph.Model = item.Model;
                        gallaDorPeriph.Vendor = item.Vendor;
                        if (!isUsbDevice && !isDDADevice)
                        {
                            gallaDorPeriph.SlotNumber = item.SlotNumber;
                            gallaDorPeriph.AddressInfo = string.Format("PXI0::{0}-{1}.{2}::INSTR", pxiDevInfo.PCIBus, pxiDevInfo.PCIDevice, pxiDevInfo.PCIFunc);
                        }
                        gallaDorPeriph.SN = item.SerialNumber;
                        gallaDorPeriph.InstanceName = item.AliasName;
                        gallaDorPeriph.Name = item.AliasName;
                        gallaDorPeriph.DeviceBasePath = item.DeviceBasePath;
                        // Only models starting with PXI show their slot. For example: 4: PXIe-1
                        // "Dev1". Other models show Model "Alias".
                        if (item.Model.StartsWith("PXI"))
                        {
                            gallaDorNode.DisplayName = $"{item.SlotNumber}: {item.Model} \"{item.AliasName}\"";
                        }
                        else
                        {
                            gallaDorNode.DisplayName = item.Model + " \"" + item.AliasName + "\"";
                        }
                        gallaDorNode.AliasName = gallaDorPeriph.Name;
                        root.Child.Add(gallaDorNode);
                    }
                    else if (nodes.Count == 1 || nodes.Count == 2)
                    {
                        //如果同时存在统一地址的设备，且不是chassis，那么以chassis类型的node为主，所以需要删除不
                        DeviceNode tmpNode = nodes[0];
                        if (nodes.Count == 2)
                        {
                            if (nodes[0].ParentNode.Type != NodeType.Chassis)
                            {
                                tmpNode = nodes[1];
                                root.DeleteNode(nodes[0]);
                            }
                            else if (nodes[1].ParentNode.Type != NodeType.Chassis)
                            {
                                root.DeleteNode(nodes[1]);
                            }
                        }
                        PeripheralInfo gallaDorPeriph = tmpNode.Tag as PeripheralInfo;
                        // The GallaDor flag is OR-ed in, so a node found by the slot scan keeps
                        // its Standard or SeeSharp flags.
                        gallaDorPeriph.Type |= PeripheralType.GallaDor;
                        gallaDorPeriph.Tag = item;
                        gallaDorPeriph.Model = item.Model;
                        gallaDorPeriph.Vendor = item.Vendor;
                        gallaDorPeriph.SlotNumber = item.SlotNumber;
                        gallaDorPeriph.SN = item.SerialNumber;
                        gallaDorPeriph.InstanceName = item.AliasName;
                        gallaDorPeriph.Name = item.AliasName;
                        if (item.Model.StartsWith("PXI"))
                        {
                            tmpNode.DisplayName = $"{item.SlotNumber}: {item.Model} \"{item.AliasName}\"";
                        }
                        else
                        {
                            tmpNode.DisplayName = item.Model + " \"" + item.AliasName + "\"";
                        }
                        tmpNode.AliasName = gallaDorPeriph.Name;
                    }
                }
            }

            // The whole low-cost USB table is read. A failed read counts as no devices.
            List<JYUSBDeviceModel> jYUSBDevices;
            try
            {
                jYUSBDevices = JYUSBDBAccess.LoadDeviceInfo("select * from DeviceInfo");
            }
            catch
            {
                jYUSBDevices = new List<JYUSBDeviceModel>();
            }
            foreach (var item in jYUSBDevices)
            {
                // Same replacement as for disconnected GallaDor devices: nodes found by this
                // serial number are detached, then a root-level entry is added.
                if (!item.Connected)
                {
                    DeviceNode gallaDorNode = new DeviceNode();
                    PeripheralInfo peripheralInfo = new PeripheralInfo() { Type = PeripheralType.LowcostUSB };
                    gallaDorNode.Tag = peripheralInfo;
                    gallaDorNode.DisplayName = item.Model + " \"" + item.AliasName + "\"";
                    gallaDorNode.AliasName = item.AliasName;
                    gallaDorNode.Type = NodeType.Peripheral;
                    gallaDorNode.ParentNode = root;
                    peripheralInfo.Tag = item;
                    peripheralInfo.Model = item.Model;
                    peripheralInfo.Vendor = item.Vendor;
                    peripheralInfo.SN = item.SerialNumber;
                    peripheralInfo.InstanceName = item.AliasName;
                    peripheralInfo.Name = item.AliasName;
                    var deviceNodes = root.FindGallaDorNodeBySN(item.SerialNumber);
                    if (deviceNodes != null && deviceNodes.Count > 0)
                    {
                        for (int i = 0; i < deviceNodes.Count; i++)
                        {
                            deviceNodes[i].ParentNode.Child.Remove(deviceNodes[i]);
                        }
                    }
                    root.Child.Add(gallaDorNode);
                }
                else
                {
                    List<DeviceNode> nodes = null;
                    // Connected low-cost USB devices are always matched by DeviceBasePath, not by
                    // PCI address.
                    nodes = root.FindPeripheralNode(item.DeviceBasePath);
                    if (nodes == null || nodes.Count == 0)
                    {
                        DeviceNode gallaDorNode = new DeviceNode();
                        PeripheralInfo gallaDorPeriph = new PeripheralInfo() { Type = PeripheralType.LowcostUSB };
                        gallaDorNode.Tag = gallaDorPeriph;
                        gallaDorNode.Type = NodeType.Peripheral;
                        gallaDorNode.ParentNode = root;
                        gallaDorPeriph.Tag = item;
                        gallaDorPeriph.Model = item.Model;
                        gallaDorPeriph.Vendor = item.Vendor;
                        gallaDorPeriph.SN = item.SerialNumber;
                        gallaDorPeriph.InstanceName = item.AliasName;
                        gallaDorPeriph.Name = item.AliasName;
                        gallaDorPeriph.DeviceBasePath = item.DeviceBasePath;
                        gallaDorNode.DisplayName = item.Model + " \"" + item.AliasName + "\"";
                        gallaDorNode.AliasName = gallaDorPeriph.Name;
                        root.Child.Add(gallaDorNode);
                    }
                    else if (nodes.Count == 1 || nodes.Count == 2)
                    {
                        // Same choice between two matches as in the GallaDor branch: the node
                        // under a chassis is kept.
                        DeviceNode tmpNode = nodes[0];
                        if (nodes.Count == 2)
                        {
                            if (nodes[0].ParentNode.Type != NodeType.Chassis)
                            {
                                tmpNode = nodes[1];
                                root.DeleteNode(nodes[0]);
                            }
                            else if (nodes[1].ParentNode.Type != NodeType.Chassis)
                            {
                                root.DeleteNode(nodes[1]);
                            }
                        }
                        PeripheralInfo gallaDorPeriph = tmpNode.Tag as PeripheralInfo;
                        // LowcostUSB is added to the node's existing flags, as with GallaDor
                        // above.
                        gallaDorPeriph.Type |= PeripheralType.LowcostUSB;
                        gallaDorPeriph.Tag = item;
                        gallaDorPeriph.Model = item.Model;
                        gallaDorPeriph.Vendor = item.Vendor;
                        gallaDorPeriph.SN = item.SerialNumber;
                        gallaDorPeriph.InstanceName = item.AliasName;
                        gallaDorPeriph.Name = item.AliasName;
                        tmpNode.DisplayName = item.Model + " \"" + item.AliasName + "\"";
                        tmpNode.AliasName = gallaDorPeriph.Name;
                    }
                }
            }

            //SeeSharp
            if (SeeSharp.SeeSharpDriverConfig.ConfigList != null && SeeSharp.SeeSharpDriverConfig.ConfigList.Count > 0)
            {
                // USB devices are always scanned. PCI and PCIe SeeSharp devices are scanned only
                // when no chassis was found; when a chassis exists they come only from the slot
                // pass above.
                bool chassisExist = root.Child.FindIndex(t => t.Type == NodeType.Chassis) >= 0;
                var scanType = SeeSharp.Device.Common.ScanDeviceType.USB;
                if (!chassisExist)
                {
                    scanType |= SeeSharp.Device.Common.ScanDeviceType.PCIe | SeeSharp.Device.Common.ScanDeviceType.PCI;
                }
                SeeSharp.Device.Common.DeviceScanner seeSharpDeviceScanner = new SeeSharp.Device.Common.DeviceScanner(SeeSharp.SeeSharpDriverConfig.ConfigList, scanType);
                seeSharpDeviceScanner.Start();
                // -1 waits without a timeout, so the local scan does not go on until the SeeSharp
                // scanner has finished.
                seeSharpDeviceScanner.WaitUntilDone(-1); //扫描完成
                foreach (var seeSharpDriver in seeSharpDeviceScanner.DriverList)
                {
                    foreach (var sdev in seeSharpDriver.DeviceList)
                    {
                        // Only devices whose model starts with USB or PCI, or equals PXIe4611, are
                        // added from the scanner. Other scanned devices are left to the chassis
                        // slot pass.
                        if (sdev.Model.StartsWith("USB") ||
                            sdev.Model.StartsWith("PCI") ||
                            sdev.Model.Equals("PXIe4611"))
                        {
                            PeripheralInfo peripheralDev = null;
                            SeeSharpDeviceModel seeSharpDevice = null;
                            DeviceNode node = null;
                            // Only root-level nodes are searched. A node matches on model, the
                            // SeeSharp flag, the ID type and the ID, with the IDs compared as
                            // text.
                            if ((node = root.Child.Find((c) => {
                                if ((c.Tag is PeripheralInfo) && (c.Tag as PeripheralInfo).Model == sdev.Model && (c.Tag as PeripheralInfo).Tag != null &&
                                    ((c.Tag as PeripheralInfo).Type & PeripheralType.SeeSharp) == PeripheralType.SeeSharp)
                                {
                                    var deviceInfo = ((c.Tag as PeripheralInfo).Tag as SeeSharpDeviceModel)?.DeviceInfo as SeeSharp.Device.Common.SeeSharpDeviceInfo;
                                    //新增DeviceIDType匹配
                                    if (deviceInfo.DeviceIDType == sdev.DeviceIDType && deviceInfo.DeviceID.ToString() == sdev.DeviceID.ToString())
                                    {
                                        return true;
                                    }
                                }
                                return false;
                            })) == null)//Search node tag for peripheral info
                            {
                                // A new node's label is the display model plus the device ID. For
                                // example: USB1234 #0.
                                peripheralDev = new PeripheralInfo();
                                node = new DeviceNode();
                                seeSharpDevice = new SeeSharpDeviceModel();
                                seeSharpDevice.Vendor = sdev.DriverInfo.Company;
                                seeSharpDevice.Model = sdev.DisplayModel;
                                seeSharpDevice.DeviceInfo = sdev;
                                seeSharpDevice.DriverInfo = sdev.DriverInfo;
                                node.Tag = peripheralDev;
                                node.Type = NodeType.Peripheral;
                                node.ParentNode = root;
                                node.DisplayName = seeSharpDevice.Model + " #" + sdev.DeviceID.ToString();
                                root.Child.Add(node);
                            }
                            else
                            {
                                peripheralDev = node.Tag as PeripheralInfo;
                                seeSharpDevice = peripheralDev.Tag as SeeSharpDeviceModel;
                            }
                            peripheralDev.Tag = seeSharpDevice;
                            // Assigning the flag replaces any flags the node had before. The
                            // driver pass then handles it only as a SeeSharp device.
                            peripheralDev.Type = PeripheralType.SeeSharp;
                            peripheralDev.Vendor = sdev.DriverInfo.Company;
                            peripheralDev.Model = sdev.DisplayModel;
                            peripheralDev.Name = node.DisplayName;
                            peripheralDev.InstanceName = peripheralDev.Name;
                        }
                    }
                }
            }

            // A device needs a driver mapping when its vendor ID is in the first list and its
            // lowercased manufacturer string is not in the second list.
            var gallaDorDevVidList = new List<string>() { "fee5", "1e2a" };
            List<string> gallaDorVendors = new List<string>() { "zalberio", "jxinst", "jx instrumentation", "jx inst", "聚星仪器", "简仪科技" };
            var noDriverDevList = pciDevList.FindAll(t => !gallaDorVendors.Contains(t?.Vendor.ToLower()) && gallaDorDevVidList.Contains(t?.VID.ToLower()));
            // Returns before waiting for the mapping load when no device needs a mapping.
            if (noDriverDevList?.Count == 0)
            {
                return;
            }
            // The mapping table must be loaded before DriverMappingUtility is looked up by VID and
            // PID.
            tskLoadDriverMappingInfo?.Wait();
            string devMapping = string.Empty;
            foreach (var pciDev in noDriverDevList)
            {
                // An empty key means no mapping. Otherwise the key selects the entry in
                // DriverMappingInfo, and later also the remote driver lookup in the driver pass.
                if ((devMapping = DriverMappingUtility.FindDriverMappingInfoByVidPid(pciDev.VID, pciDev.PID)) != string.Empty)
                {
                    PeripheralInfo peripheralDev = null;
                    DeviceNode node = null;
                    // The first DeviceInfo entry of that mapping whose VID and PID lists contain
                    // this device's IDs.
                    MappingDeviceInfo mpDevInfo = DriverMappingUtility.DriverMappingInfo[devMapping].DeviceInfo.Find(t => DriverMappingUtility.ContainsId(t.VID, pciDev.VID) && DriverMappingUtility.ContainsId(t.PID, pciDev.PID));
                    if (mpDevInfo != null)
                    {
                        // An existing root-level node matches when it is flagged NoDriver, holds a
                        // PCIDeviceInfo with the same mapped model, and has the same instance ID.
                        if ((node = root.Child.Find(c =>
                        {
                            if (c.Tag != null && (c.Tag is PeripheralInfo) && (c.Tag as PeripheralInfo).Tag is PCIDeviceInfo &&
                            (c.Tag as PeripheralInfo).Tag as PCIDeviceInfo is PCIDeviceInfo && ((c.Tag as PeripheralInfo).Tag as PCIDeviceInfo).MappingDeviceInfo != null &&
                                ((c.Tag as PeripheralInfo).Tag as PCIDeviceInfo).MappingDeviceInfo.Model == mpDevInfo.Model &&
                                (c.Tag as PeripheralInfo).Tag != null && ((c.Tag as PeripheralInfo).Type & PeripheralType.NoDriver) == PeripheralType.NoDriver &&
                                ((c.Tag as PeripheralInfo).Tag as PCIDeviceInfo).Instance == pciDev.Instance)
                            {
                                return true;
                            }
                            return false;
                        })) == null)//Search node tag for pci info
                        {
                            // The mapping is stored on the PCI entry, so the node's label and the
                            // remote driver lookup can use its model.
                            pciDev.MappingDeviceInfo = mpDevInfo;
                            peripheralDev = new PeripheralInfo();
                            node = new DeviceNode();
                            node.Tag = peripheralDev;
                            node.Type = NodeType.Peripheral;
                            node.ParentNode = root;
                            node.DisplayName = pciDev.MappingDeviceInfo.Model ?? "";
                            root.Child.Add(node);
                        }
                        else
                        {
                            peripheralDev = node.Tag as PeripheralInfo;
                        }
                        pciDev.MatchedDriverName = devMapping;
                        // The address includes the function. For example, bus 6, device 0,
                        // function 1 gives PXI0::6-0.1::INSTR.
                        peripheralDev.AddressInfo = string.Format("PXI0::{0}-{1}.{2}::INSTR", pciDev.PCIBus, pciDev.PCIDevice, pciDev.PCIFunc);
                        peripheralDev.Tag = pciDev;
                        // NoDriver replaces any other flags. The driver pass uses it to look up
                        // remote driver data through MatchedDriverName.
                        peripheralDev.Type = PeripheralType.NoDriver;
                        peripheralDev.Vendor = pciDev.MappingDeviceInfo.Vendor;
                        peripheralDev.Model = pciDev.MappingDeviceInfo.Model;
                        peripheralDev.Name = node.DisplayName;
                        peripheralDev.InstanceName = peripheralDev.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Stores five catalogues on the view for the driver pass to read. Both scans wait for this
        /// task before starting that pass.
        /// </summary>
        private void GetLocalDriverVersionsTask()
        {
            (View as IDeviceView).LocalDriverInfoEx = DriverManager.GetAllLocalDriverInfoEx();
            (View as IDeviceView).LocalDriverVersions = DriverManager.GetAllLocalDriverVersionData();
            (View as IDeviceView).LocalFirmwareInfos = GetAllLocalFirmwareInfo();
            (View as IDeviceView).LocalLowcostUSBFirmwareInfos = GetAllLocalLowcostUSBFirmwareInfo();
            (View as IDeviceView).GallaDorVersion = DriverManager.GetGallaDorRuntimeVersion();
        }
        private void RefreshResourceManager()
        {
            // Without a wait request, this task finishes at once, and the local scan reads the ini
            // files as they are.
            if (!_needWaitResourceManager)
            {
                return;
            }
            try
            {
                FileInfo pxiesysInfo = null;
                DateTime preTime = DateTime.MinValue;
                // A non-empty pxiesys.ini written within the last second counts as current. For
                // example, a file written 400 ms ago ends the method without any wait.
                if (File.Exists(BELDEVIAConstants.pxiesys_ini_path))
                {
                    pxiesysInfo = new FileInfo(BELDEVIAConstants.pxiesys_ini_path);
                    preTime = pxiesysInfo.LastWriteTime;
                    if ((DateTime.Now - preTime).TotalMilliseconds <= 1000 && pxiesysInfo.Length > 0)
                    {
                        return;
                    }
                }

                string resourceManagerName = string.Empty;
                string resouceType = string.Empty;
                // A change is requested only when the resource manager name is set and is not
                // None. Otherwise the method returns without waiting for the ini file.
                if (_needChangeResourceManager)
                {
                    resourceManagerName = IniReader.ReadString(BELDEVIAConstants.PXISA_configuration_ini_path, "ResourceManager", "Name", string.Empty);
                    resouceType = IniReader.ReadString(BELDEVIAConstants.PXISA_configuration_ini_path, "ResourceManager", "Method", string.Empty);
                    if (resourceManagerName != null && resourceManagerName != string.Empty && resourceManagerName != "None")
                    {
                        // Holds an exclusive write lock on the whole configuration file for 2.5 s,
                        // then unlocks it. The using block closes the file afterwards.
                        using (var fStream = System.IO.File.Open(BELDEVIAConstants.PXISA_configuration_ini_path, System.IO.FileMode.Open, System.IO.FileAccess.Write))
                        {
                            fStream.Lock(0, fStream.Length);
                            System.Threading.Thread.Sleep(2500);
                            fStream.Unlock(0, fStream.Length);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                // Waits at most 20 s, polling every 10 ms. After a timeout the scan goes on with
                // whatever ini content exists.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                // When pxiesys.ini did not exist before, its appearance is enough to end the wait.
                if (pxiesysInfo == null)  //Wait if pxiesys is not exist
                {
                    while (stopWatch.ElapsedMilliseconds < 20000)
                    {
                        if (File.Exists(BELDEVIAConstants.pxiesys_ini_path))
                        {
                            break;
                        }
                        Thread.Sleep(10);
                    }
                }
                else
                {
                    // Otherwise the wait ends once the write time differs from the one recorded
                    // above and the file is non-empty. The method then sleeps another 100 ms
                    // before returning.
                    while (stopWatch.ElapsedMilliseconds < 20000)
                    {
                        pxiesysInfo.Refresh();
                        if (pxiesysInfo.LastWriteTime != preTime && pxiesysInfo.Length > 0)
                        {
                            Thread.Sleep(100);
                            break;
                        }
                        Thread.Sleep(10);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// async void wrapper. Callers cannot await it, and errors from the walk are swallowed
        /// inside the task.
        /// </summary>
        private async void GetDriverFWInfoForAllDeviceTask(object startNode)
        {
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    DoGetDriverFWInfoForAllDevice(startNode);
                }
                catch
                {

                }
            });
        }
        /// <summary>
        /// Walks the tree from the given node. Peripheral and DDA nodes get driver, test panel and
        /// firmware details. Every other node type starts one task per child and waits for them
        /// all.
        /// </summary>
        private void DoGetDriverFWInfoForAllDevice(object startNode)
        {
            DeviceNode node = startNode as DeviceNode;
            // These catalogues were stored on the view by GetLocalDriverVersionsTask. Both callers
            // wait for that task before starting this walk.
            var driverVersionDatas = (View as IDeviceView).LocalDriverVersions;
            var localDriverInfoEx = (View as IDeviceView).LocalDriverInfoEx;
            if (node == null)
            {
                return;
            }
            if (node.Type == NodeType.Peripheral || node.Type == NodeType.JYDDADevice)
            {
                var peripheral = node.Tag as PeripheralInfo;
                if (peripheral != null)
                {
                    // DDA nodes are handled here only when flagged Remote, taking their GallaDor
                    // model from Tag1 of the remote system info.
                    if ((peripheral.Type & PeripheralType.GallaDor) == PeripheralType.GallaDor ||
                        (node.Type == NodeType.JYDDADevice && (peripheral.Type & PeripheralType.Remote) == PeripheralType.Remote))
                    {
                        GallaDorDeviceModel fdi = null;
                        // A local peripheral carries its GallaDor model in Tag. A remote DDA node
                        // carries it in Tag1 of its remote system info. If neither is found, fdi
                        // stays null, the next line throws, and the caller's catch ends this
                        // node's work.
                        if (node.Type == NodeType.Peripheral)
                        {
                            fdi = peripheral.Tag as GallaDorDeviceModel;
                        }
                        else if (peripheral.Tag != null && (peripheral.Tag as RemoteSystemModel).SystemInfo != null &&
                            ((peripheral.Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 != null)
                        {
                            fdi = ((peripheral.Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 as GallaDorDeviceModel;
                        }
                        // The hardware revision is parsed from the HWREV string. Its upper 16 bits
                        // may be filled from the device below.
                        int HWrevision = GetInt(fdi.HWREV);
                        // The mask keeps the upper 16 bits. Only connected devices whose revision
                        // has nothing there are queried.
                        if (fdi.Connected && (HWrevision & 4294901760L) == 0L)
                        {
                            var handle = GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)fdi.VID, (uint)fdi.PID, fdi.AliasName);
                            if (handle != IntPtr.Zero)
                            {
                                try
                                {
                                    GallaDorNativeMethods.__test_only__(handle, "<GALLADOR_LICENSE_KEY>");
                                }
                                catch
                                {

                                }
                                int val = 0;
                                // A successful read of register 32 puts the value into the upper
                                // 16 bits. A value of -1 or 0 counts as 3. For example, revision 5
                                // with a register value of 0 becomes 5 | 3<<16 = 196613, stored as
                                // R196613.
                                if (GallaDorNativeMethods.GallaDor_ReadReg(handle, 32, ref val) == 0)
                                {
                                    val = val == -1 ? 0 : val;
                                    if (val == 0)
                                    {
                                        val = 3;
                                    }
                                    HWrevision |= val << 16;
                                    fdi.HWREV = $"R{HWrevision}";
                                }
                                // The handle opened for the register read is closed right away. A
                                // second handle is opened for the ID code below.
                                GallaDorNativeMethods.GallaDor_Close(handle);
                            }
                        }
                        DriverVersionsData driverVerData = null;
                        // The first catalogue entry whose data covers this model at this hardware
                        // revision.
                        foreach (var item in driverVersionDatas)
                        {
                            if (VersionUtility.IsDriverVersionDataContainsModel(item, fdi.Model, HWrevision))
                            {
                                driverVerData = item;
                                break;
                            }
                        }
                        string localDriverName = string.Empty;
                        string remoteDriverName = string.Empty;
                        // The driver names come from the first source that applies: the extended
                        // local info for the model, then the matched catalogue entry, and for DDA
                        // nodes only, the first mapping entry whose VID and PID match as
                        // four-digit hex. For example, VID 4660 is compared as 1234.
                        if (localDriverInfoEx.ContainsKey(fdi.Model))
                        {
                            peripheral.LocalDriverInfoEx = localDriverInfoEx[fdi.Model];
                            localDriverName = localDriverInfoEx[fdi.Model].LocalName;
                            remoteDriverName = localDriverInfoEx[fdi.Model].RemoteName;
                        }
                        else if (driverVerData != null)
                        {
                            localDriverName = remoteDriverName = driverVerData?.Name;
                        }
                        else if (node.Type == NodeType.JYDDADevice)
                        {
                            try
                            {
                                KeyValuePair<string, DriverMappingInfo> dmi = DriverMappingUtility.DriverMappingInfo.First(t => t.Value.DeviceInfo.Exists((di) => di.VID.Equals(fdi.VID.ToString("X4"), StringComparison.OrdinalIgnoreCase) &&
                                di.PID.Equals(fdi.PID.ToString("X4"), StringComparison.OrdinalIgnoreCase)));
                                localDriverName = remoteDriverName = dmi.Key;
                            }
                            catch
                            {
                            }
                        }
                        peripheral.TestPanel = TestPanelUtil.GetTestPanel(localDriverName, fdi.Model);
                        int idCode = 0;
                        // DDA nodes get -1, which the firmware filter below accepts for any FPGA
                        // ID code. For local devices a failed read or a zero ID counts as 0. It
                        // also stays 0 when no handle could be opened.
                        if (node.Type == NodeType.JYDDADevice)
                        {
                            idCode = -1;
                        }
                        else
                        {
                            var handle = GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)fdi.VID, (uint)fdi.PID, fdi.AliasName);
                            if (handle != IntPtr.Zero)
                            {
                                try
                                {
                                    GallaDorNativeMethods.__test_only__(handle, "<GALLADOR_LICENSE_KEY>");
                                }
                                catch
                                {

                                }
                                if (FpgaUtil.ICAP_ReadIDCODE(handle, ref idCode) != 0 || idCode == 0)
                                {
                                    idCode = 0;
                                }
                                GallaDorNativeMethods.GallaDor_Close(handle);
                            }
                        }
                        // The newest local driver version for this model and revision, taken from
                        // the matched catalogue entry.
                        SingleDriverVersion localDriverInfo = VersionUtility.GetLatestDriverVersionData(driverVerData, fdi.Model, HWrevision);
                        peripheral.LocalDriverInfo = driverVerData;
                        peripheral.LocalLatestDriverVersion = localDriverInfo;
                        // A firmware file qualifies when VID and PID match, when DDA nodes and
                        // only DDA nodes take files whose hardware model mentions DDA, when it
                        // lists this revision, and when its Rev is above the current FWREV. Its
                        // FPGA ID code must also fit. A revision with 3 in its upper 16 bits, such
                        // as 196613, also matches a file that lists only the low part, 5.
                        List<FirmwareFileInfo> firmwareFileInfos = (View as IDeviceView).LocalFirmwareInfos.FindAll(t =>
                        {
                            if (t.Info.TargetPID == fdi.PID && t.Info.TargetVID == fdi.VID)
                            {
                                if ((node.Type == NodeType.JYDDADevice && t.Info.TargerHWModel.Contains("DDA")) ||
                                   (node.Type != NodeType.JYDDADevice && !t.Info.TargerHWModel.Contains("DDA")))
                                {
                                    if (t.Info.TargetHWRev.Contains(HWrevision) || ((HWrevision & 4294901760L) == 196608L && t.Info.TargetHWRev.Contains(HWrevision & 65535)))
                                    {
                                        if (t.Info.Rev > Utility.ToInt32(fdi.FWREV, false))
                                        {
                                            // ID code rules: -1 accepts any file. A device ID of 0
                                            // accepts files with ID 0 or with an ID from the old
                                            // list. A non-zero device ID accepts a file with the
                                            // same ID, or a file with ID 0 when the device's ID is
                                            // in the old list.
                                            if ((idCode == -1) ||
                                                (idCode == 0 && t.Info.TargetFPGAIdCode == 0) ||
                                                (idCode == 0 && t.Info.TargetFPGAIdCode != 0 && FpgaUtil.OldFpgaIdCodeList.Contains(t.Info.TargetFPGAIdCode)) ||
                                                (idCode != 0 && t.Info.TargetFPGAIdCode != 0 && t.Info.TargetFPGAIdCode == (uint)idCode) ||
                                                (idCode != 0 && t.Info.TargetFPGAIdCode == 0 && FpgaUtil.OldFpgaIdCodeList.Contains((uint)idCode)))
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                            return false;
                        });
                        if (firmwareFileInfos != null && firmwareFileInfos.Count > 0)
                        {
                            // Among the qualifying files, the one with the highest Rev is offered.
                            peripheral.LatestAvailableFirmware = firmwareFileInfos.OrderByDescending(t => t.Info.Rev).First();
                        }
                        DriverVersionsData remoteDriverInfo = null;
                        try
                        {
                            // Blocks on the remote lookup. Any failure leaves the remote data
                            // null, and GetLatestDriverVersionData and GetDriverImportanceLevel
                            // then receive null.
                            remoteDriverInfo = DriverManager.GetRemoteDriverVersionData(remoteDriverName).Result;
                        }
                        catch (Exception)
                        {
                        }
                        SingleDriverVersion remoteLatestDriverInfo = VersionUtility.GetLatestDriverVersionData(remoteDriverInfo, fdi.Model, HWrevision);
                        peripheral.RemoteDriverInfo = remoteDriverInfo;
                        peripheral.RemoteLatestDriverVersion = remoteLatestDriverInfo;
                        peripheral.DriverImportanceLevel = VersionUtility.GetDriverImportanceLevel(remoteDriverInfo, localDriverInfo);
                        (View as IDeviceView).RefreshObject(node);
                    }
                    else if ((peripheral.Type & PeripheralType.LowcostUSB) == PeripheralType.LowcostUSB)
                    {
                        // Low-cost USB devices follow the GallaDor path without a register read
                        // and without an FPGA check. The revision is parsed straight from HWREV.
                        JYUSBDeviceModel udi = null;
                        udi = peripheral.Tag as JYUSBDeviceModel;
                        DriverVersionsData driverVerData = null;
                        foreach (var item in driverVersionDatas)
                        {
                            if (VersionUtility.IsDriverVersionDataContainsModel(item, udi.Model, Utility.GetInt(udi.HWREV)))
                            {
                                driverVerData = item;
                                break;
                            }
                        }
                        string localDriverName = string.Empty;
                        string remoteDriverName = string.Empty;
                        if (localDriverInfoEx.ContainsKey(udi.Model))
                        {
                            peripheral.LocalDriverInfoEx = localDriverInfoEx[udi.Model];
                            localDriverName = localDriverInfoEx[udi.Model].LocalName;
                            remoteDriverName = localDriverInfoEx[udi.Model].RemoteName;
                        }
                        else if (driverVerData != null)
                        {
                            localDriverName = remoteDriverName = driverVerData?.Name;
                        }
                        else
                        {
                            // When neither the local extended info nor the catalogue names a
                            // driver, the first mapping entry with a matching VID and PID is used.
                            // If there is none, the names stay empty.
                            try
                            {
                                // Unlike the GallaDor branch, the mapping fallback applies to
                                // every low-cost USB device.
                                KeyValuePair<string, DriverMappingInfo> dmi = DriverMappingUtility.DriverMappingInfo.First(t => t.Value.DeviceInfo.Exists((di) => di.VID.Equals(udi.VID.ToString("X4"), StringComparison.OrdinalIgnoreCase) &&
                                di.PID.Equals(udi.PID.ToString("X4"), StringComparison.OrdinalIgnoreCase)));
                                localDriverName = remoteDriverName = dmi.Key;
                            }
                            catch
                            {
                            }
                        }
                        peripheral.TestPanel = TestPanelUtil.GetTestPanel(localDriverName, udi.Model);
                        SingleDriverVersion localDriverInfo = VersionUtility.GetLatestDriverVersionData(driverVerData, udi.Model, Utility.GetInt(udi.HWREV));
                        peripheral.LocalDriverInfo = driverVerData;
                        peripheral.LocalLatestDriverVersion = localDriverInfo;
                        var lowcostUSBFirmwares = (View as IDeviceView).LocalLowcostUSBFirmwareInfos;
                        // Firmware qualifies on VID, PID and a listed hardware revision, and only
                        // when its Rev is above the device's current FWREV.
                        List<LowcostUSBFirmwareFileInfo> firmwareFileInfos = lowcostUSBFirmwares.FindAll(t =>
                        {
                            return (t.Info.TargetPID == udi.PID && t.Info.TargetVID == udi.VID &&
                                t.Info.TargetHWRev.Contains(Utility.GetInt(udi.HWREV)) && (t.Info.Rev > Utility.GetInt(udi.FWREV)));
                        });
                        if (firmwareFileInfos != null && firmwareFileInfos.Count > 0)
                        {
                            peripheral.LatestAvailableFirmware = firmwareFileInfos.OrderByDescending(t => t.Info.Rev).First();
                        }
                        DriverVersionsData remoteDriverInfo = null;
                        try
                        {
                            remoteDriverInfo = DriverManager.GetRemoteDriverVersionData(remoteDriverName).Result;
                        }
                        catch (Exception)
                        {
                        }
                        SingleDriverVersion remoteLatestDriverInfo = VersionUtility.GetLatestDriverVersionData(remoteDriverInfo, udi.Model, Utility.GetInt(udi.HWREV));
                        peripheral.RemoteDriverInfo = remoteDriverInfo;
                        peripheral.RemoteLatestDriverVersion = remoteLatestDriverInfo;
                        peripheral.DriverImportanceLevel = VersionUtility.GetDriverImportanceLevel(remoteDriverInfo, localDriverInfo);
                        (View as IDeviceView).RefreshObject(node);
                    }
                    else if ((peripheral.Type & PeripheralType.SeeSharp) == PeripheralType.SeeSharp)
                    {
                        try
                        {
                            // If the driver assembly could not be loaded during the slot pass,
                            // DriverInfo is null here. The DriverName access then throws and the
                            // catch leaves TestPanel unset.
                            var seeSharpModel = peripheral.Tag as SeeSharpDeviceModel;
                            peripheral.TestPanel = TestPanelUtil.GetTestPanel((seeSharpModel.DriverInfo as SeeSharp.SeeSharpDriverInfo).DriverName, seeSharpModel.Model);
                        }
                        catch
                        {

                        }
                    }
                    else if ((peripheral.Type & PeripheralType.NoDriver) == PeripheralType.NoDriver)
                    {
                        DriverVersionsData remoteDriverInfo = null;
                        // A NoDriver peripheral holds the PCI entry that carries the mapped driver
                        // name and model. Without it the node is left as it is.
                        var noDriverPeripheral = peripheral.Tag as PCIDeviceInfo;
                        if (noDriverPeripheral == null)
                        {
                            return;
                        }
                        try
                        {
                            remoteDriverInfo = DriverManager.GetRemoteDriverVersionData(noDriverPeripheral.MatchedDriverName).Result;
                        }
                        catch (Exception)
                        {
                        }
                        (View as IDeviceView).RefreshObject(node);
                        // -1 is passed as the hardware revision because no revision is known for a
                        // device that has only a mapping.
                        SingleDriverVersion remoteLatestDriverInfo = VersionUtility.GetLatestDriverVersionData(remoteDriverInfo, noDriverPeripheral.MappingDeviceInfo.Model, -1);
                        peripheral.RemoteDriverInfo = remoteDriverInfo;
                        peripheral.RemoteLatestDriverVersion = remoteLatestDriverInfo;
                    }
                }
            }
            else
            {
                // Each child gets its own task with its own catch, so one failing child does not
                // stop its siblings. WaitAll returns once every subtree is done.
                List<Task> tasks = new List<Task>();
                try
                {
                    foreach (DeviceNode n in node.Child)
                    {
                        // In C# 5 and later, each foreach iteration has its own n, so each task
                        // processes the child it was created for.
                        tasks.Add(Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                DoGetDriverFWInfoForAllDevice(n);
                            }
                            catch
                            {

                            }
                        }));
                    }
                }
                catch
                {
                }
                Task.WaitAll(tasks.ToArray());
            }
        }
        private void AsyncGetAllRemoteDevices(object taskGallaDorRefresh, object getLoalDriverVersionTask, bool needWaitRemoteRefresh = false)
        {
            // The one-element array matches what GetAllRemoteDevicesTask unpacks at index 0.
            object[] param = new object[1] { taskGallaDorRefresh };
            try
            {
                if (needWaitRemoteRefresh)
                {
                    // The named lock instance is keyed by the path of DeviceStatus.json under the
                    // common application data folder.
                    var deviceStatusFileLock = MutiThreadNamedLock.GetInstance($@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{System.IO.Path.DirectorySeparatorChar}GallaDor\DDA\DeviceStatus.json");
                    try
                    {
                        // The event is enqueued under a lock on the queue object. Whatever signals
                        // that queue can then wake this scan.
                        AutoResetEvent waitEvent = new AutoResetEvent(false);
                        var waitQueue = deviceStatusFileLock.WaitEventQueue;
                        lock (waitQueue)
                        {
                            deviceStatusFileLock.WaitEventQueue.Enqueue(waitEvent);
                        }
                        // Waits up to 15 s for the enqueued event to be signalled. Only then is
                        // GallaDor asked to update its device info. On timeout, the scan uses the
                        // existing info.
                        if (waitEvent.WaitOne(15000))
                        {
                            GallaDorNativeMethods.GallaDor_UpdateDeviceInfo(false);
                        }
                        // Afterwards the head of the queue, if any, is dequeued, under the same
                        // lock.
                        waitQueue = deviceStatusFileLock.WaitEventQueue;
                        lock (waitQueue)
                        {
                            if (deviceStatusFileLock.WaitEventQueue.Count > 0)
                            {
                                deviceStatusFileLock.WaitEventQueue.TryDequeue(out waitEvent);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // The remote scan waits for the GallaDor refresh that UpdateDeviceList started.
                GetAllRemoteDevicesTask(param);
                (getLoalDriverVersionTask as Task).Wait();
                (View as IDeviceView).SetBusy(DeviceNode.GetRootNodes()[1], false);
                (SystemConfigController.Instance.View as ISystemConfigView).SetBusy(false);
                // async void. It returns before the remote driver pass finishes, so the counter
                // below may reach zero first.
                GetDriverFWInfoForAllDeviceTask(DeviceNode.GetRootNodes()[1]);
            }
            catch
            {
            }
            finally
            {
                // Same hand-off as in the local scan: the scan that takes the counter to zero
                // refreshes the tree, clears the status and releases _updateLock.
                lock (_asyncCountLock)
                {
                    _asyncRefreshCount--;
                    if (_asyncRefreshCount == 0)
                    {
                        (View as IDeviceView).RefreshDeviceTree();
                        Mainview.Instance.SetRefreshStatus(false);
                        (View as IDeviceView).ResumeTreeDisplay(false);
                        _updateLock.Release();
                    }
                }
            }
        }
        private void GetAllRemoteDevicesTask(object param)
        {
            List<ElvoTroSystemInfo> discoveredRemoteSystems = new List<ElvoTroSystemInfo>();
            Task taskGallaDorRefresh = (param as object[])[0] as Task;
            // A null task is allowed, and then there is nothing to wait for.
            if (taskGallaDorRefresh != null)
            {
                taskGallaDorRefresh.Wait();
            }
            discoveredRemoteSystems.AddRange(RemoteGallaDorDevice.GetDeviceList());
            // UUIDs of remote systems marked as disabled. Only nodes created in this call take
            // this flag.
            var ddaDisabledDeviceList = GetDDADisabledDeviceList();
            var root = DeviceNode.GetRootNodes()[1];
            // Every existing remote node is first marked offline. A system found again below is
            // set back from its GallaDor Connected state.
            foreach (var remoteNode in root.Child)
            {
                if (remoteNode.Tag != null && (remoteNode.Tag as PeripheralInfo).Tag != null)
                {
                    ((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).IsOnline = false;
                }
            }
            foreach (var sys in discoveredRemoteSystems)
            {
                PeripheralInfo peripheralDev = null;
                RemoteSystemModel remoteSystem = null;
                DeviceNode node = null;
                // A remote node is matched by model, the Remote flag and UUID. Host name, address
                // list and other fields are not compared.
                if ((node = root.Child.Find((c) =>
                {
                    if ((c.Tag is PeripheralInfo) && (c.Tag as PeripheralInfo).Model == sys.Model && (c.Tag as PeripheralInfo).Tag != null &&
                        ((c.Tag as PeripheralInfo).Type & PeripheralType.Remote) == PeripheralType.Remote && ((c.Tag as PeripheralInfo).Tag as RemoteSystemModel).UUID == sys.UUID)
                    {
                        return true;
                    }
                    return false;
                })) == null)
                {
                    peripheralDev = new PeripheralInfo();
                    node = new DeviceNode();
                    remoteSystem = new RemoteSystemModel();
                    remoteSystem.IsOnline = (sys.Tag1 as GallaDorDeviceModel).Connected;
                    remoteSystem.Vendor = sys.Vendor;
                    remoteSystem.Model = sys.Model;
                    remoteSystem.IPAddressList.AddRange(sys.IPAddressList);
                    remoteSystem.UUID = sys.UUID;
                    remoteSystem.HostName = sys.HostName;
                    remoteSystem.DNSName = sys.DNSName;
                    remoteSystem.OS = sys.OSVersion;
                    remoteSystem.Comment = sys.Comment;
                    // IsEnabled is set only when the node is created. An existing node keeps the
                    // value it already had.
                    remoteSystem.IsEnabled = !ddaDisabledDeviceList.Contains(sys.UUID);
                    remoteSystem.SystemInfo = sys;
                    node.Tag = peripheralDev;
                    // Systems carrying a GallaDor model in Tag1 become DDA nodes. All others
                    // become REST nodes.
                    node.Type = sys.Tag1 != null && (sys.Tag1 is GallaDorDeviceModel) ? NodeType.JYDDADevice : NodeType.JYRestDevice;
                    node.ParentNode = root;
                    // Systems without a GallaDor model show an empty alias. For example: Model "".
                    string deviceAliasName = sys.Tag1 != null && (sys.Tag1 is GallaDorDeviceModel) ? (sys.Tag1 as GallaDorDeviceModel).AliasName : "";
                    node.DisplayName = remoteSystem.Model + " \"" + deviceAliasName + "\"";
                    root.Child.Add(node);
                }
                else
                {
                    peripheralDev = node.Tag as PeripheralInfo;
                    remoteSystem = peripheralDev.Tag as RemoteSystemModel;
                    remoteSystem.IsOnline = (sys.Tag1 as GallaDorDeviceModel).Connected;
                    remoteSystem.IPAddressList.Clear();
                    remoteSystem.IPAddressList.AddRange(sys.IPAddressList);
                    remoteSystem.SystemInfo = sys;
                    remoteSystem.Comment = sys.Comment;
                    string deviceAliasName = sys.Tag1 != null && (sys.Tag1 is GallaDorDeviceModel) ? (sys.Tag1 as GallaDorDeviceModel).AliasName : "";
                    node.DisplayName = remoteSystem.Model + " \"" + deviceAliasName + "\"";
                }
                // The type is reset to Remote only, whatever flags the node had before.
                peripheralDev.Tag = remoteSystem;
                peripheralDev.Type = PeripheralType.Remote;
                peripheralDev.Vendor = sys.Vendor;
                peripheralDev.Model = sys.Model;
                peripheralDev.Name = node.DisplayName;
                peripheralDev.InstanceName = peripheralDev.Name;
            }
            // Nodes to drop are collected first and removed after the loop, because removing from
            // a List<T> during foreach makes the enumerator throw.
            List<DeviceNode> deviceList = new List<DeviceNode>();
            foreach (var remoteNode in root.Child)
            {
                if (remoteNode.Tag != null && (remoteNode.Tag as PeripheralInfo).Tag != null && !((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).IsOnline)
                {
                    // Offline systems whose GallaDor model is marked Renamed stay in the tree.
                    // All other offline systems are removed.
                    var isMockupDevice = (((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo != null &&
                        ((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo is ElvoTroSystemInfo &&
                        (((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 != null &&
                        (((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 is GallaDorDeviceModel &&
                        ((((remoteNode.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 as GallaDorDeviceModel).Renamed);
                    if (!isMockupDevice)
                        deviceList.Add(remoteNode);
                }
            }
            foreach (var device in deviceList)
            {
                root.Child.Remove(device);
            }
        }

        /// <summary>
        /// Every non-empty comma piece must parse as an integer. Empty pieces are skipped, so an
        /// empty list string adds nothing.
        /// </summary>
        private void ListStringToListInt(string listStr, char sep, List<int> listInt)
        {
            // For example, "2,3,,5" adds 2, 3 and 5. Convert.ToInt32 accepts surrounding spaces,
            // such as " 4", but throws a FormatException on any other text.
            var strSplits = listStr.Split(new char[] { sep }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var i in strSplits)
            {
                listInt.Add(Convert.ToInt32(i));
            }
        }

        /// <summary>
        /// Returns an empty list when firmware upgrade is disabled or the firmware folder is
        /// missing. Each .fdf file whose header reads as null or throws is skipped.
        /// </summary>
        public static List<FirmwareFileInfo> GetAllLocalFirmwareInfo()
        {
            List<FirmwareFileInfo> firmwareFileInfos = new List<FirmwareFileInfo>();
            if (!UpgradeConfig.FirmwareUpgradeEnabled)
            {
                return firmwareFileInfos;
            }
            DirectoryInfo folder = new DirectoryInfo(Constants.LocalFirmwarePath);
            if (!folder.Exists)
            {
                return firmwareFileInfos;
            }
            FileInfo[] firmwareFiles = folder.GetFiles("*.fdf");

            foreach (FileInfo file in firmwareFiles)
            {
                try
                {
                    var firmwareFileInfo = new FirmwareFileInfo();
                    firmwareFileInfo.Path = file.FullName;
                    GallaDor.Flash.FirmwareConverter.IxvoBexFirmwareInfo info = GallaDor.Flash.FirmwareConverter.Ultility.FirmwareUltility.GetPackInfo(file.FullName);
                    if (info != null)
                    {
                        firmwareFileInfo.Info = info;
                        firmwareFileInfos.Add(firmwareFileInfo);
                    }
                }
                catch
                {
                }
            }
            return firmwareFileInfos;
        }

        /// <summary>
        /// Lists .uf files and skips those whose header reads as null. There is no catch here, so a
        /// throwing file faults GetLocalDriverVersionsTask, and the scan waiting on that task ends
        /// in its own catch.
        /// </summary>
        public static List<LowcostUSBFirmwareFileInfo> GetAllLocalLowcostUSBFirmwareInfo()
        {
            List<LowcostUSBFirmwareFileInfo> fwinfos = new List<LowcostUSBFirmwareFileInfo>();
            if (!UpgradeConfig.FirmwareUpgradeEnabled)
            {
                return fwinfos;
            }
            DirectoryInfo folder = new DirectoryInfo(Constants.LocalFirmwarePath);
            if (!folder.Exists)
            {
                return fwinfos;
            }
            FileInfo[] firmwareFiles = folder.GetFiles("*.uf");

            foreach (FileInfo file in firmwareFiles)
            {
                LowcostUSBFirmwareInfo info = LowcostUSBFirmwareUtility.GetPackInfo(file.FullName);
                var firmwareFileInfo = new LowcostUSBFirmwareFileInfo();
                firmwareFileInfo.Path = file.FullName;
                if (info != null)
                {
                    firmwareFileInfo.Info = info;
                    fwinfos.Add(firmwareFileInfo);
                }
            }
            return fwinfos;
        }

        /// <summary>
        /// Creates the parent folders of both database files, with full control for Everyone
        /// inherited by their contents, then asks GallaDor to update its device info.
        /// </summary>
        private Task RefreshGallaDorDevice(bool force)
        {
            // The two database folders are handled in separate try blocks, so a failure with the
            // USB folder does not stop the GallaDor update.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    bool pathCreated1 = false;
                    // The DirectoryInfo is built from the database file path, so Parent is the
                    // folder that holds that file. The folder is created and given the Everyone
                    // rule only if it is missing.
                    DirectoryInfo dir1 = new DirectoryInfo(JYUSBDBAccess.DBFilePath);
                    if (!dir1.Parent.Exists)
                    {
                        dir1.Parent.Create();
                        if (Environment.OSVersion.Platform != PlatformID.Unix)
                        {
                            DirectorySecurity dirSec = new DirectorySecurity();
                            dirSec.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                            dir1.Parent.SetAccessControl(dirSec);
                        }
                        pathCreated1 = true;
                    }
                    // Applies the new folder's access rules to the path object built from the
                    // database file path. This runs only when the folder was just created and the
                    // platform is not Unix.
                    if (pathCreated1 && Environment.OSVersion.Platform != PlatformID.Unix)
                    {
                        dir1.SetAccessControl(dir1.Parent.GetAccessControl());
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    bool pathCreated2 = false;
                    DirectoryInfo dir2 = new DirectoryInfo(GallaDorDBAccess.DBFilePath);
                    if (!dir2.Parent.Exists)
                    {
                        dir2.Parent.Create();
                        if (Environment.OSVersion.Platform != PlatformID.Unix)
                        {
                            DirectorySecurity dirSec = new DirectorySecurity();
                            dirSec.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                            dir2.Parent.SetAccessControl(dirSec);
                        }
                        pathCreated2 = true;
                    }
                    // If creating or securing the GallaDor database folder throws, this update is
                    // skipped for this refresh.
                    GallaDorNativeMethods.GallaDor_UpdateDeviceInfo(force);
                    // Runs after the device update, and only when this call created the folder.
                    if (pathCreated2 && Environment.OSVersion.Platform != PlatformID.Unix)
                    {
                        dir2.SetAccessControl(dir2.Parent.GetAccessControl());
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// SetupAPI property codes passed to SetupDiGetDeviceRegistryProperty. EnumeratePCIDevice
        /// uses only the bus number, address, description, location paths and manufacturer codes.
        /// </summary>
        enum SetupDiGetDeviceRegistryPropertyEnum : uint
        {
            SPDRP_DEVICEDESC = 0,
            SPDRP_HARDWAREID = 1,
            SPDRP_COMPATIBLEIDS = 2,
            SPDRP_UNUSED0 = 3,
            SPDRP_SERVICE = 4,
            SPDRP_UNUSED1 = 5,
            SPDRP_UNUSED2 = 6,
            SPDRP_CLASS = 7,
            SPDRP_CLASSGUID = 8,
            SPDRP_DRIVER = 9,
            SPDRP_CONFIGFLAGS = 10,
            SPDRP_MFG = 11,
            SPDRP_FRIENDLYNAME = 12,
            SPDRP_LOCATION_INFORMATION = 13,
            SPDRP_PHYSICAL_DEVICE_OBJECT_NAME = 14,
            SPDRP_CAPABILITIES = 15,
            SPDRP_UI_NUMBER = 16,
            SPDRP_UPPERFILTERS = 17,
            SPDRP_LOWERFILTERS = 18,
            SPDRP_BUSTYPEGUID = 19,
            SPDRP_LEGACYBUSTYPE = 20,
            SPDRP_BUSNUMBER = 21,
            SPDRP_ENUMERATOR_NAME = 22,
            SPDRP_SECURITY = 23,
            SPDRP_SECURITY_SDS = 24,
            SPDRP_DEVTYPE = 25,
            SPDRP_EXCLUSIVE = 26,
            SPDRP_CHARACTERISTICS = 27,
            SPDRP_ADDRESS = 28,
            SPDRP_UI_NUMBER_DESC_FORMAT = 29,
            SPDRP_DEVICE_POWER_DATA = 30,
            SPDRP_REMOVAL_POLICY = 31,
            SPDRP_REMOVAL_POLICY_HW_DEFAULT = 32,
            SPDRP_REMOVAL_POLICY_OVERRIDE = 33,
            SPDRP_INSTALL_STATE = 34,
            SPDRP_LOCATION_PATHS = 35,
            SPDRP_BASE_CONTAINERID = 36
        }
        /// <summary>
        /// Declared without a CharSet, so the default Ansi marshalling applies and strings come
        /// back in the ANSI code page. Encoding.Default in EnumeratePCIDevice decodes them. It
        /// returns false when the property is missing or the 1024-byte buffer is too small.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(
            SafeDeviceInfoSetHandle deviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            SetupDiGetDeviceRegistryPropertyEnum property,
            out UInt32 propertyRegDataType,
            byte[] propertyBuffer,
            UInt32 propertyBufferSize,
            out Int32 requiredSize);
        /// <summary>
        /// The instance ID is written into the StringBuilder. The call fails when its capacity of
        /// 1024 characters is too small.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceInstanceId(SafeDeviceInfoSetHandle DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            StringBuilder DeviceInstanceId,
            int DeviceInstanceIdSize,
            out int RequiredSize
        );
        /// <summary>
        /// Lists the present devices of the PCI enumerator across all setup classes. A device is
        /// skipped when its instance ID, bus number, description or location paths cannot be read.
        /// It returns false only for a null list or an invalid device set handle.
        /// </summary>
        unsafe private bool EnumeratePCIDevice(List<PCIDeviceInfo> devInfoList)
        {
            if (devInfoList == null)
            {
                return false;
            }
            devInfoList.Clear();
            var pciHandle = SetupDiGetClassDevs(IntPtr.Zero, "PCI", IntPtr.Zero, GetClassDevsFlags.DIGCF_ALLCLASSES | GetClassDevsFlags.DIGCF_PRESENT);
            if (pciHandle.IsInvalid)
            {
                Console.WriteLine("Error! SetupDiGetClassDevs() return %d\n", Kernel32.GetLastError());
                return false;
            }

            SP_DEVINFO_DATA devInfoData = new SP_DEVINFO_DATA();
            // SetupAPI requires Size to be set before SP_DEVINFO_DATA is passed to
            // SetupDiEnumDeviceInfo.
            devInfoData.Size = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));

            // The index increases until SetupDiEnumDeviceInfo returns false, which happens once
            // there are no more devices.
            for (int i = 0; SetupDiEnumDeviceInfo(pciHandle, i, &devInfoData); i++)
            {
                int busNumber;
                int deviceNumber;
                int functionNumber;
                string description;
                string instance;
                int requiredSize;
                UInt32 propertyType;
                StringBuilder idBuilder = new StringBuilder(1024);
                byte[] propertyBuffer = new byte[1024];
                if (SetupDiGetDeviceInstanceId(pciHandle, ref devInfoData, idBuilder, idBuilder.Capacity, out requiredSize))
                {

                }
                else
                {
                    continue;
                }
                //Get BusNumber
                if (SetupDiGetDeviceRegistryProperty(pciHandle, ref devInfoData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_BUSNUMBER, out propertyType, propertyBuffer, (UInt32)propertyBuffer.Length, out requiredSize))
                {
                    // The buffer is pinned so its first four bytes can be read as an int. The same
                    // pinned buffer is reused for the address read and freed in the finally block.
                    var addrHandle = GCHandle.Alloc(propertyBuffer, GCHandleType.Pinned);
                    busNumber = Marshal.ReadInt32(addrHandle.AddrOfPinnedObject());
                    //Get Address
                    try
                    {
                        SetupDiGetDeviceRegistryProperty(pciHandle, ref devInfoData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_ADDRESS, out propertyType, propertyBuffer, (UInt32)propertyBuffer.Length, out requiredSize);
                        var pciAddress = Marshal.ReadInt32(addrHandle.AddrOfPinnedObject());
                        // For PCI, the address value keeps the device number in the high 16 bits
                        // and the function in the low 16 bits. For example, 0x000C0001 gives
                        // device 12, function 1.
                        deviceNumber = (pciAddress >> 16) & 0xffff;
                        functionNumber = pciAddress & 0xffff;
                    }
                    finally
                    {
                        addrHandle.Free();
                    }
                }
                else
                {
                    Console.WriteLine("SetupDiGetDeviceInterfaceDetail failed, continue....");
                    continue;
                }

                //Get description
                if (SetupDiGetDeviceRegistryProperty(pciHandle, ref devInfoData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_DEVICEDESC, out propertyType, propertyBuffer, (UInt32)propertyBuffer.Length, out requiredSize))
                {
                    // The string ends at the first zero byte in the buffer.
                    var terminateIndex = propertyBuffer.ToList().FindIndex(t => t == 0);
                    description = Encoding.Default.GetString(propertyBuffer, 0, terminateIndex);
                    //Get location string
                    if (SetupDiGetDeviceRegistryProperty(pciHandle, ref devInfoData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_LOCATION_PATHS, out propertyType, propertyBuffer, (UInt32)propertyBuffer.Length, out requiredSize))
                    {
                        terminateIndex = propertyBuffer.ToList().FindIndex(t => t == 0);
                        // The decoded location path is not kept. Only the success of the call
                        // decides whether the device is listed.
                        Encoding.Default.GetString(propertyBuffer, 0, terminateIndex);
                        string mfg = string.Empty;
                        if (!SetupDiGetDeviceRegistryProperty(pciHandle, ref devInfoData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_MFG, out propertyType, propertyBuffer, (UInt32)propertyBuffer.Length, out requiredSize))
                        {

                            // Devices with no manufacturer property are still listed, with Vendor
                            // set to Unknown.
                            mfg = "Unknown";
                        }
                        else
                        {
                            mfg = Encoding.Default.GetString(propertyBuffer, 0, propertyBuffer.ToList().IndexOf(0));
                        }
                        var pxiDevInfo = new PCIDeviceInfo();
                        pxiDevInfo.PCIBus = busNumber;
                        pxiDevInfo.PCIDevice = deviceNumber;
                        pxiDevInfo.PCIFunc = functionNumber;
                        pxiDevInfo.Instance = idBuilder.ToString();
                        try
                        {
                            // Splitting on the instance ID markers turns
                            // PCI\VEN_ABCD&DEV_1234&SUBSYS_00001234&REV_01\3&11&0&00 into ABCD,
                            // 1234, _00001234, 01 and 3&11&0&00. So VID is ABCD, PID is 1234 and
                            // RevID is 01. An ID without these markers leaves them unset.
                            var instanceIdParts = pxiDevInfo.Instance.Split(new string[] { "PCI\\VEN_", "&DEV_", "&SUBSYS", "&REV_", @"\" }, StringSplitOptions.RemoveEmptyEntries);
                            pxiDevInfo.VID = instanceIdParts[0];
                            pxiDevInfo.PID = instanceIdParts[1];
                            pxiDevInfo.RevID = instanceIdParts[3];
                        }
                        catch
                        {
                        }
                        pxiDevInfo.Desc = description;
                        // The description serves as both the description and the model. Slot
                        // matching and the no-driver step read these together with Vendor.
                        pxiDevInfo.Model = description;
                        pxiDevInfo.Vendor = mfg;
                        devInfoList.Add(pxiDevInfo);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Attribute.GetCustomAttribute returns null when the assembly lacks the attribute. The
        /// selector then receives null, so callers wrap this in a catch.
        /// </summary>
        string GetAssemblyAttribute<T>(Assembly assembly, Func<T, string> value) where T : Attribute
        {
            T attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return value(attribute);
        }

    }
}
