/*
 * Installs, starts, stops and removes Windows services and kernel drivers by calling the service
 * control manager in advapi32 through P/Invoke. Each public method opens the local manager, opens
 * the named service, then performs one action: InstallService creates the service when opening
 * fails and then starts it, StopService sends a stop control, and UnInstallService sends a stop
 * and then deletes the entry. The methods keep no state between calls; each works only from its
 * arguments and reports the outcome as a bool, false when a handle cannot be opened or the main
 * action fails.
 */
using System;
using System.Runtime.InteropServices;

namespace RENROVEL.InstallerHelper
{
    class ServiceInstaller
    {
        private string _servicePath;
        private string _serviceName;
        private string _serviceDisplayName;

        //Service Control
        public const int SERVICE_CONTROL_STOP = 0x00000001;
        //Service Control
        public const int SERVICE_CONTROL_PAUSE = 0x00000002;
        //Service Control
        public const int SERVICE_CONTROL_CONTINUE = 0x00000003;
        //Service Control
        public const int SERVICE_CONTROL_INTERROGATE = 0x00000004;
        //Service Control
        public const int SERVICE_CONTROL_SHUTDOWN = 0x00000005;
        //Service Control
        public const int SERVICE_CONTROL_PARAMCHANGE = 0x00000006;
        //Service Control
        public const int SERVICE_CONTROL_NETBINDADD = 0x00000007;
        //Service Control
        public const int SERVICE_CONTROL_NETBINDREMOVE = 0x00000008;
        //Service Control
        public const int SERVICE_CONTROL_NETBINDENABLE = 0x00000009;
        //Service Control
        public const int SERVICE_CONTROL_NETBINDDISABLE = 0x0000000A;
        //Service Control
        public const int SERVICE_CONTROL_DEVICEEVENT = 0x0000000B;
        //Service Control
        public const int SERVICE_CONTROL_HARDWAREPROFILECHANGE = 0x0000000C;
        //Service Control
        public const int SERVICE_CONTROL_POWEREVENT = 0x0000000D;
        //Service Control
        public const int SERVICE_CONTROL_SESSIONCHANGE = 0x0000000E;
        //Service Control
        public const int SERVICE_CONTROL_PRESHUTDOWN = 0x0000000F;
        //Service Control
        public const int SERVICE_CONTROL_TIMECHANGE = 0x00000010;
        //Service Control
        public const int SERVICE_CONTROL_TRIGGEREVENT = 0x00000020;

        //Service Access Rights
        public const int SERVICE_QUERY_CONFIG = 0x0000001;
        //Service Access Rights
        public const int SERVICE_CHANGE_CONFIG = 0x0000002;
        //Service Access Rights
        public const int SERVICE_QUERY_STATUS = 0x0000004;
        //Service Access Rights
        public const int SERVICE_ENUMERATE_DEPENDENTS = 0x0000008;
        //Service Access Rights
        public const int SERVICE_START = 0x0000010;
        //Service Access Rights
        public const int SERVICE_STOP = 0x0000020;
        //Service Access Rights
        public const int SERVICE_PAUSE_CONTINUE = 0x0000040;
        //Service Access Rights
        public const int SERVICE_INTERROGATE = 0x0000080;
        //Service Access Rights
        public const int SERVICE_USER_DEFINED_CONTROL = 0x0000100;
        //Service Access Rights
        public const int STANDARD_RIGHTS_REQUIRED = 0xF0000;
        //Service Access Rights
        public const int SERVICE_ALL_ACCESS =
            (STANDARD_RIGHTS_REQUIRED | SERVICE_QUERY_CONFIG |
                SERVICE_CHANGE_CONFIG | SERVICE_QUERY_STATUS |
                SERVICE_ENUMERATE_DEPENDENTS | SERVICE_START |
                SERVICE_STOP | SERVICE_PAUSE_CONTINUE |
                SERVICE_INTERROGATE | SERVICE_USER_DEFINED_CONTROL);

        /// <summary>
        /// Null machine and database names select the active service database on the local
        /// computer; a zero handle means the connection or the requested rights were refused.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpDatabaseName, int dwDesiredAccess);

        /// <summary>
        /// Returns a handle to the new service, or zero on failure, for example when the name or
        /// display name is already taken by another service.
        /// </summary>
        [DllImport("Advapi32.dll")]
        public static extern IntPtr CreateService(IntPtr SC_HANDLE, string lpSvcName, string lpDisplayName,
           int dwDesiredAccess, int dwServiceType, int dwStartType, int dwErrorControl, string lpPathName,
           string lpLoadOrderGroup, int lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword);

        /// <summary>
        /// Releases a handle obtained from OpenSCManager, OpenService or CreateService.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern void CloseServiceHandle(IntPtr SCHANDLE);

        /// <summary>
        /// Nonzero means the start request succeeded; zero arguments with a null vector start the
        /// service without arguments.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern int StartService(IntPtr SVHANDLE, int dwNumServiceArgs, string lpServiceArgVectors);

        /// <summary>
        /// The third parameter is the desired access mask; a zero handle means the service does
        /// not exist or the rights were refused, and the cause can be read from the last Win32
        /// error.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwDesiredAccess);

        /// <summary>
        /// Only marks the service for deletion; the entry goes away once the service has stopped
        /// and every open handle to it is closed.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern int DeleteService(IntPtr SVHANDLE);

