/*
 * Declares the P/Invoke entry points of the native library named by dllName, all using the cdecl
 * calling convention. An Init call yields an opaque device handle. That handle is passed to
 * register reads and writes, EEPROM reads and writes and the stream DMA calls, and GallaDor_Close
 * releases it. Structured data crosses as scalars, buffers go as IntPtr or byte[], and extra
 * results come back through ref parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace BELDEVIA.Util
{
#pragma warning disable IDE1006 // 命名样式

    /// <summary>
    /// For P/Invoke access, all data structures must be converted into scalar types.
    /// </summary>
    class GallaDorNativeMethods
    {
        /// <summary>
        /// Every DllImport in this class loads the library by this name through the normal DLL
        /// search.
        /// </summary>
        private const string dllName = "GallaDorCore";

        /// <summary>
        /// 在原有 Enable 函数增加 enable 操作, 使扫描新设备先尝试加载, 并在枚举函数增加 force 选项, 在强制扫描时尝试重新加载并枚举新设备.  这三个函数平时不用, 都是为枚举系统方便用的.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_UpdateDeviceInfo([MarshalAs(UnmanagedType.Bool)] bool force);

        /// <summary>
        /// Returns an opaque device handle. Pass it to the other calls and release it with
        /// GallaDor_Close.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GallaDor_Init_WithAliasName(uint vendorID, uint deviceID, string aliasName);

        /// <summary>
        /// Opens a device by vendor ID, device ID and slot number instead of by alias or resource
        /// string.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GallaDor_Init(uint vendorID, uint deviceID, uint slotNumber);

        /// <summary>
        /// Strings are marshalled as ANSI here, and bExclusive crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern IntPtr GallaDor_InitEx(uint vendorID, uint productID, string lpszResource, [MarshalAs(UnmanagedType.Bool)] bool bExclusive);

        /// <summary>
        /// Writes regVal to the register at offset on the device behind hDev.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_WriteReg(IntPtr hDev, uint offset, int regVal);

        /// <summary>
        /// The register value comes back through the ref parameter, not through the return value.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_ReadReg(IntPtr hDev, uint offset, ref int regVal);

        //EEPROM read EEPROM data with start address and lengthInByte
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_EEPROM_Read(IntPtr hDev, int startAddress, int lengthInByte, IntPtr pBuffer);

        //EEPROM read EEPROM data with start address and length
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_EEPROM_Read(IntPtr hDev, int startAddress, int lengthInByte, byte[] pBuffer);

        //EEPROM write the data to the EEPROM with start address and lengthInByte
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_EEPROM_Write(IntPtr hDev, int startAddress, int lengthInByte, IntPtr pBuffer);

        /// <summary>
        /// Releases a handle from any of the Init calls; the handle must not be passed to other
        /// calls afterwards.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_Close(IntPtr hDev);

        //P9513 test only.
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int __test_only__(IntPtr hDev,
            string str = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");


        /// <summary>
        /// The stream DMA calls each take the device handle, a DMA_DIR value and a channel ID.
        /// SetBuffer gives the channel's buffer and burst lengths in bytes.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_S_Start(IntPtr hDev, DMA_DIR DMA_Direction, uint dmaID);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_S_SetBuffer(IntPtr hDev, DMA_DIR DMA_Direction, uint dmaID,
            uint bufferLengthInByte, uint burstLengthInByte);
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_S_Stop(IntPtr hDev, DMA_DIR DMA_Direction, uint dmaID);
        /// <summary>
        /// Reads up to nBytesToRead bytes into pUserBuf, which must point to at least that many
        /// bytes. The count actually read and the data still remaining come back through the two
        /// ref parameters.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_S_ReadC2H(IntPtr hDev, uint dmaID, IntPtr pUserBuf, uint nBytesToRead,
            uint nTimeout, ref uint pnActualBytesRead, ref uint pnDataRemaining);
        /// <summary>
        /// Writes up to nBytesToWrite bytes from pUserBuf. The count actually written and the
        /// buffer space left come back through the two ref parameters.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_S_WriteH2C(IntPtr hDev, uint dmaID, IntPtr pUserBuf, uint nBytesToWrite,
            uint nTimeout, ref uint nActualBytesWriten, ref uint nBufAvailable);
        /// <summary>
        /// Reports a channel's remaining data, free buffer space, total bytes moved, overflow and
        /// running state in one call. The bool ref parameters use default marshalling as 4-byte
        /// values.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_S_CheckStatusEx(IntPtr hDev, DMA_DIR DMA_Direction, uint dmaID,
            ref uint pnDataRemaining, ref uint pnBufAvailable, ref ulong pnDataTransfered, ref bool pfOverflow,
            ref bool isRunning);

    }
#pragma warning restore IDE1006 // 命名样式
}
