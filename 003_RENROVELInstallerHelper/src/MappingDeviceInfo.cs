/*
 * Plain holder for a device's vendor and product IDs plus vendor, model and description text.
 */
namespace RENROVEL.InstallerHelper
{
    internal class MappingDeviceInfo
    {
        public string VID { get; set; }
        public string PID { get; set; }
        public string Vendor { get; set; }
        public string Model { get; set; }
        public string Desc { get; set; }
    }
}
