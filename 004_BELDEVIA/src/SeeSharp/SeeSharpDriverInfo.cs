using BELDEVIA.SeeSharp.Device.Common;
using System.Collections.Generic;
using System.Linq;

namespace BELDEVIA.SeeSharp
{
    /// <summary>
    /// A loaded SeeSharp driver and the devices the scan found for it.
    /// </summary>
    class SeeSharpDriverInfo
    {
        public string DriverName { get; set; }
        public string DriverPath { get; set; }
        public string Company { get; set; }
        public string DriverVersion { get; set; }

        /// <summary>
        /// True while the scanner still probes the models of this driver.
        /// </summary>
        public bool Updating { get; set; }

        /// <summary>
        /// Devices found, keyed by model configuration key.
        /// </summary>
        public Dictionary<string, List<SeeSharpDeviceInfo>> DeviceListByModel { get; } = new Dictionary<string, List<SeeSharpDeviceInfo>>();

        /// <summary>
        /// All devices of DeviceListByModel in one list.
        /// </summary>
        public List<SeeSharpDeviceInfo> DeviceList => DeviceListByModel.Values.SelectMany(l => l).ToList();
    }
}
