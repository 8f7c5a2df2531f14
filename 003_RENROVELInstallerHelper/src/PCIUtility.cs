/*
 * Lists the PCI devices that are present through SetupAPI and fills a caller's list with one
 * PCIDeviceInfo for each device that yields a bus number, description and location path.
 * EnumeratePCIDevice opens a device-information set for the PCI enumerator and walks it by index
 * until SetupDiEnumDeviceInfo fails. For each device it reads the instance ID, then several
 * registry properties into one 1024-byte buffer, so each property is decoded before the next call
 * overwrites it. A device missing any of those three properties is skipped, while a missing
 * manufacturer becomes "Unknown".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace RENROVEL.InstallerHelper
{
    internal class PCIUtility
    {
        /// <summary>
        /// Writes the raw property bytes into propertyBuffer; every call here passes the whole
        /// buffer and its length. Without a CharSet the string properties arrive as single-byte
        /// text ending in one zero byte.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(PInvoke.SetupApi.SafeDeviceInfoSetHandle deviceInfoSet, ref PInvoke.SetupApi.SP_DEVINFO_DATA deviceInfoData, SetupDiGetDeviceRegistryPropertyEnum property, out uint propertyRegDataType, byte[] propertyBuffer, uint propertyBufferSize, out int requiredSize);
        /// <summary>
        /// CharSet.Auto marshals the StringBuilder as Unicode on Windows, and DeviceInstanceIdSize
        /// is counted in characters, so Capacity is passed.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceInstanceId(PInvoke.SetupApi.SafeDeviceInfoSetHandle DeviceInfoSet, ref PInvoke.SetupApi.SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, out int RequiredSize);
        /// <summary>
        /// Values are implicit from 0, so the order must match the SPDRP codes: the unused
        /// placeholders keep SPDRP_BUSNUMBER at 21, SPDRP_ADDRESS at 28 and SPDRP_LOCATION_PATHS at
        /// 35, and inserting or removing a member would shift every later code.
        /// </summary>
        private enum SetupDiGetDeviceRegistryPropertyEnum : uint
        {
            SPDRP_DEVICEDESC,                  // DeviceDesc (R/W)
            SPDRP_HARDWAREID,                  // HardwareID (R/W)
            SPDRP_COMPATIBLEIDS,               // CompatibleIDs (R/W)
            SPDRP_UNUSED0,                     // unused
            SPDRP_SERVICE,                     // Service (R/W)
            SPDRP_UNUSED1,                     // unused
            SPDRP_UNUSED2,                     // unused
            SPDRP_CLASS,                       // Class (R--tied to ClassGUID)
            SPDRP_CLASSGUID,                   // ClassGUID (R/W)
            SPDRP_DRIVER,                      // Driver (R/W)
            SPDRP_CONFIGFLAGS,                 // ConfigFlags (R/W)
            SPDRP_MFG,                         // Mfg (R/W)
            SPDRP_FRIENDLYNAME,                // FriendlyName (R/W)
            SPDRP_LOCATION_INFORMATION,        // LocationInformation (R/W)
            SPDRP_PHYSICAL_DEVICE_OBJECT_NAME, // PhysicalDeviceObjectName (R)
            SPDRP_CAPABILITIES,                // Capabilities (R)
            SPDRP_UI_NUMBER,                   // UiNumber (R)
            SPDRP_UPPERFILTERS,                // UpperFilters (R/W)
            SPDRP_LOWERFILTERS,                // LowerFilters (R/W)
            SPDRP_BUSTYPEGUID,                 // BusTypeGUID (R)
            SPDRP_LEGACYBUSTYPE,               // LegacyBusType (R)
            SPDRP_BUSNUMBER,                   // BusNumber (R)
            SPDRP_ENUMERATOR_NAME,             // Enumerator Name (R)
            SPDRP_SECURITY,                    // Security (R/W, binary form)
            SPDRP_SECURITY_SDS,                // Security (W, SDS form)
            SPDRP_DEVTYPE,                     // Device Type (R/W)
            SPDRP_EXCLUSIVE,                   // Device is exclusive-access (R/W)
            SPDRP_CHARACTERISTICS,             // Device Characteristics (R/W)
            SPDRP_ADDRESS,                     // Device Address (R)
            SPDRP_UI_NUMBER_DESC_FORMAT,       // UiNumberDescFormat (R/W)
            SPDRP_DEVICE_POWER_DATA,           // Device Power Data (R)
            SPDRP_REMOVAL_POLICY,              // Removal Policy (R)
            SPDRP_REMOVAL_POLICY_HW_DEFAULT,   // Hardware Removal Policy (R)
            SPDRP_REMOVAL_POLICY_OVERRIDE,     // Removal Policy Override (RW)
            SPDRP_INSTALL_STATE,               // Device Install State (R)
            SPDRP_LOCATION_PATHS,              // Device Location Paths (R)
            SPDRP_BASE_CONTAINERID             // Base ContainerID (R)
        }
        /// <summary>
        /// Returns false for a null list or a device set that cannot be opened, and true otherwise
        /// even if no device was added. It is unsafe because devData is passed by pointer.
        /// </summary>
        public static unsafe bool EnumeratePCIDevice(List<PCIDeviceInfo> devInfoList)
        {
            if (devInfoList==null)
            {
                return false;
            }
            // Clearing before the set is opened means a failed open leaves the list empty rather
            // than holding stale entries.
            devInfoList.Clear();

            // The "PCI" enumerator with DIGCF_ALLCLASSES takes PCI devices of every setup class,
            // and DIGCF_PRESENT drops devices not currently attached.
            PInvoke.SetupApi.SafeDeviceInfoSetHandle devInfo = PInvoke.SetupApi.SetupDiGetClassDevs(IntPtr.Zero, "PCI", IntPtr.Zero, PInvoke.SetupApi.GetClassDevsFlags.DIGCF_ALLCLASSES | PInvoke.SetupApi.GetClassDevsFlags.DIGCF_PRESENT);
            if (devInfo.IsInvalid)
            {
                Console.WriteLine("Error! SetupDiGetClassDevs() return {0}\n", PInvoke.Kernel32.GetLastError());
                return false;
            }

            PInvoke.SetupApi.SP_DEVINFO_DATA devData = new PInvoke.SetupApi.SP_DEVINFO_DATA();
            // 填充结构体大小字段
            devData.Size = Marshal.SizeOf(typeof(PInvoke.SetupApi.SP_DEVINFO_DATA));

            // The one devData is reused for every index; the enumeration call returning false is
            // the normal end of the loop.
            for (int idevice = 0; PInvoke.SetupApi.SetupDiEnumDeviceInfo(devInfo, idevice, &devData); idevice++)
            {
                int requiredSize;
                // The buffers are recreated for each device; a property longer than 1024 bytes
                // makes its call return false and takes the failure branch.
                StringBuilder DeviceInstanceId = new StringBuilder(1024);
                int BUFFER_SIZE = 1024;
                byte[] buff = new byte[BUFFER_SIZE];
                if (SetupDiGetDeviceInstanceId(devInfo, ref devData, DeviceInstanceId, DeviceInstanceId.Capacity, out requiredSize))
                {
                    uint regDataType;
                    int PCIBus;
                    int PCIDevice;
                    int PCIFunc;
                    string DevDesc;
                    // The bus number is a DWORD read from the first four bytes; if it cannot be
                    // read the device is skipped.
                    bool ok = SetupDiGetDeviceRegistryProperty(devInfo, ref devData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_BUSNUMBER, out regDataType, buff, (uint)buff.Length, out requiredSize);
                    if (ok)
                    {
                        // Pinning keeps the array at a fixed address while Marshal.ReadInt32 reads
                        // from AddrOfPinnedObject.
                        GCHandle handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
                        PCIBus = System.Runtime.InteropServices.Marshal.ReadInt32(handle.AddrOfPinnedObject());
                        try
                        {
                            ok = SetupDiGetDeviceRegistryProperty(devInfo, ref devData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_ADDRESS, out regDataType, buff, (uint)buff.Length, out requiredSize);
                            int addr = System.Runtime.InteropServices.Marshal.ReadInt32(handle.AddrOfPinnedObject());

                            // The address packs the device number in the high word and the
                            // function number in the low word, e.g. 0x00020001 gives device 2,
                            // function 1.
                            PCIDevice = (addr >> 16) & 0xFFFF;
                            PCIFunc = addr & 0xFFFF;
                        }
                        finally
                        {
                            handle.Free();
                        }
                    }
                    else
                    {
                        Console.WriteLine("SetupDiGetDeviceInterfaceDetail failed, continue....");
                        continue;
                    }
                    // This reuses buff, overwriting the address bytes, which were already decoded;
                    // failing here or on the location paths drops the device.
                    ok = SetupDiGetDeviceRegistryProperty(devInfo, ref devData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_DEVICEDESC, out regDataType, buff, (uint)buff.Length, out requiredSize);
                    if (ok)
                    {
                        // Text ends at the first zero byte, e.g. bytes 'A','B',0 give index 2 and
                        // the string "AB".
                        int index = buff.ToList().FindIndex(t => t == 0);
                        DevDesc = Encoding.Default.GetString(buff, 0, index);
                        ok = SetupDiGetDeviceRegistryProperty(devInfo, ref devData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_LOCATION_PATHS, out regDataType, buff, (uint)buff.Length, out requiredSize);
                        if (ok)
                        {
                            index = buff.ToList().FindIndex(t => t == 0);
                            // The first location path is stored in devInst as its LocationPath.
                            string LocationPath = Encoding.Default.GetString(buff, 0, index);
                            string DevManufacturer = string.Empty;
                            // Unlike the earlier properties, a missing manufacturer does not drop
                            // the device.
                            ok = SetupDiGetDeviceRegistryProperty(devInfo, ref devData, SetupDiGetDeviceRegistryPropertyEnum.SPDRP_MFG, out regDataType, buff, (uint)buff.Length, out requiredSize);
                            if (!ok)
                            {
                                DevManufacturer = "Unknown";
                            }
                            else
                            {
                                DevManufacturer = Encoding.Default.GetString(buff, 0, buff.ToList().IndexOf(0));
                            }
                            PCIDeviceInfo devInst = new PCIDeviceInfo();
                            devInst.PCIBus = PCIBus;
                            devInst.PCIDevice = PCIDevice;
                            devInst.PCIFunc = PCIFunc;
                            devInst.Instance = DeviceInstanceId.ToString();
                            devInst.LocationPath = LocationPath;
                            try
                            {
                                // For an ID like
                                // PCI\VEN_ABCD&DEV_1234&SUBSYS_00001234&REV_01\3&X&0&10, the empty
                                // piece before VEN is removed, leaving ABCD, 1234, _00001234, 01
                                // and 3&X&0&10, so index 3 is the revision and the subsystem at
                                // index 2 is not stored.
                                var arrayParts=devInst.Instance.Split(new string[] { @"PCI\VEN_", @"&DEV_", @"&SUBSYS", @"&REV_",@"\" }, StringSplitOptions.RemoveEmptyEntries);
                                // An ID with fewer pieces throws on the missing index; the empty
                                // catch keeps whatever was assigned before it, leaving the rest
                                // null, and the device is still added.
                                devInst.VID=arrayParts[0];
                                devInst.PID=arrayParts[1];
                                devInst.RevID=arrayParts[3];
                            }
                            catch
                            {

                            }
                            devInst.Desc = DevDesc;
                            // Model and Desc both take the device description, since no separate
                            // model text is read.
                            devInst.Model = DevDesc;
                            devInst.Vendor = DevManufacturer;
                            devInfoList.Add(devInst);
                        }
                    }
                }
            }
            // Devices skipped along the way do not change the result.
            return true;
        }
        /// <summary>
        /// Reads the assembly-level attribute of type T and hands it to value to pick one string
        /// from it; when the assembly has no such attribute, value receives null.
        /// </summary>
        private string GetAssemblyAttribute<T>(System.Reflection.Assembly assembly, Func<T, string> value)
where T : Attribute
        {
            T attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return value.Invoke(attribute);
        }
    }
}
