using System.Collections.Generic;

namespace BELDEVIA.SeeSharp
{
    static class SeeSharpConstants
    {
        /// <summary>
        /// Vendor names as the resource manager writes them; matched with StartsWith.
        /// </summary>
        public static readonly Dictionary<SeeSharpVendor, string> Vendors = new Dictionary<SeeSharpVendor, string>()
        {
            { SeeSharpVendor.ADLink, "ADLINK" },
            { SeeSharpVendor.NI, "National Instruments" },
            { SeeSharpVendor.ZALBERIO, "ZALBERIO" },
        };

        /// <summary>
        /// ZALBERIO models (without dashes) served by SeeSharp drivers.
        /// </summary>
        public static readonly List<string> ZALBERIO_OEM_Models = new List<string>();
    }
}
