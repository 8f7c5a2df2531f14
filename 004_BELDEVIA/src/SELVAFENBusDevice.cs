/*
 * Groups a device handle with a bus, device and function number; each new instance starts with an
 * owned handle built from the invalid-handle constant.
 */
using Microsoft.Win32.SafeHandles;
using System;
using BELDEVIA.Util;


namespace BELDEVIA
{
    public class SELVAFENBusDevice
    {
        public SafeFileHandle HDevice { get; set; }
        public UInt32 BusNumber { get; set; }
        public UInt32 Dev { get; set; }
        public UInt32 Func { get; set; }
        public SELVAFENBusDevice()
        {
            HDevice = new SafeFileHandle(new IntPtr(LocalConstants.INVALID_HANDLE_VALUE), true);
        }
    }
}
