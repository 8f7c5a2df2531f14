/*
 * Flashes firmware onto a list of devices. BatchUpgradeDeviceListInfo carries each device's IDs,
 * alias, firmware path, registry path and progress fields. BatchUpgradeTask.Start walks that list,
 * unpacks each firmware package and picks SPI or BPI flashing from the package header and a
 * registry FlashType value. It then opens the device, configures a task and starts it, keeping the
 * task in a list. CheckStatus must come after Start: it polls each kept task once and then empties
 * both lists.
 */
using GallaDor.Flash.BPI;
using GallaDor.Flash.Common;
using GallaDor.Flash.FirmwareConverter.Ultility;
using GallaDor.Flash.SPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;

namespace GallaDor.Flash
{
    public class BatchUpgradeDeviceListInfo
    {
        /// <summary>
        /// Only Status and Progress get defaults here; every reference property stays null until
        /// the caller sets it.
        /// </summary>
        public BatchUpgradeDeviceListInfo() {
            Status = "Idle";
            Progress = 0;
        }
        public String DeviceName { get; set; }
        public String SerialNumber { get; set; }
        public String Model { get; set; }
        public String SlotNumber { get; set; }
        public String FWVer { get; set; }

        /// <summary>
        /// Takes only the digits of FWVer and treats the number as packed bit fields. Bits 7-6 hold
        /// the major version, bits 5-3 the minor and bits 2-0 the revision. Higher bits are
        /// dropped, so 256 yields "0.0.0".
        /// </summary>
        public String FormatFWVer {
            get {
                int tmpVer = 0;
                try {
                    // A null FWVer, a string without digits or a value too large for int throws
                    // here, is caught, and leaves tmpVer at 0, giving "0.0.0".
                    tmpVer = Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(FWVer, "[^0-9]+", ""));
                }
                catch { }

                // Worked example: FWVer "v73" gives 73 = 64 + 8 + 1. (73 & 0xC0) >> 6 = 1, (73 &
                // 0x38) >> 3 = 1 and 73 & 7 = 1, so the result is "1.1.1".
                int majorVersion = (tmpVer & ((0x00000003) << 6)) >> 6;
                int minorVersion = (tmpVer & ((0x00000007) << 3)) >> 3;
                int revisionVersion = tmpVer & 0x00000007;

                return (String.Format("{0}.{1}.{2}", majorVersion, minorVersion, revisionVersion));
            }
        }

        public String Desc { get; set; }
        public int Progress { get; set; }
        public String Status { get; set; }

