/*
 * Holds constants shared across the program: string keys, user messages, SMBus addresses and
 * block-read lengths. It also holds file and folder paths that the static constructor computes
 * once from the application start-up folder, the Windows folder and the common application-data
 * folder. Const members are inlined where they are used and never run that constructor. The first
 * access to any static field, such as PinImagesPath, runs it, so every path and the
 * TriggerBusString table is filled before any of them can be read.
 */
using BELDEVIA.Model.ChassisOp;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BELDEVIA.Util
{
    class BELDEVIAConstants
    {
        public const string MainFormTitle = "ZALBERIO Device Manager";

        public static String PinImagesPath;

        /// <summary>
        /// Both INI paths sit directly in the Windows folder that the static constructor finds.
        /// </summary>
        public static String pxiesys_ini_path;
        public static String pxisys_ini_path;

        public static String PXISA_configuration_ini_path;  //c:\programData\pxisa\configuration.ini
        public static String PXISA_Chassis_ini_Folder;      //c:\programData\pxisa\Descriptions\Chassis
        public static String WindowsVolStr;                 //c:  System disk symbol.
        
        public const string PXIStr = "PXI";

        /// <summary>
        /// MySystemStr, AllDevicesSplitStr and RemoteSystemStr contain spaces. AllDevicesSplitStr
        /// and AllDevicesStr differ only by that space, so they never compare equal.
        /// </summary>
        public const string MySystemStr = "My System";
        public const string SystemStr = "System";
        public const string AllDevicesSplitStr = "All Devices";
        public const string AllDevicesStr = "AllDevices";
        public const string ChassisListStr = "ChassisList";
        public const string ChassisStr = "Chassis";
        public const string SystemModuleStr = "SystemModule";
        public const string PeripheralPXIStr = "PeripheralPXI";
        public const string PeripheralPCIStr = "PeripheralPCI";
        public const string PeripheralUSBStr = "Peripheral_USB";
        public const string PeripheralUSBUpgradeStr = "Peripheral_USB_Upgrade";
        public const string PeripheralUSBDisconnectedStr = "Peripheral_USB_Disconnected";
        public const string NoDriverPeripheralPXIStr = "NoDriverPeripheralPXI";
        public const string NoDriverPeripheralPCIStr = "NoDriverPeripheralPCI";
        public const string NoDriverDeviceConnectedStr = "NoDriverDeviceConnected";
        public const string PeripheralDeviceConnectedStr = "DeviceConnected";
        public const string PeripheralPXI_Disconnected = "Peripheral_PXI_Disconnected";
        public const string PeripheralPCI_Disconnected = "Peripheral_PCI_Disconnected";
        public const string PeripheralPXIUpgradeStr = "PeripheralPXI_Upgrade";
        public const string PeripheralPCIUpgradeStr = "PeripheralPCI_Upgrade";
        public const string PeripheralPXIWarning = "PeripheralPXIWarning";
        public const string PeripheralPCIWarning = "PeripheralPCIWarning";
        public const string NetworkDevicesStr = "NetworkDevices";
        public const string NetworkDeviceStr = "NetworkDevice";
        public const string NetworkDeviceOfflineStr = "NetworkDeviceOffline";
        public const string NetworkDeviceDisabledStr = "NetworkDevicesDisabled";
        public const string NetworkDeviceUpgradingStr = "NetworkDeviceUpgrading";
        public const string RemoteSystemStr = "Remote System";
        public const string RemoteDeviceStr = "RemoteDevice";

        /// <summary>
        /// TriggerBusConfigUtil reads the trigger manager vendor from the configuration.ini file
        /// using TriggerManagerStr as the section and VendorStr as the key. ZALBERIOStr is the
        /// value that read must equal exactly.
        /// </summary>
        public const string VendorStr = "Vendor";
        public const string ModelStr = "Model";
        public const string NameStr = "Name";
        public const string ZALBERIOStr = "ZALBERIO";

        public const string VoltagesStr = "Voltages";
        public const string TemperaturesStr = "Temperatures";
        public const string FansStr = "Fans";

        //Voltages
        public const string Volt1Str = "Volt1";
        public const string Volt2Str = "Volt2";
        public const string Volt3Str = "Volt3";
        public const string Volt4Str = "Volt4";
        public const string Volt5Str = "Volt5";

        public const string SerialNumberStr = "SerialNumber";
        public const string SlotStr = "Slot";
        public const string SlotListStr = "SlotList";

        public const string TriggerBusListStr = "TriggerBusList";
        public const string TriggerBusStr = "TriggerBus";
        public const string TriggerManagerStr = "TriggerManager";

        public const string AddrInfoStr = "AddressInfo";
        public const string InstanceNameStr = "InstanceName";
        public const string PCIBusNumberStr = "PCIBusNumber";
        public const string PCIDeviceNumberStr = "PCIDeviceNumber";

        public const string UnknownStr = "Null/Unknown";
        
        public const string NoTestPanelTips = "There's no test panel for this device. To add test panel, please reference BELDEVIA manual.";
        public const string NoSelfTestPanelTips = "There's no self-test program for this device. To add self-test, please reference BELDEVIA manual.";
        
        
        //system topology (peripheralDevices)
        public const int FPGASlaveAddress = 0x58; //该地址是EEPROM/NOR FLASH/温度传感器/基准电压源的SMBus从机地址
        public const int FPGAClockSlaveAddress = 0x5C;
        public const int PXITrigControl_0Address = 0x1C;
        public const int PXITrigControl_1Address = 0x1E;
        public const int SMBusStatusAddress = 0x00;
        public const int ClockSensorStatusAddress = 0x18;
        
        //Chassis
        public const int MCUSlaveAddress = 0x5A;        // 2722底盘中的从机地址为5AH 2719底盘中的从机地址仍然是0x5A
        /// <summary>
        /// The PXIe 2519 chassis uses its own MCU slave address instead of MCUSlaveAddress.
        /// </summary>
        public const int PXIe_2519_MCUSlaveAddress = 0xC6;
        /// <summary>
        /// Each chassis model has its own pair of block-read lengths. Both 2722 parts are 25 and
        /// both 2315 parts are 19, but the 2519 parts differ (22 and 20), so part 2 cannot be
        /// assumed equal to part 1.
        /// </summary>
        public const int ChassisPXIe2722BlockReadPart1Len = 25;
        public const int ChassisPXIe2722BlockReadPart2Len = 25;
        public const int ChassisPXIe2519BlockReadPart1Len = 22;
        public const int ChassisPXIe2519BlockReadPart2Len = 20;
        public const int ChassisPXIe2315BlockReadPart1Len = 19;
        public const int ChassisPXIe2315BlockReadPart2Len = 19;

        public const short StatusCodeEncrypted = 10;
        public static String DownloadDriverTempPath;


        /// <summary>
        /// The static constructor fills this with one display string per trigger bus configuration.
        /// </summary>
        public static Dictionary<TriggerBusConfiguration, String> TriggerBusString;

        public static String TriggerBusConfigFilePath;
        public static String PXIBusListFilePath;
        public static String PXIChassisConfigFilePath;

        /// <summary>
        /// Runs once, before the first use of any static field of the class. The paths built here
        /// hang off Application.StartupPath, except the INI paths, which use the Windows folder and
        /// CommonApplicationData.
        /// </summary>
        static BELDEVIAConstants()
        {
            BELDEVIAConstants.PinImagesPath = Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "PinImages";

            // Environment.GetFolderPath returns an empty string when the folder is unavailable,
            // and the WINDIR environment variable is used instead. If that is also unset, the INI
            // paths below become bare file names that start with a backslash.
            string windowsFolder = (Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR"));
            BELDEVIAConstants.pxiesys_ini_path = windowsFolder + "\\pxiesys.ini";
            BELDEVIAConstants.pxisys_ini_path = windowsFolder + "\\pxisys.ini";
            // These two paths are joined with literal backslashes rather than
            // DirectorySeparatorChar, so they keep Windows separators on every platform.
            BELDEVIAConstants.PXISA_configuration_ini_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PXISA\\configuration.ini";
            BELDEVIAConstants.PXISA_Chassis_ini_Folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PXISA\\Descriptions\\Chassis";
            // The root of the Windows folder. For example, C:\Windows gives "C:\".
            BELDEVIAConstants.WindowsVolStr = System.IO.Path.GetPathRoot(windowsFolder);
            // Gives StartupPath, then the separator, then Temp, the same shape as PinImagesPath.
            BELDEVIAConstants.DownloadDriverTempPath = String.Format("{0}{1}{2}", Application.StartupPath, System.IO.Path.DirectorySeparatorChar, "Temp");
            BELDEVIAConstants.TriggerBusString = new Dictionary<TriggerBusConfiguration, String>();
            // Dictionary.Add throws on a duplicate key, so each configuration appears once.
            // Indexing with a configuration that is not added here throws KeyNotFoundException.
            BELDEVIAConstants.TriggerBusString.Add(TriggerBusConfiguration.Dynamic, "Dynamic");
            BELDEVIAConstants.TriggerBusString.Add(TriggerBusConfiguration.AlwaysFromA, "A-->B-->C");
            BELDEVIAConstants.TriggerBusString.Add(TriggerBusConfiguration.AlwaysFromB, "A<--B-->C");
            BELDEVIAConstants.TriggerBusString.Add(TriggerBusConfiguration.AlwaysFromC, "A<--B<--C");

            // The result is StartupPath\Config\JYTrgConfig with no extension. TriggerBusConfigUtil
            // appends an underscore and the chassis serial number, so serial 1234 is stored in
            // JYTrgConfig_1234. The two paths below follow the same pattern.
            BELDEVIAConstants.TriggerBusConfigFilePath = String.Format("{0}{1}{2}{3}JYTrgConfig", Application.StartupPath, System.IO.Path.DirectorySeparatorChar,
                "Config", System.IO.Path.DirectorySeparatorChar);

            BELDEVIAConstants.PXIBusListFilePath = String.Format("{0}{1}{2}{3}JYPXIBusList", Application.StartupPath, System.IO.Path.DirectorySeparatorChar,
                "Config", System.IO.Path.DirectorySeparatorChar);
            BELDEVIAConstants.PXIChassisConfigFilePath = String.Format("{0}{1}{2}{3}PXIChassisList", Application.StartupPath, System.IO.Path.DirectorySeparatorChar,
                "Config", System.IO.Path.DirectorySeparatorChar);
        }
    }
}
