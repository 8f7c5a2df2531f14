using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BELDEVIA.View;
using GallaDor.Flash;
using GallaDor.Flash.BPI;
using GallaDor.Flash.FirmwareConverter;
using GallaDor.Flash.FirmwareConverter.Ultility;
using GallaDor.Flash.SPI;
using Xunit;

namespace BELDEVIA.Tests
{
    [Collection("host")]
    public class UpgradeTests
    {
        static readonly string Work = Path.Combine(Path.GetTempPath(), "beldevia-upgrade-tests");

        static byte[] RandomImage(int length)
        {
            var data = new byte[length];
            new Random(length).NextBytes(data);
            return data;
        }

        /// <summary>Packs an image into a .fdf file for the given board the way the packer does.</summary>
        static string MakeFdf(string name, byte[] image, int vid, int pid, string flashType, string start)
        {
            Directory.CreateDirectory(Work);
            string raw = Path.Combine(Work, name + ".bin"), fdf = Path.Combine(Work, name + ".fdf");
            File.WriteAllBytes(raw, image);
            FirmwareUltility.Package(raw, fdf, new IxvoBexFirmwareInfo
            {
                Rev = 13, Date = DateTime.Now, TargetVID = vid, TargetPID = pid, TargerHWModel = "PXIe-5320",
                TargetHWRev = new System.Collections.Generic.List<int> { 2 }, FlashType = flashType, FlashStartAddress = start,
            });
            return fdf;
        }

        /// <summary>Bytes of the stand-in board's flash file.</summary>
        static byte[] Flash(string serial, long offset, int length)
        {
            using (var fs = File.OpenRead(Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "run", "boards", serial, "flash.bin")))
            {
                var data = new byte[length];
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Read(data, 0, length);
                return data;
            }
        }

        [Fact]
        public void FdfPackageRoundTripsAndRefusesATamperedImage()
        {
            byte[] image = RandomImage(70001);
            string fdf = MakeFdf("roundtrip", image, 0x1E2A, 0x5320, "SPI", "8388608");

            MemoryStream ms = FirmwareUltility.DePackage(fdf, out IxvoBexFirmwareInfo info);
            Assert.Equal(image, ms.ToArray());
            Assert.Equal(13, FirmwareUltility.GetPackInfo(fdf).Rev);
            Assert.True(FirmwareUltility.Check(fdf));

            byte[] file = File.ReadAllBytes(fdf);
            file[4096 + 1234] ^= 0x40;
            File.WriteAllBytes(fdf, file);
            Assert.False(FirmwareUltility.Check(fdf));
            Assert.Equal("Invalid firmware file.", Assert.Throws<Exception>(() => FirmwareUltility.DePackage(fdf, out info)).Message);
        }

        [Fact]
        public void SpiTaskProgramsTheStandInFlash()
        {
            byte[] image = RandomImage(200000);
            string fdf = MakeFdf("spi", image, 0x1E2A, 0x5320, null, null);
            var task = new SPITask();
            task.DeviceHandle = FrimDriveCoreImport.GallaDor_Init_WithAliasName(0x1E2A, 0x5320, "PXIe5320_0");
            Assert.NotEqual(IntPtr.Zero, (IntPtr)task.DeviceHandle);
            try
            {
                task.VID = 0x1E2A;
                task.DeviceID = 0x5320;
                task.FileName = fdf;
                task.FlashInformation.DeviceSeries = "S25FL256";
                task.SPI_Start();
                while (!task.TaskDone)
                {
                    Thread.Sleep(10);
                }
                task.SPI_CheckStatus();
            }
            finally
            {
                FrimDriveCoreImport.GallaDor_Close(task.DeviceHandle);
            }
            Assert.Equal(1.0, task.ProgressRate);
            Assert.Equal(image, Flash("JY5320A0001", 0x800000, image.Length));
        }

