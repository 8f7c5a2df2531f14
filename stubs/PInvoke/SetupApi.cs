// Stand-in for the SetupApi part of the "PInvoke" NuGet family (PInvoke.SetupApi), which is not
// served: only the members parts 003 and 004 call, declared over setupapi.dll.
using System;
using System.Runtime.InteropServices;

namespace PInvoke
{
    public static class SetupApi
    {
        [Flags]
        public enum GetClassDevsFlags
        {
            DIGCF_PRESENT = 0x2,
            DIGCF_ALLCLASSES = 0x4,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SP_DEVINFO_DATA
        {
            public int Size;
            public Guid ClassGuid;
            public int DevInst;
            public IntPtr Reserved;
        }

        /// <summary>
        /// A device information set; INVALID_HANDLE_VALUE (-1) marks a failed SetupDiGetClassDevs.
        /// </summary>
        public class SafeDeviceInfoSetHandle : SafeHandle
        {
            public SafeDeviceInfoSetHandle()
                : base(new IntPtr(-1), true)
            {
            }

            public override bool IsInvalid => handle == new IntPtr(-1) || handle == IntPtr.Zero;

            protected override bool ReleaseHandle()
            {
                return SetupDiDestroyDeviceInfoList(handle);
            }
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern SafeDeviceInfoSetHandle SetupDiGetClassDevs(IntPtr classGuid, string enumerator, IntPtr hwndParent, GetClassDevsFlags flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern unsafe bool SetupDiEnumDeviceInfo(SafeDeviceInfoSetHandle deviceInfoSet, int memberIndex, SP_DEVINFO_DATA* deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);
    }
}
