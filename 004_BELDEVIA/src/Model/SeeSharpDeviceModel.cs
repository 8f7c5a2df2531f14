namespace BELDEVIA.Model
{
    /// <summary>
    /// Vendor-neutral wrapper. DeviceInfo and DriverInfo have to be cast to the vendor-specific
    /// type by the caller.
    /// </summary>
    internal class SeeSharpDeviceModel
    {
        /// <summary>
        /// 管理器制造商
        /// </summary>
        public string Vendor { get; set; }
        /// <summary>
        /// 管理器型号
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// 设备信息，具体结构因设备制造商不同而定，在获取时，需要处理
        /// </summary>
        public object DeviceInfo { get; set; }
        /// <summary>
        /// 驱动信息，具体结构因设备制造商不同而定，在获取时，需要处理
        /// </summary>
        public object DriverInfo { get; set; }
    }
}
