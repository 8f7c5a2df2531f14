using System.Runtime.InteropServices;
using System.Text;

namespace BELDEVIA.Util
{
    /// <summary>
    /// Device-tree relations from the Windows configuration manager (cfgmgr32).
    /// </summary>
    static class PCIeDeviceRelationHelper
    {
        const int CR_SUCCESS = 0;
        const int MAX_DEVICE_ID_LEN = 200;

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)]
        static extern int CM_Locate_DevNode(out uint devInst, string deviceId, int flags);

        [DllImport("cfgmgr32.dll")]
        static extern int CM_Get_Parent(out uint parentDevInst, uint devInst, int flags);

        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)]
        static extern int CM_Get_Device_ID(uint devInst, StringBuilder buffer, int bufferLen, int flags);

        /// <summary>
        /// Instance ID of the parent of a device instance (e.g. the PCI device of a multifunction
        /// child "MF\PCI#VEN_..."), or the given ID when it has none.
        /// </summary>
        public static string GetParentDeviceFromChildRegistry(string childInstance)
        {
            var buffer = new StringBuilder(MAX_DEVICE_ID_LEN + 1);
            if (CM_Locate_DevNode(out uint child, childInstance, 0) == CR_SUCCESS &&
                CM_Get_Parent(out uint parent, child, 0) == CR_SUCCESS &&
                CM_Get_Device_ID(parent, buffer, buffer.Capacity, 0) == CR_SUCCESS)
            {
                return buffer.ToString();
            }
            return childInstance;
        }
    }
}