        /// <summary>
        /// Sends a control code and fills the status structure with the latest status; nonzero
        /// means the control was accepted.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern int ControlService(IntPtr hService, uint dwControl, ref SERVICE_STATUS lpServiceStatus);

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// Installs the driver from the System32 drivers folder under the same service and display
        /// names as InstallerConstant's ADRMDRVSYS entries, then blocks on Console.Read until input
        /// arrives.
        /// </summary>
        private static void xx(string[] args)
        {
            const string servicePath="C:\\Windows\\System32\\drivers\\ADRMDRVSYS.sys";
            const string serviceName = "ADRMDRVSYS";
            const string serviceDispName = "ADLINK Resource Manager Driver";
            var serviceInstaller = new ServiceInstaller();
            serviceInstaller.InstallService(servicePath, serviceName, serviceDispName);
            Console.Read();
        }

        /// <summary>
        /// Returns as soon as the stop control is accepted and does not wait for the service to
        /// reach the stopped state.
        /// </summary>
        public bool StopService(string svcName)
        {
            int GENERIC_WRITE = 0x40000000;


            IntPtr sc_handle = OpenSCManager(null, null, GENERIC_WRITE);


            if (sc_handle != IntPtr.Zero)
            {
                IntPtr sv_handle = OpenService(sc_handle, svcName, ServiceInstaller.SERVICE_ALL_ACCESS);
                if (sv_handle != IntPtr.Zero)
                {
                    SERVICE_STATUS status = new SERVICE_STATUS();
                    // A service that is not running rejects the stop control, so calling this on
                    // an already stopped service returns false.
                    if (ControlService(sv_handle, ServiceInstaller.SERVICE_CONTROL_STOP, ref status) != 0)
                    {
                        CloseServiceHandle(sc_handle);
                        return true;
                    }
                    else
                    {
                        CloseServiceHandle(sc_handle);
                        return false;
                    }

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// With isKernel true the entry is registered as a kernel driver (type 0x1), otherwise as a
        /// service in its own process (0x10); both are set to start automatically when the system
        /// starts.
        /// </summary>
        public bool InstallService(string svcPath, string svcName, string svcDispName, bool isKernel = true)
        {
            // Creating a service requires this right on the manager handle.
            int SC_MANAGER_CREATE_SERVICE = 0x0002;
            // With normal error control, a failure to start is logged and system startup
            // continues.
            int SERVICE_ERROR_NORMAL = 0x00000001;

            int SERVICE_WIN32_OWN_PROCESS = 0x00000010;

            int SERVICE_AUTO_START = 0x00000002;
            int SERVICE_KERNEL_DRIVER = 0x00000001;

            try
            {
                IntPtr sc_handle = OpenSCManager(null, null, SC_MANAGER_CREATE_SERVICE);
                if (sc_handle != IntPtr.Zero)
                {
                    // An existing service is reused as is, so svcPath and svcDispName only take
                    // effect when the entry is created here.
                    IntPtr sv_handle = OpenService(sc_handle, svcName, SERVICE_ALL_ACCESS);
                    if (sv_handle == IntPtr.Zero)
                    {
                        // svcPath becomes the binary path, the .sys file for a kernel driver; the
                        // null group, dependency, account and password arguments leave those
                        // settings empty, and a null account makes an own-process service run as
                        // LocalSystem.
                        sv_handle = CreateService(sc_handle, svcName, svcDispName,
                                 ServiceInstaller.SERVICE_ALL_ACCESS, isKernel ? SERVICE_KERNEL_DRIVER : SERVICE_WIN32_OWN_PROCESS, SERVICE_AUTO_START,
                                 SERVICE_ERROR_NORMAL, svcPath, null, 0, null, null, null);
                    }

                    if (sv_handle == IntPtr.Zero)
                    {
                        CloseServiceHandle(sc_handle);
                        return false;
                    }

                    // Fails, for example, when the service is already running or the driver cannot
                    // load, so a second call for a running service returns false even though the
                    // entry exists.
                    if ((StartService(sv_handle, 0, null)) == 0)
                    {
                        return false;
                    }
                    CloseServiceHandle(sc_handle);
                    return true;
                }
                else return false;
            }
            catch (Exception e)
            {
                // Exceptions from the interop calls reach the caller instead of turning into
                // false.
                throw e;
            }
        }

        public bool UnInstallService(string svcName)
        {

            int GENERIC_WRITE = 0x40000000;
            SERVICE_STATUS status = new SERVICE_STATUS();
            IntPtr sc_handle = OpenSCManager(null, null, GENERIC_WRITE);
            if (sc_handle != IntPtr.Zero)
            {
                IntPtr sv_handle = OpenService(sc_handle, svcName, SERVICE_ALL_ACCESS);
                if (sv_handle != IntPtr.Zero)
                {
                    // The result is ignored so that a service that is already stopped is still
                    // deleted; stopping first lets the deletion complete without waiting for a
                    // later stop.
                    ControlService(sv_handle, (uint)SERVICE_CONTROL_STOP, ref status);
                    // Zero here, for example when the service is already marked for deletion,
                    // makes the method return false.
                    if (DeleteService(sv_handle) != 0)
                    {
                        // Closing the service handle matters, because an entry marked for deletion
                        // stays while any handle to it is open.
                        CloseServiceHandle(sv_handle);
                        CloseServiceHandle(sc_handle);
                        return true;
                    }
                    else
                    {
                        CloseServiceHandle(sv_handle);
                        CloseServiceHandle(sc_handle);
                        return false;
                    }

                }
                else return false;
            }
            else
                return false;
        }
    }
}
