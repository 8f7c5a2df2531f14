/*
 * Programs firmware into an SPI NOR flash through a register-mapped SPI controller reached by a
 * device handle. SPI_Start unpacks the firmware file and resolves the controller base address from
 * the firmware header, a per-device JSON file on Unix or the registry elsewhere. It then reads the
 * flash ID bytes, applies per-series defaults for start address and length, checks the image fits,
 * and starts ThdEraseWrite on a new thread. That thread calls SPI_EraseAndWrite, which erases and
 * programs one 64 KiB sector at a time in 256-byte pages, with optional read-back. Each flash
 * command uses the same ordered controller register sequence and returns 0, a negative
 * SPIErrorCode or a driver code.
 */
using GallaDor.Flash.FirmwareConverter.Ultility;
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using GallaDor.Flash.Common;
using System.Threading;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GallaDor.Flash.SPI
{
    /// <summary>
    /// One instance drives one programming run. The worker thread writes TaskDone, CurrentStatus,
    /// ProgressRate, IsErasing and IsWriting while other threads may read them, and no lock guards
    /// these members.
    /// </summary>
    public class SPITask
    {
        /// <summary>
        /// Optional mirror target, assigned last in the constructor. When it is non-null, the
        /// TaskDone, CurrentStatus and ProgressRate setters copy each new value into it.
        /// </summary>
        private BatchUpgradeDeviceListInfo _batchUpgradeDevInfo;
        private bool _taskDone;//是否完成擦写标记位
        private string _currentStatus;//当前状态
        private double _progressRate;
        /// <summary>
        /// A new Thread is created on each SPI_Start call. Nothing in this class joins it, so
        /// completion is observed only through TaskDone.
        /// </summary>
        private Thread _thdEraseWrite;
        /// <summary>
        /// Collects exceptions raised on the worker thread. ThdEraseWrite appends to it on every
        /// failure return, and SPI_Start and SPI_CheckStatus call ReportThreadExceptions on it.
        /// </summary>
        private JYDriverThreadExceptionManager _threadException;
        /// <summary>
        /// VID and DeviceID fill the two placeholders. The x4 format pads each to at least four
        /// lowercase hex digits, so a value above 0xFFFF gives a longer name.
        /// </summary>
        const string LinuxCfgPathFmt = "/etc/GallaDor/DeviceInfo/{0:x4}_{1:x4}.json";

        /// <summary>
        /// These kernel32 imports serve only delay, which busy-waits on the high-resolution
        /// counter. Their short return values are not examined.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "QueryPerformanceCounter")]
        private static extern short QueryPerformanceCounter(ref long x);
        [DllImport("kernel32.dll", EntryPoint = "QueryPerformanceFrequency")]
        private static extern short QueryPerformanceFrequency(ref long x);

        /// <summary>
        /// These are the values of the first ID byte returned by the 0x9F command.
        /// SPI_GetDeviceInformation casts value[0] to this enum to choose how the remaining two
        /// bytes are decoded.
        /// </summary>
        enum ManufactureID
        {
            Cypress = 1,
            Micron = 0x20,
            Winbond = 0xEF,
            Macronix = 0xC2,
        }

        private int Cypress_ManufactureID = 0x01;
        private int Micron_ManufactureID = 0x20;
        private int Winbond_ManufactureID = 0xEF;

        /// <summary>
        /// Serves as both the page size and the FIFO depth. A page-program or read load puts the
        /// command, the address and data or dummy bytes into 256 entries, and SPI_Write,
        /// SPI_OnlyWrite and SPI_Read step addresses by this amount.
        /// </summary>
        private uint QSPI_FIFO_Size = 256; //bytes
        /// <summary>
        /// Erase granularity. SPI_Erase and SPI_EraseAndWrite step addresses by this amount and
        /// round the byte count up, so 0x10001 bytes takes two sectors.
        /// </summary>
        private uint QSPI_Sector_Size = 65536; //64k bytes

        private uint SSR = 0x40;	//in non-QI Mode
        /// <summary>
        /// Controller register offsets. Every register access in this class goes to baseAddress
        /// plus one of these offsets, so a wrong base address misdirects all flash traffic.
        /// </summary>
        private uint SPICR = 0x60;
        private uint SPISR = 0x64;
        private uint SPIDTR = 0x68;
        private uint SPIDRR = 0x6C;
        private uint SPISSR = 0x70;
        private uint SPITXFIFOOR = 0x74;
        private uint SPIRXFIFOOR = 0x78;
        private uint DGIER = 0x1C;
        private uint IPISR = 0x20;
        private uint IPIER = 0x28;
        /// <summary>
        /// Fallback controller base. The constructor copies it into BaseAddress, and SPI_Start
        /// returns to it when no JSON file, FlashInfo key, registry key or registry value supplies
        /// one.
        /// </summary>
        private uint _baseaddress = 0x35000;
        /// <summary>
        /// Block-erase opcodes. SPI_Erase_64K takes the 4-byte form only when
        /// FlashInformation.EraseSize exceeds 0x1000000 and ManufactureName is not "Micron";
        /// otherwise it sends the 3-byte form with three address bytes.
        /// </summary>
        enum SPIEraseCommond : int
        {
            Erase_4Byte_block = 0xDC,
            Erase_3Byte_block = 0xD8,
        }

        /// <summary>
        /// Page-program opcodes, chosen by the same EraseSize and Micron test as erase. Micron
        /// above 16 MiB keeps 3-byte addressing and depends on SPI_Change_Extended_Address_Register
        /// for the upper address bits.
        /// </summary>
        enum SPIProgramCommond : int
        {
            Program_4Byte_page = 0x34,
            Program_3Byte_page = 0x32,
        }

        /// <summary>
        /// Read opcodes. SPI_ReadData_256Byte chooses between them on EraseSize alone, with no
        /// Micron exception, so any plan above 0x1000000 reads with four address bytes.
        /// </summary>
        enum SPIReadCommond : int
        {
            Read_4Byte_page = 0x6C,
            Read_3Byte_page = 0x6B,
        }

        /// <summary>
        /// Opcodes sent by the read-register methods. Erase and program poll RDSR1 bit 0 (wipBit)
        /// until it clears, and MT25QL failure bits are taken from RDFLAG.
        /// </summary>
        public enum SPIReadRegisterCommond : int
        {
            RDSR1 = 0x05,
            RDSR2 = 0x07,
            RDCR = 0x35,
            RDBAR = 0x16,
            ReadManufactureID = 0x9F,
            RDCR3 = 0xC8,
            RDFLAG = 0x70,
        }

        /// <summary>
        /// WREN and WRDI are sent with no data by SPI_WriteEnable. CR3V is sent with one data byte
        /// by SPI_Change_Extended_Address_Register.
        /// </summary>
        public enum SPIWriteRegisterCommond : int
        {
            WREN = 0x06,
            WRDI = 0x04,
            CR3V = 0xC5,
        }

        /// <summary>
        /// These negative codes share the return channel with nonzero driver return codes, which
        /// are passed up unchanged. Callers therefore treat any nonzero result as failure.
        /// </summary>
        public enum SPIErrorCode : int
        {
            Flash_Erase_Error = -1,
            Flash_Program_Error = -2,
            WriteEnable_Error = -3,
            DeviceHandleZero = -4,
            EraseLengthZero = -5,
            IPBaseAddressError = -6,
            OpenRegistryFailed = -7,
            Timeout = -8,
            UnkownManufacture = -9,
            UnkownDeviceID = -10,
            ErrorEraseAddr = -11,
            VerifyDataFailed = -12,
        }
        /// <summary>
        /// Holds both the part detected by SPI_GetDeviceInformation and the task's plan in
        /// FlashInformation. FlashSize is in MiB and EraseSize in bytes: SPI_Start divides
        /// EraseSize by 1024*1024 before comparing it with FlashSize.
        /// </summary>
        public class SPIFlashInformation
        {
            public SPIFlashInformation()
            {
                BlockSize = 65536;
                PageSize = 256;
                FlashSize = 16;
                // 16777216 equals 0x1000000, and the address-mode tests use a strict greater-than.
                // The default EraseSize therefore selects 3-byte erase, program and read commands.
                EraseSize = 16777216;
            }
            public string ManufactureName { get; set; }
            public string DeviceSeries { get; set; }
            public uint BlockSize { get; set; }
            public uint PageSize { get; set; }
            public uint ManufactureID { get; set; }
            public uint DeviceID { get; set; }
            public uint FlashSize { get; set; }
            public uint EraseSize { get; set; }
        }
        #region Properties
        /// <summary>
        /// Compared with the firmware header's TargetVID in ThdEraseWrite, while DeviceID is
        /// compared with TargetPID. Both also form the Unix JSON file name.
        /// </summary>
        public uint VID { get; set; }
        public uint DeviceID { get; set; }
        public string AliasName { get; set; }
        /// <summary>
        /// When this is false, a VID/PID mismatch between the firmware and the card is ignored and
        /// programming goes ahead.
        /// </summary>
        public bool VerifyPIDVID { get; set; }
        /// <summary>
        /// Enables read-back comparison after each page in SPI_Write and after each sector in
        /// SPI_EraseAndWrite64K, each allowing VerifyDataCnt attempts. The constructor sets it
        /// false.
        /// </summary>
        public bool VerifyData { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// A subkey under HKEY_LOCAL_MACHINE that is read for the FlashIP_BaseAddr value, only when
        /// the firmware header gives no address and the platform is not Unix.
        /// </summary>
        public string RegistryPathName { get; set; }
        /// <summary>
        /// SPI_Start sets this false just before starting the worker. ThdEraseWrite sets it true on
        /// each of its return paths, whether the run succeeded or failed.
        /// </summary>
        public bool TaskDone
        {
            get { return _taskDone; }
            set
            {
                _taskDone = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.TaskDone = value;
                }
            }
        }

        /// <summary>
        /// Moves from "Idle" to "Programing" to "Done". A failure after programming starts leaves
        /// it at "Programing", and the error is queued instead.
        /// </summary>
        public string CurrentStatus
        {
            get { return _currentStatus; }
            set
            {
                _currentStatus = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.Status = value;
                }
            }
        }

        public SPIFlashInformation FlashInformation { get; set; }

        /// <summary>
        /// Zero means unset, and SPI_Start replaces zero with a per-series default. Apart from
        /// that, it affects only the default-series branch, where it adds to StartAddress to form
        /// FlashInformation.EraseSize. The bytes programmed are always the whole image.
        /// </summary>
        public uint EraseLength { get; set; }

        /// <summary>
        /// Set true when an erase loop begins and cleared only when the loop finishes. An early
        /// error return leaves the flag true.
        /// </summary>
        public bool IsErasing { get; set; }

        public bool IsWriting { get; set; }

        /// <summary>
        /// A fraction from 0 to 1. The mirrored Progress is a rounded percentage, so 0.4567 becomes
        /// 46. SPI_Write also sets this value when SPI_EraseAndWrite64K calls it on a verify retry,
        /// so it can move backwards during that retry.
        /// </summary>
        public double ProgressRate
        {
            get { return _progressRate; }
            set
            {
                _progressRate = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.Progress = (int)Math.Round(100 * value);
                }
            }
        }

        /// <summary>
        /// Must be non-zero before SPI_Start, which throws otherwise. Every flash method takes the
        /// handle as a parameter, and the SPI_Start path passes this one.
        /// </summary>
        public nint DeviceHandle { get; set; }

        /// <summary>
        /// Recomputed by SPI_Start on each call. On the registry path, an exception leaves the
        /// previous value in place, which is _baseaddress until something else is assigned.
        /// </summary>
        public uint BaseAddress { get; set; }

        /// <summary>
        /// Flash byte offset where the image begins. SPI_Start treats zero as unset, so the three
        /// named series move a zero start to their default and an explicit offset of 0 cannot be
        /// kept for them.
        /// </summary>
        public uint StartAddress { get; set; }

        #endregion Properties

        /// <summary>
        /// Milliseconds. Each polling loop compares elapsed DateTime.Now time with this value and
        /// returns Timeout, so one erase or one page program has to finish within 5 s.
        /// </summary>
        private int SPI_Timeout = 5000;
        /// <summary>
        /// Number of read-back attempts per page in SPI_Write and per sector in
        /// SPI_EraseAndWrite64K before VerifyDataFailed is returned.
        /// </summary>
        private int VerifyDataCnt = 4;

        /// <summary>
        /// Only sets defaults and does no hardware access. _batchUpgradeDevInfo is assigned last,
        /// so the initial TaskDone, CurrentStatus and ProgressRate values are not copied into
        /// devInfo.
        /// </summary>
        public SPITask(BatchUpgradeDeviceListInfo devInfo = null)
        {
            IsErasing = false;
            IsWriting = false;
            ProgressRate = 0;
            DeviceHandle = IntPtr.Zero;
            BaseAddress = _baseaddress;
            StartAddress = 0;
            EraseLength = 0;
            TaskDone = false;
            FlashInformation = new SPIFlashInformation();
            _threadException = new JYDriverThreadExceptionManager();
            VerifyPIDVID = true;
            VerifyData = false;
            CurrentStatus = "Idle";
            _batchUpgradeDevInfo = devInfo;
        }

        /// <summary>
        /// Validation and configuration errors throw JYDriverException here, on the caller's
        /// thread. Once the worker starts, the method returns 0 with erasing and programming still
        /// in progress. The firmware file is unpacked here only to read FlashIPAddress; the worker
        /// unpacks it again to get the data.
        /// </summary>
        public int SPI_Start()
        {
            FrimDriveCoreImport.__test_only__(DeviceHandle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX");

            CurrentStatus = "Idle";
            int ret = 0;
            // Checked after the file has been unpacked but before any register access, so an unset
            // handle never reaches the driver calls.
            if (DeviceHandle == IntPtr.Zero)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " DeviceHandle is error");
            }

            GallaDor.Flash.FirmwareConverter.IxvoBexFirmwareInfo firmInfo;
            MemoryStream stream = FirmwareUltility.DePackage(FileName, out firmInfo);    //取固件文件的固件部分
            SPIFlashInformation information;

            // A non-zero FlashIPAddress in the firmware header takes priority. Zero falls back to
            // platform configuration and then to _baseaddress.
            if (firmInfo.FlashIPAddress == 0)
            {
                // On Unix, a missing or unreadable file, invalid JSON or a failed conversion lands
                // in the catch and uses _baseaddress. Windows uses the registry branch instead.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    try
                    {
                        // The file name is VID and DeviceID as four lowercase hex digits each. For
                        // example, VID 0x1234 and DeviceID 0xabcd read
                        // /etc/GallaDor/DeviceInfo/1234_abcd.json.
                        using (FileStream fs = new FileStream(string.Format(LinuxCfgPathFmt, VID, DeviceID), FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fs))
                            {
                                JObject objText = JObject.Parse(sr.ReadToEnd());
                                // A file without the FlashInfo key uses _baseaddress.
                                // FlashIP_BaseAddr goes through Convert.ToUInt32, so the JSON
                                // number 217088 gives 0x35000.
                                if (objText.ContainsKey("FlashInfo"))
                                    BaseAddress = Convert.ToUInt32(objText["FlashInfo"]["FlashIP_BaseAddr"]);
                                else
                                    BaseAddress = _baseaddress;
                            }
                        }
                    }
                    catch
                    {
                        BaseAddress = _baseaddress;
                    }
                }
                else
                {
                    //从注册表读取FPGA IP地址
                    string path = RegistryPathName;
                    // A missing key or a missing value uses _baseaddress. Any exception, such as a
                    // value that will not convert, is swallowed, and BaseAddress keeps whatever it
                    // held before this call.
                    try
                    {
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(path);
                        if (key == null)
                        {
                            BaseAddress = _baseaddress;
                        }
                        else
                        {
                            Object b = key.GetValue("FlashIP_BaseAddr");
                            if (b == null)
                            {
                                BaseAddress = _baseaddress;
                            }
                            else
                            {
                                // A DWORD value arrives as an int and converts directly: 217088
                                // gives 0x35000. A negative DWORD makes Convert throw, and the
                                // catch below keeps the earlier BaseAddress.
                                BaseAddress = Convert.ToUInt32(b);
                            }
                            key.Close();
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            else
            {
                BaseAddress = (uint)firmInfo.FlashIPAddress;
            }

            stream.Close();

            information = new SPIFlashInformation();

            // The ID is read into a new object. FlashInformation keeps its own fields, and only
            // the default branch below copies ManufactureName and FlashSize across. A nonzero
            // result, such as an unknown manufacturer, throws.
            if ((ret = SPI_GetDeviceInformation(DeviceHandle, BaseAddress, ref information)) != 0)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " SPI_GetDeviceInformation failed,error code :" + ret + " ManufactureID read from board:" + information.ManufactureID);
            }

            // In FlashInformation, FlashSize is the planned part size in MiB. Each named series
            // sets its own value, and the default branch copies the detected size.
            FlashInformation.FlashSize = 32;//Current Size

            // DeviceSeries is only read in this class, so it holds whatever the caller assigned.
            // Null or any other name takes the default branch.
            switch (FlashInformation.DeviceSeries)
            {
                // The named cases leave FlashInformation.EraseSize unchanged, so the later size
                // check uses the constructor's 16 MiB or a caller's value. For S25FL256 detected
                // at 32 MiB, 16777216 / 1048576 = 16, which is not above 32, and the check passes.
                case "S25FL256":
                    FlashInformation.FlashSize = 32;

                    if (StartAddress == 0)
                        StartAddress = 0x800000;
                    if (EraseLength == 0)
                        EraseLength = 0x800000;

                    if (FlashInformation.DeviceSeries == "S25FL256" && information.ManufactureName != "Cypress")
                    {
                        throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " FlashIP_BaseAddr in the registry is error；Or FlashType in registry is " + FlashInformation.DeviceSeries + "(manufacture is Cypress),not match Manufacture read from board: " + information.ManufactureName);
                    }
                    break;
                case "W25Q64":
                    FlashInformation.FlashSize = 8;

                    if (StartAddress == 0)
                        StartAddress = 0x400000;
                    if (EraseLength == 0)
                        EraseLength = 0x400000;

                    if (FlashInformation.DeviceSeries == "W25Q64" && information.ManufactureName != "Winbond")
                    {
                        throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " FlashIP_BaseAddr in the registry is error；Or FlashType in registry is " + FlashInformation.DeviceSeries + "(manufacture is Winbond),not match Manufacture read from board: " + information.ManufactureName);
                    }
                    break;
                case "MT25QL":
                    FlashInformation.FlashSize = 16;

                    if (StartAddress == 0)
                        StartAddress = 0x400000;
                    if (EraseLength == 0)
                        EraseLength = 0xC00000;

                    if (FlashInformation.DeviceSeries == "MT25QL" && information.ManufactureName != "Micron")
                    {
                        throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " FlashIP_BaseAddr in the registry is error；Or FlashType in registry is " + FlashInformation.DeviceSeries + "(manufacture is Micron),not match Manufacture read from board: " + information.ManufactureName);
                    }
                    break;
                // With StartAddress 0 and EraseLength 0, the defaults give EraseSize 0 + 0x800000,
                // which is 8 MiB in the size check. This is the only branch that copies the
                // detected ManufactureName into FlashInformation, which the Micron tests in the
                // erase and program methods read.
                default:
                    if (StartAddress == 0)
                        StartAddress = 0x0;
                    if (EraseLength == 0)
                        EraseLength = 0x800000;

                    FlashInformation.EraseSize = StartAddress + EraseLength;
                    FlashInformation.ManufactureName = information.ManufactureName;
                    FlashInformation.FlashSize = information.FlashSize;
                    break;
            }

            // Integer division truncates, so an EraseSize of 0x1080000 (16.5 MiB) counts as 16
            // against a 16 MiB part and passes.
            if (FlashInformation.EraseSize / (1024 * 1024) > information.FlashSize)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " Size of UpdateImage larger then flash size:" + information.FlashSize);
            }

            TaskDone = false;

            // Runs at the highest thread priority and is not waited for. Checking TaskDone is how
            // a caller sees the end of the run.
            _thdEraseWrite = new Thread(ThdEraseWrite);
            _thdEraseWrite.Priority = ThreadPriority.Highest;
            _thdEraseWrite.Start();

            // Only exceptions already queued at this point are reported. Failures the worker
            // queues afterwards are reached through SPI_CheckStatus.
            _threadException.ReportThreadExceptions();

            return ret;

        }

        /// <summary>
        /// Spins the CPU instead of sleeping, for delay_Time microseconds measured on the
        /// performance counter. With a 10 MHz counter, delay(20) waits 20 * 10000000 / 1000000 =
        /// 200 ticks. If the reported frequency is 0, stop is 0 and the method returns at once.
        /// </summary>
        private void delay(long delay_Time)
        {
            long x = 0, tmp = 0, Freq = 0, t = 0;//定义long型变量  
            QueryPerformanceFrequency(ref Freq);
            long stop = (delay_Time * Freq) / (1000000);
            QueryPerformanceCounter(ref tmp);
            while (t < stop)
            {
                QueryPerformanceCounter(ref x);
                t = x - tmp;
            }
        }

        /// <summary>
        /// Reads the three ID bytes twice, 100 ms apart, and decodes only the second read. A driver
        /// failure throws; otherwise the method returns 0, UnkownDeviceID or UnkownManufacture.
        /// Sizes are stored in MiB.
        /// </summary>
        public int SPI_GetDeviceInformation(nint hDev, uint baseAddress, ref SPIFlashInformation information)
        {
            int ret = 0;
            int[] value = new int[3];
            if ((ret = SPI_ReadDeviceInformation(DeviceHandle, BaseAddress, value)) != 0)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " SPI_ReadDeviceInformation failed,error code :" + ret);
            }
            Thread.Sleep(100);
            if ((ret = SPI_ReadDeviceInformation(DeviceHandle, BaseAddress, value)) != 0)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " SPI_ReadDeviceInformation failed,error code :" + ret);
            }

            // Stored before the switch so that SPI_Start's exception message can show the byte
            // read from the board even when decoding fails.
            information.ManufactureID = (uint)value[0];
            switch ((ManufactureID)value[0])
            {
                case ManufactureID.Cypress:
                    information.ManufactureName = "Cypress";
                    // Only these four (value[1], value[2]) pairs are accepted; each maps to 32 or
                    // 16 MiB. Any other pair returns UnkownDeviceID and leaves FlashSize at the
                    // constructor's 16.
                    if (value[1] == 0x02 && value[2] == 0x19)
                        information.FlashSize = 32;
                    else if (value[1] == 0x20 && value[2] == 0x18)
                        information.FlashSize = 16;
                    else if (value[1] == 0x60 && value[2] == 0x19)
                        information.FlashSize = 32;
                    else if (value[1] == 0x60 && value[2] == 0x18)
                        information.FlashSize = 32;
                    else
                        return (int)SPIErrorCode.UnkownDeviceID;
                    break;
                case ManufactureID.Micron:
                    information.ManufactureName = "Micron";
                    // value[2] is taken as a capacity code, and size in MiB = 64 * 2^(code - 0x17)
                    // / 8. So 0x17 gives 8, 0x18 gives 16, 0x19 gives 32, and 0x22 gives 64 * 2048
                    // / 8 = 16384. Codes outside 0x17 to 0x22 return UnkownDeviceID.
                    if (value[2] <= 0x22 && value[2] >= 0x17)
                        information.FlashSize = (uint)(64 * Math.Pow(2, value[2] - 0x17)) / 8;
                    else
                        return (int)SPIErrorCode.UnkownDeviceID;
                    break;
                case ManufactureID.Winbond:
                    information.ManufactureName = "Winbond";
                    if (value[2] <= 0x22 && value[2] >= 0x17)
                        information.FlashSize = (uint)(64 * Math.Pow(2, value[2] - 0x17)) / 8;
                    else
                        return (int)SPIErrorCode.UnkownDeviceID;
                    break;
                case ManufactureID.Macronix:
                    if (value[2] <= 0x22 && value[2] >= 0x17)
                        information.FlashSize = (uint)(64 * Math.Pow(2, value[2] - 0x17)) / 8;
                    else
                        return (int)SPIErrorCode.UnkownDeviceID;
                    break;
                // Any other first byte is rejected. ManufactureID is assigned again so that the
                // value read is still reported.
                default:
                    information.ManufactureID = (uint)value[0];
                    return (int)SPIErrorCode.UnkownManufacture;
            }

            return ret;
        }

        /// <summary>
        /// Call after SPI_Start to surface exceptions the worker has queued since the launch. It
        /// does no hardware access.
        /// </summary>
        public void SPI_CheckStatus()
        {
            _threadException.ReportThreadExceptions();
        }

        /// <summary>
        /// The worker body: it unpacks FileName again, checks the target VID/PID, copies the image
        /// into memory and programs it at StartAddress. Each failure is appended to
        /// _threadException and followed by TaskDone = true before returning, instead of being
        /// thrown.
        /// </summary>
        private void ThdEraseWrite()
        {
            JYLog.Print("SPI Task Started...");
            int ret = 0;
            ProgressRate = 0.0;
            byte[] byteFileData;
            //读文件
            try
            {
                MemoryStream memStream;


                GallaDor.Flash.FirmwareConverter.IxvoBexFirmwareInfo firmInfo;
                memStream = FirmwareUltility.DePackage(FileName, out firmInfo);
                // The check runs only when at least one ID differs, and with VerifyPIDVID false a
                // mismatch continues as if the IDs matched.
                if (firmInfo.TargetPID != DeviceID || firmInfo.TargetVID != VID)
                {
                    if (VerifyPIDVID)
                    {
                        _threadException.AppendThreadException(new JYDriverException(
                            JYDriverExceptionPublic.ErrorParam, AliasName + " Firmware you selected not macth the card you selected"));
                        TaskDone = true;
                        return;
                    }
                }

                // Rewinds before copying so the whole stream is read from its start, whatever
                // position DePackage left it at.
                memStream.Seek(0, SeekOrigin.Begin);
                byteFileData = new byte[memStream.Length];
                memStream.Read(byteFileData, 0, byteFileData.Length);
                JYLog.Print("Read_File completed...");
                memStream.Close();
            }
            catch (Exception e)
            {
                // This catch covers only unpacking and reading the file. Errors reported by
                // SPI_EraseAndWrite come back as return codes, which are handled below.
                _threadException.AppendThreadException(
                    new JYDriverException(AliasName + " Inner Exception" + e.Message, e));
                TaskDone = true;
                return;
            }

            CurrentStatus = "Programing";

            // The whole image is programmed from StartAddress in 64 KiB sectors. EraseLength plays
            // no part here; the erase covers exactly the sectors the data spans.
            if ((ret = SPI_EraseAndWrite(DeviceHandle, BaseAddress, StartAddress, byteFileData)) != 0)
            {
                JYLog.Print("SPI_EraseAndWrite Failed...");
                _threadException.AppendThreadException(
                    new JYDriverException(JYDriverExceptionPublic.UnKnown, AliasName + " SPI_EraseAndWrite failed,error code :" + ret));
                TaskDone = true;
                return;
            }
            CurrentStatus = "Done";
            TaskDone = true;
            Thread.Sleep(1);
        }

        /// <summary>
        /// 7系列支持的Flash容量大于128MB时需要使用4字节地址，这时要对Flash的Extended Address Register进行配置
        /// </summary>
        public int SPI_Change_Extended_Address_Register(nint hDev, uint baseAddress, uint address)
        {
            int ret = 0;
            //根据起始地址判断要配置的值
            int value = 0;
            // Chooses the 16 MiB bank from address bits 24 and above, so 0x01230000 gives 1.
            // Addresses at or above 0x04000000 return ErrorEraseAddr before any register access.
            if (address < 0x01000000)
                value = 0x00;
            else if (address >= 0x01000000 && address < 0x02000000)
                value = 0x01;
            else if (address >= 0x02000000 && address < 0x03000000)
                value = 0x02;
            else if (address >= 0x03000000 && address < 0x04000000)
                value = 0x03;
            else
                return (int)SPIErrorCode.ErrorEraseAddr;

            // A write enable comes first so that the CR3V write takes effect. The RDCR3 read
            // afterwards returns only a status code; the register value read into data is
            // discarded.
            if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                return ret;

            if ((ret = SPI_WriteRegister(hDev, baseAddress, SPIWriteRegisterCommond.CR3V, value)) != 0)
                return ret;

            int data = 0x00;
            ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDCR3, ref data);
            return ret;
        }

        /// <summary>
        /// Erases whole 64 KiB sectors from startAddress, with a write enable before each one. A
        /// length of zero runs no sectors and returns 0. The SPI_Start path does not call this; it
        /// erases one sector at a time inside SPI_EraseAndWrite64K.
        /// </summary>
        public int SPI_Erase(nint hDev, uint baseAddress, uint startAddress, uint length)
        {
            int ret = 0;
            uint address = startAddress;
            IsErasing = true;
            // Ceiling division: a length of 0x20001 gives 2 + 1 = 3 sectors, while 0x20000 gives
            // 2.
            int loop = (int)(length % QSPI_Sector_Size == 0 ? length / QSPI_Sector_Size : (length / QSPI_Sector_Size + 1));
            for (int i = 0; i < loop; i++)
            {
                ProgressRate = i / (double)loop;
                address = (uint)(startAddress + i * QSPI_Sector_Size);
                // Micron parts above 16 MiB use 3-byte commands, so the bank register is set for
                // every sector's address before its erase.
                if ((FlashInformation.ManufactureName == "Micron") && (FlashInformation.EraseSize > 0x1000000))
                {
                    if ((ret = SPI_Change_Extended_Address_Register(hDev, baseAddress, address)) != 0)
                        return ret;
                }
                if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                {
                    return ret;
                }
                if ((ret = SPI_Erase_64K(hDev, baseAddress, address)) != 0)
                {
                    return ret;
                }
            }
            IsErasing = false;
            return ret;
        }

        /// <summary>
        /// Programs data page by page from startAddress without erasing, with its own write enable
        /// before each page. The last partial page is padded with 0xFF. The first nonzero result
        /// from any step is returned at once.
        /// </summary>
        public int SPI_Write(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;
            uint address = startAddress;
            IsWriting = true;
            // Ceiling division by 256: 600 bytes gives 3 pages, the last holding 88 data bytes and
            // 168 pad bytes.
            int pages = (int)(((data.Length % QSPI_FIFO_Size) == 0) ? data.Length / QSPI_FIFO_Size : (data.Length / QSPI_FIFO_Size + 1));
            byte[] info = new byte[QSPI_FIFO_Size];
            byte[] info_read = new byte[QSPI_FIFO_Size];
            // Declared once for all pages. It is reset to false after each verify attempt, so one
            // page's mismatch does not carry over to the next page.
            bool isDifferent = false;
            for (int i = 0; i < pages; i++)
            {
                ProgressRate = i / (double)pages;
                address = (uint)(startAddress + i * QSPI_FIFO_Size);
                if ((FlashInformation.ManufactureName == "Micron") && (FlashInformation.EraseSize > 0x1000000))
                {
                    if ((ret = SPI_Change_Extended_Address_Register(hDev, baseAddress, address)) != 0)
                        return ret;
                }

                // Every page before the last is copied whole. The last page is also whole when the
                // length is a multiple of 256; otherwise it takes the padded branch.
                if (i < pages - 1)
                {
                    Array.Copy(data, i * QSPI_FIFO_Size, info, 0, QSPI_FIFO_Size);

                    if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                    {
                        return ret;
                    }
                    if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                    {
                        return ret;
                    }
                }
                else if (data.Length % QSPI_FIFO_Size == 0)
                {
                    Array.Copy(data, i * QSPI_FIFO_Size, info, 0, QSPI_FIFO_Size);

                    if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                    {
                        return ret;
                    }
                    if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                    {
                        return ret;
                    }
                }
                else
                {
                    // num_read is the tail length, for example 600 - 2 * 256 = 88. The tail fills
                    // info from index 0 and 0xFF fills the rest, which is the erased value of
                    // flash cells.
                    int num_read = data.Length - i * (int)QSPI_FIFO_Size;
                    byte[] info_fill_FF = new byte[QSPI_FIFO_Size - num_read];
                    for (int j = 0; j < info_fill_FF.Length; j++)
                        info_fill_FF[j] = 0xFF;
                    Array.Copy(data, i * QSPI_FIFO_Size, info, 0, num_read);
                    Array.Copy(info_fill_FF, 0, info, num_read, info_fill_FF.Length);

                    if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                    {
                        return ret;
                    }
                    if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                    {
                        return ret;
                    }
                }

                //每次写完回读比对
                if (VerifyData)
                {
                    // Up to VerifyDataCnt (4) read-backs per page. isDifferent is set when a byte
                    // differs. A mismatch reprograms the same page without a new write enable, and
                    // after the fourth mismatch the result is VerifyDataFailed.
                    for (int verifyCnt = 0; verifyCnt < VerifyDataCnt; verifyCnt++)
                    {

                        // Reads back the full 256-byte page and compares it with info, padding
                        // included, so the 0xFF tail must also read back unchanged.
                        if ((ret = SPI_ReadData_256Byte(hDev, baseAddress, address, QSPI_FIFO_Size, info_read)) != 0)
                        {
                            return ret;
                        }
                        for (int w = 0; w < QSPI_FIFO_Size; w++)
                        {
                            if (info[w] != info_read[w])
                            {
                                isDifferent = true;
                                break;
                            }
                        }
                        if (!isDifferent)
                            break;
                        else
                        {
                            if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                            {
                                return ret;
                            }
                        }
                        isDifferent = false;

                        if (verifyCnt == VerifyDataCnt - 1)
                            return (int)SPIErrorCode.VerifyDataFailed;
                    }
                }
            }
            // Set only when every page succeeds. Any early return leaves the fraction of the last
            // page started and leaves IsWriting true.
            ProgressRate = 1.0;
            IsWriting = false;

            return ret;
        }

        /// <summary>
        /// Uses the same paging and 0xFF padding as SPI_Write, but without progress updates or
        /// read-back. SPI_EraseAndWrite64K calls it straight after erasing a sector.
        /// </summary>
        public int SPI_OnlyWrite(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;
            uint address = startAddress;
            IsWriting = true;
            int pages = (int)(((data.Length % QSPI_FIFO_Size) == 0) ? data.Length / QSPI_FIFO_Size : (data.Length / QSPI_FIFO_Size + 1));
            byte[] info = new byte[QSPI_FIFO_Size];
            for (int i = 0; i < pages; i++)
            {
                address = (uint)(startAddress + i * QSPI_FIFO_Size);
                if ((FlashInformation.ManufactureName == "Micron") && (FlashInformation.EraseSize > 0x1000000))
                {
                    if ((ret = SPI_Change_Extended_Address_Register(hDev, baseAddress, address)) != 0)
                        return ret;
                }

                // Pages before the last go out whole. The last page is whole only when data.Length
                // is a multiple of 256 and is padded with 0xFF otherwise.
                if (i < pages - 1)
                {
                    Array.Copy(data, i * QSPI_FIFO_Size, info, 0, QSPI_FIFO_Size);

                    if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                    {
                        return ret;
                    }
                    {
                        if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                        {
                            return ret;
                        }
                    }
                }
                else if (data.Length % QSPI_FIFO_Size == 0)
                {
                    Array.Copy(data, i * QSPI_FIFO_Size, info, 0, QSPI_FIFO_Size);

                    if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                    {
                        return ret;
                    }
                    if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                    {
                        return ret;
                    }
                }
                else
                {
                    int num_read = data.Length - i * (int)QSPI_FIFO_Size;
                    byte[] info_fill_FF = new byte[QSPI_FIFO_Size - num_read];
                    for (int j = 0; j < info_fill_FF.Length; j++)
                        info_fill_FF[j] = 0xFF;
                    Array.Copy(data, i * QSPI_FIFO_Size, info, 0, num_read);
                    Array.Copy(info_fill_FF, 0, info, num_read, info_fill_FF.Length);

                    if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                    {
                        return ret;
                    }
                    if ((ret = SPI_WriteData_256Byte(hDev, baseAddress, address, info)) != 0)
                    {
                        return ret;
                    }
                }
            }

            IsWriting = false;
            return ret;
        }

        /// <summary>
        /// Erases the 64 KiB block at startAddress and then programs data from there.
        /// SPI_EraseAndWrite always passes a full 65536-byte buffer, so one call covers exactly one
        /// sector. A verify mismatch erases and rewrites the whole sector.
        /// </summary>
        public int SPI_EraseAndWrite64K(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;
            // Sets the bank only for startAddress. SPI_OnlyWrite sets it again for each page it
            // writes.
            if ((FlashInformation.ManufactureName == "Micron") && (FlashInformation.EraseSize > 0x1000000))
            {
                if ((ret = SPI_Change_Extended_Address_Register(hDev, baseAddress, startAddress)) != 0)
                    return ret;
            }

            if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
            {
                return ret;
            }
            if ((ret = SPI_Erase_64K(hDev, baseAddress, startAddress)) != 0)
            {
                return ret;
            }

            // A fresh erase must come before this, because SPI_OnlyWrite only programs.
            // SPI_Erase_64K has just cleared the block.
            if ((ret = SPI_OnlyWrite(hDev, baseAddress, startAddress, data)) != 0)
            {
                return ret;
            }

            //每次写完回读比对
            if (VerifyData)
            {
                bool isDifferent = false;
                byte[] info_read = new byte[data.Length];
                // Allows up to four full-sector reads. After a mismatch the sector is erased and
                // written again. A mismatch on the fourth read still triggers a rewrite, and
                // VerifyDataFailed is returned without reading that rewrite back.
                for (int verifyCnt = 0; verifyCnt < VerifyDataCnt; verifyCnt++)
                {

                    if ((ret = SPI_Read(hDev, baseAddress, startAddress, info_read)) != 0)
                    {
                        return ret;
                    }
                    // Compares all 65536 bytes, 0xFF padding included, and stops at the first
                    // difference.
                    for (int w = 0; w < info_read.Length; w++)
                    {
                        if (info_read[w] != data[w])
                        {
                            isDifferent = true;
                            break;
                        }
                    }
                    if (!isDifferent)
                        break;
                    else
                    {
                        // The retry programs through SPI_Write, which makes its own write enables
                        // and, with VerifyData on, its own per-page read-backs. It also resets
                        // ProgressRate to per-page fractions.
                        if ((ret = SPI_WriteEnable(hDev, baseAddress, true)) != 0)
                        {
                            return ret;
                        }
                        if ((ret = SPI_Erase_64K(hDev, baseAddress, startAddress)) != 0)
                        {
                            return ret;
                        }

                        if ((ret = SPI_Write(hDev, baseAddress, startAddress, data)) != 0)
                        {
                            return ret;
                        }
                    }
                    isDifferent = false;

                    if (verifyCnt == VerifyDataCnt - 1)
                        return (int)SPIErrorCode.VerifyDataFailed;
                }
            }
            return ret;
        }


        /// <summary>
        /// Splits data into 64 KiB sectors and hands each one, padded to 65536 bytes, to
        /// SPI_EraseAndWrite64K, starting at startAddress. The first failing sector's code is
        /// returned and the remaining sectors are left untouched.
        /// </summary>
        public int SPI_EraseAndWrite(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;
            int length = data.Length;
            uint address = startAddress;
            IsErasing = true;
            // Ceiling division by 65536: 200000 bytes gives 3 full sectors (196608 bytes) plus a
            // fourth holding 3392 bytes.
            int loop = (int)((length % QSPI_Sector_Size == 0) ? length / QSPI_Sector_Size : length / QSPI_Sector_Size + 1);
            byte[] info = new byte[QSPI_Sector_Size];
            for (int i = 0; i < loop; i++)
            {
                ProgressRate = i / (double)loop;
                address = (uint)(startAddress + i * QSPI_Sector_Size);

                // Full sectors overwrite all of info. The last sector first refills the whole
                // buffer with 0xFF, so bytes from the previous sector cannot remain past the
                // data's end.
                if (i < loop - 1)
                {
                    Array.Copy(data, i * QSPI_Sector_Size, info, 0, QSPI_Sector_Size);
                }
                else
                {
                    // num_read is the tail length, for example 200000 - 3 * 65536 = 3392. The rest
                    // of the sector is programmed as 0xFF.
                    int num_read = data.Length - i * (int)QSPI_Sector_Size;
                    for (int j = 0; j < info.Length; j++)
                        info[j] = 0xFF;
                    Array.Copy(data, i * QSPI_Sector_Size, info, 0, num_read);
                }
                if ((ret = SPI_EraseAndWrite64K(hDev, baseAddress, address, info)) != 0)
                {
                    return ret;
                }
            }
            ProgressRate = 1.0;
            IsErasing = false;
            return ret;
        }

        /// <summary>
        /// Sends WREN, or WRDI when enable is false, and then reads status register 1. It needs bit
        /// 1 set and a value other than 0xFF. If that fails, it sends the instruction once more and
        /// checks again before returning WriteEnable_Error.
        /// </summary>
        public int SPI_WriteEnable(nint hDev, uint baseAddress, bool enable)
        {
            int ret = 0;
            SPIWriteRegisterCommond instruction = enable ? SPIWriteRegisterCommond.WREN : SPIWriteRegisterCommond.WRDI;//写使能指令/写禁止
            if ((ret = SPI_WriteRegister(hDev, baseAddress, instruction)) != 0)
            {
                return ret;
            }
            int value = 0;
            if ((ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDSR1, ref value)) != 0)//读Flash状态寄存器
            {
                return ret;
            }

            // Status 0x02 passes at once. Status 0x00 fails bit 1, and status 0xFF has bit 1 set
            // but is rejected as a whole value; both go through the single retry.
            if (GetBitValue(value, 1) != 1 || value == 0xFF)
            {
                if ((ret = SPI_WriteRegister(hDev, baseAddress, instruction)) != 0)
                {
                    return ret;
                }
                value = 0;

                if ((ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDSR1, ref value)) != 0)//读Flash状态寄存器
                {
                    return ret;
                }
            }

            // The second status value decides the outcome. Without a retry it is the same value as
            // the first, so a passing first read returns ret, which is 0.
            if (GetBitValue(value, 1) != 1 || value == 0xFF)
            {
                return (int)SPIErrorCode.WriteEnable_Error;
            }

            return ret;
        }

        /// <summary>
        /// Fills data from flash at startAddress in 256-byte windows through SPI_ReadData_256Byte.
        /// An empty array performs no reads and returns 0.
        /// </summary>
        public int SPI_Read(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;
            uint address = startAddress;
            // Ceiling division, as in SPI_Write: a 65536-byte buffer takes 256 windows, and a
            // 300-byte buffer takes 2.
            int pages = (int)(((data.Length % QSPI_FIFO_Size) == 0) ? data.Length / QSPI_FIFO_Size : (data.Length / QSPI_FIFO_Size + 1));
            byte[] info = new byte[QSPI_FIFO_Size];
            for (int i = 0; i < pages; i++)
            {
                address = (uint)(startAddress + i * QSPI_FIFO_Size);
                if (i != pages - 1)
                {
                    if ((ret = SPI_ReadData_256Byte(hDev, baseAddress, address, QSPI_FIFO_Size, info)) != 0)
                    {
                        return ret;
                    }
                    Array.Copy(info, 0, data, i * QSPI_FIFO_Size, QSPI_FIFO_Size);
                }
                else
                {
                    if ((ret = SPI_ReadData_256Byte(hDev, baseAddress, address, QSPI_FIFO_Size, info)) != 0)
                    {
                        return ret;
                    }
                    // The last window is read in full, but only the remaining bytes are copied.
                    // For 300 bytes that is 300 - 256 = 44.
                    int num_read = data.Length - i * (int)QSPI_FIFO_Size;
                    Array.Copy(info, 0, data, i * QSPI_FIFO_Size, num_read);
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends an opcode and then the same data word twice in one selected transaction, using the
        /// common order. The setup registers come first, then the bytes queued to SPIDTR, then
        /// select and SPICR 0x86, then the IPISR clear, then a wait for TX empty before
        /// deselecting.
        /// </summary>
        public int SPI_WriteNonvolatileRegister(nint hDev, uint baseAddress, uint commond, uint data)
        {
            int ret = 0;
            uint value = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            //开启全局中断
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)
            {
                return ret;
            }


            // All three bytes are queued before SPISSR is written, so they go out together once
            // the select is asserted below.
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, commond)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, data)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, data)) != 0)
            {
                return ret;
            }

            int stateValue = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref stateValue)) != 0)
            {
                return ret;
            }

            int iSRValue = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPISR, ref iSRValue)) != 0)
            {
                return ret;
            }

            //开启事件
            value = 0x00;
            int TXFIFOOR2 = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR2)) != 0)
            {
                return ret;
            }

            //关闭事件
            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR2)) != 0)
            {
                return ret;
            }

            //清空传输FIFO空中断标志
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, value)) != 0)
            {
                return ret;
            }

            // SPISSR is deselected only after Check_TX_Empty reports that SPISR bit 2 is set. A
            // timeout returns before the deselect and SPICR writes.
            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            value = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            value = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value);
            return ret;
        }

        /// <summary>
        /// Identical to the three-argument overload except that the two bytes after the opcode can
        /// differ.
        /// </summary>
        public int SPI_WriteNonvolatileRegister(nint hDev, uint baseAddress, uint commond, uint data1, uint data2)
        {
            int ret = 0;
            uint value = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            //开启全局中断
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)
            {
                return ret;
            }


            // Queues opcode, data1 and data2, in that order, before the select is asserted.
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, commond)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, data1)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, data2)) != 0)
            {
                return ret;
            }

            int stateValue = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref stateValue)) != 0)
            {
                return ret;
            }

            int iSRValue = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPISR, ref iSRValue)) != 0)
            {
                return ret;
            }

            //开启事件
            value = 0x00;
            int TXFIFOOR2 = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR2)) != 0)
            {
                return ret;
            }

            //关闭事件
            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR2)) != 0)
            {
                return ret;
            }

            //清空传输FIFO空中断标志
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, value)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            value = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            value = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value);
            return ret;
        }

        /// <summary>
        /// Polls SPISR bit 2 through Check_FIFO_Status until it reads set, or returns Timeout after
        /// SPI_Timeout ms. It then spins 2 µs before returning 0 to the caller's deselect.
        /// </summary>
        private int Check_TX_Empty(nint hDev, uint baseAddress)
        {
            //确认发送完成
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            DateTime dtStart = DateTime.Now;
            while (!tx_empty)
            {
                Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty);
                if ((DateTime.Now - dtStart).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }
            // Runs only once bit 2 has been seen set. A timeout returns before this point.
            delay(2);    // sleep 2us
            return 0;
        }

        private int Check_RX_Empty(nint hDev, uint baseAddress)
        {
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            DateTime dtStart = DateTime.Now;
            while (!rx_empty)
            {
                Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty);
                if ((DateTime.Now - dtStart).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }
            return 0;
        }
        /// <summary>
        /// 无需返回参数的寄存器读写函数
        /// </summary>
        /// <param name="instruction"></param>
        /// <returns></returns>
        public int SPI_WriteRegister(nint hDev, uint baseAddress, SPIWriteRegisterCommond instruction)
        {
            // Sends a one-byte instruction with no data, using two batches. The first holds seven
            // writes (setup, opcode, select, SPICR 0x86, IPISR clear) within the 10-slot arrays.
            // The second holds the deselect and SPICR 0x1E6, sent after TX empty.
            int cnt = 10;
            int buffArrayCnt = 0;
            uint[] baseAdd0fs = new uint[cnt];
            uint[] values = new uint[cnt];
            int nWriteRet = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            uint value = 0x186;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = value;

            //开启全局中断
            value = 0x80000000;
            baseAdd0fs[buffArrayCnt] = baseAddress + DGIER;
            values[buffArrayCnt++] = value;

            //开启传输FIFO空状态中断
            value = 0x04;
            baseAdd0fs[buffArrayCnt] = baseAddress + IPIER;
            values[buffArrayCnt++] = value;

            baseAdd0fs[buffArrayCnt] = baseAddress + SPIDTR;
            values[buffArrayCnt++] = (uint)instruction;

            //开启事件
            value = 0x00;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPISSR;
            values[buffArrayCnt++] = value;

            //关闭事件
            value = 0x86;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = value;

            //清空传输FIFO空中断标志
            value = 0x04;
            baseAdd0fs[buffArrayCnt] = baseAddress + IPISR;
            values[buffArrayCnt++] = value;

            // The seven writes are passed as one call in array order, so their order here is the
            // order of the register writes.
            if ((nWriteRet = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, buffArrayCnt)) != 0)
            {
                return nWriteRet;
            }

            if ((nWriteRet = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return nWriteRet;
            }

            //Open Slave, Master SPI Controller Disable
            //关闭从器件
            buffArrayCnt = 0;
            value = 0xFFFFFFFF;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPISSR;
            values[buffArrayCnt++] = value;

            value = 0x1E6;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = value;
            nWriteRet = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, buffArrayCnt);
            return nWriteRet;
        }

        /// <summary>
        /// Only Used for Write register
        /// </summary>
        /// <param name="instruction"></param>
        /// <returns></returns>
        public int SPI_WriteRegister(nint hDev, uint baseAddress, SPIWriteRegisterCommond instruction, int data)
        {
            // Sends the instruction and then one data byte with individual register writes, in the
            // same order as the other overload. SPI_Change_Extended_Address_Register uses it for
            // CR3V.
            int ret = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            uint value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            //开启全局中断
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)
            {
                return ret;
            }


            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, (uint)instruction)) != 0)
            {
                return ret;
            }


            // Only the low byte is meaningful to a one-byte register. The int is cast to uint
            // before it goes to SPIDTR.
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, (uint)data)) != 0)
            {
                return ret;
            }

            int stateValue = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref stateValue)) != 0)
            {
                return ret;
            }

            int iSRValue = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPISR, ref iSRValue)) != 0)
            {
                return ret;
            }

            //开启事件
            value = 0x00;
            int TXFIFOOR2 = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR2)) != 0)
            {
                return ret;
            }

            //关闭事件
            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR2)) !=0)
              return ret;


            //清空传输FIFO空中断标志
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, value)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            value = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            value = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value);
            return ret;
        }

        /// <summary>
        /// Only Used for Read Flash Register
        /// </summary>
        /// <param name="instruction"></param>
        /// <returns></returns>
        public int SPI_ReadRegister_Test(nint hDev, uint baseAddress, SPIReadRegisterCommond instruction, ref int value)
        {
            // Sends the same three-byte exchange as the batched SPI_ReadRegister, but with
            // individual writes, and returns the last entry drained from the receive FIFO.
            int ret = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            uint tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }
            //开启全局中断
            tmpValue = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, tmpValue)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, tmpValue)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, (uint)instruction)) != 0)
            {
                return ret;
            }
            // Two 0xFF dummy bytes after the opcode make the flash clock back register data while
            // they go out.
            tmpValue = 0xFF;
            for (int i = 0; i < 2; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, tmpValue)) != 0)
                {
                    return ret;
                }
            }

            //开启事件
            tmpValue = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭事件
            tmpValue = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            //清空传输FIFO空中断标志
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, tmpValue)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            tmpValue = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            int readValue = 0;
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            DateTime dt_start = DateTime.Now;
            DateTime dtNow = DateTime.Now;
            while (!rx_empty)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)//读返回值
                {
                    return ret;
                }
                if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }
            value = readValue;

            tmpValue = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue);
            return ret;
        }

        /// <summary>
        /// Reads a flash register with the opcode plus two 0xFF dummies. It then drains SPIDRR
        /// until SPISR bit 0 reports RX empty, and value receives the last entry read. SPICR is
        /// left at 0x186 while draining and set to 0x1E6 at the end.
        /// </summary>
        public int SPI_ReadRegister(nint hDev, uint baseAddress, SPIReadRegisterCommond instruction, ref int value)
        {
            int ret = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            const int cnt = 9;
            int buffArrayCnt = 0;
            int dataArrayCnt = 0;
            // The first batch fills exactly cnt = 9 slots: three setup writes, three SPIDTR bytes,
            // select, SPICR 0x86 and the IPISR clear. Adding another write requires a larger cnt.
            uint[] baseAddrs = new uint[cnt];
            uint[] values = new uint[cnt]; ;
            uint tmpValue = 0x186;
            baseAddrs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = tmpValue;

            //开启全局中断
            tmpValue = 0x80000000;
            baseAddrs[buffArrayCnt] = baseAddress + DGIER;
            values[buffArrayCnt++] = tmpValue;

            //开启传输FIFO空状态中断
            tmpValue = 0x04;
            baseAddrs[buffArrayCnt] = baseAddress + IPIER;
            values[buffArrayCnt++] = tmpValue;

            baseAddrs[buffArrayCnt] = baseAddress + SPIDTR;
            values[buffArrayCnt++] = (uint)instruction;
            dataArrayCnt++;

            tmpValue = 0xFF;
            baseAddrs[buffArrayCnt] = baseAddress + SPIDTR;
            values[buffArrayCnt++] = tmpValue;
            dataArrayCnt++;
            baseAddrs[buffArrayCnt] = baseAddress + SPIDTR;
            values[buffArrayCnt++] = tmpValue;
            dataArrayCnt++;

            //开启事件
            tmpValue = 0x00;
            baseAddrs[buffArrayCnt] = baseAddress + SPISSR;
            values[buffArrayCnt++] = tmpValue;

            //关闭事件
            tmpValue = 0x86;
            baseAddrs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = tmpValue;

            //清空传输FIFO空中断标志
            tmpValue = 0x04;
            baseAddrs[buffArrayCnt] = baseAddress + IPISR;
            values[buffArrayCnt++] = tmpValue;

            // Delivered in array order, so the opcode and dummies are queued before SPISSR asserts
            // the select.
            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAddrs, values, buffArrayCnt)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            buffArrayCnt = 0;
            tmpValue = 0xFFFFFFFF;
            baseAddrs[buffArrayCnt] = baseAddress + SPISSR;
            values[buffArrayCnt++] = tmpValue;

            //关闭主模式控制器使能位
            tmpValue = 0x186;
            baseAddrs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = tmpValue;
            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAddrs, values, buffArrayCnt)) != 0)
            {
                return ret;
            }

            int readValue = 0;
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            DateTime dt_start = DateTime.Now;
            DateTime dtNow = DateTime.Now;
            // Each pass reads one entry and then checks SPISR. The loop ends as soon as bit 0
            // reports empty, or returns Timeout after SPI_Timeout ms, in which case value is left
            // unchanged.
            while (!rx_empty)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)//读返回值
                {
                    return ret;
                }
                if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }
            value = readValue;

            tmpValue = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue);
            return ret;
        }

        /// <summary>
        /// Used for reading more than 2 byte commonds
        /// </summary>
        /// <param name="instruction"></param>
        /// <returns></returns>
        public int SPI_ReadRegister(nint hDev, uint baseAddress, SPIReadRegisterCommond instruction, int[] value)
        {
            // Multi-byte register read: it sends the opcode and value.Length + 1 dummy bytes, then
            // drains the receive FIFO until it is empty. The k-th entry drained goes to
            // value[value.Length - k] for k from 1 to value.Length - 1, and any later entries are
            // read and dropped.
            int ret = 0;

            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            uint tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }
            //开启全局中断
            tmpValue = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, tmpValue)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, tmpValue)) != 0)
            {
                return ret;
            }
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, (uint)instruction)) != 0)
            {
                return ret;
            }

            int TXFIFOOR = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)
            {
                return ret;
            }

            tmpValue = 0xFF;
            // With a 3-element array, this sends 4 dummies, so 5 entries come back including the
            // one clocked during the opcode.
            for (int i = 0; i < value.Length + 1; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, tmpValue)) != 0)
                {
                    return ret;
                }
            }

            //开启事件
            tmpValue = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭事件
            tmpValue = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            //清空传输FIFO空中断标志
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, tmpValue)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            tmpValue = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            int readValue = 0;
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            DateTime dt_start = DateTime.Now;
            DateTime dtNow = DateTime.Now;
            int index = 0;
            // index counts every SPIDRR read, including the one that leaves the FIFO empty. The
            // reverse store happens only after the timeout check.
            while (!rx_empty)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)//读返回值
                {
                    return ret;
                }
                index++;
                if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
                // With value.Length 3, the first entry goes to value[2] and the second to
                // value[1]. The test fails for index 3 and above.
                if (index <= value.Length - 1)
                {
                    value[value.Length - index] = readValue;
                }
            }

            tmpValue = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue);
            return ret;
        }


        /// <summary>
        /// Sends the 0x9F opcode and value.Length dummy bytes, then reads exactly 1 + value.Length
        /// entries without polling for empty. The entry clocked during the opcode is discarded, and
        /// the others fill value from index 0. With three bytes, value[0] is the manufacturer byte
        /// that SPI_GetDeviceInformation decodes.
        /// </summary>
        public int SPI_ReadDeviceInformation(nint hDev, uint baseAddress, int[] value)
        {
            int ret = 0;
            //IPIER中断使能寄存器清零，关掉所有中断
            uint tmpValue = 0x186;
            int baseAddrCnt = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }
            //DGIER全局中断使能寄存器,使能全局中断
            tmpValue = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, tmpValue)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断，即发送FIFO状态寄存器为空时，触发相应的中断事件
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, tmpValue)) != 0)
            {
                return ret;
            }

            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, (uint)SPIReadRegisterCommond.ReadManufactureID)) != 0)
            {
                return ret;
            }
            baseAddrCnt++;
            tmpValue = 0xFF;
            // baseAddrCnt counts the opcode plus each dummy, so it equals the number of entries
            // read back below.
            for (int i = 0; i < value.Length; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, tmpValue)) != 0)
                {
                    return ret;
                }
                baseAddrCnt++;
            }

            //开启SPISSR slave select register
            tmpValue = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //开启事件，发送FIFO，发送FIFO复位
            tmpValue = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            //解除IPISR第2bit为1后，清空传输FIFO空标志
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, tmpValue)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            //关闭从事件
            tmpValue = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            int readValue = 0;
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            int position = 0;
            // The loop runs a fixed number of times with no timeout. Check_FIFO_Status is called
            // only so that its driver errors end the read.
            for (int i = 0; i < baseAddrCnt; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)//读返回值
                {
                    return ret;
                }
                position++;
                if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
                {
                    return ret;
                }
                // Position 1 is the byte received during the opcode and is skipped, so positions
                // 2, 3 and 4 go to value[0], value[1] and value[2].
                if (position > 1)
                {
                    value[position - 2] = readValue;
                }
            }

            tmpValue = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue);
            return ret;
        }

        /// <summary>
        /// Single-byte read with opcode 0x03 and a 3-byte address, followed by five 0xFF dummies.
        /// It drains the receive FIFO until empty and returns the low byte of the last entry.
        /// Unlike the other transactions, it does not wait for TX empty before deselecting.
        /// </summary>
        public int SPI_ReadData_03H(nint hDev, uint baseAddress, uint startAddress, ref byte value)
        {
            int ret = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            uint tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }
            //开启全局中断
            tmpValue = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, tmpValue)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, tmpValue)) != 0)
            {
                return ret;
            }

            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, 0x03)) != 0)
            {
                return ret;
            }
            // BitConverter gives little-endian bytes on little-endian hosts, and indexing down
            // from loop-1 sends the high address byte first. For 0x00123456 the bytes go out as
            // 0x12, 0x34, 0x56.
            byte[] address = BitConverter.GetBytes(startAddress);
            int loop = 3;
            for (int i = 0; i < loop; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, address[loop - 1 - i])) != 0)
                {
                    return ret;
                }
            }

            int TXFIFOOR = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)//8
            {
                return ret;
            }

            tmpValue = 0xFF;
            // Five dummy bytes follow the address, so the receive FIFO ends up with nine entries,
            // one per byte sent.
            for (int i = 0; i < 5; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, tmpValue)) != 0)
                {
                    return ret;
                }
            }

            //开启事件
            tmpValue = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭事件
            tmpValue = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            //清空传输FIFO空中断标志
            tmpValue = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭从事件
            tmpValue = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, tmpValue)) != 0)
            {
                return ret;
            }

            //关闭主模式控制器使能位
            tmpValue = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue)) != 0)
            {
                return ret;
            }

            int RXFIFOOR = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIRXFIFOOR, ref RXFIFOOR)) != 0)//8
            {
                return ret;
            }
            int readValue = 0;
            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            DateTime dt_start = DateTime.Now;
            DateTime dtNow = DateTime.Now;
            while (!rx_empty)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)//读返回值
                {
                    return ret;
                }
                if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }
            // Takes only the low byte of the last 32-bit SPIDRR value read, using BitConverter's
            // little-endian order.
            value = BitConverter.GetBytes(readValue)[0];
            tmpValue = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, tmpValue);
            return ret;
        }

        /// <summary>
        /// Only Can Read FIFO
        /// </summary>
        /// <param name="rx_full"></param>
        /// <param name="rx_empty"></param>
        /// <returns></returns>
        private int Check_FIFO_Status(nint hDev, uint baseAddress, ref bool tx_full, ref bool tx_empty, ref bool rx_full, ref bool rx_empty)
        {
            int ret = 0;
            int value = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPISR, ref value)) != 0)
            {
                return ret;
            }

            // GetBitValue returns 0 or 1 for these indices, so each flag is simply whether that
            // bit is set.
            rx_empty = GetBitValue(value, 0) == 1 ? true : false;
            rx_full = GetBitValue(value, 1) == 1 ? true : false;
            tx_empty = GetBitValue(value, 2) == 1 ? true : false;
            tx_full = GetBitValue(value, 3) == 1 ? true : false;

            return ret;
        }

        private int Check_TX_FIFO_RemainingByte(nint hDev, uint baseAddress, ref uint remainingByte)
        {
            int ret = 0;
            int value = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref value)) != 0)
            {
                return ret;
            }
            remainingByte = QSPI_FIFO_Size - (uint)(value + 1);
            return ret;
        }

        private int Check_RX_FIFO_RemainingByte(nint hDev, uint baseAddress, ref uint remainingByte)
        {
            int ret = 0;
            int value = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIRXFIFOOR, ref value)) != 0)
            {
                return ret;
            }
            remainingByte = QSPI_FIFO_Size - (uint)(value + 1);

            return ret;
        }
        /// <summary>
        /// A variant of page program that uses individual writes. A batch fills the FIFO with
        /// command, address and data to 256 entries, and after the select any remaining bytes are
        /// fed one at a time while SPISR reports TX not full, with 10 µs spins. It then polls WIP
        /// and checks the failure bit, like SPI_WriteData_256Byte.
        /// </summary>
        public int SPI_WriteData_256Byte_Test(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;
            uint COUNT = 0;
            //complex tx fifo
            //Stop3, Tx fifo over write, SPI enable,Master, no slave select, SPI command, write 256 byte , 1 line command, 3/4 line address, 1 line bit signal ,TX Interrupt disable
            uint value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)//406
            {
                return ret;
            }
            //Dummy Write 32
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)//41E
            {
                return ret;
            }
            //tx fifo empty interrupt enable
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)//41E
            {
                return ret;
            }

            uint comm_pp = 0;
            int addressByteCnt;
            // The address-mode choice is the same as in SPI_WriteData_256Byte: 4-byte commands
            // only above 0x1000000 and only for non-Micron parts.
            if (FlashInformation.EraseSize > 0x1000000)
            {
                //4字节地址
                if (FlashInformation.ManufactureName == "Micron")
                {
                    comm_pp = (uint)SPIProgramCommond.Program_3Byte_page; //页编程指令
                    addressByteCnt = 3;
                }
                else
                {
                    comm_pp = (uint)SPIProgramCommond.Program_4Byte_page; //页编程指令
                    addressByteCnt = 4;
                }
            }
            else
            {
                //3字节地址
                comm_pp = (uint)SPIProgramCommond.Program_3Byte_page; //页编程指令
                addressByteCnt = 3;
            }

            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, comm_pp)) != 0)
            {
                return ret;
            }

            COUNT++;
            byte[] address = BitConverter.GetBytes(startAddress);

            for (int i = 0; i < addressByteCnt; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, address[addressByteCnt - 1 - i])) != 0)
                {
                    return ret;
                }
                COUNT++;
            }

            uint remainByteCnt = QSPI_FIFO_Size - COUNT;

            uint[] baseAddrs = new uint[remainByteCnt];
            int[] values = new int[remainByteCnt];
            for (uint i = 0; i < remainByteCnt; i++)
            {
                baseAddrs[i] = baseAddress + SPIDTR;
                values[i] = data[i];
            }

            int index = 0;
            DateTime dt_start = DateTime.Now;
            DateTime dtNow = DateTime.Now;

            // Runs at most once, because adding remainByteCnt brings COUNT to 256. With 3-byte
            // addressing, 252 data bytes go in this batch.
            while (COUNT < QSPI_FIFO_Size && index < data.Length)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAddrs, values, values.Length)) != 0)
                {
                    return ret;
                }
                index += values.Length;
                COUNT += remainByteCnt;

                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            uint slaveSelect = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, slaveSelect)) != 0)
            {
                return ret;
            }

            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            dt_start = DateTime.Now;
            // Feeds the remaining data bytes, 4 of them with 3-byte addressing, one per pass while
            // TX is not full. A full FIFO spins 10 µs and checks again without consulting the
            // timeout.
            while (index < data.Length)
            {
                if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
                    return ret;
                if (!tx_full)
                {
                    if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, data[index])) != 0)
                        return ret;
                    index++;
                }
                else
                {
                    delay(10);    // sleep 10us
                    continue;
                }
                delay(10);    // sleep 10us
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            uint tmpValue2 = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, tmpValue2)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            slaveSelect = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, slaveSelect)) != 0)
            {
                return ret;
            }

            value = 0x1E6;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            int wipBit = 1;
            int readValue = 0;
            dt_start = DateTime.Now;
            // Polls status register 1 every 10 µs until bit 0 (WIP) clears, or returns Timeout
            // after SPI_Timeout ms.
            while (wipBit == 1)
            {
                if ((ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDSR1, ref readValue)) != 0)
                    return ret;
                wipBit = GetBitValue(readValue, 0);
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
                delay(10);    // sleep 10us
            }

            //Flash Program Failure Bit
            int PPBit = 0;
            if (FlashInformation.DeviceSeries == "S25FL256")
            {
                PPBit = GetBitValue(readValue, 6);
            }
            else if (FlashInformation.DeviceSeries == "MT25QL")
            {
                int readRegValue = 0;
                ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDFLAG, ref readRegValue);
                PPBit = GetBitValue(readRegValue, 4);
            }

            if (1 == PPBit)
            {
                return (int)SPIErrorCode.Flash_Program_Error;
            }
            return ret;
        }


        /// <summary>
        /// Programs one 256-byte page using two batches. The first holds setup, the opcode, 3 or 4
        /// address bytes, the first 256 - (1 + address bytes) data bytes, the select and SPICR
        /// 0x86. The second holds the remaining data and the IPISR clear. It then waits for TX
        /// empty, deselects, polls WIP and checks the series' program-failure bit.
        /// </summary>
        public int SPI_WriteData_256Byte(nint hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            int ret = 0;

            // 512 slots is enough for the largest batch: with 4-byte addressing the first holds 3
            // + 1 + 4 + 251 + 2 = 261 writes and the second 5 + 1 = 6.
            int Registercnt = 256 * 2;

            uint[] baseAdd0fs = new uint[Registercnt];
            uint[] values = new uint[Registercnt];
            int buffArrayCnt = 0;

            uint COUNT = 0;
            uint slaveSelect = 0;
            //复位Tx FIFO , 主器件模式，SPIEn=1, 关闭主事件中断
            uint value = 0x186;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = value;

            //开启全局中断
            value = 0x80000000;
            baseAdd0fs[buffArrayCnt] = baseAddress + DGIER;
            values[buffArrayCnt++] = value;

            //开启传输FIFO空状态中断
            value = 0x04;
            baseAdd0fs[buffArrayCnt] = baseAddress + IPIER;
            values[buffArrayCnt++] = value;

            uint comm_pp = 0;
            int addressByteCnt;
            // With EraseSize above 0x1000000, non-Micron parts take the 4-byte opcode. Micron
            // stays on 3 bytes, and SPI_Write and SPI_OnlyWrite set the extended address register
            // before each page.
            if (FlashInformation.EraseSize > 0x1000000)
            {
                //4字节地址
                if (FlashInformation.ManufactureName == "Micron")
                {
                    comm_pp = (uint)SPIProgramCommond.Program_3Byte_page; //页编程指令
                    addressByteCnt = 3;
                }
                else
                {
                    comm_pp = (uint)SPIProgramCommond.Program_4Byte_page; //页编程指令
                    addressByteCnt = 4;
                }
            }
            else
            {
                //3字节地址
                comm_pp = (uint)SPIProgramCommond.Program_3Byte_page; //页编程指令
                addressByteCnt = 3;
            }

            baseAdd0fs[buffArrayCnt] = baseAddress + SPIDTR;
            values[buffArrayCnt++] = comm_pp;

            COUNT++;
            // Address bytes are sent high byte first: with 4-byte addressing, 0x01020304 goes out
            // as 0x01, 0x02, 0x03, 0x04, and 3-byte mode drops the top byte.
            byte[] address = BitConverter.GetBytes(startAddress);

            for (int i = 0; i < addressByteCnt; i++)
            {
                baseAdd0fs[buffArrayCnt] = baseAddress + SPIDTR;
                values[buffArrayCnt++] = address[addressByteCnt - 1 - i];
                COUNT++;
            }

            // COUNT is 1 + 3 = 4 or 1 + 4 = 5, so 252 or 251 data bytes go into the first load.
            // data needs at least that many bytes, and both callers pass a full 256-byte page.
            uint remainByteCnt = QSPI_FIFO_Size - COUNT;

            int index = 0;
            for (uint i = 0; i < remainByteCnt; i++)
            {
                baseAdd0fs[buffArrayCnt] = baseAddress + SPIDTR;
                values[buffArrayCnt++] = data[i];
            }
            // index marks where the second batch resumes, at 252 or 251.
            index += (int)remainByteCnt;

            slaveSelect = 0;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPISSR;
            values[buffArrayCnt++] = slaveSelect;

            value = 0x86;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = value;

            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, buffArrayCnt)) != 0)
            {
                return ret;
            }
            // The first batch has already brought the load to 256 entries and started the transfer
            // with SPICR 0x86. The tail is queued only after this 20 µs spin.
            delay(20);    // sleep 20us
            buffArrayCnt = 0;
            // Queues data[index] through the end of data: 4 or 5 bytes for a 256-byte page. The
            // IPISR clear is appended after them in the same batch.
            for (; index < data.Length; index++)
            {
                baseAdd0fs[buffArrayCnt] = baseAddress + SPIDTR;
                values[buffArrayCnt++] = data[index];
            }

            uint tmpValue2 = 0x04;
            baseAdd0fs[buffArrayCnt] = baseAddress + IPISR;
            values[buffArrayCnt++] = tmpValue2;

            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, buffArrayCnt)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            buffArrayCnt = 0;
            slaveSelect = 0xFFFFFFFF;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPISSR;
            values[buffArrayCnt++] = slaveSelect;

            value = 0x1E6;
            baseAdd0fs[buffArrayCnt] = baseAddress + SPICR;
            values[buffArrayCnt++] = value;
            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, buffArrayCnt)) != 0)
                return ret;
            int wipBit = 1;
            int readValue = 0;
            DateTime dt_start = DateTime.Now;
            // Spins 10 µs after each status read. readValue keeps the last status value, which the
            // S25FL256 check below reuses.
            while (wipBit == 1)
            {
                if ((ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDSR1, ref readValue)) != 0)
                    return ret;
                wipBit = GetBitValue(readValue, 0);
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
                delay(10);    // sleep 10us
            }
            //Flash Program Failure Bit
            int PPBit = 0;
            // S25FL256 uses bit 6 of that last status value, and MT25QL uses bit 4 of RDFLAG.
            // Other series return success once WIP has cleared.
            if (FlashInformation.DeviceSeries == "S25FL256")
            {
                PPBit = GetBitValue(readValue, 6);
            }
            else if (FlashInformation.DeviceSeries == "MT25QL")
            {
                int readRegValue = 0;
                ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDFLAG, ref readRegValue);
                PPBit = GetBitValue(readRegValue, 4);
            }

            if (1 == PPBit)
            {
                return (int)SPIErrorCode.Flash_Program_Error;
            }
            return ret;
        }


        /// <summary>
        /// Reads one 256-byte page in two passes. The first pass loads the opcode, the address and
        /// 0xFF dummies until SPITXFIFOOR reads 255, then keeps the entries after the first
        /// headerCnt. The second starts at startAddress + 256 - headerCnt with a short load and
        /// appends its data entries the same way. data needs 256 bytes, and the length argument is
        /// not read.
        /// </summary>
        public int SPI_ReadData_256Byte(nint hDev, uint baseAddress, uint startAddress, uint length, byte[] data)
        {
            int ret = 0;
            // headerCnt = 9 entries are skipped at the start of each pass's received stream, and
            // it also sets the second pass's offset and load size.
            int headerCnt = 9;

            //reset tx fifo, Slave Mode, SPI enable, no slave select, tx interrupt disable , BPW=8
            uint value = 0x1E6;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            //开启全局中断
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)
            {
                return ret;
            }
            //开启传输FIFO空状态中断
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)
            {
                return ret;
            }

            uint comm_read = 0;
            int addressByteCnt;
            // Picks the opcode from EraseSize alone, so Micron parts above 0x1000000 also read
            // with four address bytes.
            if (FlashInformation.EraseSize > 0x1000000)
            {
                //读命令（quad fast read）               
                comm_read = (uint)SPIReadCommond.Read_4Byte_page; //4字节地址
                addressByteCnt = 4;
            }
            else
            {
                comm_read = (uint)SPIReadCommond.Read_3Byte_page; //3字节地址
                addressByteCnt = 3;
            }

            //write command 
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, comm_read)) != 0)
            {
                return ret;
            }

            byte[] address = BitConverter.GetBytes(startAddress); //开始地址
            for (int i = 0; i < addressByteCnt; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, address[addressByteCnt - 1 - i])) != 0)
                {
                    return ret;
                }
            }

            //以 0xFF为dummy数据补满fifo
            int TXFIFOOR = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)//8
            {
                return ret;
            }

            uint rd_dummy = 0xFF;
            int RXcnt = 0;
            DateTime dt_start = DateTime.Now;
            // Adds 0xFF dummies until SPITXFIFOOR reads 255. With 4-byte addressing, 5 command
            // entries are already queued, so the loop adds dummies until the count reported by the
            // register is reached.
            while (TXFIFOOR < QSPI_FIFO_Size - 1)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, rd_dummy)) != 0)
                {
                    return ret;
                }
                RXcnt++;

                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)//8
                {
                    return ret;
                }

                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            //slave select
            value = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }
            //关闭事件
            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            //清空传输FIFO空中断标志
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, value)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            int RXFIFOOR = 0;
            dt_start = DateTime.Now;
            // Waits for SPIRXFIFOOR to reach 255 before the deselect, or returns Timeout after
            // SPI_Timeout ms.
            while (RXFIFOOR < QSPI_FIFO_Size - 1)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIRXFIFOOR, ref RXFIFOOR)) != 0)//8
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            //到一次read 的最后一个字节，中断需要重新配置，不然会导致第一个字节乱掉
            //slave select
            value = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            int readValue = 0;
            int cnt = 0;
            int rx_rce = RXFIFOOR;

            dt_start = DateTime.Now;
            // Drains until SPIRXFIFOOR reads 0. cnt counts every SPIDRR read and keeps counting
            // into the second pass.
            while (RXFIFOOR != 0) //rx fifo全部读取完成
            {
                //read fifo reg must after RXFIFOOR
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)
                {
                    return ret;
                }

                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIRXFIFOOR, ref RXFIFOOR)) != 0)//8
                {
                    return ret;
                }

                // The first nine entries are dropped, and entry cnt goes to data[cnt - 9], so the
                // tenth entry read becomes data[0].
                if (cnt >= headerCnt)
                {
                    data[cnt - headerCnt] = BitConverter.GetBytes(readValue)[0];
                }
                cnt++;
                rx_rce = RXFIFOOR;
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }


            value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)//x8
            {
                return ret;
            }
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)//x41E
            {
                return ret;
            }
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)//x080
            {
                return ret;
            }


            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, comm_read)) != 0)
            {
                return ret;
            }

            // The second pass starts 247 bytes after startAddress: for startAddress 0x1000 it
            // reads from 0x10F7.
            address = BitConverter.GetBytes((uint)(startAddress + (QSPI_FIFO_Size - headerCnt)));
            for (int i = 0; i < addressByteCnt; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, address[addressByteCnt - 1 - i])) != 0)
                {
                    return ret;
                }
            }

            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)//8
            {
                return ret;
            }

            RXcnt = 0;
            dt_start = DateTime.Now;
            // Loads dummies until SPITXFIFOOR reads headerCnt * 2 - 1 = 17, which is a much
            // shorter burst than the first pass.
            while (TXFIFOOR < headerCnt * 2 - 1)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, rd_dummy)) != 0)
                {
                    return ret;
                }
                RXcnt++;
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)//8
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            //slave select
            value = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }
            //关闭事件
            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            //清空传输FIFO空中断标志
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, value)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            RXFIFOOR = 0;
            dt_start = DateTime.Now;
            // Waits for SPIRXFIFOOR to reach 17, or returns Timeout after SPI_Timeout ms.
            while (RXFIFOOR < headerCnt * 2 - 1)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIRXFIFOOR, ref RXFIFOOR)) != 0)//8
                {
                    return ret;
                }
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            //slave select
            value = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            value = 0x186;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            readValue = 0;
            rx_rce = RXFIFOOR;
            byte[] tempData = new byte[256];
            int dataCnt = 0;
            dt_start = DateTime.Now;
            while (RXFIFOOR != 0) //rx fifo全部读取完成
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)
                {
                    return ret;
                }

                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIRXFIFOOR, ref RXFIFOOR)) != 0)//8
                {
                    return ret;
                }

                // An entry counts only when occupancy fell by exactly one since the previous read.
                // Among the counted entries, the first nine are skipped and the rest go to
                // data[cnt - headerCnt] with cnt carried on from the first pass.
                if (RXFIFOOR == rx_rce - 1)
                {
                    if (dataCnt >= headerCnt)
                    {
                        data[cnt - headerCnt] = BitConverter.GetBytes(readValue)[0];
                        cnt++;
                    }
                    ++dataCnt;
                }
                rx_rce = RXFIFOOR;
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                {
                    return (int)SPIErrorCode.Timeout;
                }
            }

            bool tx_full = false;
            bool tx_empty = false;
            bool rx_full = false;
            bool rx_empty = false;
            if ((ret = Check_FIFO_Status(hDev, baseAddress, ref tx_full, ref tx_empty, ref rx_full, ref rx_empty)) != 0)
            {
                return ret;
            }
            // When SPIRXFIFOOR reads 0 but SPISR bit 0 still reports data, that one remaining
            // entry is stored at the next data index.
            if (!rx_empty)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPIDRR, ref readValue)) != 0)
                {
                    return ret;
                }
                data[cnt - headerCnt] = (byte)readValue;
            }

            value = 0x1E6;
            ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value);
            return ret;
        }

        /// <summary>
        /// Block erase with individual register writes. It follows the same command order as
        /// SPI_Erase_64K but sleeps 1 ms between WIP polls instead of spinning 20 µs.
        /// </summary>
        public int SPI_Erase_64K_Test(nint hDev, uint baseAddress, uint startAddress)
        {
            int ret = 0;
            //复位tx fifo； supply register 工作模式； SPI使能 ；关闭slave select register ；
            //tx interrupt disable ; BPW=8
            uint value = 0x1E6;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            //开启全局中断
            value = 0x80000000;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + DGIER, value)) != 0)
            {
                return ret;
            }

            //开启发送空的中断使能
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPIER, value)) != 0)
            {
                return ret;
            }

            int comm_se = 0;
            int addressByteCnt;
            // Uses the same address-mode rule as page program: the 4-byte erase opcode only above
            // 0x1000000 for non-Micron parts.
            if (FlashInformation.EraseSize > 0x1000000)
            {
                if (FlashInformation.ManufactureName == "Micron")
                {
                    //4字节地址
                    comm_se = (int)SPIEraseCommond.Erase_3Byte_block;
                    addressByteCnt = 3;
                }
                else
                {
                    //4字节地址
                    comm_se = (int)SPIEraseCommond.Erase_4Byte_block;
                    addressByteCnt = 4;
                }
            }
            else
            {
                //3字节地址
                comm_se = (int)SPIEraseCommond.Erase_3Byte_block;
                addressByteCnt = 3;
            }

            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, (uint)comm_se)) != 0)
            {
                return ret;
            }
            byte[] address = BitConverter.GetBytes(startAddress);

            for (int i = 0; i < addressByteCnt; i++)
            {
                if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPIDTR, address[addressByteCnt - 1 - i])) != 0)
                {
                    return ret;
                }
            }
            int TXFIFOOR = 0;
            if ((ret = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + SPITXFIFOOR, ref TXFIFOOR)) != 0)
            {
                return ret;
            }

            //开启slave select register ；
            value = 0x00;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            //关闭slave select register ；
            value = 0x86;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }
            //tx 中断标志位写1 ，tx fifo空的latched设置为0；
            value = 0x04;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + IPISR, value)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }
            //slave select
            value = 0xFFFFFFFF;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPISSR, value)) != 0)
            {
                return ret;
            }

            value = 0x1E6;
            if ((ret = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + SPICR, value)) != 0)
            {
                return ret;
            }

            int wipBit = 1;
            int readValue = 0;
            DateTime dt_start = DateTime.Now;
            // Thread.Sleep(1) yields at least a millisecond between polls, so a long erase makes
            // fewer status reads than the spinning version does.
            while (wipBit == 1)
            {
                if ((ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDSR1, ref readValue)) != 0)
                    return ret;
                wipBit = GetBitValue(readValue, 0);
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
                Thread.Sleep(1);
            }

            //Flash Program Failure Bit
            int SEBit = 0;
            if (FlashInformation.DeviceSeries == "S25FL256")
            {
                SEBit = GetBitValue(readValue, 5);
            }
            else if (FlashInformation.DeviceSeries == "MT25QL")
            {
                int readRegValue = 0;
                ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDFLAG, ref readRegValue);
                SEBit = GetBitValue(readRegValue, 5);
            }

            if (1 == SEBit)
            {
                return (int)SPIErrorCode.Flash_Erase_Error;
            }
            return ret;
        }

        /// <summary>
        /// Erases the 64 KiB block at startAddress. It needs a preceding write enable, which
        /// SPI_Erase and SPI_EraseAndWrite64K always send. A first batch queues setup, the opcode,
        /// the address, the select, SPICR 0x86 and the IPISR clear. After TX empty a second batch
        /// deselects, and then WIP is polled.
        /// </summary>
        public int SPI_Erase_64K(nint hDev, uint baseAddress, uint startAddress)
        {
            // 16 slots hold the larger first batch: 3 setup + 1 opcode + at most 4 address + 3
            // control writes = 11.
            const int regCnt = 4 * 3 + 4;
            int ret = 0;
            int baseAdd0fsCnt = 0;

            uint[] baseAdd0fs = new uint[regCnt];
            uint[] values = new uint[regCnt];

            uint value = 0x1E6;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPICR;
            values[baseAdd0fsCnt++] = value;

            //开启全局中断
            value = 0x80000000;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + DGIER;
            values[baseAdd0fsCnt++] = value;

            //开启发送空的中断使能
            value = 0x04;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + IPIER;
            values[baseAdd0fsCnt++] = value;

            int comm_se = 0;
            int addressByteCnt;
            // Above 0x1000000, non-Micron parts use the 4-byte erase with four address bytes.
            // Micron keeps the 3-byte form, and its callers set the extended address register
            // first.
            if (FlashInformation.EraseSize > 0x1000000)
            {
                if (FlashInformation.ManufactureName == "Micron")
                {
                    //4字节地址
                    comm_se = (int)SPIEraseCommond.Erase_3Byte_block;
                    addressByteCnt = 3;
                }
                else
                {
                    //4字节地址
                    comm_se = (int)SPIEraseCommond.Erase_4Byte_block;
                    addressByteCnt = 4;
                }
            }
            else
            {
                //3字节地址
                comm_se = (int)SPIEraseCommond.Erase_3Byte_block;
                addressByteCnt = 3;
            }

            baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPIDTR;
            values[baseAdd0fsCnt++] = (uint)comm_se;

            byte[] address = BitConverter.GetBytes(startAddress);

            for (int i = 0; i < addressByteCnt; i++)
            {
                baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPIDTR;
                values[baseAdd0fsCnt++] = address[addressByteCnt - 1 - i];
            }

            //开启slave select register ；
            value = 0x00;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPISSR;
            values[baseAdd0fsCnt++] = value;

            //关闭slave select register ；
            value = 0x86;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPICR;
            values[baseAdd0fsCnt++] = value;

            //tx 中断标志位写1 ，tx fifo空的latched设置为0；
            value = 0x04;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + IPISR;
            values[baseAdd0fsCnt++] = value;

            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, baseAdd0fsCnt)) != 0)
            {
                return ret;
            }

            if ((ret = Check_TX_Empty(hDev, baseAddress)) != 0)
            {
                return ret;
            }

            baseAdd0fsCnt = 0;

            //slave select
            value = 0xFFFFFFFF;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPISSR;
            values[baseAdd0fsCnt++] = value;

            value = 0x1E6;
            baseAdd0fs[baseAdd0fsCnt] = baseAddress + SPICR;
            values[baseAdd0fsCnt++] = value;

            if ((ret = FrimDriveCoreImport.GallaDor_BatchWriteReg(hDev, baseAdd0fs, values, baseAdd0fsCnt)) != 0)
                return ret;
            int wipBit = 1;
            int readValue = 0;
            DateTime dt_start = DateTime.Now;
            // Spins 20 µs before each status read. A 64 KiB erase has to clear WIP within
            // SPI_Timeout ms or the method returns Timeout.
            while (wipBit == 1)
            {
                delay(20);
                if ((ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDSR1, ref readValue)) != 0)
                    return ret;
                wipBit = GetBitValue(readValue, 0);
                if ((DateTime.Now - dt_start).TotalMilliseconds > SPI_Timeout)
                    return (int)SPIErrorCode.Timeout;
            }

            //Flash Program Failure Bit
            int SEBit = 0;
            // Bit 5 is the erase-failure flag: of the last status value read for S25FL256, of the
            // flag status register for MT25QL. Other series report success once WIP clears.
            if (FlashInformation.DeviceSeries == "S25FL256")
            {
                SEBit = GetBitValue(readValue, 5);
            }
            else if (FlashInformation.DeviceSeries == "MT25QL")
            {
                int readRegValue = 0;
                ret = SPI_ReadRegister(hDev, baseAddress, SPIReadRegisterCommond.RDFLAG, ref readRegValue);
                SEBit = GetBitValue(readRegValue, 5);
            }

            if (1 == SEBit)
            {
                return (int)SPIErrorCode.Flash_Erase_Error;
            }
            return ret;
        }

        /// <summary>
        /// Returns 1 if bit index of value is set and 0 otherwise, for indices 0 to 7. Callers here
        /// pass 0 to 6, and tests against 1 treat -1 the same as clear.
        /// </summary>
        private int GetBitValue(int value, short index)
        {
            // Index 7 is the highest accepted, so only the low byte of a register value can be
            // tested; 8 or more returns -1.
            if (index > 7) return -1;
            int parser = 0x01;
            parser <<= index;
            if ((value & parser) == parser)
            {
                return 1;
            }
            return 0;
        }

    }
}
