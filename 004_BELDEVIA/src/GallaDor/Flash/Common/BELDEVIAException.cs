/*
 * Shared interop definitions: driver error codes, log levels in rising severity from DEBUG 0 to
 * FATAL 4, and a memcpy import. Error codes are negative and count down from -10000, with 0 kept
 * for an unknown error.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace GallaDor.Flash.Common
{
    public enum JYDriverExceptionPublic
    {
        UnKnown = 0,
        InitializeFailed = -10000,                 /*初始化失败*/
        TimeOut = -10001,                          /*超时*/
        ErrorParam = -10002,                       /*传参不正确*/
        IncorrectCallOrder = -10003,               /*不正确的调用顺序或时间*/
        CannotCall = -10004,                       /*不能调用*/
        UserBufferError = -10005,                  /*该路未分配缓冲区或缓冲区异常*/
        BufferOverflow = -10006,                   /*缓冲区写入溢出*/
        BufferDownflow = -10007,                   /*缓冲区读取被读空*/
        HardwareResourceReserved = -10008,         /*硬件资源被其他线程占用*/
    }

    public enum JYLogLevel
    {
        DEBUG = 0,
        INFO = 1,
        WARN = 2,
        ERROR = 3,
        FATAL = 4,
    }

    internal static class WinAPI
    {
        /// <summary>
        /// Binds memcpy from the C runtime with the cdecl convention. The length is a byte count
        /// passed as UIntPtr and is not checked, so both pointers must cover that many bytes.
        /// </summary>
        [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
        public static extern void memcpy(IntPtr destination, IntPtr source, UIntPtr length);
    }
}
