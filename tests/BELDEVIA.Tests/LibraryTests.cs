/*
 * Exercises three libraries directly, without the UI: the generic ring buffer's counting and
 * wrap-around across arrays, 2-D arrays and unmanaged memory; the DorreTor trigger-line routing
 * rules and software-line levels; and the service installer and PCI enumeration helpers. Trigger
 * routes live in the module behind the library rather than in each DorreTorTask, so each trigger
 * test clears every route before and after its work. Input levels are fed through files under the
 * directory named by the STUBS environment variable. One test reads a level back through the
 * SELVAFEN native calls to check that the DorreTor layer reached the module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BELDEVIA.Util;
using DorreTor;
using JYPXIe2315;
using RENROVEL.InstallerHelper;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// The library parts: 001 ring buffer, 002 DorreTor trigger API, 003 installer helpers, on the
    /// stand-ins (pxiesys.ini, trigger library, service table, PCI device list).
    /// </summary>
    [Collection("host")]
    public class LibraryTests
    {
        [Fact]
        public void RingBufferWrapsAroundAndRefusesTooMuchOrTooLittle()
        {
            // With capacity 8, enqueuing six and dequeuing four leaves 5 and 6 near the end of the
            // slots, so the next five values must wrap around.
            CircularBufferEx<int> buffer = new CircularBufferEx<int>(8);
            Assert.Equal(6, buffer.Enqueue(new[] { 1, 2, 3, 4, 5, 6 }));
            int[] got = new int[8];
            Assert.Equal(4, buffer.Dequeue(ref got, 4));
            Assert.Equal(5, buffer.Enqueue(new[] { 7, 8, 9, 10, 11 }));
            // CurrentCapacity is the free room: 8 slots minus the 7 held (5, 6, then 7 to 11)
            // leaves 1.
            Assert.Equal(1, buffer.CurrentCapacity);
            // Two values do not fit into one free slot, so the whole enqueue is refused with -1
            // and nothing is stored, as the later dequeue of exactly seven shows.
            Assert.Equal(-1, buffer.Enqueue(new[] { 12, 13 }));
            // Asking for 8 when 7 are held is likewise refused with -1 rather than giving a
            // partial read.
            Assert.Equal(-1, buffer.Dequeue(ref got, 8));
            // A count of 0 takes everything held: all 7 come out, in order across the wrap.
            Assert.Equal(7, buffer.Dequeue(ref got, 0));
            Assert.Equal(new[] { 5, 6, 7, 8, 9, 10, 11 }, got.Take(7));
            Assert.Equal(0, buffer.NumOfElement);
            // On an empty buffer even a count of 0 returns -1.
            Assert.Equal(-1, buffer.Dequeue(ref got, 0));
            buffer.Dispose();
        }

        [Fact]
        public void RingBufferMovesSlicesMatricesAndUnmanagedMemory()
        {
            CircularBufferEx<short> buffer = new CircularBufferEx<short>(6);
            // Filling and draining four of six slots moves the start forward, so the following
            // writes wrap.
            buffer.Enqueue(new short[] { 9, 9, 9, 9 });
            short[] skip = new short[4];
            buffer.Dequeue(ref skip, 4);
            // The count argument takes only the first two values, so the 99 is left out.
            Assert.Equal(2, buffer.Enqueue(new short[] { 1, 2, 99 }, 2));
            // Offset 1 with count 2 skips the leading 99 and stores 3 and 4, so the buffer now
            // holds 1, 2, 3, 4.
            Assert.Equal(2, buffer.Enqueue(new short[] { 99, 3, 4 }, 1, 2));
            short[,] matrix = new short[2, 2];
            // Count 0 fills the 2x2 matrix from all four held values in row-major order.
            Assert.Equal(4, buffer.Dequeue(ref matrix, 0));
            Assert.Equal(new short[,] { { 1, 2 }, { 3, 4 } }, matrix);

            buffer.Enqueue(new short[,] { { 5, 6 }, { 7, 8 } });
            // A 2-D source is read flattened in row-major order: offset 1, count 1 takes only the
            // 9, leaving 5, 6, 7, 8, 9 held.
            buffer.Enqueue(new short[,] { { 99, 9 }, { 99, 99 } }, 1, 1);
            IntPtr memory = Marshal.AllocHGlobal(6 * sizeof(short));
            // The five values go out to the unmanaged block and come straight back in with the
            // same offset and count, so the buffer again holds 5 to 9 and the block can be freed.
            Assert.Equal(5, buffer.Dequeue(memory, 1, 5));
            Assert.Equal(5, buffer.Enqueue(memory, 1, 5));
            Marshal.FreeHGlobal(memory);
            short[] flat = new short[6];
            // The offset applies to the destination: flat[1] to flat[3] receive 5, 6, 7 and the
            // other slots stay 0.
            Assert.Equal(3, buffer.Dequeue(ref flat, 1, 3));
            short[,] rest = new short[2, 2];
            // Offset 2 in the flattened 2x2 matrix is rest[1,0], so 8 and 9 land in the second
            // row.
            Assert.Equal(2, buffer.Dequeue(ref rest, 2, 2));
            Assert.Equal(new short[] { 0, 5, 6, 7, 0, 0 }, flat);
            Assert.Equal(new short[,] { { 0, 0 }, { 8, 9 } }, rest);
            buffer.Clear();
            Assert.Equal(6, buffer.CurrentCapacity);
        }

        [Fact]
        public void DorreTorListsTheSystemModulesAndRefusesAnUnknownOne()
        {
            Assert.Equal(new[] { "PXI1Slot1", "PXI2Slot1" }, DorreTorDevice.GetAllSystemModuleName());
            // GetInstance hands out one cached object per module name.
            Assert.Same(DorreTorDevice.GetInstance("PXI2Slot1"), DorreTorDevice.GetInstance("PXI2Slot1"));
            // Assert.Throws matches the exact type, so the library must throw System.Exception
            // itself for an unknown module, not a subclass of it.
            Assert.Throws<Exception>(() => DorreTorDevice.GetInstance("PXI9Slot1"));
        }

        [Fact]
        public void DorreTorRoutesAreSetReadBackAndCleared()
        {
            DorreTorLines lines = new DorreTorTask("PXI2Slot1").Lines;
            // Routes persist in the module across DorreTorTask objects and across tests, so every
            // line is cleared at the start and the end.
            lines.ClearAllRoutes();
            lines[DorreTorLine.PXI_Trig2].Route = DorreTorLineRoute.RouteFrom_Trig_In_Out;
            lines[DorreTorLine.PXI_Trig6].Route = DorreTorLineRoute.SoftwareOut;
            Assert.Equal(DorreTorLineRoute.RouteFrom_Trig_In_Out, lines[DorreTorLine.PXI_Trig2].Route);
            Assert.Equal(DorreTorLineRoute.SoftwareOut, lines[DorreTorLine.PXI_Trig6].Route);
            lines.ClearAllRoutes();
            // Every line of the enum must read None after the clear, not only the two that were
            // set.
            Assert.All(Enum.GetValues(typeof(DorreTorLine)).Cast<DorreTorLine>(), l => Assert.Equal(DorreTorLineRoute.None, lines[l].Route));
        }

        [Fact]
        public void DorreTorRefusesRoutesTheHardwareCannotMake()
        {
            DorreTorLines lines = new DorreTorTask("PXI2Slot1").Lines;
            lines.ClearAllRoutes();
            // A PXI line cannot take its source from another PXI line, and TRIG cannot be routed
            // from itself.
            Assert.Throws<Exception>(() => lines[DorreTorLine.PXI_Trig1].Route = DorreTorLineRoute.RouteFrom_PXI_Trig3);
            Assert.Throws<Exception>(() => lines[DorreTorLine.Trig_In_Out].Route = DorreTorLineRoute.RouteFrom_Trig_In_Out);

            // TRIG fed by a PXI line cannot feed one; TRIG feeding a PXI line cannot be changed.
            lines[DorreTorLine.Trig_In_Out].Route = DorreTorLineRoute.RouteFrom_PXI_Trig5;
            Assert.Throws<Exception>(() => lines[DorreTorLine.PXI_Trig2].Route = DorreTorLineRoute.RouteFrom_Trig_In_Out);
            lines[DorreTorLine.Trig_In_Out].Route = DorreTorLineRoute.None;
            lines[DorreTorLine.PXI_Trig2].Route = DorreTorLineRoute.RouteFrom_Trig_In_Out;
            Assert.Throws<Exception>(() => lines[DorreTorLine.Trig_In_Out].Route = DorreTorLineRoute.SoftwareIn);
            // The refused change leaves TRIG's own route at None; feeding PXI_Trig2 does not show
            // as a route of TRIG itself.
            Assert.Equal(DorreTorLineRoute.None, lines[DorreTorLine.Trig_In_Out].Route);
            lines.ClearAllRoutes();
        }

        [Fact]
        public void DorreTorValuesWorkOnSoftwareLinesOnly()
        {
            DorreTorLines lines = new DorreTorTask("PXI2Slot1").Lines;
            lines.ClearAllRoutes();
            // The file named after the module under STUBS/run/trig holds the input levels the
            // library reports for software-in lines; it is deleted in finally so later tests read
            // no level.
            string levels = Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "run", "trig", "PXI2Slot1");
            Directory.CreateDirectory(Path.GetDirectoryName(levels));
            File.WriteAllText(levels, "0x2");
            try
            {
                lines[DorreTorLine.PXI_Trig1].Route = DorreTorLineRoute.SoftwareIn;
                Assert.True(lines[DorreTorLine.PXI_Trig1].Value);
            }
            finally
            {
                File.Delete(levels);
            }
            lines[DorreTorLine.Trig_In_Out].Route = DorreTorLineRoute.SoftwareOut;
            lines[DorreTorLine.Trig_In_Out].Value = true;
            IntPtr sm = IntPtr.Zero;
            bool level = false;
            // The level is read back through a separate native handle on the same module, so the
            // DorreTor write must have reached the module.
            SELVAFENNativeMethods.SELVAFEN_Trig_Open("PXI2Slot1", ref sm);
            SELVAFENNativeMethods.SELVAFEN_Trig_GetValue(sm, SELVAFEN_Trig_Lines.Trig_IN_Out, ref level);
            Assert.True(level);

            // PXI_Trig0 has no route after the clear, so reading its value throws; writing a value
            // to a software-in line throws too.
            Assert.Throws<Exception>(() => lines[DorreTorLine.PXI_Trig0].Value);
            Assert.Throws<Exception>(() => lines[DorreTorLine.PXI_Trig1].Value = true);
            lines.ClearAllRoutes();
        }

        [Fact]
        public void ServiceInstallerInstallsStopsAndUninstalls()
        {
            string binary = Path.GetTempFileName();
            ServiceInstaller installer = new ServiceInstaller();
            // A service left from an earlier run is removed first; the result is ignored because
            // there may be none.
            installer.UnInstallService("TestSvc");
            try
            {
                Assert.True(installer.InstallService(binary, "TestSvc", "Test Service", false));
                // A second install under the same name is refused.
                Assert.False(installer.InstallService(binary, "TestSvc", "Test Service", false));
                Assert.True(installer.StopService("TestSvc"));
                // Stopping succeeds once; the second stop, and any stop after the uninstall,
                // returns false.
                Assert.False(installer.StopService("TestSvc"));
                Assert.True(installer.UnInstallService("TestSvc"));
                Assert.False(installer.UnInstallService("TestSvc"));
                Assert.False(installer.StopService("TestSvc"));
                // The install from a path that does not exist reports false, yet the uninstall of
                // TestSvc2 below returns true, so an entry under that name is left and is removed
                // here.
                Assert.False(installer.InstallService(binary + ".missing", "TestSvc2", "Test Service 2"));
                Assert.True(installer.UnInstallService("TestSvc2"));
            }
            finally
            {
                File.Delete(binary);
            }
        }

        [Fact]
        public void PCIUtilityListsThePresentPCIDevices()
        {
            List<PCIDeviceInfo> devices = new List<PCIDeviceInfo>();
            // EnumeratePCIDevice fills the list passed in and reports success with true.
            Assert.True(PCIUtility.EnumeratePCIDevice(devices));
            // Single fails the test when the device is absent or listed twice; VID and PID compare
            // as upper-case hexadecimal strings.
            PCIDeviceInfo sm = devices.Single(d => d.VID == "1E2A" && d.PID == "3117" && d.PCIBus == 2);
            Assert.Equal("01", sm.RevID);
            Assert.Equal(0, sm.PCIDevice);
            Assert.Equal("ZALBERIO", sm.Vendor);
            Assert.Equal("PXIe-3117a System Module", sm.Desc);
            // The network device's address, device 31 and function 6, checks the device and
            // function numbers away from zero.
            PCIDeviceInfo nic = devices.Single(d => d.VID == "8086" && d.PID == "15B8");
            Assert.Equal(31, nic.PCIDevice);
            Assert.Equal(6, nic.PCIFunc);
        }
    }
}
