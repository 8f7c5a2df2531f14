using System;
using System.Collections.Generic;

namespace BELDEVIA.SeeSharp.Device.Common
{
    /// <summary>
    /// 扫描完成事件参数
    /// </summary>
    class ScanCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造扫描完成事件参数对象
        /// </summary>
        /// <param name="tp">扫描完成类型</param>
        public ScanCompletedEventArgs(ScanCompletedType tp)
        {
            // Type tells which properties are filled in: DriverList only for DriverList; Model,
            // ModelDeviceList, DriverInfo and AllDeviceList for ModelDeviceList; the same with an
            // empty Model for DriverDeviceList; and AllDeviceList with an empty Model for
            // AllCompletd. Any others stay null.
            Type = tp;
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 驱动程序信息
        /// </summary>
        public SeeSharpDriverInfo DriverInfo { get; set; }
        /// <summary>
        /// 某个型号设备列表
        /// </summary>
        public List<SeeSharpDeviceInfo> ModelDeviceList { get; set; }
        /// <summary>
        /// 全部设备列表
        /// </summary>
        public List<SeeSharpDeviceInfo> AllDeviceList { get; set; }
        /// <summary>
        /// 驱动程序列表
        /// </summary>
        public List<SeeSharpDriverInfo> DriverList { get; set; }
        /// <summary>
        /// 扫描完成类型
        /// </summary>
        public ScanCompletedType Type { get; }
    }
}
