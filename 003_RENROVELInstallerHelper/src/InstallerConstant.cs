/*
 * Collects the fixed strings the installer helper works with: the manufacturer and product names,
 * relative paths of the patch packages, driver binaries, chassis and trigger libraries and the
 * service executable, and the service and display names under which drivers are registered. Every
 * member is a const string, so the class holds no state and needs no instance.
 */
namespace RENROVEL.InstallerHelper
{
    class InstallerConstant
    {
        /// <summary>
        /// 目录相关
        /// </summary>
        #region
        /// <summary>
        /// 主程序公司名称
        /// </summary>
        public const string Manufacturer = "ZALBERIO";
        /// <summary>
        /// 主程序产品名称
        /// </summary>
        public const string ProductName = "JYPPS";
        #endregion

        /// <summary>
        /// Paths here and below have no drive or leading separator, so each names a file only once
        /// it is joined to a base folder; the two entries of each pair differ only in the part that
        /// marks the architecture.
        /// </summary>
        public const string KB_KMDF_1_11_x64 = "Patch\\kmdf-1.11-Win-6.1-x64.msu";
        public const string KB_KMDF_1_11_x86 = "Patch\\kmdf-1.11-Win-6.1-x86.msu";
        public const string KB3033929_x64 = "Patch\\Windows6.1-KB3033929-x64.msu";
        public const string KB3033929_x86 = "Patch\\Windows6.1-KB3033929-x86.msu";
        public const string KB3035131_x64 = "Patch\\Windows6.1-KB3035131-x64.msu";
        public const string KB3035131_x86 = "Patch\\Windows6.1-KB3035131-x86.msu";
        public const string SELVAFENBus_sys_x64 = "Driver\\x64\\SELVAFENBus.sys";
        public const string SELVAFENBus_sys_x86 = "Driver\\x86\\SELVAFENBus.sys";
        /// <summary>
        /// Unlike the bus driver above, these two sit directly in the Driver folder and carry the
        /// bitness in the file name, 64 or 32, instead of in a subfolder.
        /// </summary>
        public const string JYPCIDriver_sys_x64 = "Driver\\JYPCIDriver64.sys";
        public const string JYPCIDriver_sys_x86 = "Driver\\JYPCIDriver32.sys";

        /// <summary>
        /// Each chassis core library keeps the same file name under both the Cpp\x64 and Cpp\x86
        /// folders of Library\ChassisDrivers.
        /// </summary>
        public const string JYPXIe2722Core_dll_x64 = "Library\\ChassisDrivers\\Cpp\\x64\\JYPXIe2722Core.dll";
        public const string JYPXIe2722Core_dll_x86 = "Library\\ChassisDrivers\\Cpp\\x86\\JYPXIe2722Core.dll";
        public const string JYPXIe2315Core_dll_x64 = "Library\\ChassisDrivers\\Cpp\\x64\\JYPXIe2315Core.dll";
        public const string JYPXIe2315Core_dll_x86 = "Library\\ChassisDrivers\\Cpp\\x86\\JYPXIe2315Core.dll";
        /// <summary>
        /// Despite the constant's name, both paths point at the JYPXIe2519Core library, so code
        /// using this pair gets that file.
        /// </summary>
        public const string NorriRenCore_dll_x64 = "Library\\ChassisDrivers\\Cpp\\x64\\JYPXIe2519Core.dll";
        public const string NorriRenCore_dll_x86 = "Library\\ChassisDrivers\\Cpp\\x86\\JYPXIe2519Core.dll";
        public const string SELVAFEN_TrigCore_dll_x64 = "Library\\SMTrig\\Cpp\\x64\\SELVAFEN_TrigCore.dll";
        public const string SELVAFEN_TrigCore_dll_x86 = "Library\\SMTrig\\Cpp\\x86\\SELVAFEN_TrigCore.dll";
        public const string JYRM_exe = "Service\\JYRMSRV.exe";
        /// <summary>
        /// Same file name as the service executable above but under a Temp subfolder, so the two
        /// paths never collide.
        /// </summary>
        public const string JYRM_Temp_exe = "Service\\Temp\\JYRMSRV.exe";
        public const string WdfCoinstaller01011_dll_x64 = "Driver\\x64\\WdfCoinstaller01011.dll";
        public const string WdfCoinstaller01011_dll_x86 = "Driver\\x86\\WdfCoinstaller01011.dll";
        /// <summary>
        /// These two are folders, not files: the trailing backslash lets a file name be appended by
        /// plain concatenation, e.g. the x64 folder plus SELVAFENBus.sys gives exactly the
        /// SELVAFENBus_sys_x64 path.
        /// </summary>
        public const string SELVAFENBus_Drv_Comm_Path_x64 = "Driver\\x64\\";
        public const string SELVAFENBus_Drv_Comm_Path_x86 = "Driver\\x86\\";

        /// <summary>
        /// ADRMDRVSYS驱动dvr文件名
        /// </summary>
        public const string ADRMDRVSYSFileName = "ADRMDRVSYS.sys";
        /// <summary>
        /// ADRMDRVSYS驱动程序Service DisplayName
        /// </summary>
        public const string ADRMDRVSYSDispName = "ADLINK Resource Manager Driver";
        /// <summary>
        /// ADRMDRVSYS驱动程序Service Name
        /// </summary>
        public const string ADRMDRVSYSName = "ADRMDRVSYS";
            /// <summary>
        /// PXISMBUS3975驱动64位驱动的DisplayName
        /// </summary>
        public const string PXISMBUS3975_64DispName = "pxismbus397564";
        /// <summary>
        /// PXISMBUS3975驱动64位驱动的驱动的Service Name
        /// </summary>
        public const string PXISMBUS3975_64Name = "pxismbus397564";
        /// <summary>
        /// PXISMBUS3975驱动32位驱动的驱动的DisplayName
        /// </summary>
        public const string PXISMBUS3975_32DispName = "pxismbus3975";
        /// <summary>
        /// PXISMBUS3975驱动32位驱动的驱动的Service Name
        /// </summary>
        public const string PXISMBUS3975_32Name = "pxismbus3975";
        /// <summary>
        /// Pxitrig64驱动的DisplayName
        /// </summary>
        public const string Pxitrig64DispName = "PXI Trigger IO Driver";
        /// <summary>
        /// Pxitrig64驱动的驱动的Service Name
        /// </summary>
        public const string Pxitrig64Name = "Pxitrig64";
        /// <summary>
        /// ADLink PM驱动的DisplayName
        /// </summary>
        public const string ADPMDRV32DispName = "ADLINK PM Driver";
        /// <summary>
        /// ADLInkPm驱动的驱动的Service Name
        /// </summary>
        public const string ADPMDRV32Name = "ADPMDRV";
        /// <summary>
        /// Pxitrig32驱动的DisplayName
        /// </summary>
        public const string Pxitrig32DispName = "PXI Trigger IO Driver";
        /// <summary>
        /// Pxitrig32驱动的驱动的Service Name
        /// </summary>
        public const string Pxitrig32Name = "Pxitrig";
    }
}
