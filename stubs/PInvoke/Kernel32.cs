// Stand-in for the Kernel32 part of the "PInvoke" NuGet family (PInvoke.Kernel32), which is not
// served: only the member parts 003 and 004 call.
using System.Runtime.InteropServices;

namespace PInvoke
{
    public static class Kernel32
    {
        [DllImport("kernel32.dll")]
        public static extern int GetLastError();
    }
}
