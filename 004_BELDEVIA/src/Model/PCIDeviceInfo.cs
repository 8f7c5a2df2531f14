/*
 * Plain record of one enumerated PCI device: bus, device and function numbers, location path,
 * description, instance, vendor and model, ID strings, a mapping record and a matched driver name.
 */
namespace BELDEVIA.Model
{
    /// <summary>
    /// The debugger shows an instance as its Desc and Instance joined by a dash.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Desc}-{Instance}")]
    internal class PCIDeviceInfo
    {
        public int PCIBus { get; set; }
        public int PCIDevice { get; set; }
        public int PCIFunc { get; set; }
        public string LocationPath { get; set; }
        public string Desc { get; set; }
        public string Instance { get; set; }
        public string Vendor { get; set; }
        public string Model { get; set; }
        public string VID { get; set; }
        public string PID { get; set; }
        public string RevID { get; set; }
        public BELDEVIA.VersionManage.MappingDeviceInfo MappingDeviceInfo { get; set; }
        public string MatchedDriverName { get; set; }

        /// <summary>
        /// Unset PCI numbers are -1 and the three text fields start empty, while VID, PID, RevID
        /// and the others stay null.
        /// </summary>
        public PCIDeviceInfo()
        {
            PCIBus = -1;
            PCIDevice = -1;
            PCIFunc = -1;
            LocationPath = string.Empty;
            Desc = string.Empty;
            Instance = string.Empty;
        }
    }
}