        [Fact]
        public void BpiTaskProgramsAnOddLengthImageIntoTheStandInFlash()
        {
            byte[] image = RandomImage(100001);
            string fdf = MakeFdf("bpi", image, 0x1E2A, 0x7506, "BPI", "58720256");
            var task = new BPITask();
            task.DeviceHandle = FrimDriveCoreImport.GallaDor_Init_WithAliasName(0x1E2A, 0x7506, "PXIe7506_0");
            Assert.NotEqual(IntPtr.Zero, task.DeviceHandle);
            try
            {
                task.VID = 0x1E2A;
                task.DeviceID = 0x7506;
                task.FileName = fdf;
                task.FlashInformation.DeviceSeries = "28F00AP30";
                task.BPI_Start();
                while (!task.TaskDone)
                {
                    Thread.Sleep(10);
                }
                task.BPI_CheckStatus();
            }
            finally
            {
                FrimDriveCoreImport.GallaDor_Close(task.DeviceHandle);
            }
            Assert.Equal(image, Flash("JY7506B0002", 0x3800000L * 2, image.Length));
            Assert.Equal(0xFF, Flash("JY7506B0002", 0x3800000L * 2 + image.Length, 1)[0]);
        }

        [Fact]
        public void BatchUpgradeProgramsAnSpiAndABpiBoard()
        {
            string spi = Path.Combine(Application.StartupPath, "Firmware", "PXIe5320_R13.fdf");
            string bpi = Path.Combine(Application.StartupPath, "Firmware", "PXIe7506_R6.fdf");
            // What the board's driver keeps in its registry key: the BPI board has the P30 flash.
            string bpiKey = @"SYSTEM\CurrentControlSet\Enum\PCI\VEN_1E2A&DEV_7506&SUBSYS_75061E2A&REV_01\5&2A6B0C3&0&0028\Device Parameters";
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(bpiKey).SetValue("FlashType", "0");
            try
            {
                var batch = new GallaDor.Flash.BatchUpgradeTask();
                batch.UpgradeFirmwareInfo.Add(new GallaDor.Flash.BatchUpgradeDeviceListInfo { DeviceName = "PXIe5320_0", VID = 0x1E2A, PID = 0x5320, FirmwareFilePath = spi, RegistryPath = @"SYSTEM\CurrentControlSet\Enum\PCI\VEN_1E2A&DEV_5320&SUBSYS_53201E2A&REV_01\5&2A6B0C3&0&0020\Device Parameters" });
                batch.UpgradeFirmwareInfo.Add(new GallaDor.Flash.BatchUpgradeDeviceListInfo { DeviceName = "PXIe7506_0", VID = 0x1E2A, PID = 0x7506, FirmwareFilePath = bpi, RegistryPath = bpiKey });
                batch.Start();
                while (!batch.UpgradeFirmwareInfo.All(r => r.TaskDone))
                {
                    Thread.Sleep(10);
                }
                batch.CheckStatus();
                Assert.All(batch.UpgradeFirmwareInfo, r => Assert.Equal("Done", r.Status));
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(bpiKey);
            }
            byte[] image = FirmwareUltility.DePackage(spi, out IxvoBexFirmwareInfo info).ToArray();
            Assert.Equal(image, Flash("JY5320A0001", 0x800000, image.Length));
            image = FirmwareUltility.DePackage(bpi, out info).ToArray();
            Assert.Equal(image, Flash("JY7506B0002", 0x3800000L * 2, image.Length));
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void UpgradeSettingsRoundTripAndAMissingOneCountsAsOn()
        {
            string file = Path.Combine(Application.StartupPath, "Config", "BELDEVIA.config");
            string saved = File.ReadAllText(file);
            try
            {
                using (var dialog = new UpgradeConfig())
                {
                    dialog.Show();
                    Application.DoEvents();
                    Find<CheckBox>(dialog, "cbCheckFwUpgrade").Checked = false;
                    Find<CheckBox>(dialog, "cbCheckGallaDorUpgrade").Checked = false;
                    Find<Button>(dialog, "btOK").PerformClick();
                }
                Assert.False(UpgradeConfig.FirmwareUpgradeEnabled);
                Assert.False(UpgradeConfig.GallaDorUpgradeEnabled);
                Assert.True(UpgradeConfig.DriverUpgradeEnabled);
                Assert.True(UpgradeConfig.BELDEVIAUpgradeEnabled);
                using (var again = new UpgradeConfig())
                {
                    again.Show();
                    Application.DoEvents();
                    Assert.False(Find<CheckBox>(again, "cbCheckFwUpgrade").Checked);
                    Assert.True(Find<CheckBox>(again, "cbCheckDriverUpgrade").Checked);
                }

                File.WriteAllLines(file, File.ReadAllLines(file).Where(l => !l.StartsWith("FirmwareUpgradeEnabled=")));
                Assert.True(UpgradeConfig.FirmwareUpgradeEnabled);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}
