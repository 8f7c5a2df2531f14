/*
 * Holds what is learned about one PCI device: its bus, device and function numbers, location path,
 * instance ID and the IDs parsed from it, with description and manufacturer text.
 */
namespace RENROVEL.InstallerHelper
{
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
        public MappingDeviceInfo MappingDeviceInfo { get; set; }
        public string MatchedDriverName { get; set; }

        /// <summary>
        /// Bus, device and function start at -1 so a value never filled in is not mistaken for bus
        /// 0; VID, PID, Vendor, Model, RevID and the other unset references stay null until
        /// assigned.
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
