/*
 * Abstract base for device types that keeps the model and driver name and leaves device listing to
 * subclasses. Its probing helper finds the driver file through the global driver config by driver
 * name. It opens a loader rooted at the folder that holds that file and tries card numbers 0 to
 * 14. Each number that answers becomes one device info record. The loader is unloaded whenever it
 * was created, and a failure at any step gives a shorter or empty list instead of an exception.
 */
using BELDEVIA.Util;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;

namespace BELDEVIA.SeeSharp.Device.Common
{
    /// <summary>
    /// 设备基类
    /// </summary>
    abstract class DeviceBase
    {
        /// <summary>
        /// 板卡支持最大数量
        /// </summary>
        public const int MaxCardNumber = 15;
        /// <summary>
        /// PXI机箱插槽支持最大数量
        /// </summary>
        public const int MaxSlotNumber = 18;
        
        /// <summary>
        /// 构造设备基类对象
        /// </summary>
        /// <param name="driverName">驱动程序名称</param>
        /// <param name="model">设备型号</param>
        public DeviceBase(string driverName, string model)
        {
            Model = model;
            DriverName = driverName;
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string Model { get; }
        /// <summary>
        /// 驱动程序名称
        /// </summary>
        public string DriverName { get; }

        /// <summary>
        /// 获取设备信息列表（便于各个编程语言调用DLL）
        /// </summary>
        /// <param name="param">任意参数（如输入节点路径前缀等）</param>
        /// <returns>返回当前设备参数</returns>
        public abstract List<SeeSharpDeviceInfo> GetDeviceInfoList(string param);

        /// <summary>
        /// 获取插槽或卡号的设备信息列表用于DAQmx
        /// </summary>
        /// <param name="tp">设备标识类型</param>
        /// <param name="param">参数</param>
        /// <returns>返回当前设备参数</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public List<SeeSharpDeviceInfo> GetDeviceInfoListSlotOrCardNumber(DeviceIDType tp, string param)
        {
            // Holds the card numbers that answered, as strings, so the records can be built after
            // the loader is gone.
            List<string> deviceId = new List<string>();

            AssemblyAppdomainLoader loader = null;

            try
            {
                // The indexer throws when DriverName has no config entry, and the outer catch then
                // makes the method return an empty list.
                string driverPath = SeeSharpDriverConfig.ConfigList[DriverName].GetDriverFullPath();

                loader = new AssemblyAppdomainLoader(new DirectoryInfo(driverPath).Parent.FullName);

                if (File.Exists(driverPath))
                {
                    // Tries only 0 to MaxCardNumber - 1 (0 to 14), so a card numbered 15 or higher
                    // is never found.
                    for (int i = 0; i < MaxCardNumber; i++)
                    {
                        try
                        {
                            // A non-zero result counts as found. An exception for one number is
                            // swallowed so the remaining numbers are still tried; if only 0 and 3
                            // answer, the list is "0", "3".
                            if (loader.RemoteLoader.TryCreateInstance(driverPath, param, new object[] { i }) != 0)
                            {
                                deviceId.Add(i.ToString());
                            }
                        }
                        catch { }
                    }
                }
            }
            catch
            {}
            finally
            {
                try
                {
                    // Unloading sits in finally so it also runs when probing throws, and its own
                    // failure is swallowed.
                    loader?.Unload();
                }
                catch
                { }
            }

            
            List < SeeSharpDeviceInfo > deviceInfoList = new List<SeeSharpDeviceInfo>();

            foreach(var v in deviceId)
            {
                SeeSharpDeviceInfo info = new SeeSharpDeviceInfo(Model);
                info.DeviceIDType = tp;
                info.DeviceID = v;
                // Left null here; DeviceScanner assigns the driver to each device that
                // GetDeviceInfoList returns.
                info.DriverInfo = null;
                deviceInfoList.Add(info);
            }

            return deviceInfoList;
        }
    }
}
