/*
 * Declares the native entry points of GallaDorCore.dll for C# callers, all with the cdecl
 * convention. A device is opened with GallaDor_Init_WithAliasName or GallaDor_Init, which return
 * an IntPtr handle. That handle is passed to every register, DMA and batch call, and
 * GallaDor_Close is the last call made with it. Several overloads bind to the same native entry
 * point and differ only in how the buffer is marshalled. The native side receives only a pointer,
 * so each count or length must fit the array the caller passes.
 */
using System;
using System.Runtime.InteropServices;

namespace GallaDor.Flash
{
    /// <summary>
    /// Core c# 接口
    /// </summary>
    public class FrimDriveCoreImport
    {

        /// <summary>
        /// Loaded by file name through the normal Windows DLL search, so GallaDorCore.dll must be
        /// beside the executable or on the search path.
        /// </summary>
        private const string DllPathName = @"GallaDorCore.dll";
        #region 测试接口
        /// <summary>
        /// 检测库文件是否已激活（供测试）
        /// </summary>
        /// <param name="str">str: 激活码, 返回值等于0为OK</param>
        /// <returns>>= 0：OK；其它：错误代码</returns>
        [DllImport(DllPathName, EntryPoint = "__test_only__", CallingConvention = CallingConvention.Cdecl)]
        public static extern int __test_only__(IntPtr hDev, string str = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");
        #endregion
        #region 一般用户接口
        /// <summary>
        /// 初始化设备，并给设备取个别名
        /// </summary>
        /// <param name="vendorID">厂商ID</param>
        /// <param name="deviceID">设备ID</param>
        /// <param name="aliasName">设备别名.如果知道当前插入的设备的PCIE物理槽号，则也可以把该值放到别名里面。
        ///    例：
        ///     当前插的是主机从左往右的第3个卡槽，请使用: GallaDor_Init_WithAliasName(0x12d6, 0x100e, "SLOT2")
        ///     例：“SLOT1” ~ "SLOT31"
        ///     以后要用GallaDor_Close()关闭设备。
        /// </param>
        /// <returns>不为NULL：初始化成功; NULL 失败
        /// </returns>
        [DllImport(DllPathName, EntryPoint = "GallaDor_Init_WithAliasName", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GallaDor_Init_WithAliasName(UInt32 vendorID, UInt32 deviceID, string aliasName);
        /// <summary>
        /// Opens the device by a numeric slot rather than an alias string and returns the same kind
        /// of handle.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_Init", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GallaDor_Init(UInt32 vendorIDIndex, UInt32 deviceID, UInt32 slotNum);
        /// <summary>
        /// Writes one 32-bit value at a register offset. FlashReboot treats any non-zero return as
        /// failure and stops its sequence at that point.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_WriteReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_WriteReg(IntPtr hDev, UInt32 offset, UInt32 regVal);
        /// <summary>
        /// The value comes back through a signed int, so a register that reads 0xFFFFFFFF shows as
        /// -1. FlashReboot.Reboot tests for exactly that value.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_ReadReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_ReadReg(IntPtr hDev, UInt32 offset, ref int regVal);
        /// <summary>
        /// Card-to-host DMA into memory the caller owns. The buffer must stay allocated until the
        /// call returns, and the count actually transferred is reported through the last parameter.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_ReadC2H", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_ReadC2H(IntPtr hDev, UInt32 ID, IntPtr pUserBuf, UInt32 offset, UInt32 length, ref UInt32 pnActualBytesRead);
        /// <summary>
        /// The int[], UInt32[] and byte[] variants are blittable arrays, so the marshaller pins
        /// them for the call and the native writes land directly in the managed array.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_ReadC2H", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_ReadC2H(IntPtr hDev, UInt32 ID, int[] pUserBuf, UInt32 offset, UInt32 length, ref UInt32 pnActualBytesRead);
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_ReadC2H", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_ReadC2H(IntPtr hDev, UInt32 ID, UInt32[] pUserBuf, UInt32 offset, UInt32 length, ref UInt32 pnActualBytesRead);
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_ReadC2H", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_ReadC2H(IntPtr hDev, UInt32 ID, byte[] pUserBuf, UInt32 offset, UInt32 length, ref UInt32 pnActualBytesRead);
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_ReadC2H", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_ReadC2H(IntPtr hDev, UInt32 ID, UInt32 pUserBuf, UInt32 offset, UInt32 length, ref UInt32 pnActualBytesRead);
        /// <summary>
        /// Host-to-card DMA from caller-owned memory, with the count actually written reported
        /// through the last parameter.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_WriteH2C", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_WriteH2C(IntPtr hDev, UInt32 ID, IntPtr pUserBuf, UInt32 Offset, UInt32 length, ref UInt32 pnActualBytesWriten);
        /// <summary>
        /// Array variants of the host-to-card write, pinned by the marshaller for the duration of
        /// the call just like the read overloads.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_WriteH2C", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_WriteH2C(IntPtr hDev, UInt32 ID, int[] pUserBuf, UInt32 Offset, UInt32 length, ref UInt32 pnActualBytesWriten);
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_WriteH2C", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_WriteH2C(IntPtr hDev, UInt32 ID, UInt32[] pUserBuf, UInt32 Offset, UInt32 length, ref UInt32 pnActualBytesWriten);
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_WriteH2C", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_WriteH2C(IntPtr hDev, UInt32 ID, byte[] pUserBuf, UInt32 Offset, UInt32 length, ref UInt32 pnActualBytesWriten);
        [DllImport(DllPathName, EntryPoint = "GallaDor_DMA_MM_WriteH2C", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_DMA_MM_WriteH2C(IntPtr hDev, UInt32 ID, UInt32 pUserBuf, UInt32 Offset, UInt32 length, ref UInt32 pnActualBytesWriten);

        /// <summary>
        /// Releases the handle from the Init calls. The handle must not be passed to any other call
        /// afterwards.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_Close", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_Close(IntPtr hDev);
        // batch write
        [DllImport(DllPathName, EntryPoint = "GallaDor_BatchWriteReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_BatchWriteReg(IntPtr hDev, UInt32[] offsets, int[] regVals, int regCount);
        /// <summary>
        /// offsets[i] is paired with regVals[i], and regCount must not exceed the length of either
        /// array. These overloads differ only in the element and count types.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_BatchWriteReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_BatchWriteReg(IntPtr hDev, UInt32[] offsets, UInt32[] regVals, UInt32 regCount);
        [DllImport(DllPathName, EntryPoint = "GallaDor_BatchWriteReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_BatchWriteReg(IntPtr hDev, UInt32[] offsets, UInt32[] regVals, int regCount);
        // batch read
        [DllImport(DllPathName, EntryPoint = "GallaDor_BatchReadReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_BatchReadReg(IntPtr hDev, UInt32[] offsets, int[] regVals, int regCount);
        /// <summary>
        /// The read values are written into regVals in place, which works because the pinned
        /// UInt32[] is shared with the native side.
        /// </summary>
        [DllImport(DllPathName, EntryPoint = "GallaDor_BatchReadReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_BatchReadReg(IntPtr hDev, UInt32[] offsets, UInt32[] regVals, int regCount);
        // batch read + wirte
        [DllImport(DllPathName, EntryPoint = "GallaDor_BatchReadWriteReg", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GallaDor_BatchReadWriteReg(IntPtr hDev, bool[] isWrite, UInt32[] offsets, int[] regVals, int regCount);
        #endregion
    }
}
