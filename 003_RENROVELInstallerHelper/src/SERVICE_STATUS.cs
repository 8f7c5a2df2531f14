/*
 * Sequential layout keeps the seven int fields in the native Win32 order, so marshalling copies
 * the service status straight into them.
 */
using System.Runtime.InteropServices;

namespace RENROVEL.InstallerHelper
{
    /// <summary>
    /// The Win32 SERVICE_STATUS that ControlService fills in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct SERVICE_STATUS
    {
        public int dwServiceType;
        public int dwCurrentState;
        public int dwControlsAccepted;
        public int dwWin32ExitCode;
        public int dwServiceSpecificExitCode;
        public int dwCheckPoint;
        /// <summary>
        /// Estimated milliseconds until the pending state changes.
        /// </summary>
        public int dwWaitHint;
    }
}
