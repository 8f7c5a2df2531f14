/*
 * Bit flags for device kinds, where All (0xFFFF) includes both DDA and EDAQ.
 */
using System;

namespace BELDEVIA.Util.Remote
{
    [Flags]
    internal enum DeviceType : ushort
    {
        DDA = 0x01,
        EDAQ = 0x02,
        All = 0xFFFF
    }
}
