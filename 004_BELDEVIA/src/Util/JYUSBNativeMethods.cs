using System;
using System.Runtime.InteropServices;

namespace BELDEVIA.Util
{
    /// <summary>
    /// P/Invoke declarations for the native JYUSBCore library. Every import uses the Cdecl calling
    /// convention, and each bool parameter is marshaled as a 4-byte Win32 BOOL.
    /// </summary>
    class JYUSBNativeMethods
    {
        public const int GoldImageID = 0x1364;
        public const int ADDRFLASH_JUMP_CMD = 36;
        public const int ADDRIMAGE_TYPE = 52;
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_UpdateDeviceInfo([MarshalAs(UnmanagedType.Bool)] bool force);
        /// <summary>
        /// The returned IntPtr is the device handle that later calls take as hDev. deviceID is
        /// passed by ref, so the native side can write a value back into it. bExclusive defaults to
        /// false.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr JYUSB_Init(uint vendorID, ref uint deviceID, string aliasName, [MarshalAs(UnmanagedType.Bool)]bool bExclusive = false);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_WriteReg(IntPtr hDev, UInt16 offset, Int32 regVal);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_ReadReg(IntPtr hDev, UInt16 offset, ref Int32 regVal);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_StreamingStart(IntPtr hDev, StreamingDIR dir, uint channelId, uint bufferLengthInByte, uint burstLengthInByte);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_StreamingGetStatus(IntPtr hDev, StreamingDIR dir, uint channelId, ref uint avaliableBytes, uint param4, ref int transferedBytes, ref int isOverflow, ref int isRunning);
        /// <summary>
        /// pBuf is a raw pointer, so the caller must supply memory of at least nBytesToRead bytes
        /// that stays fixed for the whole call, such as pinned or unmanaged memory.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_StreamingReadC2H(IntPtr hDev, uint channelId, IntPtr pBuf, uint nBytesToRead, ref uint actualReadBytes, ref uint pnDataRemaining, int timeout);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_StreamingWriteH2C(IntPtr hDev, uint channelId, IntPtr pBuf, uint nBytesToWrite, ref uint actualWriteBytes, ref uint pnSpaceRemaining, int timeout);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_StreamingStop(IntPtr hDev, StreamingDIR dir, uint channelId);
        /// <summary>
        /// Takes the handle obtained from JYUSB_Init.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int JYUSB_Close(IntPtr hDev);

        /// <summary>
        /// Constants may be used before their declaration, so the attributes above can refer to
        /// dllName.
        /// </summary>
        const string dllName = "JYUSBCore";
    }

    /// <summary>
    /// The default enum numbering passes StreamingC2H as 0 and StreamingH2C as 1 to native code.
    /// </summary>
    public enum StreamingDIR
    {
        StreamingC2H,
        StreamingH2C
    }
}
