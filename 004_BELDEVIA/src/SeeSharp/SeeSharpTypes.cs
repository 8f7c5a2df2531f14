/*
 * Interop and scan definitions for the SeeSharp device layer: a vendor list, a PXI device record
 * laid out for native marshaling, scan progress types, and kernel32 imports for loading a library
 * and looking up its exported functions.
 */
using System;
using System.Runtime.InteropServices;

namespace BELDEVIA.SeeSharp
{
    enum SeeSharpVendor
    {
        ADLink = 0,
        NI = 1,
        ZALBERIO = 2,
    }
}

namespace BELDEVIA.SeeSharp.Device
{
    /// <summary>
    /// With Pack = 4, the three bytes are followed by padding before the ushorts. Each string is
    /// marshaled inline as a fixed 256-character buffer, so text longer than 255 characters is cut
    /// off.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct PXIDevInfo
    {
        public byte ucBusNum;
        public byte ucSlotNum;
        public byte ucFuncNum;
        public ushort usVendorId;
        public ushort usDeviceId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string pucCompanyname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string pucDRVDESC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string pucSrcName;
        public uint uiSerialID;
    }
}

namespace BELDEVIA.SeeSharp.Device.Common
{
    enum DeviceIDType
    {
        Name = 0,
        SlotNumber = 1,
        CardNumber = 2,
    }

    delegate void OnScanCompletedEventHandler(object sender, ScanCompletedEventArgs e);

    enum ScanCompletedType
    {
        ModelDeviceList = 0,
        DriverList = 1,
        DriverDeviceList = 2,
        AllCompletd = 3,
    }

    /// <summary>
    /// Bus types combine with OR, for example USB | PCIe = 9 scans both.
    /// </summary>
    [Flags]
    enum ScanDeviceType
    {
        USB = 1,
        PXIe = 2,
        PXI = 4,
        PCIe = 8,
        PCI = 16,
    }

    /// <summary>
    /// SetLastError is set, so after a failed call such as LoadLibrary returning IntPtr.Zero,
    /// Marshal.GetLastWin32Error gives the cause. A loaded module should be released with
    /// FreeLibrary, and a non-zero GetProcAddress result can be wrapped with
    /// Marshal.GetDelegateForFunctionPointer.
    /// </summary>
    static class UnsafeMethods
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string libraryName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
        internal static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", SetLastError = true)]
        internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
    }
}
