using System;
using System.Runtime.InteropServices;

namespace BELDEVIA.Util
{
    /// <summary>
    /// The system module trigger library: lines are SELVAFEN_Trig_Lines bits, and every call
    /// returns 0 on success.
    /// </summary>
    static class SELVAFENNativeMethods
    {
        private const string dllName = "SELVAFEN_TrigCore.dll";

        [DllImport(dllName, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_Open([In][MarshalAs(UnmanagedType.LPStr)] string systemModuleInstanceName, ref IntPtr hDevice);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_Close(IntPtr hDevice);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_SetConfig(IntPtr hDevice, SELVAFEN_Trig_Lines line, SELVAFEN_Trig_LineOperatingType opType);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_GetConfig(IntPtr hDevice, SELVAFEN_Trig_Lines line, ref SELVAFEN_Trig_LineOperatingType opType);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_SetValue(IntPtr hDevice, SELVAFEN_Trig_Lines line, [MarshalAs(UnmanagedType.Bool)] bool value);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_GetValue(IntPtr hDevice, SELVAFEN_Trig_Lines line, [MarshalAs(UnmanagedType.Bool)] ref bool pValue);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_SetRouteSignal(IntPtr hDevice, SELVAFEN_Trig_Lines destLine, SELVAFEN_Trig_Lines sourceLine);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SELVAFEN_Trig_GetRouteSignal(IntPtr hDevice, SELVAFEN_Trig_Lines destLine, ref SELVAFEN_Trig_Lines sourceLine);
    }
}
