/*
 * Runs a background scan of the configured drivers, one scan at a time, and reports progress
 * through OnScanCompleted, raised on the worker thread. Start takes a one-slot semaphore and
 * launches ScanningTask. The task first lists the drivers whose file exists and loads, raising a
 * DriverList event. Then, for each driver, it probes the models that match the requested bus
 * types, raising events per model, per driver and once at the end. The finally block clears
 * IsRunning and returns the semaphore, so a new Start is taken only after the last scan ends, and
 * WaitUntilDone blocks on the task with a timeout.
 */
using BELDEVIA.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BELDEVIA.SeeSharp.Device.Common
{
    /// <summary>
    /// 设备扫描器
    /// </summary>
    class DeviceScanner
    {

        /// <summary>
        /// 构造设备扫描器对象
        /// </summary>
        /// <param name="configList">驱动程序扫描配置列表</param>
        /// <param name="scanDevType">扫描设备类型</param>
        public DeviceScanner(Dictionary<string, SeeSharpDriverConfig> configList, ScanDeviceType scanDevType)
        {
            _configList = configList;
            _scanDeviceType = scanDevType;
        }

        /// <summary>
        /// Refilled by each scan. DriverList wraps this same list, so readers see it change while a
        /// scan runs.
        /// </summary>
        private List<SeeSharpDriverInfo> _driverList = new List<SeeSharpDriverInfo>();
        private Dictionary<string, SeeSharpDriverConfig> _configList;
        private ScanDeviceType _scanDeviceType;
        private Task _task;
        /// <summary>
        /// One slot, held from Start until ScanningTask's finally releases it.
        /// </summary>
        private Semaphore _startLock = new Semaphore(1, 1);

        /// <summary>
        /// 扫描完成事件参数委托
        /// </summary>
        /// <param name="sender">事件发送者对象</param>
        /// <param name="e">事件参数</param>
        public delegate void OnScanCompletedEventHandler(object sender, ScanCompletedEventArgs e);
        /// <summary>
        /// 扫描完成事件
        /// </summary>
        public event OnScanCompletedEventHandler OnScanCompleted;

        /// <summary>
        /// 是否正在运行中
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// 设备列表
        /// </summary>
        public ReadOnlyCollection<SeeSharpDriverInfo> DriverList { get { return _driverList.AsReadOnly(); } }

        /// <summary>
        /// 开始执行
        /// </summary>
        public void Start()
        {
            // WaitOne(0) does not block; while a scan holds the slot, Start returns without doing
            // anything.
            if (_startLock.WaitOne(0))
            {
                IsRunning = true;
                _task = Task.Factory.StartNew(ScanningTask);
            }
        }

        /// <summary>
        /// 等待完成
        /// </summary>
        /// <param name="timeout">超时时间，单位：毫秒</param>
        /// <returns>返回是否完成</returns>
        public bool WaitUntilDone(int timeout)
        {
            var isDone = false;
            try
            {
                // Wait returns false on timeout. An exception that escaped ScanningTask comes back
                // wrapped by the task, is shown in a message box, and the method reports not done.
                isDone = _task.Wait(timeout);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return isDone;
        }

        /// <summary>
        /// 获取程序集属性
        /// </summary>
        /// <typeparam name="T">属性类型</typeparam>
        /// <param name="assembly">程序集</param>
        /// <param name="value">属性</param>
        /// <returns>返回属性字符串值</returns>
        private string GetAssemblyAttribute<T>(Assembly assembly, Func<T, string> value) where T : Attribute
        {
            // When the assembly has no attribute of type T, att is null and the selector throws.
            // ScanningTask catches that and leaves the field unset.
            T att = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return value(att);
        }

        /// <summary>
        /// 进行扫描的任务
        /// </summary>
        private void ScanningTask()
        {
            try
            {

                // Step 1: Get driver list
                _driverList.Clear();
                
                // Reads the static config list, not the list passed to the constructor.
                if(SeeSharpDriverConfig.ConfigList != null)
                {
                    foreach (var kv in SeeSharpDriverConfig.ConfigList)
                    {
                        string driverPath = kv.Value.GetDriverFullPath();
                        
                        if (File.Exists(driverPath))
                        {
                            Assembly driverAssembly = null;
                            try
                            {
                                // A driver whose assembly fails to load is skipped and does not
                                // appear in the driver list.
                                driverAssembly = SeeSharpDriverCache.GetDriverAssembly(driverPath);
                            }
                            catch
                            {
                                continue;
                            }
                            if (driverAssembly != null)
                            {
                                
                                SeeSharpDriverInfo driverInfo = new SeeSharpDriverInfo();
                                driverInfo.DriverName = kv.Value.DriverName;
                                driverInfo.DriverPath = driverPath;
                               
                                // Stays true until step 2 has probed all of this driver's models.
                                driverInfo.Updating = true;

                                try
                                {
                                    // If reading the company throws, the version line is skipped
                                    // too, and the driver is still added.
                                    driverInfo.Company = GetAssemblyAttribute<AssemblyCompanyAttribute>(driverAssembly, a => a.Company);
                                    driverInfo.DriverVersion = GetAssemblyAttribute<AssemblyFileVersionAttribute>(driverAssembly, a => a.Version);
                                }
                                catch { /* Do nothing */}

                                _driverList.Add(driverInfo);
                            }
                        }
                    }
                }

                if (OnScanCompleted != null)
                {
                    var arg = new ScanCompletedEventArgs(ScanCompletedType.DriverList);
                    // Handlers get the live list, which is the same object DriverList wraps, not a
                    // copy.
                    arg.DriverList = _driverList;
                    OnScanCompleted(this, arg);
                }

                // Step 2: Scanning devices
                var deviceList = new List<SeeSharpDeviceInfo>();
                foreach (var driver in _driverList)
                {
                    // A driver whose name is no longer in the config gets no probing, no
                    // per-driver event, and keeps Updating true.
                    if (SeeSharpDriverConfig.ConfigList.ContainsKey(driver.DriverName))
                    {
                        var drvList = new List<SeeSharpDeviceInfo>();
                        foreach (var modelConfig in SeeSharpDriverConfig.ConfigList[driver.DriverName].ModelsConfig)
                        {
                            // Matches by model-name prefix against the enum names, and the flag
                            // tests allow several bus types at once. "PCI" is a prefix of "PCIe"
                            // and "PXI" of "PXIe", so a PCI-only scan still probes a model such as
                            // "PCIe5611". A model named exactly "PXIe4611" is probed whatever
                            // types were asked for.
                            if (((_scanDeviceType & ScanDeviceType.USB) == ScanDeviceType.USB && modelConfig.Value.Model.StartsWith(ScanDeviceType.USB.ToString()))
                                || ((_scanDeviceType & ScanDeviceType.PCIe) == ScanDeviceType.PCIe && modelConfig.Value.Model.StartsWith(ScanDeviceType.PCIe.ToString()))
                                || ((_scanDeviceType & ScanDeviceType.PCI) == ScanDeviceType.PCI && modelConfig.Value.Model.StartsWith(ScanDeviceType.PCI.ToString()))
                                || ((_scanDeviceType & ScanDeviceType.PXIe) == ScanDeviceType.PXIe && modelConfig.Value.Model.StartsWith(ScanDeviceType.PXIe.ToString()))
                                || ((_scanDeviceType & ScanDeviceType.PXI) == ScanDeviceType.PXI && modelConfig.Value.Model.StartsWith(ScanDeviceType.PXI.ToString()))
                                || (modelConfig.Value.Model.Equals("PXIe4611"))
                                )
                            {
                                try
                                {
                                    // Builds the device class given by the model config from the
                                    // driver name and the model key. Any failure while building,
                                    // casting or probing skips only this model, silently.
                                    var devices = (Activator.CreateInstance(modelConfig.Value.GetDeviceType(), driver.DriverName, modelConfig.Key) as DeviceBase).GetDeviceInfoList(modelConfig.Value.DeviceParam);
                                    if (devices.Count > 0)
                                    {
                                        foreach (var device in devices)
                                        {
                                            device.DriverInfo = driver;
                                        }
                                        // Kept by model key on the driver, and also added to this
                                        // driver's list and to the list for the whole scan.
                                        driver.DeviceListByModel.Add(modelConfig.Key, devices);
                                        drvList.AddRange(devices);
                                        deviceList.AddRange(devices);

                                        if (OnScanCompleted != null)
                                        {
                                            var arg = new ScanCompletedEventArgs(ScanCompletedType.ModelDeviceList);
                                            arg.Model = modelConfig.Value.Model;
                                            // AllDeviceList is the one growing list for the whole
                                            // scan, passed to every event, so handlers see later
                                            // additions too.
                                            arg.AllDeviceList = deviceList;
                                            arg.ModelDeviceList = devices;
                                            arg.DriverInfo = driver;
                                            OnScanCompleted(this, arg);
                                        }
                                    }
                                }
                                catch { /* Do nothing */}
                            }
                        }
                        // Cleared after all models are tried, whether or not any device was found.
                        driver.Updating = false;

                        if (OnScanCompleted != null)
                        {
                            var arg = new ScanCompletedEventArgs(ScanCompletedType.DriverDeviceList);
                            arg.ModelDeviceList = drvList;
                            arg.Model = string.Empty;
                            arg.DriverInfo = driver;
                            arg.AllDeviceList = deviceList;
                            OnScanCompleted(this, arg);
                        }
                    }
                }
                if (OnScanCompleted != null)
                {
                    // Raised once when no exception has escaped the scan, even when no driver or
                    // device was found; an escaped exception skips it.
                    var arg = new ScanCompletedEventArgs(ScanCompletedType.AllCompletd);
                    arg.AllDeviceList = deviceList;
                    arg.Model = string.Empty;
                    OnScanCompleted(this, arg);
                }
            }
            finally
            {
                // In finally so the next Start works even after a failed scan.
                IsRunning = false;
                _startLock.Release();
            }
        }
    }
}
