using System;
using System.Threading;
using BELDEVIA.Util;
using BELDEVIA.VersionManage.Data;
using GallaDor.Flash;
using GallaDor.Flash.Common;
using GallaDor.Flash.FirmwareConverter.Ultility;

namespace BELDEVIA.Flash
{
    /// <summary>
    /// Firmware upgrade of a low-cost USB board that runs its loader (the gold image, entered by
    /// plugging the board in with reset held). The image of a *.uf package is written word by
    /// word through the loader's registers and read back. Start returns at once; TaskDone is set
    /// when the work ends, and ProgressRate (0.0 to 1.0) is 1.0 only when the board holds the
    /// image.
    /// </summary>
    class LowcostUSBUpgradeTask
    {
        /// <summary>
        /// Loader registers: the running image's type, the region to write (a WriteType, which
        /// also erases it and sets the address to 0), the byte address, and the data word (each
        /// access moves the address on by 4).
        /// </summary>
        private const uint ImageTypeReg = 0x34;
        private const uint WriteTypeReg = 0x38;
        private const uint AddressReg = 0x3C;
        private const uint DataReg = 0x40;
        private const int GoldImageID = 4964;

        private readonly BatchUpgradeDeviceListInfo _batchUpgradeDevInfo;
        private volatile bool _taskDone;
        private double _progressRate;

        public LowcostUSBUpgradeTask(BatchUpgradeDeviceListInfo devInfo)
        {
            _batchUpgradeDevInfo = devInfo;
            VerifyPIDVID = true;
        }

        public string FileName { get; set; }
        public IntPtr DeviceHandle { get; set; }
        public uint DeviceID { get; set; }
        public uint VID { get; set; }
        public string RegistryPathName { get; set; }
        public bool VerifyPIDVID { get; set; }
        public string AliasName { get; set; }

        public bool TaskDone
        {
            get { return _taskDone; }
            private set
            {
                _taskDone = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.TaskDone = value;
                }
            }
        }

        public double ProgressRate
        {
            get { return _progressRate; }
            private set
            {
                _progressRate = value;
                if (_batchUpgradeDevInfo != null)
                {
                    _batchUpgradeDevInfo.Progress = (int)Math.Round(100 * value);
                }
            }
        }

        public void Start()
        {
            TaskDone = false;
            ProgressRate = 0;
            new Thread(Upgrade) { IsBackground = true }.Start();
        }

        private void Upgrade()
        {
            try
            {
                LowcostUSBFirmwareInfo info;
                byte[] image = LowcostUSBFirmwareUtility.DePackage(FileName, out info);
                if (VerifyPIDVID && (info.TargetVID != VID || info.TargetPID != DeviceID))
                {
                    throw new Exception("Firmware you selected does not match the device.");
                }
                int value = 0;
                Check(GallaDorNativeMethods.GallaDor_ReadReg(DeviceHandle, ImageTypeReg, ref value));
                if (value != GoldImageID)
                {
                    throw new Exception("The device is not in upgrade mode.");
                }
                Check(GallaDorNativeMethods.GallaDor_WriteReg(DeviceHandle, WriteTypeReg, (int)WriteType.WriteUpdataImage));
                int words = (image.Length + 3) / 4;
                byte[] padded = new byte[words * 4];
                for (int i = 0; i < padded.Length; i++)
                {
                    padded[i] = i < image.Length ? image[i] : (byte)0xFF;
                }
                for (int i = 0; i < words; i++)
                {
                    Check(GallaDorNativeMethods.GallaDor_WriteReg(DeviceHandle, DataReg, BitConverter.ToInt32(padded, i * 4)));
                    ProgressRate = 0.9 * i / words;
                }
                Check(GallaDorNativeMethods.GallaDor_WriteReg(DeviceHandle, AddressReg, 0));
                for (int i = 0; i < words; i++)
                {
                    Check(GallaDorNativeMethods.GallaDor_ReadReg(DeviceHandle, DataReg, ref value));
                    if (value != BitConverter.ToInt32(padded, i * 4))
                    {
                        throw new Exception("Read-back of the image differs at byte " + i * 4 + ".");
                    }
                }
                ProgressRate = 1.0;
            }
            catch (Exception ex)
            {
                JYLog.Print(AliasName + " firmware upgrade failed: " + ex.Message);
            }
            finally
            {
                TaskDone = true;
            }
        }

        private static void Check(int ret)
        {
            if (ret != 0)
            {
                throw new Exception("Register access failed, error code: " + ret);
            }
        }
    }
}
