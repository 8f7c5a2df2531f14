using System.Collections.Generic;

namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// Where a remote unit is reached: its UUID and its addresses. RemoteDeviceUtility talks to the
    /// first address.
    /// </summary>
    internal class DeviceInfo
    {
        public string UUID { get; set; }
        public List<string> IPAddress { get; set; } = new List<string>();
    }
}
