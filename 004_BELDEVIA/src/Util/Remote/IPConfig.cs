using System.Collections.Generic;

namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// One network adapter of a remote unit. MACAddr is 12 hex digits; the schemes are "DHCP" or
    /// "STATIC".
    /// </summary>
    internal class IPConfig
    {
        public string AdapterName { get; set; }
        public string MACAddr { get; set; }
        public bool AdapterEnabled { get; set; }
        public string IPAddressScheme { get; set; }
        public string DnsAddressScheme { get; set; }
        public List<string> IPAddr { get; set; }
        public List<string> NetMask { get; set; }
        public List<string> Gateway { get; set; }
        public List<string> DnsList { get; set; }
    }
}
