using System.Collections.Generic;
using System.Linq;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util;
using BELDEVIA.View;
using BrightIdeasSoftware;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// The device-tree refresh (DeviceController.UpdateDeviceList, as the device view starts it)
    /// on the stand-in host: pxiesys.ini/pxisys.ini, the PCI list, the PXISA system module
    /// driver, the databases the GallaDor runtime stand-in writes, the driver mapping, and the DDA
    /// unit the DDA service lists.
    /// </summary>
    [Collection("host")]
    public class RefreshTests : IClassFixture<DdaUnitFixture>
    {
        private readonly DdaUnitFixture _unit;

        public RefreshTests(DdaUnitFixture unit)
        {
            _unit = unit;
        }

        static DeviceNode AllDevices => DeviceNode.GetRootNodes()[0].Child[0];

        /// <summary>Each node below node as "indent name [type flags]".</summary>
        static List<string> Tree(DeviceNode node, string indent = "")
        {
            List<string> lines = new List<string>();
            foreach (DeviceNode child in UiThread.Do(() => node.Child.ToList()))
            {
                lines.Add(indent + child.DisplayName + " [" + (child.Tag is PeripheralInfo p ? p.Type.ToString() : child.Type.ToString()) + "]");
                lines.AddRange(Tree(child, indent + "  "));
            }
            return lines;
        }

        static string Uuid(DeviceNode remote)
        {
            return ((remote.Tag as PeripheralInfo).Tag as RemoteSystemModel).UUID;
        }

        /// <summary>The tree icon DeviceView gives the node.</summary>
        static string Icon(DeviceNode node)
        {
            OLVColumn name = UiThread.Field<OLVColumn>(DeviceView.Instance, "tvDeviceTreeColName");
            return UiThread.Do(() => (string)name.ImageGetter(node));
        }

        /// <summary>
        /// Runs one refresh of the local and remote devices, as DeviceView's Load does, and waits
        /// for its end. UpdateDeviceList drops a call while the one before still finishes, so the
        /// call is repeated until one starts. Without remote, only the local devices, as a board view
        /// refreshes them after an upgrade.
        /// </summary>
        internal static void Refresh(bool remote = true)
        {
            StartupTests.Main();
            UiThread.WaitFor(() =>
            {
                if (!DeviceController.Instance.IsRefreshing)
                {
                    DeviceController.Instance.UpdateDeviceList(true, true, true, true, remote, false);
                }
                return DeviceController.Instance.IsRefreshing;
            }, 60000);
            UiThread.WaitFor(() => !DeviceController.Instance.IsRefreshing, 60000);
        }

        [Fact]
        public void RefreshFindsTheChassisTheirModulesEachKindOfBoardAndTheDDAUnit()
        {
            Refresh();
            Assert.Equal(new[]
            {
                "PXIe-62590 \"Chassis1\" [Chassis]",
                "  1: PXIe-3117a \"Chassis1Slot1\" [SystemModule]",
                "  2: PXIe-5611 [Standard]",
                "  3: PXIe-5320 \"PXIe5320_0\" [Standard, GallaDor]",
                "  4: PXIe-7506 \"PXIe7506_0\" [Standard, GallaDor]",
                "  5: PXIe-1010 \"PXIe1010_0\" [Standard, GallaDor]",
                "PXIe-62301 \"Chassis2\" [Chassis]",
                "  1: PXIe-3117a \"Chassis2Slot1\" [SystemModule]",
                "PXI-6308 \"Chassis3\" [Chassis]",
                "  1: pxi-3950 \"Chassis3Slot1\" [SystemModule]",
                "  2: PXI-7432 [Standard]",
                "USB-8262 \"USB8262_0\" [LowcostUSB]",
                "PXIe-7811 [NoDriver]",
            }, Tree(AllDevices));
            SystemModuelInfo pxiModule = (SystemModuelInfo)AllDevices.Child[2].Child[0].Tag;
            Assert.Equal((12, 0, "PXI0::12::0::0"), (pxiModule.PCIBus, pxiModule.PCIDevice, pxiModule.AddressInfo));
            DeviceNode dda = UiThread.Do(() => DeviceNode.GetRootNodes()[1].Child.Single(n => Uuid(n) == _unit.Unit.UUID));
            Assert.Equal((NodeType.JYDDADevice, PeripheralType.Remote, "DDA-5850"), (dda.Type, (dda.Tag as PeripheralInfo).Type, (dda.Tag as PeripheralInfo).Model));
            Assert.Contains("127.0.0.1", ((dda.Tag as PeripheralInfo).Tag as RemoteSystemModel).IPAddressList);
            // Offered newer than installed: the PXIe-5320's firmware package (R13 for R12).
            DeviceNode board = AllDevices.Child[0].Child[2];
            UiThread.WaitFor(() => Icon(board) == "PeripheralPXI_Upgrade", 60000);
            // A driver older than the one offered, on a board with no firmware package: the
            // PXIe-1010's JYPXIe1010 1.0.3 (1.0.4 on the update server).
            DeviceNode driverBoard = AllDevices.Child[0].Child[4];
            UiThread.WaitFor(() => Icon(driverBoard) == "PeripheralPXI_Upgrade", 60000);
        }

        [Fact]
        public void SecondRefreshKeepsTheSameNodes()
        {
            Refresh();
            List<string> local = Tree(AllDevices);
            List<DeviceNode> remote = UiThread.Do(() => DeviceNode.GetRootNodes()[1].Child.ToList());
            int pciDevices = DeviceController.Instance.PCIDeviceList.Count;
            Refresh();
            Assert.Equal(local, Tree(AllDevices));
            Assert.Equal(pciDevices, DeviceController.Instance.PCIDeviceList.Count);
            // A remote unit found again keeps its node; none is listed twice.
            List<DeviceNode> again = UiThread.Do(() => DeviceNode.GetRootNodes()[1].Child.ToList());
            Assert.Equal(again.Count, again.Select(Uuid).Distinct().Count());
            Assert.All(again.Where(n => remote.Any(r => Uuid(r) == Uuid(n))), n => Assert.Contains(n, remote));
        }

        [Fact]
        public void GallaDorBoardNoLongerPresentIsShownOffline()
        {
            GallaDorDeviceModel gone = new GallaDorDeviceModel
            {
                VID = 0x1E2A, PID = 0x5320, SerialNumber = "JY5320A0099", AliasName = "PXIe5320_9", _model = "PXIe5320",
                Vendor = "ZALBERIO", PlatformType = "PXIe", SlotNumber = 7, FWREV = "R12", HWREV = "R2", Connected = false,
                RegistryCfgPath = @"SYSTEM\CurrentControlSet\Enum\PCI\VEN_1E2A&DEV_5320&SUBSYS_53201E2A&REV_01\5&2A6B0C3&0&0040\Device Parameters",
            };
            GallaDorDBAccess.SaveDeviceInfo(gone);
            try
            {
                Refresh();
                DeviceNode node = UiThread.Do(() => AllDevices.Child.Single(n => n.DisplayName == "PXIe-5320 \"PXIe5320_9\""));
                Assert.False(((node.Tag as PeripheralInfo).Tag as GallaDorDeviceModel).Connected);
                Assert.Equal("Peripheral_PXI_Disconnected", Icon(node));
            }
            finally
            {
                GallaDorDBAccess.DeleteDeviceInfo($"delete from DeviceInfo where ID={gone.ID}");
            }
        }
    }
}
