using System.Collections.Generic;

namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// A remote unit as discovery reports it. Tag1 holds its GallaDorDeviceModel row and Tag2 the
    /// DeviceInfo used to reach it.
    /// </summary>
    internal class ElvoTroSystemInfo
    {
        public string Vendor { get; set; }
        public string Model { get; set; }
        public string UUID { get; set; }
        public List<string> IPAddressList { get; set; } = new List<string>();
        public string HostName { get; set; }
        public string DNSName { get; set; }
        public string OSVersion { get; set; }
        public string Comment { get; set; }
        public string TargetDriverVersion { get; set; }
        public object Tag1 { get; set; }
        public object Tag2 { get; set; }
    }
}
