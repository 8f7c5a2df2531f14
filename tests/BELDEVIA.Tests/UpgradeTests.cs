/*
 * Drives firmware, driver and runtime upgrades end to end and checks their results on disk. Each
 * dialog is shown modally on the UI thread while a WinForms timer answers its message boxes and
 * records their texts, and the tests then assert on the last or the skipped-in message. Firmware
 * results are checked by comparing the unpacked package image with bytes read from each board's
 * flash.bin under the directory named by STUBS. Tests that change shared things, such as config
 * files, the installed driver, registry keys, a software URL or the unit's driver, put them back
 * in finally blocks. The "host" collection keeps these tests from running in parallel with the
 * other host tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using BELDEVIA.View;
using BELDEVIA.VersionManage;
using BELDEVIA.VersionManage.Data;
using GallaDor.Flash.FirmwareConverter;
using GallaDor.Flash.FirmwareConverter.Ultility;
using Xunit;

namespace BELDEVIA.Tests
{
    [Collection("host")]
    public class UpgradeTests
    {
        /// <summary>
        /// Null when STUBS is unset; then Flash and the driver cleanup fail at Path.Combine.
        /// </summary>
        static readonly string Stubs = Environment.GetEnvironmentVariable("STUBS");

        /// <summary>
        /// Blocks until the child process exits; its exit code is not checked.
        /// </summary>
        static void Run(string program, string arguments)
        {
            using (Process p = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                p.WaitForExit();
            }
        }

        /// <summary>
        /// Answers, as the user would, each message box that opens over window: with the first of
        /// the given buttons it has. Records the message texts in seen; after an answer with OK,
        /// closes window.
        /// </summary>
        static System.Windows.Forms.Timer Answering(Form window, List<string> seen, params string[] choices)
        {
            // A Forms timer ticks on the thread that created it, and it keeps ticking inside that
            // thread's modal loop, so message boxes opened during ShowDialog are seen.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList copies OpenForms first, because clicking a button closes a box and
                // changes the collection during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only modal, visible forms other than the watched window count as message
                    // boxes.
                    if (f == window || !f.Visible || !f.Modal)
                    {
                        continue;
                    }
                    List<Button> buttons = Controls(f).OfType<Button>().ToList();
                    // Choices are tried in the order given, and the "&" mnemonic markers are
                    // stripped before comparing. A box with Yes and No is answered Yes; a box with
                    // only OK is answered OK. A box with neither is left open and looked at again
                    // on the next tick.
                    Button answer = choices.Select(c => buttons.FirstOrDefault(b => b.Text.Replace("&", "") == c)).FirstOrDefault(b => b != null);
                    if (answer != null)
                    {
                        FieldInfo monoText = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Reads the private msgbox_text field when the box's type has one;
                        // otherwise it joins the texts of all the box's labels.
                        seen.Add(monoText != null ? (string)monoText.GetValue(f) : string.Join(" ", Controls(f).OfType<Label>().Select(l => l.Text)));
                        answer.PerformClick();
                        if (answer.Text == "OK")
                        {
                            // BeginInvoke queues the close until after the click returns, so the
                            // box finishes closing before its owner does. The last recorded text
                            // is therefore the closing note.
                            window.BeginInvoke(new Action(window.Close));
                        }
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Shows the dialog as the views do, answers its questions with Yes and its notes with OK;
        /// returns the message texts.
        /// </summary>
        static List<string> ShowAnswering(Form dialog)
        {
            var seen = new List<string>();
            // On the UI thread, as the views show it.
            UiThread.Do(() =>
            {
                // Disposing the timer at the end of the using block stops it, so it stops
                // answering once ShowDialog returns.
                using (Answering(dialog, seen, "Yes", "OK"))
                {
                    dialog.ShowDialog();
                }
            });
            return seen;
        }

        /// <summary>
        /// Walks the whole control tree depth first, yielding each parent before its children.
        /// </summary>
        static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Controls(c))
                {
                    yield return d;
                }
            }
        }

        static UpgradeView NewUpgradeView(PeripheralInfo node, UpgradeType type)
        {
            // The controller creates its view on the UI thread; PeripheralInfo and UpgradeType are
            // set before the dialog is shown, which is when the upgrade uses them.
            return UiThread.Do(() =>
            {
                var controller = new UpgradeController();
                var view = (UpgradeView)controller.View;
                view.PeripheralInfo = node;
                view.UpgradeType = type;
                return view;
            });
        }

        /// <summary>The dialog for the stand-in DDA unit, with its address and credentials.</summary>
        static UpgradeView NewUnitUpgradeView(PeripheralInfo unit, UpgradeType type, string localDriverPath = null)
        {
            UpgradeView view = NewUpgradeView(unit, type);
            view.RemoteIpAddress = "127.0.0.1";
            view.RemoteUser = DdaUnitFixture.User;
            view.RemotePasswd = DdaUnitFixture.Passwd;
            view.LocalDriverPath = localDriverPath;
            return view;
        }

        /// <summary>
        /// A GallaDor board as the device refresh leaves it in its chassis slot (Standard and
        /// GallaDor): the runtime's row, the firmware in Firmware/ for it (if any), and its PCI device.
        /// </summary>
        static PeripheralInfo GallaDorBoard(string serial)
        {
            // Refreshes the device database first, so that LoadDeviceInfo returns the boards
            // present now.
            GallaDorNativeMethods.GallaDor_UpdateDeviceInfo(true);
            GallaDorDeviceModel model = GallaDorDBAccess.LoadDeviceInfo().Single(d => d.SerialNumber == serial);
            // Keeps the part between "\Enum\" and "\Device". For example, a path ending in
            // "\Enum\PCI\VEN_1E2A&DEV_7506&SUBSYS_75061E2A&REV_01\5&2A6B0C3&0&0028\Device
            // Parameters" gives "PCI\VEN_1E2A&DEV_7506&SUBSYS_75061E2A&REV_01\5&2A6B0C3&0&0028".
            string instance = model.RegistryCfgPath.Split(new[] { "\\Enum\\", "\\Device" }, StringSplitOptions.None)[1];
            // The controller and its device view are made on the main window's UI thread.
            UiThread.Do(() => DeviceController.Instance).PCIDeviceList = new List<PCIDeviceInfo> { new PCIDeviceInfo { Instance = instance } };
            // LatestAvailableFirmware is null when no local package matches the board's VID and
            // PID. SingleOrDefault throws if two packages match.
            return new PeripheralInfo
            {
                Type = PeripheralType.Standard | PeripheralType.GallaDor, Tag = model, Model = model.Model, Name = model.AliasName,
                LatestAvailableFirmware = DeviceController.GetAllLocalFirmwareInfo().SingleOrDefault(f => f.Info.TargetVID == model.VID && f.Info.TargetPID == model.PID),
            };
        }

        /// <summary>Bytes of the stand-in board's flash file.</summary>
        static byte[] Flash(string serial, long offset, int length)
        {
            // Reads length bytes from the board's flash.bin, starting at offset.
            using (var fs = File.OpenRead(Path.Combine(Stubs, "run", "boards", serial, "flash.bin")))
            {
                var data = new byte[length];
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Read(data, 0, length);
                return data;
            }
        }

        static byte[] Image(PeripheralInfo node)
        {
            // Unpacks the node's package to its raw image, which is the bytes the flash must then
            // hold; the header info is not used.
            return FirmwareUltility.DePackage(((FirmwareFileInfo)node.LatestAvailableFirmware).Path, out IxvoBexFirmwareInfo info).ToArray();
        }

        [Fact]
        public void FdfPackageRoundTripsAndRefusesATamperedImage()
        {
            string dir = Path.Combine(Path.GetTempPath(), "beldevia-upgrade-tests");
            Directory.CreateDirectory(dir);
            string raw = Path.Combine(dir, "image.bin"), fdf = Path.Combine(dir, "image.fdf");
            var image = new byte[70001];
            // A fixed seed makes the 70001 random bytes the same on every run.
            new Random(7).NextBytes(image);
            File.WriteAllBytes(raw, image);
            FirmwareUltility.Package(raw, fdf, new IxvoBexFirmwareInfo { Rev = 13, TargetVID = 0x1E2A, TargetPID = 0x5320, FlashType = "SPI", FlashStartAddress = "8388608" });

            Assert.Equal(image, FirmwareUltility.DePackage(fdf, out IxvoBexFirmwareInfo info).ToArray());
            Assert.Equal(13, FirmwareUltility.GetPackInfo(fdf).Rev);
            Assert.True(FirmwareUltility.Check(fdf));

            byte[] file = File.ReadAllBytes(fdf);
            // Flips one bit in the file past its first 4096 bytes. Check must then fail and
            // DePackage must refuse the file.
            file[4096 + 1234] ^= 0x40;
            File.WriteAllBytes(fdf, file);
            Assert.False(FirmwareUltility.Check(fdf));
            Assert.Equal("Invalid firmware file.", Assert.Throws<Exception>(() => FirmwareUltility.DePackage(fdf, out info)).Message);
        }

        [Fact]
        public void SpiFirmwareUpgradeProgramsTheFlashAndReloadsTheBoard()
        {
            PeripheralInfo board = GallaDorBoard("JY5320A0001");
            UpgradeView view = NewUpgradeView(board, UpgradeType.UpgradeFirmware);

            List<string> messages = ShowAnswering(view);

            Assert.Equal(DialogResult.OK, view.DialogResult);
            byte[] image = Image(board);
            // The image must sit at offset 0x800000 of the board's flash file.
            Assert.Equal(image, Flash("JY5320A0001", 0x800000, image.Length));
            Assert.Equal("Firmware upgrade and reload succeeded.", messages.Last());
        }

        [Fact]
        public void BpiFirmwareUpgradeProgramsAnOddLengthImage()
        {
            PeripheralInfo board = GallaDorBoard("JY7506B0002");
            UpgradeView view = NewUpgradeView(board, UpgradeType.UpgradeFirmware);

            ShowAnswering(view);

            Assert.Equal(DialogResult.OK, view.DialogResult);
            byte[] image = Image(board);
            // Guards the case the test is named for: if the image had even length, the test would
            // not cover an odd-length write.
            Assert.Equal(1, image.Length % 2);
            Assert.Equal(image, Flash("JY7506B0002", 0x3800000L * 2, image.Length));
        }

        [Fact]
        public void ManualUpgradeChecksTheFpgaIdCodeThenWritesTheGoldImageBoard()
        {
            PeripheralInfo gold = GallaDorBoard("JY1010G0003");
            Assert.True(((GallaDorDeviceModel)gold.Tag).isGoldImage());
            string path = Path.Combine(Application.StartupPath, "Firmware", "PXIe7811_R2_GoldRecovery.fdf");
            IxvoBexFirmwareInfo info = FirmwareUltility.GetPackInfo(path);
            using (var dialog = new ManualUpgradeFirmware(gold))
            {
                MethodInfo check = typeof(ManualUpgradeFirmware).GetMethod("CheckFirmwareIDCode", BindingFlags.NonPublic | BindingFlags.Instance);
                // An ID code that does not match the board returns false; the code named in the
                // package header returns true.
                Assert.False((bool)check.Invoke(dialog, new object[] { 0x364C093u }));
                Assert.True((bool)check.Invoke(dialog, new object[] { info.TargetFPGAIdCode }));
                // The checks closed the board again, so another program can open it alone.
                GallaDorDeviceModel model = (GallaDorDeviceModel)gold.Tag;
                // Opening with the exclusive flag set succeeds only if the checks above released
                // the board.
                IntPtr alone = GallaDorNativeMethods.GallaDor_InitEx((uint)model.VID, (uint)model.PID, model.AliasName, true);
                Assert.NotEqual(IntPtr.Zero, alone);
                GallaDorNativeMethods.GallaDor_Close(alone);
            }
            // As the board view goes on once the dialog accepted the package (made for another PID).
            gold.LatestAvailableFirmware = new FirmwareFileInfo { Info = info, Path = path };

            // The first message is the critical warning, which the timer answers Yes.
            List<string> messages = ShowAnswering(NewUpgradeView(gold, UpgradeType.ManualUpgradeFirmware));

            Assert.StartsWith("Critical warning", messages.First());
            Assert.Equal("Firmware upgrade and reload succeeded.", messages.Last());
            byte[] image = Image(gold);
            Assert.Equal(image, Flash("JY1010G0003", 0x800000, image.Length));
        }

        [Fact]
        public void LowcostUSBFirmwareUpgradeWritesTheImageThroughTheLoader()
        {
            GallaDorNativeMethods.GallaDor_UpdateDeviceInfo(true);
            JYUSBDeviceModel model = JYUSBDBAccess.LoadDeviceInfo().Single(d => d.SerialNumber == "JY8262U0004");
            LowcostUSBFirmwareFileInfo firmware = DeviceController.GetAllLocalLowcostUSBFirmwareInfo().Single(f => f.Info.TargetPID == model.PID);
            var node = new PeripheralInfo { Type = PeripheralType.LowcostUSB, Tag = model, Model = model.Model, Name = model.AliasName, LatestAvailableFirmware = firmware };

            List<string> messages = ShowAnswering(NewUpgradeView(node, UpgradeType.UpgradeFirmware));

            Assert.Equal("Firmware upgrade succeeded. Please unplug and replug the device cable.", messages.Last());
            byte[] image = LowcostUSBFirmwareUtility.DePackage(firmware.Path, out LowcostUSBFirmwareInfo info);
            // The low-cost USB image is expected at the start of the flash file, offset 0.
            Assert.Equal(image, Flash("JY8262U0004", 0, image.Length));
        }

        [Fact]
        public void FirmwareUpgradeThatProgramsNothingReportsTheFailure()
        {
            const string failed = "Firmware upgraded failed, please check the log for detail.";
            string shipped = Path.Combine(Application.StartupPath, "Firmware", "PXIe5320_R13.fdf");

            // A low-cost USB board that another program holds open.
            GallaDorNativeMethods.GallaDor_UpdateDeviceInfo(true);
            JYUSBDeviceModel usb = JYUSBDBAccess.LoadDeviceInfo().Single(d => d.SerialNumber == "JY8262U0004");
            var usbNode = new PeripheralInfo { Type = PeripheralType.LowcostUSB, Tag = usb, Model = usb.Model, Name = usb.AliasName,
                LatestAvailableFirmware = DeviceController.GetAllLocalLowcostUSBFirmwareInfo().Single(f => f.Info.TargetPID == usb.PID) };
            // While this handle is held, the upgrade cannot open the board; the finally block
            // releases it even when the assertion fails.
            IntPtr held = GallaDorNativeMethods.GallaDor_Init_WithAliasName((uint)usb.VID, (uint)usb.PID, usb.AliasName);
            try
            {
                // Skip(1) drops the first recorded message and keeps the error box and the failure
                // note that follow it.
                Assert.Equal(new[] { "Error open device failed!", failed }, ShowAnswering(NewUpgradeView(usbNode, UpgradeType.UpgradeFirmware)).Skip(1));
            }
            finally
            {
                GallaDorNativeMethods.GallaDor_Close(held);
            }

            // A GallaDor package whose header names a flash type the board has none of.
            PeripheralInfo board = GallaDorBoard("JY5320A0001");
            string dir = Path.Combine(Path.GetTempPath(), "beldevia-upgrade-tests");
            Directory.CreateDirectory(dir);
            string raw = Path.Combine(dir, "nor.bin"), fdf = Path.Combine(dir, "nor.fdf");
            File.WriteAllBytes(raw, new byte[4096]);
            var header = new IxvoBexFirmwareInfo { Rev = 14, TargetVID = 0x1E2A, TargetPID = 0x5320, FlashType = "NOR", FlashStartAddress = "8388608" };
            // The header names a NOR flash type, which the board does not have, so the upgrade
            // stops at the flash type check.
            FirmwareUltility.Package(raw, fdf, header);
            board.LatestAvailableFirmware = new FirmwareFileInfo { Info = header, Path = fdf };
            Assert.Equal(new[] { "Error flash type in update file", failed }, ShowAnswering(NewUpgradeView(board, UpgradeType.UpgradeFirmware)).Skip(1));

            // A package damaged after it was listed: its image no longer matches its header.
            byte[] damaged = File.ReadAllBytes(shipped);
            damaged[4096 + 100] ^= 0x40;
            // Overwrites nor.fdf with a copy of the shipped package that has one bit flipped past
            // its first 4096 bytes. GetPackInfo still reads its header, but the upgrade fails.
            File.WriteAllBytes(fdf, damaged);
            board.LatestAvailableFirmware = new FirmwareFileInfo { Info = FirmwareUltility.GetPackInfo(fdf), Path = fdf };
            Assert.Equal(new[] { failed }, ShowAnswering(NewUpgradeView(board, UpgradeType.UpgradeFirmware)).Skip(1));

            // A DDA unit that refuses a package made for another model.
            var unit = new PeripheralInfo
            {
                Type = PeripheralType.Remote, Model = "DDA-5850", Name = "DDA0",
                LatestAvailableFirmware = new FirmwareFileInfo { Info = FirmwareUltility.GetPackInfo(shipped), Path = shipped },
            };
            // The unit gets the shipped package, which is built for a different model, and only
            // the closing note is checked.
            Assert.Equal(failed, ShowAnswering(NewUnitUpgradeView(unit, UpgradeType.UpgradeFirmware)).Last());
        }

        /// <summary>
        /// The PXIe-7506 as the refresh describes it for a driver upgrade: its installed driver
        /// (local list) and the newer one the update server offers.
        /// </summary>
        static PeripheralInfo DriverNode()
        {
            // The local list holds the installed driver. The remote one comes from the update
            // server, and Result blocks until that request finishes.
            DriverVersionsData local = DriverManager.GetLocalDriverVersionData("JYPXIe7506");
            DriverVersionsData remote = DriverManager.GetRemoteDriverVersionData("JYPXIe7506").Result;
            return new PeripheralInfo
            {
                Type = PeripheralType.Standard | PeripheralType.GallaDor, Model = "PXIe-7506", Name = "PXIe7506_0",
                LocalDriverInfo = local, LocalLatestDriverVersion = VersionUtility.GetLatestDriverVersionData(local, "PXIe-7506", 1),
                RemoteDriverInfo = remote, RemoteLatestDriverVersion = VersionUtility.GetLatestDriverVersionData(remote, "PXIe-7506", 1),
            };
        }

        [Fact]
        public void DriverUpgradeDownloadsUninstallsAndInstalls()
        {
            // The installer leaves its LocalDriverInfos entry in the program folder; put back after.
            string entry = Path.Combine(Application.StartupPath, "LocalDriverInfos", "JYPXIe7506.json");
            // Keeps the shipped entry so the finally block can restore it after the installer
            // rewrites it.
            string shipped = File.ReadAllText(entry);
            try
            {
                UpgradeView view = NewUpgradeView(DriverNode(), UpgradeType.UpgradeDriver);

                List<string> messages = ShowAnswering(view);

                Assert.Equal("Upgrade driver [ JYPXIe7506 ] to  V2.1.0 has been completed.", messages.Last());
                Assert.Equal("2.1.0", Utility.GetVersionOfInstalledSoftware("JYPXIe7506"));
                // After the refresh the board view then runs, its node has driver 2.1.0, the newest
                // the update server offers, once the refresh has looked its drivers up.
                RefreshTests.Refresh(false);
                PeripheralInfo board = null;
                // Walks from the first root through three levels of first children to the
                // chassis's children. It waits up to 60 s until the PXIe-7506 node has its remote
                // driver version.
                UiThread.WaitFor(() => (board = DeviceNode.GetRootNodes()[0].Child[0].Child[0].Child.Single(n => (n.Tag as PeripheralInfo)?.Model == "PXIe-7506").Tag as PeripheralInfo).RemoteLatestDriverVersion != null, 60000);
                Assert.Equal(("V2.1.0", "V2.1.0"), (((SingleDriverVersion)board.LocalLatestDriverVersion).Version, ((SingleDriverVersion)board.RemoteLatestDriverVersion).Version));
            }
            finally
            {
                File.WriteAllText(entry, shipped);
                // Runs the setup script under STUBS with bash, so later tests find the starting
                // driver state again.
                Run("bash", Path.Combine(Stubs, "pxisa", "setup.sh"));
            }
        }

        [Fact]
        public void DriverDownloadAbortedLeavesTheInstalledDriver()
        {
            UpgradeView view = NewUpgradeView(DriverNode(), UpgradeType.UpgradeDriver);
            // The user presses Abort as soon as the download shows.
            TextBox detail = Controls(view).OfType<TextBox>().Single(t => t.Name == "tbDetail");
            bool pressed = false;
            // The pressed flag makes sure Abort is clicked once, on the first detail text that
            // starts with "Downloading driver".
            detail.TextChanged += (s, e) =>
            {
                if (!pressed && detail.Text.StartsWith("Downloading driver"))
                {
                    pressed = true;
                    Controls(view).OfType<Button>().Single(b => b.Name == "btAbort").PerformClick();
                }
            };

            List<string> messages = ShowAnswering(view);

            // messages[0] is the opening question; messages[1] is the abort confirmation, which
            // the timer answers Yes.
            Assert.Equal("Sure to abort?", messages[1]);
            Assert.Equal("Upgrade driver [ JYPXIe7506 ] to  V2.1.0 has been failed or cancelled.", messages.Last());
            // Aborting during the download leaves the installed driver at 2.0.1.
            Assert.Equal("2.0.1", Utility.GetVersionOfInstalledSoftware("JYPXIe7506"));
        }

        [Fact]
        public void RuntimeUpgradeWhoseDownloadFailsSaysSo()
        {
            // Loads the software list; SoftwareInfos is shared state, so the changed URL is
            // restored in finally.
            SoftwareManager.UpdateVersion();
            SoftwareVersion latest = SoftwareManager.SoftwareInfos["GallaDorRuntime"].Versions.Last();
            string url = latest.DownloadUrl;
            // An installer the update server does not have.
            latest.DownloadUrl = url.Replace(".exe", "-missing.exe");
            try
            {
                // The dialog takes a runtime upgrade without a board.
                List<string> messages = ShowAnswering(NewUpgradeView(null, UpgradeType.UpgradeGallaDorRuntime));

                // With no board the dialog still runs, and the failed download ends in the "failed
                // or cancelled" note.
                Assert.Equal("Upgrade [GallaDorRuntime] to  1.3.0 has been failed or cancelled.", messages.Last());
            }
            finally
            {
                latest.DownloadUrl = url;
            }
        }

        [Fact]
        public void RemoteDriverUpgradeInstallsTheUnitSidePackageOverSsh()
        {
            string installed = "/home/ddaadmin/ZALBERIO/driver/VERSION";
            // Deleting the VERSION file first means a later read shows only what this run
            // installed.
            File.Delete(installed);
            DriverVersionsData remote = DriverManager.GetRemoteDriverVersionData("JYDDA5850").Result;
            var unit = new PeripheralInfo
            {
                Type = PeripheralType.Remote, Model = "DDA-5850", Name = "DDA0",
                RemoteDriverInfo = remote, RemoteLatestDriverVersion = VersionUtility.GetLatestDriverVersionData(remote, "DDA-5850", 0x30002),
            };
            // The package the installed JYDDA5850 driver ships, as DDAInfoView finds it.
            UpgradeView view = NewUnitUpgradeView(unit, UpgradeType.UpgradeRemoteDriver, "/SeeSharp/ZALBERIO/Hardware/JYDDA5850/driver/DDA/JYDDA5850_V1.3.0.tar.gz");
            // The version in the broken package's file name shows up as 9.9.9 in the dialog's
            // notes.
            string broken = Path.Combine(Path.GetTempPath(), "beldevia-upgrade-tests", "JYDDA5850_V9.9.9.tar.gz");
            try
            {
                List<string> messages = ShowAnswering(view);

                Assert.Equal("Upgrade remote driver to 1.3.0 has been completed..", messages.Last());
                Assert.Equal("1.3.0", File.ReadAllText(installed).Trim());

                // A package that does not unpack on the unit: its driver stays, and the dialog says so.
                Directory.CreateDirectory(Path.GetDirectoryName(broken));
                File.WriteAllText(broken, "not a tarball");
                messages = ShowAnswering(NewUnitUpgradeView(unit, UpgradeType.UpgradeRemoteDriver, broken));
                Assert.Equal("Upgrade remote driver to 9.9.9 has been failed or cancelled.", messages.Last());
                // After the failed unpack, the unit still reports the 1.3.0 installed before it.
                Assert.Equal("1.3.0", File.ReadAllText(installed).Trim());

                // A password the unit refuses.
                view = NewUnitUpgradeView(unit, UpgradeType.UpgradeRemoteDriver, broken);
                view.RemotePasswd = "wrong";
                Assert.Equal("Upgrade remote driver to 9.9.9 has been failed or cancelled.", ShowAnswering(view).Last());
            }
            finally
            {
                // The unit goes back to its own driver; the DDA service notices within seconds.
                File.Delete(installed);
                File.Delete(broken);
                // Polls every 200 ms, for at most 10 s, until no unit reports 1.3.0. A later test
                // then starts from the unit's own driver.
                for (DateTime until = DateTime.Now.AddSeconds(10); DateTime.Now < until && RemoteGallaDorDevice.GetDeviceList().Any(u => u.TargetDriverVersion == "1.3.0");)
                {
                    Thread.Sleep(200);
                }
            }
        }

        [Fact]
        public void BatchUpgradeProgramsAnSpiAndABpiBoard()
        {
            string spi = Path.Combine(Application.StartupPath, "Firmware", "PXIe5320_R13.fdf");
            string bpi = Path.Combine(Application.StartupPath, "Firmware", "PXIe7506_R6.fdf");
            // What the board's driver keeps in its registry key: the BPI board has the P30 flash.
            string bpiKey = @"SYSTEM\CurrentControlSet\Enum\PCI\VEN_1E2A&DEV_7506&SUBSYS_75061E2A&REV_01\5&2A6B0C3&0&0028\Device Parameters";
            // The BPI board's key is created for this test with FlashType "0" and is deleted in
            // finally.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(bpiKey).SetValue("FlashType", "0");
            try
            {
                var batch = new GallaDor.Flash.BatchUpgradeTask();
                batch.UpgradeFirmwareInfo.Add(new GallaDor.Flash.BatchUpgradeDeviceListInfo { DeviceName = "PXIe5320_0", VID = 0x1E2A, PID = 0x5320, FirmwareFilePath = spi, RegistryPath = @"SYSTEM\CurrentControlSet\Enum\PCI\VEN_1E2A&DEV_5320&SUBSYS_53201E2A&REV_01\5&2A6B0C3&0&0020\Device Parameters" });
                batch.UpgradeFirmwareInfo.Add(new GallaDor.Flash.BatchUpgradeDeviceListInfo { DeviceName = "PXIe7506_0", VID = 0x1E2A, PID = 0x7506, FirmwareFilePath = bpi, RegistryPath = bpiKey });
                batch.Start();
                // Polls every 10 ms with no time limit until every entry reports TaskDone.
                while (!batch.UpgradeFirmwareInfo.All(r => r.TaskDone))
                {
                    Thread.Sleep(10);
                }
                batch.CheckStatus();
                // CheckStatus runs after every task is done, and each entry must then report
                // "Done".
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
            // Searches all nested controls; if no control has the name, indexing [0] throws.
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
                    // OK saves the settings: the two cleared boxes turn firmware and GallaDor
                    // checks off, while driver and BELDEVIA checks stay on.
                    Find<Button>(dialog, "btOK").PerformClick();
                }
                Assert.False(UpgradeConfig.FirmwareUpgradeEnabled);
                // With the firmware check off, no local firmware packages are listed.
                Assert.Empty(DeviceController.GetAllLocalFirmwareInfo());
                Assert.False(UpgradeConfig.GallaDorUpgradeEnabled);
                Assert.True(UpgradeConfig.DriverUpgradeEnabled);
                Assert.True(UpgradeConfig.BELDEVIAUpgradeEnabled);
                using (var again = new UpgradeConfig())
                {
                    again.Show();
                    Application.DoEvents();
                    // A new dialog loads its boxes from the saved settings.
                    Assert.False(Find<CheckBox>(again, "cbCheckFwUpgrade").Checked);
                    Assert.True(Find<CheckBox>(again, "cbCheckDriverUpgrade").Checked);
                }

                File.WriteAllLines(file, File.ReadAllLines(file).Where(l => !l.StartsWith("FirmwareUpgradeEnabled=")));
                // The property is read from the file again, and a missing line counts as on: false
                // before this edit, true after it.
                Assert.True(UpgradeConfig.FirmwareUpgradeEnabled);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}