        public UInt32 PID { get; set; }
        public UInt32 VID { get; set; }
        public String FirmwareFilePath { get; set; }
        public String RegistryPath { get; set; }
        public Boolean TaskDone { get; set; }
        public List<string> AuthCodeList { get; set; }
        public String ProductionBatchNumber { get; set; }

    }

    /// <summary>
    /// The caller fills UpgradeFirmwareInfo, calls Start once to launch one flash task per device,
    /// then calls CheckStatus.
    /// </summary>
    class BatchUpgradeTask
    {
        public List<BatchUpgradeDeviceListInfo> UpgradeFirmwareInfo { get; set; }
        /// <summary>
        /// Tasks that Start has launched, kept so that CheckStatus can poll them.
        /// </summary>
        List<SPITask> _spiTask;
        List<BPITask> _bpiTask;

        public BatchUpgradeTask()
        {
            UpgradeFirmwareInfo = new List<BatchUpgradeDeviceListInfo>();
            this._spiTask = new List<SPITask>();
            this._bpiTask = new List<BPITask>();

        }

        #region Public
        public void Start()
        {
            
            for(int i = 0; i< this.UpgradeFirmwareInfo.Count; i++)
            {
                // This SPI part name is used whenever the registry key or value is missing, or
                // reading it throws.
                string sDefaltFlashType = "S25FL256";
                string sDebugFlashTypeFromRegistry = "";
                try
                {
                    // RegistryPath is relative to HKEY_LOCAL_MACHINE. A null path makes OpenSubKey
                    // throw, and the catch below falls back to the default.
                    RegistryKey deviceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(this.UpgradeFirmwareInfo[i].RegistryPath);
                    if (deviceKey == null)
                    {
                        sDebugFlashTypeFromRegistry = sDefaltFlashType;
                    }
                    else
                    {
                        object objFlashType = deviceKey.GetValue("FlashType");
                        if (objFlashType == null)
                        {
                            sDebugFlashTypeFromRegistry = sDefaltFlashType;
                        }
                        else if (objFlashType.ToString() == "0")
                        {
                            // A stored value of "0" maps to this BPI part name, which sends
                            // packages without a FlashType to the BPI branch.
                            sDebugFlashTypeFromRegistry = "28F00AP30";
                        }
                        else
                        {
                            sDebugFlashTypeFromRegistry = objFlashType.ToString();
                        }
                        deviceKey.Close();
                    }
                }
                catch(Exception ex)
                {
                    sDebugFlashTypeFromRegistry = sDefaltFlashType;
                }


                FirmwareConverter.IxvoBexFirmwareInfo _firmwareInfo;
                // Unpacks the package. The header fills _firmwareInfo, and the stream length later
                // becomes the erase length.
                MemoryStream sr = FirmwareUltility.DePackage(this.UpgradeFirmwareInfo[i].FirmwareFilePath, out _firmwareInfo);

                // && binds tighter than ||. A header without FlashType leaves the choice to the
                // registry: BPI only for "28F00AP30". A header of "SPI" or "BPI" also needs
                // FlashStartAddress, so "SPI" with a null address falls through to the exception
                // below.
                if (_firmwareInfo.FlashType == null && sDebugFlashTypeFromRegistry != "28F00AP30" ||
                    _firmwareInfo.FlashType == "SPI" && _firmwareInfo.FlashStartAddress != null)
                {
                    SPITask _SPITask = new SPITask(this.UpgradeFirmwareInfo[i]);
                    // The returned handle is stored as is; no null check happens here.
                    _SPITask.DeviceHandle = FrimDriveCoreImport.GallaDor_Init_WithAliasName(this.UpgradeFirmwareInfo[i].VID, this.UpgradeFirmwareInfo[i].PID, this.UpgradeFirmwareInfo[i].DeviceName);
                    _SPITask.DeviceID = this.UpgradeFirmwareInfo[i].PID;
                    _SPITask.VID = this.UpgradeFirmwareInfo[i].VID;
                    _SPITask.FileName = this.UpgradeFirmwareInfo[i].FirmwareFilePath;
                    _SPITask.RegistryPathName = this.UpgradeFirmwareInfo[i].RegistryPath;
                    _SPITask.VerifyPIDVID = false;
                    _SPITask.AliasName = this.UpgradeFirmwareInfo[i].DeviceName;
                    // For a package without a header type, only the flash part is set. Otherwise
                    // the header supplies the start address and the erase length equals the
                    // unpacked image size.
                    if (_firmwareInfo.FlashType == null && sDebugFlashTypeFromRegistry != "28F00AP30")
                    {
                        _SPITask.FlashInformation.DeviceSeries = sDebugFlashTypeFromRegistry;
                    }
                    else
                    {
                        // Convert.ToUInt32 throws on a value it cannot convert. That ends Start,
                        // so later devices are not launched.
                        _SPITask.StartAddress = Convert.ToUInt32(_firmwareInfo.FlashStartAddress);
                        _SPITask.EraseLength = (uint)sr.Length;
                    }
                    
                    // These fields are copied once, when the task is created.
                    this.UpgradeFirmwareInfo[i].Progress = (int)(100 * _SPITask.ProgressRate);
                    this.UpgradeFirmwareInfo[i].Status = _SPITask.CurrentStatus;
                    this.UpgradeFirmwareInfo[i].TaskDone = _SPITask.TaskDone;
                    this._spiTask.Add(_SPITask);
                    _SPITask.SPI_Start();
                }
                else if (_firmwareInfo.FlashType == null && sDebugFlashTypeFromRegistry == "28F00AP30" ||
                         _firmwareInfo.FlashType == "BPI" && _firmwareInfo.FlashStartAddress != null)
                {
                    BPITask _BPITask = new BPITask(this.UpgradeFirmwareInfo[i]);
                    _BPITask.DeviceHandle = FrimDriveCoreImport.GallaDor_Init_WithAliasName(this.UpgradeFirmwareInfo[i].VID, this.UpgradeFirmwareInfo[i].PID, this.UpgradeFirmwareInfo[i].DeviceName);
                    _BPITask.DeviceID = this.UpgradeFirmwareInfo[i].PID;
                    _BPITask.VID = this.UpgradeFirmwareInfo[i].VID;
                    _BPITask.FileName = this.UpgradeFirmwareInfo[i].FirmwareFilePath;
                    _BPITask.RegistryPathName = this.UpgradeFirmwareInfo[i].RegistryPath;
                    _BPITask.AliasName = this.UpgradeFirmwareInfo[i].DeviceName;
                    _BPITask.VerifyPIDVID = false;
                    if (_firmwareInfo.FlashType == null && sDebugFlashTypeFromRegistry == "28F00AP30")
                    {
                        _BPITask.FlashInformation.DeviceSeries = sDebugFlashTypeFromRegistry;
                    }
                    else
                    {
                        // Unlike the SPI branch, this header-driven path also passes the
                        // registry-derived part name to the task.
                        _BPITask.StartAddress = Convert.ToUInt32(_firmwareInfo.FlashStartAddress);
                        _BPITask.EraseLength = (uint)sr.Length;
                        _BPITask.FlashInformation.DeviceSeries = sDebugFlashTypeFromRegistry;
                    }

                    this.UpgradeFirmwareInfo[i].Progress = (int)(100 * _BPITask.ProgressRate);
                    this.UpgradeFirmwareInfo[i].Status = _BPITask.CurrentStatus;
                    this.UpgradeFirmwareInfo[i].TaskDone = _BPITask.TaskDone;
                    this._bpiTask.Add(_BPITask);
                    _BPITask.BPI_Start();
                }
                else
                {
                    // Devices earlier in the list are already started and remain in the task lists
                    // when this throws.
                    throw new JYDriverException(JYDriverExceptionPublic.UnKnown, "Error flash type in update file");
                }
            }
        }
        /// <summary>
        /// Polls every SPI task and then every BPI task once, then empties both lists, so a second
        /// call does nothing until Start runs again. An exception from any check is rethrown
        /// wrapped, which skips the rest of the checks and the clearing.
        /// </summary>
        public void CheckStatus()
        {
            if (this._spiTask.Count != 0)
            {
                for (int i = 0; i < this._spiTask.Count; i++)
                {
                    try
                    {
                        this._spiTask[i].SPI_CheckStatus();
                    }catch(Exception ex)
                    {
                        throw new JYDriverException(JYDriverExceptionPublic.UnKnown, "Error!" + ex.Message);
                    }
                }
                
            }

            if (this._bpiTask.Count != 0)
            {
                for (int i = 0; i < this._bpiTask.Count; i++)
                {
                    try
                    {
                        this._bpiTask[i].BPI_CheckStatus();
                    }catch(Exception ex)
                    {
                        throw new JYDriverException(JYDriverExceptionPublic.UnKnown, "Error!" + ex.Message);
                    }
                }
            }

            this._bpiTask.Clear();
            this._spiTask.Clear();

        }
        #endregion
    }
}
