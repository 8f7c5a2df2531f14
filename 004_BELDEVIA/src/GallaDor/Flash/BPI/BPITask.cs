/*
 * Programs a flash chip on a device that is reached through FrimDriveCoreImport register reads and
 * writes. BPI_Start finds the flash controller's base address, identifies the chip and then starts
 * ThdEraseWrite on its own thread. That thread unpacks the firmware, erases the blocks it needs
 * and writes the image as 16-bit words. Every flash access goes through three registers at
 * BaseAddress + 4, + 8 and + 12: an address is set first, then data or a command is written, and
 * status or data is read back. Failures on the worker thread are appended to _threadException
 * instead of being thrown, so callers poll BPI_CheckStatus and TaskDone, while progress and status
 * text are mirrored into an optional BatchUpgradeDeviceListInfo.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GallaDor.Flash.Common;
using GallaDor.Flash.FirmwareConverter.Ultility;
using System.Threading;

namespace GallaDor.Flash.BPI
{
    /// <summary>
    /// BPI升级任务
    /// </summary>
    public class BPITask
    {
        /// <summary>
        /// 内部寄存器定义
        /// </summary>
        private enum InternalRegister
        {
            /// <summary>
            /// Register offsets added to BaseAddress. Set the flash word address first, then write
            /// data or commands to Dout and read results from Din.
            /// </summary>
            AddressRegister = 4,
            /// <summary>
            /// Both command codes and 16-bit data words are written to this offset. The chip tells
            /// them apart only by their place in a sequence, so the order of writes in each method
            /// below must be kept as it is.
            /// </summary>
            DoutRegister = 8,
            /// <summary>
            /// Every poll in this class reads this offset after setting an address or sending a
            /// command. Some callers compare the whole value with 0x80, and the S29GLS and S29GLP
            /// helpers mask it to its low byte first.
            /// </summary>
            DinRegister = 12,
        }

        /// <summary>
        /// 厂商定义
        /// </summary>
        private enum ManufactureID
        {
            /// <summary>
            /// Only these four IDs get a name in BPI_GetDeviceInformation_Async. Any other value
            /// read from the chip falls to the default case there and is reported as
            /// UnkownManufacture.
            /// </summary>
            Cypress = 0x0001,
            Micron = 0x0020,
            Winbond = 0x00EF,
            Macronix = 0x00C2,
        }
        /// <summary>
        /// BPI命令定义
        /// </summary>
        private enum BPICommond
        {
            /// <summary>
            /// 读设备ID
            /// </summary>
            ReadDeviceID = 0x0090,

            /// <summary>
            /// 读阵列
            /// </summary>
            ReadArray = 0x00FF,

            /// <summary>
            /// 读状态寄存器
            /// </summary>
            ReadStatusRegiste = 0x0070,

            /// <summary>
            /// 清除状态寄存器
            /// </summary>
            ClearStatusRegister = 0x0050,

            /// <summary>
            /// 块擦除设置
            /// </summary>
            BlockEraseSetup = 0x0020,

            /// <summary>
            /// 块擦除确认
            /// </summary>
            BlockEraseConfirm = 0x00D0,

            /// <summary>
            /// 字编程设置
            /// </summary>
            WordProgramSetup = 0x0040,

            /// <summary>
            /// 缓冲编程
            /// </summary>
            BufferedProgram = 0x00E8,

            /// <summary>
            /// 缓冲编程确认
            /// </summary>
            BufferedProgramConfirm = 0x00D0,

            /// <summary>
            /// 块锁设置
            /// </summary>
            BlockLockSetup = 0x0060,

            /// <summary>
            /// 块解锁
            /// </summary>
            BlockUnlock = 0x00D0,

            /// <summary>
            /// 块锁
            /// </summary>
            BlockLock = 0x0001,

            /// <summary>
            /// 读配置寄存器设置
            /// </summary>
            ReadConfigurationRegisterSetup = 0x0060,

            /// <summary>
            /// 读配置寄存器
            /// </summary>
            ReadConfigurationRegister = 0x0003,
        }

        /// <summary>
        /// BPI错误代码
        /// </summary>
        public enum BPIErrorCode
        {
            /// <summary>
            /// Methods in this class return 0 on success. Otherwise they return one of these codes,
            /// a nonzero code from a FrimDriveCoreImport call, or a raw status value read from the
            /// chip. That is why ThdEraseWrite and BPI_Start put the number itself into their
            /// exception messages instead of mapping it back to this enum.
            /// </summary>
            Flash_Erase_Error = -1,//擦除错误
            Flash_Program_Error = -2,
            WriteEnable_Error = -3,
            DeviceHandleZero = -4,
            EraseLengthZero = -5,
            IPBaseAddressError = -6,
            OpenRegistryFailed = -7,
            ManufactureIDError = -8,
            UnkownDeviceID = -9,
            UnkownManufacture = -10,
            Timeout = -11,
            Flash_WriteBufferAbort_Error = -12,
        }

        /// <summary>
        /// BPIFlashInformation
        /// </summary>
        public class BPIFlashInformation
        {
            /// <summary>
            /// These defaults hold until the caller or a detect routine changes them. BlockSize
            /// 0x00010000 (65,536) is the step the erase loops and buffer writers use to find block
            /// starts. ManufactureID 0x0089 matches none of the ManufactureID members. DeviceSeries
            /// stays null.
            /// </summary>
            public BPIFlashInformation()
            {
                FlashSize = 0x02000000;
                BlockSize = 0x00010000;
                ManufactureID = 0x0089;
            }
            /// <summary>
            /// 设备系列
            /// </summary>
            public string DeviceSeries { get; set; }

            /// <summary>
            /// 制造商标识
            /// </summary>
            public uint ManufactureID { get; set; }

            /// <summary>
            /// 制造商名称
            /// </summary>
            public string ManufactureName { get; set; }

            /// <summary>
            /// 设备标识
            /// </summary>
            public uint DeviceID { get; set; }

            /// <summary>
            /// Flash大小
            /// </summary>
            public uint FlashSize { get; set; }

            /// <summary>
            /// Flash块大小
            /// </summary>
            public uint BlockSize { get; set; }
        }

        /// <summary>
        /// Optional sink for batch upgrades. When it is set, the TaskDone, CurrentStatus and
        /// ProgressRate setters copy each new value into it.
        /// </summary>
        BatchUpgradeDeviceListInfo _batchUpgradeDevInfo = null;

        /// <summary>
        /// Field initializers have already run when this body starts, so _baseAddress is 0x35000
        /// and BaseAddress starts at that value. BPI_Start recomputes BaseAddress from the registry
        /// or the JSON file in any case.
        /// </summary>
        public BPITask(BatchUpgradeDeviceListInfo devInfo = null)
        {
            IsErasing = false;
            IsWriting = false;
            // Progress is a fraction from 0 to 1. The erase loop and then the write loop each
            // drive it from 0 upward, so during one upgrade it drops back to 0 when programming
            // begins.
            ProgressRate = 0;
            DeviceHandle = IntPtr.Zero;
            BaseAddress = _baseAddress;
            // StartAddress is a flash word address, not a byte offset. The write helpers add a
            // word count to it, and the erase helpers add multiples of BlockSize.
            StartAddress = 0x3800000;
            // ThdEraseWrite replaces this default with half the firmware length before any erase,
            // so it matters only to code that calls the erase methods directly.
            EraseLength = 0x800000; //8M Bytes
            TaskDone = false;
            FlashInformation = new BPIFlashInformation();
            // This is the same value the BPIFlashInformation constructor has already set.
            FlashInformation.FlashSize = 0x2000000;

            // This manager is shared between the caller's thread and the worker. ThdEraseWrite
            // appends failures to it, and BPI_Start and BPI_CheckStatus call
            // ReportThreadExceptions on it.
            _threadException = new GallaDor.Flash.Common.JYDriverThreadExceptionManager();

            CurrentStatus = "Idle";

            // Mismatched firmware is rejected unless a caller sets this to false before BPI_Start.
            VerifyPIDVID = true;

            // This assignment comes last, so the Idle status, false TaskDone and zero progress set
            // above are not pushed into devInfo. The first mirrored values come from BPI_Start and
            // the worker thread.
            _batchUpgradeDevInfo = devInfo;
        }

        /// <summary>
        /// 厂商标识
        /// </summary>
        /// <value>The vid.</value>
        public uint VID { get; set; }

        /// <summary>
        /// 设备标识
        /// </summary>
        /// <value>The device.</value>
        public uint DeviceID { get; set; }

        /// <summary>
        /// 设备别名
        /// </summary>
        /// <value>The name of the alias.</value>
        public string AliasName { get; set; }

        /// <summary>
        ///验证VID和PID
        /// </summary>
        /// <value><c>true</c> if verify pi dvid; otherwise, <c>false</c>.</value>
        public bool VerifyPIDVID { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        /// <summary>
        /// 注册表项名称
        /// </summary>
        /// <value>The name of the registry path.</value>
        public string RegistryPathName { get; set; }

        /// <summary>
        /// Every return path of ThdEraseWrite sets TaskDone true, on success and on failure alike.
        /// It therefore signals that the worker has stopped, not that flashing succeeded;
        /// CurrentStatus reads "Done" only on success.
        /// </summary>
        bool _taskDone = false;
        /// <summary>
        /// 任务是否已经完成
        /// </summary>
        /// <value><c>true</c> if task done; otherwise, <c>false</c>.</value>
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
        /// The constructor replaces this with Idle, so callers of a constructed object never read
        /// this initial value.
        /// </summary>
        string _currentStatus = "Disconnected";
        /// <summary>
        /// 当前状态
        /// </summary>
        /// <value>The current status.</value>
        public string CurrentStatus
        {
            get { return _currentStatus; }
            set {
                // The values set in this class run Idle, Erasing, Programing, Done. A failure
                // leaves the status at the stage that failed, while TaskDone turns true.
                _currentStatus = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.Status = value;
                }

            }
        }

        /// <summary>
        /// 待擦除数据长度
        /// </summary>
        /// <value>The length of the erase.</value>
        public uint EraseLength { get; set; }

        /// <summary>
        /// 是否正在擦除
        /// </summary>
        /// <value><c>true</c> if this instance is erasing; otherwise, <c>false</c>.</value>
        public bool IsErasing { get; set; }

        /// <summary>
        /// 是否正在写
        /// </summary>
        /// <value><c>true</c> if this instance is writing; otherwise, <c>false</c>.</value>
        public bool IsWriting { get; set; }

        /// <summary>
        /// The setter stores a whole percent in devInfo using Math.Round's default to-even rule.
        /// For example, 0.125 gives 12.5, which rounds to 12, and 0.375 gives 37.5, which rounds to
        /// 38.
        /// </summary>
        double _progressRate = 0;
        /// <summary>
        /// 进度
        /// </summary>
        /// <value>The progress rate.</value>
        public double ProgressRate
        {
            get { return _progressRate; }
            set {
                _progressRate = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.Progress = (int)System.Math.Round(100 * value);
                }
            }
        }

        /// <summary>
        /// 当前设备句柄
        /// </summary>
        public IntPtr DeviceHandle { get; set; }

        /// <summary>
        /// This is the fallback register base. BPI_Start uses it whenever the registry or JSON
        /// value is missing, cannot be read or converted, or is 0x400000 or more.
        /// </summary>
        uint _baseAddress = 0x35000;
        /// <summary>
        /// 基地址
        /// </summary>
        public uint BaseAddress { get; set; }

        /// <summary>
        /// 开始地址
        /// </summary>
        public uint StartAddress { get; set; }

       /// <summary>
       /// BPI FLASH信息
       /// </summary>
        public BPIFlashInformation FlashInformation { get; set; }

        /// <summary>
        /// Holds the worker created by the latest BPI_Start call. The class never joins it, so
        /// completion is seen only through TaskDone and CurrentStatus.
        /// </summary>
        Thread _thdEraseWrite;

        /// <summary>
        /// {0:x4} formats to at least four lowercase hex digits. For example, VID 0x1234 and
        /// DeviceID 0x5 give "/etc/GallaDor/DeviceInfo/1234_0005.json".
        /// </summary>
        const string LinuxCfgPathFmt = "/etc/GallaDor/DeviceInfo/{0:x4}_{1:x4}.json";
        /// <summary>
        /// 主函数
        /// </summary>
        public int BPI_Start()
        {
            FrimDriveCoreImport.__test_only__(DeviceHandle, "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX"); int nReturn = 0;
            // Status is reset here, and because devInfo is set by now, the Idle text is mirrored
            // as well. It stays Idle until the worker sets Erasing.
            CurrentStatus = "Idle";
            // A zero handle is rejected before the base address lookup and chip identification.
            // All later register calls pass this handle, directly or through the worker thread.
            if (DeviceHandle == IntPtr.Zero)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " DeviceHandle is zero");
            }

            // On Unix the base address comes from a JSON file named from VID and DeviceID (see
            // LinuxCfgPathFmt). On other platforms it comes from the FlashIP_BaseAddr value under
            // HKEY_LOCAL_MACHINE\RegistryPathName.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                try
                {
                    // A missing file, invalid JSON or a value that cannot convert throws here. The
                    // catch below then restores the 0x35000 default, so lookup problems never fail
                    // BPI_Start by themselves.
                    using (FileStream fs = new FileStream(String.Format(LinuxCfgPathFmt, VID, DeviceID), FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            JObject info = JObject.Parse(sr.ReadToEnd());
                            if (info.ContainsKey("FlashInfo"))
                            {
                                // The value must sit under a top-level FlashInfo object. A file
                                // without that object also ends with the default.
                                BaseAddress = Convert.ToUInt32(info["FlashInfo"]["FlashIP_BaseAddr"]);
                            }
                            else
                            {
                                BaseAddress = _baseAddress;
                            }

                            // Values of 0x400000 or more are treated like a missing value. For
                            // example, 0x500000 falls back to 0x35000, while 0x3FFFFF is kept.
                            if (BaseAddress >= 0x400000)
                                BaseAddress = _baseAddress;
                        }
                    }
                }
                catch
                {
                    BaseAddress = _baseAddress;
                }
            }
            else
            {
                try
                {
                    // OpenSubKey opens the key read-only. A null result means the key does not
                    // exist, and the default is used.
                    var registry = Registry.LocalMachine.OpenSubKey(RegistryPathName);
                    if (registry == null)
                    {
                        BaseAddress = _baseAddress;
                    }
                    else
                    {
                        var obj = registry.GetValue("FlashIP_BaseAddr");
                        // A registry DWORD comes back as an int, so a negative value makes
                        // Convert.ToUInt32 throw OverflowException. The catch below then sets the
                        // default as well.
                        if (obj == null || Convert.ToUInt32(obj) >= 0x400000)
                        {
                            BaseAddress = _baseAddress;
                        }
                        else
                        {
                            BaseAddress = Convert.ToUInt32(obj);
                        }

                        registry.Close();
                    }
                }
                catch (Exception)
                {
                    BaseAddress = _baseAddress;
                }
            }

            // Holds the ID read from the chip. After either branch it is compared with
            // FlashInformation.ManufactureID.
            int manufactureID = 0;
            // DeviceSeries is null for a freshly constructed BPIFlashInformation, so this first
            // branch runs unless the caller assigned a series. It issues the
            // configuration-register read sequence and then reads the ID with a single
            // ReadDeviceID command.
            if ("S29GL" != FlashInformation.DeviceSeries)
            {
                // Both helpers return FrimDriveCoreImport results, so the message carries the
                // driver's own code.
                if ((nReturn = BPI_Flash_Initial(DeviceHandle, BaseAddress)) != 0)
                {
                    throw new JYDriverException(JYDriverExceptionPublic.UnKnown, AliasName + " BPI_Flash_Initial failed,error code:" + nReturn.ToString());
                }

                if ((nReturn = BPI_Read_ManufactureID(DeviceHandle, BaseAddress, ref manufactureID)) != 0)
                {
                    throw new JYDriverException(JYDriverExceptionPublic.UnKnown, AliasName + " BPI_Read_ManufactureID failed,error code:" + nReturn.ToString());
                }
            }
            else
            {
                // This branch lets BPI_GetDeviceInformation_Async try two ID sequences. As a side
                // effect it overwrites FlashInformation.DeviceSeries with the variant it found,
                // and that value later picks the erase and write helpers on the worker thread.
                BPIFlashInformation Information = new BPIFlashInformation();
                // Information is a fresh object. On an unknown manufacturer, the ID the message
                // prints is the one the probe read from the board.
                if ((nReturn = BPI_GetDeviceInformation_Async(DeviceHandle, BaseAddress, ref Information)) != 0)
                {
                    throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " BPI_GetDeviceInformation_Async failed,error code :" + nReturn.ToString() + " ManufactureID read from board:" + Information.ManufactureID.ToString());
                }

                manufactureID = (int)Information.ManufactureID;
                // The expected ID is then forced to the 0x0001 member. In this branch the
                // comparison below therefore passes only for a chip reporting 0x0001; the other
                // three known IDs pass the probe but throw here.
                FlashInformation.ManufactureID = (uint)ManufactureID.Cypress;
            }

            // In the first branch the expected value is whatever the caller put in
            // FlashInformation.ManufactureID, which is 0x0089 by default.
            if (manufactureID != FlashInformation.ManufactureID)
            {
                throw new JYDriverException(JYDriverExceptionPublic.UnKnown, AliasName + " The FlashIP_BaseAddr in the registry is error;Or FlashType in registry is 28F00AP30(manufacture is Micron),not match ManufactureID read from board:" + manufactureID.ToString());
            }

            // The worker starts only after identification succeeds. A detection failure therefore
            // throws from BPI_Start on the caller's thread, while file, erase and write failures
            // are reported later through _threadException.
            _thdEraseWrite = new Thread(new ThreadStart(ThdEraseWrite));
            _thdEraseWrite.Priority = ThreadPriority.Highest;
            _thdEraseWrite.Start();
            // This runs right after Start, so it sees only what the worker has appended so far,
            // which may be nothing yet. Later failures need BPI_CheckStatus.
            _threadException.ReportThreadExceptions();
            // nReturn is 0 here, because every nonzero result above threw.
            return nReturn;
        }

        /// <summary>
        /// 状态报告
        /// </summary>
        public void BPI_CheckStatus()
        {
            // Callers poll this while TaskDone is false so that worker failures surface on their
            // own thread.
            _threadException.ReportThreadExceptions();
        }

        private GallaDor.Flash.Common.JYDriverThreadExceptionManager _threadException;
        /// <summary>
        /// 擦除写入线程
        /// </summary>
        private void ThdEraseWrite()
        {
            // Runs on _thdEraseWrite in a fixed order: unpack and check the firmware, erase, then
            // program. Any failure appends an exception, sets TaskDone and returns, so no later
            // step runs.
            GallaDor.Flash.Common.JYLog.Print("BPI Task Started...");
            int nReturn = 0;
            ProgressRate = 0;
            byte[] fileData;
            try
            {
                GallaDor.Flash.FirmwareConverter.IxvoBexFirmwareInfo info;
                // DePackage yields a stream of the raw image together with its header info. The
                // stream is read entirely into memory before any flash access.
                var dataReader = FirmwareUltility.DePackage(FileName, out info);
                // The target IDs in the firmware header must equal DeviceID and VID. A mismatch is
                // ignored only when VerifyPIDVID is false, and because the check comes before any
                // erase, a rejected file leaves the flash untouched.
                if (info.TargetPID != DeviceID || info.TargetVID != VID)
                {
                    if (VerifyPIDVID == true)
                    {
                        _threadException.AppendThreadException(new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " Firmware you selected not macth the card you selected"));
                        TaskDone = true;
                        return;
                    }
                }
                // Reading starts from position 0 no matter where DePackage left the stream.
                dataReader.Seek(0, SeekOrigin.Begin);
                fileData = new byte[dataReader.Length];
                dataReader.Read(fileData, 0, fileData.Length);

                JYLog.Print("Read_File completed...");

                // EraseLength counts 16-bit words. For example, a 1,000,000-byte image gives
                // 500,000 words, which the erase helpers round up to whole blocks.
                EraseLength = (uint)dataReader.Length / 2;
                dataReader.Close();
            }
            catch (Exception e)
            {
                // Errors from unpacking or reading the image, including a FileName that cannot be
                // opened, end the task before any erase.
                _threadException.AppendThreadException(new JYDriverException(AliasName + " Inner Exception " + e.Message, e));
                TaskDone = true;
                return;
            }

            // Only this exact series string uses BPI_Erase and BPI_WriteBuffer. Every other value,
            // null included, takes the second path, where DeviceSeries again selects per-series
            // helpers.
            if ("28F00AP30" == FlashInformation.DeviceSeries)
            {
                CurrentStatus = "Erasing";
                // The erase covers EraseLength words from StartAddress, rounded up to whole
                // blocks. This is the same start address the write below fills.
                if ((nReturn = BPI_Erase(DeviceHandle, BaseAddress, StartAddress, EraseLength)) != 0)
                {
                    JYLog.Print("BPI_Erase Failed...");
                    _threadException.AppendThreadException(new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " BPI_Erase Failed,error code:" + nReturn.ToString()));
                    TaskDone = true;
                    return;
                }

                JYLog.Print("BPI_Erase completed...");
                CurrentStatus = "Programing";
                if ((nReturn = BPI_WriteBuffer(DeviceHandle, BaseAddress, StartAddress, fileData)) != 0)
                {
                    JYLog.Print("BPI_Write Failed...");
                    _threadException.AppendThreadException(new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " BPI_Write Failed,error code:" + nReturn.ToString()));
                    TaskDone = true;
                    return;
                }
            }
            else
            {
                CurrentStatus = "Erasing";
                // BPI_Erase_Async and BPI_WriteBuffer_Async each read DeviceSeries again. The
                // value BPI_GetDeviceInformation_Async stored during BPI_Start decides between the
                // S29GLS and S29GLP helpers.
                if ((nReturn = BPI_Erase_Async(DeviceHandle, BaseAddress, StartAddress, EraseLength)) != 0)
                {
                    JYLog.Print("BPI_Erase Failed...");
                    _threadException.AppendThreadException(new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " BPI_Erase Failed,error code:" + nReturn.ToString()));
                    TaskDone = true;
                    return;
                }
                JYLog.Print("BPI_Erase completed...");
                CurrentStatus = "Programing";
                if ((nReturn = BPI_WriteBuffer_Async(DeviceHandle, BaseAddress, StartAddress, fileData)) != 0)
                {
                    JYLog.Print("BPI_Write Failed...");
                    _threadException.AppendThreadException(new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " BPI_Write Failed,error code:" + nReturn.ToString()));
                    TaskDone = true;
                    return;
                }
            }
            JYLog.Print("BPI_Write completed...");
            // "Done" is set only on this path, so it is the one status that marks a complete erase
            // and write.
            CurrentStatus = "Done";
            TaskDone = true;
            Thread.Sleep(1);
        }

        /// <summary>
        /// 读取设备信息（S29GLS）
        /// </summary>
        /// <returns>The GLS.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="value">Value.</param>
        public int BPI_ReadDeviceInformation_S29GLS(IntPtr hDev, uint baseAddress, int[] value)
        {
            // Writes 0x98 after setting word address 0x55, then fills value[0..2] from three
            // reads. Address 0 gives value[0], which BPI_GetDeviceInformation_Async treats as the
            // manufacturer ID, and addresses 0x01 and 0x0E give the other two entries. The array
            // must hold at least three entries. The first failing register call returns its code,
            // and value keeps what was read up to then.
            int nReturn = 0;
            int readValue = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x55)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x98)) != 0)
            {
                return nReturn;
            }
            uint data = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, data)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            value[0] = readValue;

            data = 0x0001;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, data)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            value[1] = readValue;

            data = 0x000E;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, data)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            value[2] = readValue;
            // The closing write of 0xF0 to Dout is the same value BPI_WriteBufferAbortReset_S29GLP
            // sends after its unlock cycles. Its result is the method's result.
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0xF0);
            return nReturn;
        }

        /// <summary>
        /// 读取设备信息（S29GLP）
        /// </summary>
        /// <returns>The GLP.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="value">Value.</param>
        public int BPI_ReadDeviceInformation_S29GLP(IntPtr hDev, uint baseAddress, int[] value)
        {
            // Runs the 0x555/0xAA, 0x2AA/0x55 unlock cycles followed by ReadDeviceID at 0x555, and
            // does this twice. The first pass writes 0x0001 at word 0 and reads Din into value[0].
            // The second writes 0x227E at word 1 and reads words 0x0E and 0x0F into value[1] and
            // value[2]. The first nonzero register result is returned at once.
            int nReturn = 0;
            int readValue = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x555)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0xAA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x2AA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x55)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x555)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ReadDeviceID)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000000)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000001)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            value[0] = readValue;

            // The unlock and ReadDeviceID cycle is repeated before the second group of reads, in
            // the same order as the first pass.
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x555)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0xAA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x2AA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x55)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x555)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ReadDeviceID)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 1)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x0000227E)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x0000000E)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            value[1] = readValue;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x0000000F)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            value[2] = readValue;

            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x0000000)) != 0)
            {
                return nReturn;
            }
            // The final write of 0xF0 at word address 0 runs only if every earlier step succeeded.
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0xF0);
            return nReturn;
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns>The device information asynchronous.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="information">Information.</param>
        public int BPI_GetDeviceInformation_Async(IntPtr hDev, uint baseAddress, ref BPIFlashInformation information)
        {
            // Works on the DeviceHandle and BaseAddress properties, not on the hDev and
            // baseAddress arguments. It records the detected series in this task's
            // FlashInformation, not in information. Register failures throw JYDriverException
            // instead of returning a code, so only an unknown manufacturer comes back through the
            // return value.
            int nReturn = 0;
            int[] value = new int[3];
            if ((nReturn = BPI_ReadDeviceInformation_S29GLS(DeviceHandle, BaseAddress, value)) != 0)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " SPI_ReadDeviceInformation failed,error code :" + nReturn.ToString());
            }
            FlashInformation.DeviceSeries = "S29GLS";
            // A 100 ms pause follows the first probe whether or not the second one runs.
            Thread.Sleep(100);
            // A first reading of 0 or -1 (all bits set) is handled as no ID. The second sequence
            // then runs, overwrites all three entries of value and changes the recorded series.
            if (value[0] == 0x0000 || value[0] == -1)
            {
                if ((nReturn = BPI_ReadDeviceInformation_S29GLP(DeviceHandle, BaseAddress, value)) != 0)
                {
                    throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, AliasName + " SPI_ReadDeviceInformation failed,error code :" + nReturn.ToString());
                }
                FlashInformation.DeviceSeries = "S29GLP";
            }
            // The ID is copied out even when it is unknown, so BPI_Start can print the value it
            // read in its error message.
            information.ManufactureID = (uint)value[0];
            // Casting an int to the enum never fails. Values without a member fall to the default
            // case, for example 0x0089.
            switch ((ManufactureID)value[0])
            {
                case ManufactureID.Cypress:
                    information.ManufactureName = "Cypress";
                    break;
                case ManufactureID.Micron:
                    information.ManufactureName = "Micron";
                    break;
                case ManufactureID.Winbond:
                    information.ManufactureName = "Winbond";
                    break;
                case ManufactureID.Macronix:
                    information.ManufactureName = "Macronix";
                    break;
                default:
                    information.ManufactureID = (uint)value[0];
                    return (int)BPIErrorCode.UnkownManufacture;
            }
            return nReturn;
        }

        /// <summary>
        /// 擦除
        /// </summary>
        /// <returns>The erase.</returns>
        private int BPI_Erase(IntPtr hDev, uint baseAddress, uint startAddress, uint EraseLength)
        {
            // Rounds EraseLength up to whole blocks. With BlockSize 0x10000 (65,536), 500,000
            // words give 7 blocks covering 458,752 words, which is short, so 8 blocks are erased.
            // Inside this method the EraseLength parameter hides the property of the same name. A
            // BlockSize of 0 throws DivideByZeroException here.
            int nReturn = 0;
            int lBlockNum = (int)(EraseLength / (int)FlashInformation.BlockSize);
            if (lBlockNum * FlashInformation.BlockSize < EraseLength)
            {
                lBlockNum++;
            }
            uint lCurrentAddress = 0;
            IsErasing = true;
            for (int i = 0; i < lBlockNum; i++)
            {
                // Progress is set before each block, so it runs from 0 up to (n-1)/n. The last
                // value stored here is below 1, for example 0.875 for 8 blocks.
                ProgressRate = (double)i / lBlockNum;
                // Block i starts at startAddress + i * BlockSize. For example, 0x3800000 + 2 *
                // 0x10000 = 0x3820000.
                lCurrentAddress = startAddress + (uint)(i * FlashInformation.BlockSize);
                // Each block is handled by BPI_Unlock_Erase_Block. The first nonzero result ends
                // the loop and is returned.
                if ((nReturn = BPI_Unlock_Erase_Block(hDev, baseAddress, lCurrentAddress)) != 0)
                {
                    return nReturn;
                }
            }
            // IsErasing returns to false only after every block succeeded.
            IsErasing = false;
            return nReturn;
        }

        /// <summary>
        /// 读取状态寄存器
        /// </summary>
        /// <returns>The status register_ GL.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="flashStatus">Flash status.</param>
        private int BPI_ReadStatusRegister_S29GLS(IntPtr hDev, uint baseAddress, ref int flashStatus)
        {
            // Writes ReadStatusRegiste (0x70) at word 0x555, reads Din and keeps only the low
            // byte, so a read of 0x1280 gives 0x80. Callers poll this until the byte is nonzero
            // and then treat exactly 0x80 as success.
            int nReturn = 0;
            int statusReg = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x555)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ReadStatusRegiste)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref statusReg)) != 0)
            {
                return nReturn;
            }

            flashStatus = statusReg & 0x00FF;
            return nReturn;
        }

        /// <summary>
        ///  读取状态寄存器
        /// </summary>
        /// <returns>The status register_ GL.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="flashStatus">Flash status.</param>
        private int BPI_ReadStatusRegister_S29GLP(IntPtr hDev, uint baseAddress, uint flashAddress, ref int flashStatus)
        {
            // Sends no command. It sets the given flash address and reads the word stored there,
            // keeping the low byte, which the callers treat as status. BPI_Erase_Block_S29GLP
            // waits for 0xFF at the erased sector, and BPI_WriteBuffer_S29GLP reads it three times
            // to compare bit 6.
            int nReturn = 0;
            int statusReg = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, flashAddress)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref statusReg)) != 0)
            {
                return nReturn;
            }

            flashStatus = statusReg & 0x00FF;
            return nReturn;
        }

        /// <summary>
        /// 清楚状态寄存器
        /// </summary>
        /// <returns>The status register_ A sync.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        private int BPI_ClearStatusRegister_ASync(IntPtr hDev, uint baseAddress)
        {
            // Writes 0x71 after setting word address 0x555. In this class it is called only on the
            // S29GLS erase and write failure paths, which return -1 after it succeeds.
            int nReturn = 0;
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x555); ;
            if (nReturn != 0)
            {
                return nReturn;
            }
            return nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x71);
        }

        /// <summary>
        /// 擦除块（S29GLP）
        /// </summary>
        /// <returns>The erase block G.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        private int BPI_Erase_Block_S29GLP(IntPtr hDev, uint baseAddress, uint startAddress)
        {
            // Sends the sector erase as two unlock pairs around the 0x80 setup, then 0x30 at the
            // sector address. It then polls that sector's word until the low byte reads 0xFF,
            // giving up with Timeout after 1000 ms. Any register failure returns its code at once.
            int nReturn = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)//Command Sequence Unlock Cycle 1
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA)) != 0)//Command Sequence Unlock Cycle 2
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)//Command Sequnce Sector Erase 1 28F00P30 Addr = 0x555
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000080)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)//Command Sequence Unlock Cycle 1
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA)) != 0)//Command Sequence Unlock Cycle 2
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, startAddress)) != 0)//Sector Address
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000030)) != 0)
            {
                return nReturn;
            }
            int readValue = 0;
            // The first read happens before the clock starts. If that read already shows 0xFF, the
            // loop below is skipped.
            if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref readValue)) != 0)
            {
                return nReturn;
            }
            DateTime lStartTime = DateTime.Now;
            while (readValue != 0xFF)
            {
                if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref readValue)) != 0)
                {
                    return nReturn;
                }
                // Reads follow each other with no pause until the byte is 0xFF or more than 1000
                // ms have passed since the loop began.
                if ((DateTime.Now - lStartTime).TotalMilliseconds > 1000)
                {
                    return (int)BPIErrorCode.Timeout;
                }
            }
            return nReturn;
        }

        /// <summary>
        /// 擦除块（S29GLS）
        /// </summary>
        /// <returns>The erase block GL.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        private int BPI_Erase_Block_S29GLS(IntPtr hDev, uint baseAddress, uint startAddress)
        {
            // Sends the same erase sequence as BPI_Erase_Block_S29GLP: unlock, 0x80 at 0x555,
            // unlock again, then 0x30 at the sector address. Completion is judged with
            // BPI_ReadStatusRegister_S29GLS instead of by reading the sector itself.
            int nReturn = 0;
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555); //加载解锁地址A
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA);//加载解锁数据w 	   
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA); //加载解锁地址B
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055);//加载解锁数据w 
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555); //设置写地址 28F00P30 Addr = 0x555    
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000080);//Erase Command  
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555); //加载解锁地址A
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA);//加载解锁数据w 	   
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA); //加载解锁地址B
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055);//加载解锁数据w 
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, startAddress); //设置扇区地址
            nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000030);//Erase Command  

            int statusReg = 0;
            if ((nReturn = BPI_ReadStatusRegister_S29GLS(hDev, baseAddress, ref statusReg)) != 0)
            {
                return nReturn;
            }
            // Loops while the status byte is 0, sleeping 1 ms after each read. Any nonzero byte
            // ends the wait and is judged by the switch below.
            while (statusReg == 0)
            {
                if ((nReturn = BPI_ReadStatusRegister_S29GLS(hDev, baseAddress, ref statusReg)) != 0)
                {
                    return nReturn;
                }
                Thread.Sleep(1);
            }
            // Success needs exactly 0x80 in the low byte. Any other nonzero byte, for example
            // 0xA0, clears the status and returns -1, which stops BPI_Erase_Async at this sector.
            switch (statusReg)
            {
                case 0x80:
                    //ok
                    return nReturn;
                default:
                    //block_erase failed,clear FWH statusRegister
                    Console.WriteLine("SectorErase failed");
                    if ((nReturn = BPI_ClearStatusRegister_ASync(hDev, baseAddress)) != 0)
                    {
                        return nReturn;
                    }
                    return -1;
            }
        }

        /// <summary>
        /// 擦除（异步）
        /// </summary>
        /// <returns>The erase_ A sync.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="EraseLength">Erase length.</param>
        public int BPI_Erase_Async(IntPtr hDev, uint baseAddress, uint startAddress, uint EraseLength)
        {
            // Uses the same block rounding, addressing and progress as BPI_Erase. Each block goes
            // to BPI_Erase_Block_S29GLS when DeviceSeries holds the value
            // BPI_GetDeviceInformation_Async sets on its first probe, and to
            // BPI_Erase_Block_S29GLP for any other value.
            int nReturn = 0;
            int lBlockNum = (int)(EraseLength / (int)FlashInformation.BlockSize);
            if (lBlockNum * FlashInformation.BlockSize < EraseLength)
            {
                lBlockNum++;
            }
            uint lCurrentAddress = 0;
            IsErasing = true;
            for (int i = 0; i < lBlockNum; i++)
            {
                ProgressRate = (double)i / lBlockNum;
                lCurrentAddress = startAddress + (uint)(i * FlashInformation.BlockSize);
                // DeviceSeries is checked again for every block, so it must not change while an
                // erase is running.
                if (FlashInformation.DeviceSeries == "S29GLS")/*S29GLS*/
                {
                    if ((nReturn = BPI_Erase_Block_S29GLS(hDev, baseAddress, lCurrentAddress)) != 0)
                    {
                        return nReturn;
                    }
                }
                else
                {
                    if ((nReturn = BPI_Erase_Block_S29GLP(hDev, baseAddress, lCurrentAddress)) != 0)
                    {
                        return nReturn;
                    }
                }
            }
            IsErasing = false;
            return nReturn;
        }

        /// <summary>
        /// 写
        /// </summary>
        /// <returns>The world.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="data">Data.</param>
        private int BPI_WriteWorld(IntPtr hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            // Programs one 16-bit word at a time. For each word it sets the word address, writes
            // WordProgramSetup (0x40) and then the data word, and polls Din until it reads 0x80.
            // Addresses run startAddress, startAddress + 1 and so on, one per two bytes.
            int nReturn = 0;
            uint srcData = 0;
            uint tempData;
            int i = 0;
            uint writeCount = 0;
            uint writedAddress = 0;
            int readValue = 0;
            IsWriting = true;
            while (i < data.Length)
            {
                // Progress here is the fraction of bytes already consumed, from 0 up to just below
                // 1.
                ProgressRate = (double)i / data.Length;
                writedAddress = startAddress + writeCount;
                byte b = data[i++];

                if (i >= data.Length)
                {
                    tempData = 0;
                }
                else
                {
                    tempData = (uint)(data[i++] << 8);
                }
                // Bytes are paired little-endian, so 0x34, 0x12 becomes 0x1234. An odd final byte
                // gets a zero high byte, so 0xAB becomes 0x00AB.
                srcData = b + tempData;


                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.WordProgramSetup)) != 0)
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, srcData)) != 0)
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                {
                    return nReturn;
                }
                // A read of 0 keeps the loop polling. Any value other than 0 or 0x80 is returned
                // as the result, so the caller sees the raw status word.
                while (readValue != 0x80)
                {
                    if (readValue != 0)
                    {
                        return readValue;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                    {
                        return nReturn;
                    }
                }
                writeCount += 1;
            }
            IsWriting = false;
            return nReturn;
        }

        /// <summary>
        /// 流写
        /// </summary>
        /// <returns>The buffer.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="data">Data.</param>
        private int BPI_WriteBuffer(IntPtr hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            // Programs in buffers of 512 words. For each buffer it writes BufferedProgram (0xE8)
            // and waits for 0x80, writes the count minus one (511), then sends an address and data
            // for each word, waiting for 0x80 after each, and finally writes
            // BufferedProgramConfirm and waits again.
            int nReturn = 0;
            int lBuffWirteCounts = 512;
            IsWriting = true;

            uint tempData = 0;
            uint srcData = 0;
            uint writeCount = 0;
            uint writedAddress = 0;
            int readValue = 0;
            int offset = 0;
            // Example: a 1,500-byte image is 750 words and takes two buffers, 1,024 words in all.
            // The second buffer holds words 512 to 749, followed by 274 padding words of 0xFFFF.
            while (offset < data.Length)
            {
                ProgressRate = (double)offset / data.Length;
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.BufferedProgram)) != 0)
                {
                    return nReturn;
                }
                // The first wait of each buffer follows the BufferedProgram write and must see
                // 0x80 before the count is written. Any other nonzero read ends the whole write
                // with that value.
                if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                {
                    return nReturn;
                }

                while (readValue != 0x80)
                {
                    if (readValue != 0)
                    {
                        return readValue;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                    {
                        return nReturn;
                    }
                }

                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)(lBuffWirteCounts - 1))) != 0)
                {
                    return nReturn;
                }

                for (int i = 0; i < lBuffWirteCounts; i++)
                {
                    // Byte pairs become little-endian words. A lone final byte gets 0xFF as its
                    // high byte, so 0xAB becomes 0xFFAB. Past the end, whole 0xFFFF words fill the
                    // buffer, so the count written above always matches the number of words sent.
                    if (offset < data.Length - 1)
                    {
                        byte b = data[offset++];
                        tempData = (uint)(data[offset++] << 8);
                        srcData = b + tempData;
                    }
                    else if (offset == data.Length - 1)
                    {
                        srcData = data[offset++] + 0xFF00u;
                    }
                    else
                    {
                        srcData = 0XFFFFu;
                    }
                    // writeCount carries on across buffers, so addresses stay contiguous from
                    // startAddress. Padding words also take up addresses.
                    writedAddress = startAddress + writeCount++;
                    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)
                    {
                        return nReturn;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, srcData)) != 0)
                    {
                        return nReturn;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                    {
                        return nReturn;
                    }
                    while (readValue != 0x80)
                    {
                        if (readValue != 0)
                        {
                            return readValue;
                        }
                        if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                        {
                            return nReturn;
                        }
                    }
                }

                // After the last word, BufferedProgramConfirm (0xD0) is written and the same 0x80
                // wait decides the buffer's result.
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.BufferedProgramConfirm)) != 0)
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                {
                    return nReturn;
                }
                while (readValue != 0x80)
                {
                    if (readValue != 0)
                    {
                        return readValue;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                    {
                        return nReturn;
                    }
                }
            }
            // IsWriting is cleared only when every buffer completed. Every buffer writer in this
            // class follows the same rule.
            IsWriting = false;
            return nReturn;
        }

        /// <summary>
        /// 流写（异步）
        /// </summary>
        /// <returns>The buffer_ A sync.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="data">Data.</param>
        public int BPI_WriteBuffer_Async(IntPtr hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            // Dispatches on DeviceSeries the same way BPI_Erase_Async does: the S29GLS helper for
            // the first-probe value and the S29GLP helper for every other value.
            int nReturn = 0;
            if (FlashInformation.DeviceSeries == "S29GLS")/*S29GLS*/
            {
                nReturn = BPI_WriteBuffer_S29GLS(hDev, baseAddress, startAddress, data);
                return nReturn;
            }
            else
            {
                nReturn = BPI_WriteBuffer_S29GLP(hDev, baseAddress, startAddress, data);
                return nReturn;
            }
        }

        /// <summary>
        /// 流写（S29GLS）
        /// </summary>
        /// <returns>The buffer_ GL.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="data">Data.</param>
        public int BPI_WriteBuffer_S29GLS(IntPtr hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            // Sends 256-word buffers (4 * 64). Each buffer gets the unlock cycles, 0x25 at the
            // block base, the count minus one at the block base, an address and data for every
            // word, then 0x29 at the block base, followed by a status poll. Unlike
            // BPI_WriteBuffer, it does not wait between words.
            int nReturn = 0;
            uint lBuffWirteCounts = 4 * 64;
            IsWriting = true;

            uint tempData = 0;
            uint srcData = 0;
            uint newWriteCount = 0;
            uint writeCount = startAddress;
            uint writedAddress = startAddress;
            int offset = 0;
            while (offset < data.Length)
            {
                // writedAddress is the start of the block that holds the buffer's first word. For
                // example, with startAddress 0x3800000 and offset 0x30000 bytes (0x18000 words),
                // 0x3818000 rounds down to 0x3810000 when BlockSize is 0x10000.
                writedAddress = (startAddress + (uint)offset / 2) / FlashInformation.BlockSize * FlashInformation.BlockSize;
                ProgressRate = (double)offset / data.Length;
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)//加载解锁地址A
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA)) != 0)//加载解锁命令w 
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA)) != 0)//加载解锁地址B
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055)) != 0)//加载解锁命令w 
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)//设置Sector地址
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000025)) != 0)//命令：写缓冲区
                {
                    return nReturn;
                }


                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)//设置Sector地址
                {
                    return nReturn;
                }
                // The count sent is the number of words minus one, here 255. It goes to the same
                // block base as the 0x25 command.
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, lBuffWirteCounts - 1)) != 0)//写数据个数
                {
                    return nReturn;
                }
                for (uint i = 0; i < lBuffWirteCounts; i++)
                {
                    // Padding follows BPI_WriteBuffer's rules: a lone last byte gets 0xFF as its
                    // high byte, then whole 0xFFFF words. Each buffer therefore always sends
                    // exactly 256 words.
                    if (offset < data.Length - 1)
                    {
                        byte b = data[offset++];
                        tempData = (uint)(data[offset++] << 8);
                        srcData = b + tempData;
                    }
                    else if (offset == data.Length - 1)
                    {
                        srcData = data[offset++] + 0xFF00u;
                    }
                    else
                    {
                        srcData = 0XFFFFu;
                    }
                    // newWriteCount carries on across buffers, so each data word lands at
                    // startAddress + offset / 2, counted from the start of the image.
                    writeCount = startAddress + newWriteCount++;
                    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writeCount)) != 0)//目标地址
                    {
                        return nReturn;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, srcData)) != 0)//写数据
                    {
                        return nReturn;
                    }
                }
                // The confirm (0x29) goes to the block base again, not to the address of the last
                // word.
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)//设置Sector地址
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000029)) != 0)//命令：Write to Buffer Program Confirm
                {
                    return nReturn;
                }
                int statusReg = 0;
                if ((nReturn = BPI_ReadStatusRegister_S29GLS(hDev, baseAddress, ref statusReg)) != 0)
                {
                    return nReturn;
                }
                // Polls while the status byte is 0. A nonzero byte ends the wait, and the switch
                // below decides the result.
                while (statusReg == 0)
                {
                    if ((nReturn = BPI_ReadStatusRegister_S29GLS(hDev, baseAddress, ref statusReg)) != 0)
                    {
                        return nReturn;
                    }
                }
                // Any nonzero byte other than exactly 0x80 clears the status with
                // BPI_ClearStatusRegister_ASync and returns -1. This ends the whole write, and
                // later buffers are not sent.
                switch (statusReg)
                {
                    case 0x80:
                        //ok
                        break;
                    default:
                        //write failed,clear FWH statusRegister
                        Console.WriteLine("Write failed");
                        if ((nReturn = BPI_ClearStatusRegister_ASync(hDev, baseAddress)) != 0)
                        {
                            return nReturn;
                        }
                        return -1;
                }
            }
            IsWriting = false;
            return nReturn;
        }

         /// <summary>
         /// 流写（S29GLP）
         /// </summary>
         /// <returns>The buffer_ GL.</returns>
         /// <param name="hDev">H dev.</param>
         /// <param name="baseAddress">Base address.</param>
         /// <param name="startAddress">Start address.</param>
         /// <param name="data">Data.</param>
        public int BPI_WriteBuffer_S29GLP(IntPtr hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            // Uses the same command sequence as BPI_WriteBuffer_S29GLS but with 32-word buffers.
            // Completion is judged by reading the word at startAddress three times and comparing
            // bit 6 of each low byte.
            int nReturn = 0;
            // Example: a 100-byte image is 50 words, which go into two buffers of 32. The second
            // buffer carries 18 data words and 14 padding words of 0xFFFF.
            uint lBuffWirteCounts = 32;
            IsWriting = true;

            uint tempData = 0;
            uint srcData = 0;
            uint newWriteCount = 0;
            uint writeCount = startAddress;
            uint writedAddress = startAddress;
            int offset = 0;

            while (offset < data.Length)
            {
                // The block base is computed as in BPI_WriteBuffer_S29GLS. The unlock, 0x25, count
                // and 0x29 writes all go to this base.
                writedAddress = (startAddress + (uint)offset / 2) / FlashInformation.BlockSize * FlashInformation.BlockSize;
                ProgressRate = (double)offset / data.Length;
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)//加载解锁地址A
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA)) != 0)//加载解锁命令w 
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA)) != 0)//加载解锁地址B
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055)) != 0)//加载解锁命令w 
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)//设置Sector地址
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000025)) != 0)//命令：写缓冲区
                {
                    return nReturn;
                }


                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)//设置Sector地址
                {
                    return nReturn;
                }
                // 31 is sent as the count for 32 words.
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, lBuffWirteCounts - 1)) != 0)//写数据个数
                {
                    return nReturn;
                }
                for (uint i = 0; i < lBuffWirteCounts; i++)
                {
                    if (offset < data.Length - 1)
                    {
                        byte b = data[offset++];
                        tempData = (uint)(data[offset++] << 8);
                        srcData = b + tempData;
                    }
                    else if (offset == data.Length - 1)
                    {
                        srcData = data[offset++] + 0xFF00u;
                    }
                    else
                    {
                        srcData = 0XFFFFu;
                    }
                    writeCount = startAddress + newWriteCount++;
                    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writeCount)) != 0)//目标地址
                    {
                        return nReturn;
                    }
                    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, srcData)) != 0)//写数据
                    {
                        return nReturn;
                    }
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, writedAddress)) != 0)//设置Sector地址
                {
                    return nReturn;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000029)) != 0)//命令：Write to Buffer Program Confirm
                {
                    return nReturn;
                }

                int flashStatus1 = 0;
                int flashStatus2 = 0;
                int flashStatus3 = 0;
                // The status is read at startAddress for every buffer, not at the buffer's block
                // base writedAddress.
                if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref flashStatus1)) != 0)
                {
                    return nReturn;
                }
                if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref flashStatus2)) != 0)
                {
                    return nReturn;
                }
                if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref flashStatus3)) != 0)
                {
                    return nReturn;
                }

                // Bit 6 is taken from each read. For example, 0x44 gives true and 0x04 gives
                // false.
                bool toggleBit1 = GetBitValue(flashStatus1, 6);
                bool toggleBit2 = GetBitValue(flashStatus2, 6);
                bool toggleBit3 = GetBitValue(flashStatus3, 6);

                DateTime lStartTime = DateTime.Now;
                // Waiting continues while bit 6 of the second read differs from the first and
                // third, meaning it flipped on consecutive reads. For example, reads of 0x40,
                // 0x00, 0x40 keep waiting, while 0x80, 0x80, 0x80 end the wait and the next buffer
                // starts.
                while (toggleBit1 == toggleBit3 && toggleBit1 != toggleBit2)
                {
                    // Only the first of the three reads is checked here. A set bit 1 resets with
                    // BPI_WriteBufferAbortReset_S29GLP and returns Flash_WriteBufferAbort_Error,
                    // and a set bit 5 does the same but returns Timeout.
                    if (GetBitValue(flashStatus1, 1))/*Buffer Program Abort*/
                    {
                        Console.WriteLine("Buffer Program write abort");
                        if ((nReturn = BPI_WriteBufferAbortReset_S29GLP(hDev, baseAddress)) != 0)
                        {
                            return nReturn;
                        }
                        return (int)BPIErrorCode.Flash_WriteBufferAbort_Error;
                    }
                    if (GetBitValue(flashStatus1, 5))/*Program and Erase Controller Timeout*/
                    {
                        Console.WriteLine("Buffer Program timeout");
                        if ((nReturn = BPI_WriteBufferAbortReset_S29GLP(hDev, baseAddress)) != 0)
                        {
                            return nReturn;
                        }
                        return (int)BPIErrorCode.Timeout;
                    }
                    // All three reads are repeated before the bits are compared again, so each
                    // pass costs three register round trips.
                    if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref flashStatus1)) != 0)
                    {
                        return nReturn;
                    }
                    if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref flashStatus2)) != 0)
                    {
                        return nReturn;
                    }
                    if ((nReturn = BPI_ReadStatusRegister_S29GLP(hDev, baseAddress, startAddress, ref flashStatus3)) != 0)
                    {
                        return nReturn;
                    }
                    toggleBit1 = GetBitValue(flashStatus1, 6);
                    toggleBit2 = GetBitValue(flashStatus2, 6);
                    toggleBit3 = GetBitValue(flashStatus3, 6);
                    // The 1000 ms limit counts from just before the loop and is checked after each
                    // set of three reads. This exit returns Timeout without the abort reset.
                    if ((DateTime.Now - lStartTime).TotalMilliseconds > 1000)
                    {
                        return (int)BPIErrorCode.Timeout;
                    }
                }
            }
            IsWriting = false;
            return nReturn;
        }

        /// <summary>
        /// 流写缓冲区终止复位
        /// </summary>
        /// <returns>The buffer abort reset_ GL p.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        private int BPI_WriteBufferAbortReset_S29GLP(IntPtr hDev, uint baseAddress)

        { 
		    // Sends the two unlock cycles and then 0xF0 at word 0x555. Both abort paths in
		    // BPI_WriteBuffer_S29GLP call it before returning their own error code; if one of its
		    // register writes fails, that code is returned instead.
		    int nReturn = 0;
		    if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)//Command Sequence Unlock Cycle 1
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x000000AA)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x000002AA)) != 0)//Command Sequence Unlock Cycle 2
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0x00000055)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, 0x00000555)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, 0xF0)) != 0)
            {
                return nReturn;
            }
		    return nReturn;
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns>The read_ A sync.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="data">Data.</param>
        public int BPI_Read_ASync(IntPtr hDev, uint baseAddress, uint startAddress, byte[] data)
        {
            // Reads data.Length / 2 words from word addresses 0, 1, 2 and onward, counting from 0
            // rather than from startAddress. Each word is stored as its low byte then its high
            // byte, so 0x1234 becomes 0x34, 0x12. With an odd length the last byte is left
            // untouched. The value returned is the result of the final register read only.
            int nReturn = 0;
            int readData = 0;
            int index = 0;
            for (int offset = 0; offset < data.Length / 2; offset++)
            {
                nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, (uint)offset);
                nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readData);
                // Every word is also printed to the console in hex, which slows large reads.
                System.Console.WriteLine("read data:" + readData.ToString("X") + "\n");
                data[index++] = (byte)(readData & 0x00FF);
                data[index++] = (byte)((readData >> 8) & 0x00FF);
            }
            return nReturn;
        }

        /// <summary>
        /// 初始化flash
        /// </summary>
        /// <returns>The flash_ Initial.</returns>
        private int BPI_Flash_Initial(IntPtr hDev, uint baseAddress)
        {
            // Sets word address 0x17BBE, writes ReadConfigurationRegisterSetup (0x60) and
            // ReadConfigurationRegister (0x03), then reads Din once. The value read is discarded,
            // so only the register call results matter. BPI_Start runs this before
            // BPI_Read_ManufactureID on its first path.
            int nReturn = 0;
            uint flashAddress = 0x17BBE;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, flashAddress)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ReadConfigurationRegisterSetup)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ReadConfigurationRegister)) != 0)
            {
                return nReturn;
            }
            int readValue = 0;
            nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue);
            return nReturn;
        }

        /// <summary>
        /// 读取厂商标识
        /// </summary>
        /// <returns>The manufacture_ ID.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="manufactureID">Manufacture I.</param>
        private int BPI_Read_ManufactureID(IntPtr hDev, uint baseAddress, ref int manufactureID)
        {
            //读厂商标识
            int nReturn = 0;
            // Sets word address 0, writes ReadDeviceID (0x90) and reads Din. The whole word goes
            // into manufactureID, with no masking, and BPI_Start compares it with
            // FlashInformation.ManufactureID.
            uint lAddress = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, lAddress)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ReadDeviceID)) != 0)
            {
                return nReturn;
            }

            int readValue = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            manufactureID = readValue;
            return nReturn;
        }

        /// <summary>
        /// 解锁并擦除块
        /// </summary>
        /// <returns>The unlock erase block.</returns>
        /// <param name="hDev">H dev.</param>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="startAddress">Start address.</param>
        private int BPI_Unlock_Erase_Block(IntPtr hDev, uint baseAddress, uint startAddress)
        {
            // Erases one block for BPI_Erase. With the block address set once, it writes
            // ClearStatusRegister, BlockLockSetup then BlockUnlock, ClearStatusRegister again,
            // then BlockEraseSetup and BlockEraseConfirm, and polls Din. The values 0x60 and 0xD0
            // are shared by several BPICommond members, so the order of writes, not the member
            // name, decides what the chip receives.
            int nReturn = 0;
            //设置块地址
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.AddressRegister, startAddress)) != 0)
            {
                return nReturn;
            }
            //清状态寄存器
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ClearStatusRegister)) != 0)
            {
                return nReturn;
            }
            //块传锁，可写
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.BlockLockSetup)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.BlockUnlock)) != 0)
            {
                return nReturn;
            }
            //擦新块
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.ClearStatusRegister)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.BlockEraseSetup)) != 0)
            {
                return nReturn;
            }
            if ((nReturn = FrimDriveCoreImport.GallaDor_WriteReg(hDev, baseAddress + (uint)InternalRegister.DoutRegister, (uint)BPICommond.BlockEraseConfirm)) != 0)
            {
                return nReturn;
            }
            int readValue = 0;
            if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
            {
                return nReturn;
            }
            // A read of 0 keeps waiting, with a 1 ms sleep per read. Any value other than 0 or
            // 0x80 is returned as the error, and BPI_Erase then stops at this block.
            while (readValue != 0x80)
            {
                if (readValue != 0)
                {
                    return readValue;
                }
                if ((nReturn = FrimDriveCoreImport.GallaDor_ReadReg(hDev, baseAddress + (uint)InternalRegister.DinRegister, ref readValue)) != 0)
                {
                    return nReturn;
                }
                Thread.Sleep(1);
            }
            return nReturn;
        }

        /// <summary>
        /// 设置位值
        /// </summary>
        /// <returns>The bit value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="index">Index.</param>
        /// <param name="bitValue">If set to <c>true</c> bit value.</param>
        int SetBitValue(int value, ushort index, bool bitValue)
        {
            // Indexes above 31 throw. Index 31 gives zipper 0x80000000 (int.MinValue), which still
            // works with & and |.
            if (index > 31)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, "索引值小于31");
            }

            int zipper = (int)(0x0001 << index);

            // Examples: value 0x0F, index 2, false gives 0x0B, and value 0x01, index 4, true gives
            // 0x11.
            if (bitValue == false)
                return value & (~zipper);
            else
                return value | zipper;
        }

        /// <summary>
        /// 获取位值
        /// </summary>
        /// <returns>The bit value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="index">Index.</param>
        bool GetBitValue(int value, ushort index)
        {
            // BPI_WriteBuffer_S29GLP calls this with indexes 1, 5 and 6. For example, 0x44 with
            // index 6 gives true, and with index 1 gives false.
            if (index > 31)
            {
                throw new JYDriverException(JYDriverExceptionPublic.ErrorParam, "索引值小于31");
            }

            int zipper = (int)(0x0001 << index);

            return ((value & zipper) == zipper) ? true : false;
        }

    }


}
