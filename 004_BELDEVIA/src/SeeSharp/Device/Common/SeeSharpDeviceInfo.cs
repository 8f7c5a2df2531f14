/*
 * Describes one found device: its model, the driver it came from, an identifier and the kind of
 * identifier. It also gives a display form of the model with a hyphen after the bus prefix.
 */
namespace BELDEVIA.SeeSharp.Device.Common
{
    /// <summary>
    /// SeeSharp设备信息
    /// </summary>
    class SeeSharpDeviceInfo
    {
        /// <summary>
        /// 构造SeeSharp设备信息对象
        /// </summary>
        /// <param name="model">设备型号</param>
        public SeeSharpDeviceInfo(string model)
        {
            Model = model;
        }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string Model { get; }
        /// <summary>
        /// 显示型号
        /// </summary>
        public string DisplayModel
        {
            get
            {
                string modelStr = Model;
                // "PCIe" is tested before "PCI", so "PCIe5611" becomes "PCIe-5611" and not
                // "PCI-e5611". "USB2405" becomes "USB-2405". Names that already hold a hyphen, and
                // names with other prefixes such as PXI, come back unchanged.
                if (Model.StartsWith("USB") && !Model.Contains("-"))
                {
                    modelStr = Model.Replace("USB", "USB-");
                }
                else if (Model.StartsWith("PCIe") && !Model.Contains("-"))
                {
                    modelStr = Model.Replace("PCIe", "PCIe-");
                }
                else if (Model.StartsWith("PCI") && !Model.Contains("-"))
                {
                    modelStr = Model.Replace("PCI", "PCI-");
                }
                return modelStr;
            }
        }
        /// <summary>
        /// 驱动程序配置
        /// </summary>
        public SeeSharpDriverInfo DriverInfo { get; set; }
        /// <summary>
        /// 设备标识
        /// </summary>
        public object DeviceID { get; set; }
        /// <summary>
        /// 设备类型标识主要用于DAQmx
        /// </summary>
        public DeviceIDType DeviceIDType { get; set; }
    }
}
