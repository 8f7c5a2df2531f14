/*
 * Drives the application's device tree through its own menu handlers on the UI thread, and checks
 * the detail views, dialogs, config files and database rows that result. The constructor starts
 * the application and waits for both roots and an idle refresh, so every test begins from a full
 * tree. Click selects a node, invokes the private mouse handler to open its context menu, checks
 * that the item belongs to the menu that opened, then posts the click so the test can answer any
 * modal dialog or message box. Tests that change shared files or the GallaDor database put them
 * back in finally blocks. Remote-unit tests key everything on the fixture unit's UUID and refresh
 * until the DDA service reports the change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using BELDEVIA.View;
using BrightIdeasSoftware;
using Newtonsoft.Json;
using SQLite;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// The device tree as the main window hosts it, on the stand-ins: the detail view of each kind
    /// of node and the tree's context menus, driven through DeviceView's own menu items.
    /// </summary>
    [Collection("host")]
    public class DeviceTreeTests : IClassFixture<DdaUnitFixture>
    {
        /// <summary>
        /// The fixture's remote unit; its UUID keys the DDA config entry, its database rows and the
        /// lookup of its node.
        /// </summary>
        private readonly DdaUnitFixture _unit;

        /// <summary>
        /// Used only to create the named event that the remote delete signals, so that the signal
        /// has an event to reach.
        /// </summary>
        [DllImport("kernel32")]
        private static extern IntPtr CreateEvent(IntPtr attributes, bool manualReset, bool initialState, string name);

        public DeviceTreeTests(DdaUnitFixture unit)
        {
            _unit = unit;
            StartupTests.Main();
            // Waits up to 60 s for the two roots to appear, then for the first refresh to end, so
            // no test acts on a half-built tree.
            UiThread.WaitFor(() => Tree.Roots.Cast<object>().Count() == 2, 60000);
            WaitIdle();
        }

        private static DeviceView View
        {
            get { return DeviceView.Instance; }
        }

        private static BELDEVIA.UserControls.CustomTreeListView Tree
        {
            get { return View.tvDevices; }
        }

        /// <summary>
        /// Reads a private member of DeviceView by name through UiThread; this is how the tests
        /// reach the menus, columns and dock panel.
        /// </summary>
        private static T Field<T>(string name)
        {
            return UiThread.Field<T>(View, name);
        }

        /// <summary>
        /// The first child of the first root; the local refresh puts chassis and boards under it,
        /// and its context menu holds the chassis management item.
        /// </summary>
        private static DeviceNode AllDevices
        {
            get { return DeviceNode.GetRootNodes()[0].Child[0]; }
        }

        /// <summary>
        /// The second root, under which the remote refresh puts the remote units.
        /// </summary>
        private static DeviceNode RemoteRoot
        {
            get { return DeviceNode.GetRootNodes()[1]; }
        }

        private static void WaitIdle()
        {
            // Polls on the UI thread for up to 60 s until no refresh is running.
            UiThread.WaitFor(() => !DeviceController.Instance.IsRefreshing, 60000);
        }

        /// <summary>Runs a refresh as the views do after a change (with the resource manager's
        /// rescan if asked), and waits for its end.</summary>
        private static void Refresh(bool local, bool remote, bool resourceManager = false)
        {
            // Waiting first keeps the loop below from taking a refresh that was already running
            // for the one it starts.
            WaitIdle();
            // The call is made again on each poll until a refresh is seen running, so a call that
            // starts none is retried rather than waited out as finished.
            UiThread.WaitFor(() =>
            {
                DeviceController.Instance.UpdateDeviceList(false, resourceManager, resourceManager, local, remote, false);
                return DeviceController.Instance.IsRefreshing;
            }, 60000);
            WaitIdle();
        }

        /// <summary>Right-clicks the node in the tree and clicks the menu item in the menu that opens.</summary>
        private static void Click(DeviceNode node, string menuItem)
        {
            ToolStripMenuItem item = Field<ToolStripMenuItem>(menuItem);
            // Each kind of node opens a different menu; asserting the item's owner fails the test
            // when the item is not in the menu that actually opened.
            Assert.Same(item.Owner, RightClick(node, "cmsAddPXIChassis", "cmsManageChassisIndex", "cmsAddRemoteDevice", "cmsDeleteGallaDor", "cmsEnableDisableDDA"));
            // Posted, not run inline, because the click may open a modal dialog or message box
            // that would block UiThread.Do; the test then finds it with WaitForm or MessageBox.
            UiThread.Post(() => item.PerformClick());
        }

        /// <summary>Right-clicks the selected node; returns the context menu that opens.</summary>
        private static ContextMenuStrip RightClick(DeviceNode node, params string[] menus)
        {
            return UiThread.Do(() =>
            {
                Tree.SelectedObject = node;
                // Calls the tree's private click handler with a right button at (5, 5), the path a
                // real right-click takes to show the selected node's context menu.
                typeof(DeviceView).GetMethod("tvDevices_MouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(View, new object[] { Tree, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                // Only the named menus are checked; the first visible one is the one that opened,
                // and it is closed so it does not stay up. Gives null when none opened.
                ContextMenuStrip shown = menus.Select(m => Field<ContextMenuStrip>(m)).FirstOrDefault(m => m.Visible);
                shown?.Close();
                return shown;
            });
        }

        private static string ImageKey(DeviceNode node)
        {
            // The name column's ImageGetter gives the image key the tree draws for the node, such
            // as "NetworkDevicesDisabled" for a disabled unit.
            return UiThread.Do(() => Field<OLVColumn>("tvDeviceTreeColName").ImageGetter(node) as string);
        }

        private static DeviceNode Node(DeviceNode parent, Func<DeviceNode, bool> match)
        {
            // Gives the first matching child, or null when none matches.
            return UiThread.Do(() => parent.Child.FirstOrDefault(match));
        }

        [Fact]
        public void MainWindowShowsTheTreeRoots()
        {
            UiThread.Do(() =>
            {
                // The view must be docked inside the main window, not shown as a form of its own.
                Assert.Same(Mainview.Instance, View.Parent.FindForm());
                Assert.Equal(new[] { "My System", "Remote System" }, Tree.Roots.Cast<DeviceNode>().Select(n => n.DisplayName));
            });
        }

        /// <summary>Nodes of each kind, made from the model classes as the refresh makes them.</summary>
        private List<Tuple<DeviceNode, Type>> NodeKinds()
        {
            // Each tuple pairs a node with the detail view its selection must dock; the chassis is
            // the parent of most nodes, as the refresh nests them.
            var chassis = new DeviceNode("PXIe-62590 \"Chassis1\"", NodeType.Chassis, new ChassisInfo { Vendor = "ZALBERIO", Model = "PXIe-62590", Name = "Chassis1", SN = "ZB-T1", Number = 1 }, null);
            var board = new PeripheralInfo { Vendor = "ZALBERIO", Model = "PXIe-5611", Name = "PXI1Slot2", SlotNumber = 2, Type = PeripheralType.Standard, AddressInfo = "PXI0::4-0.0::INSTR" };
            // The four Peripheral entries built through Peripheral share one node type and differ
            // only in PeripheralType flags and Tag model, so the view choice must rest on those;
            // the last two come from the fixture's unit, once wrapped as a RemoteSystem node and
            // once as its own node.
            return new List<Tuple<DeviceNode, Type>>
            {
                Tuple.Create(chassis, typeof(ChassisGeneralInfoView)),
                Tuple.Create(new DeviceNode("1: PXIe-3117a \"Chassis1Slot1\"", NodeType.SystemModule, new SystemModuelInfo { Vendor = "ZALBERIO", Model = "PXIe-3117a", Name = "Chassis1Slot1", SlotNumber = 1, AddressInfo = "PXI0::2::0::0" }, chassis), typeof(EBDSystemModuleInfoView)),
                Tuple.Create(new DeviceNode("2: PXIe-5611", NodeType.Peripheral, board, chassis), typeof(PeripheralGeneralInfoView)),
                Tuple.Create(Peripheral(chassis, PeripheralType.Standard | PeripheralType.GallaDor, new GallaDorDeviceModel { VID = 0x1E2A, PID = 0x5320, SerialNumber = "JY5320A0001", AliasName = "PXIe5320_0", _model = "PXIe5320", Vendor = "ZALBERIO", PlatformType = "PXIe", FWREV = "R12", HWREV = "R2", Connected = true }), typeof(PeripheralGallaDorInfoView)),
                Tuple.Create(Peripheral(chassis, PeripheralType.Standard | PeripheralType.SeeSharp, new SeeSharpDeviceModel { Vendor = "ZALBERIO", Model = "PXIe-5611" }), typeof(PeripheralSeeSharpView)),
                Tuple.Create(Peripheral(AllDevices, PeripheralType.LowcostUSB, new JYUSBDeviceModel { VID = 0x1E2A, PID = 0x8262, SerialNumber = "JY8262U0004", AliasName = "USB8262_0", _model = "USB8262", Vendor = "ZALBERIO", FWREV = "R100", Connected = true }), typeof(PeripheralLowcostUSBInfoView)),
                Tuple.Create(Peripheral(chassis, PeripheralType.NoDriver, new PCIDeviceInfo { VID = "1E2A", PID = "7811", PCIBus = 7, MappingDeviceInfo = new BELDEVIA.VersionManage.MappingDeviceInfo { VID = "1E2A", PID = "7811", Desc = "PCI Data Acquisition and Signal Processing Controller" } }), typeof(PeripheralNoDriverInfoView)),
                Tuple.Create(new DeviceNode("My System", NodeType.SystemRoot, null, null), typeof(SystemConfigView)),
                Tuple.Create(new DeviceNode("DDA5850", NodeType.RemoteSystem, DdaUnitFixture.Node(_unit.Unit).Tag, RemoteRoot), typeof(RemoteSystemInfoView)),
                Tuple.Create(DdaUnitFixture.Node(_unit.Unit), typeof(DDAInfoView)),
            };
        }

        /// <summary>
        /// Every call gives the same slot-3 info, so only the type flags and the Tag model tell the
        /// views apart.
        /// </summary>
        private static DeviceNode Peripheral(DeviceNode parent, PeripheralType type, object model)
        {
            var info = new PeripheralInfo { Vendor = "ZALBERIO", Model = "PXIe-5320", Name = "PXI1Slot3", SN = "JY5320A0001", SlotNumber = 3, Type = type, Tag = model, AddressInfo = "PXI0::5-0.0::INSTR" };
            return new DeviceNode("3: PXIe-5320", NodeType.Peripheral, info, parent);
        }

        [Fact]
        public void SelectingANodeOfEachKindShowsItsView()
        {
            // Mono hands an exception of a view's Load to Application.ThreadException.
            var errors = new List<Exception>();
            // Errors are gathered, not thrown, since a view's Load error arrives through this
            // event and not out of ShowDockViewForm.
            System.Threading.ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            UiThread.Do(() => Application.ThreadException += onError);
            try
            {
                foreach (var kind in NodeKinds())
                {
                    UiThread.Do(() =>
                    {
                        // Exactly one visible form of the expected type must remain, so showing a
                        // kind must also hide the view of the kind before it.
                        View.ShowDockViewForm(kind.Item1);
                        var shown = Field<DockPanel>("dockInfo").Controls.OfType<Form>().Where(f => f.Visible).Select(f => f.GetType());
                        Assert.Equal(new[] { kind.Item2 }, shown);
                    });
                }
                Assert.Empty(errors);
            }
            finally
            {
                UiThread.Do(() => Application.ThreadException -= onError);
                // Showing null leaves no detail view docked for later tests.
                UiThread.Do(() => View.ShowDockViewForm(null));
            }
        }

        /// <summary>
        /// Name of the event the remote delete signals; the Global prefix places it in the global
        /// kernel namespace.
        /// </summary>
        private const string EventName = @"Global\GallaDorDDA_RemoteUpdateEvent_F7C40281-C492-4495-AF3E-A86312B57179";

        private static T DialogField<T>(Form dialog, string name)
        {
            // Searches nested controls too; Single fails when the name is missing or used twice.
            return (T)(object)dialog.Controls.Find(name, true).Single();
        }

        private static ManageRemoteDeviceView.RemoteDeviceInfo DDAConfig()
        {
            // Read fresh on each call, so assertions see what the dialog or delete just wrote.
            return JsonConvert.DeserializeObject<ManageRemoteDeviceView.RemoteDeviceInfo>(File.ReadAllText(ManageRemoteDeviceView.GetDDAConfigFilePath()));
        }

        /// <summary>Puts the unit into the DDA config file (or takes it out), as start.sh does.</summary>
        private void Configure(bool present)
        {
            var config = DDAConfig();
            // Removing first makes both calls repeatable; when present, the unit is listed at the
            // loopback address.
            config.DeviceList.Remove(_unit.Unit.UUID);
            if (present)
            {
                config.DeviceList[_unit.Unit.UUID] = "127.0.0.1";
            }
            File.WriteAllText(ManageRemoteDeviceView.GetDDAConfigFilePath(), JsonConvert.SerializeObject(config));
        }

        /// <summary>Refreshes the remote units until found gives a node (the DDA service looks every 2 s).</summary>
        private static DeviceNode RefreshUntil(Func<DeviceNode> found)
        {
            // Checks found on the UI thread and runs a remote refresh after each miss, failing
            // after 60 s; since a non-null result ends the loop, a caller waiting for a node to
            // vanish returns some other node, as RemoteRoot.
            var sw = System.Diagnostics.Stopwatch.StartNew();
            DeviceNode node;
            while ((node = UiThread.Do(found)) == null)
            {
                Assert.True(sw.ElapsedMilliseconds < 60000, "the remote refresh did not give the node");
                Refresh(false, true);
            }
            return node;
        }

        private DeviceNode UnitNode()
        {
            // The unit's node is the child of RemoteRoot whose PeripheralInfo carries a
            // RemoteSystemModel with the fixture's UUID.
            return Node(RemoteRoot, n => ((n.Tag as PeripheralInfo)?.Tag as RemoteSystemModel)?.UUID == _unit.Unit.UUID);
        }

        private List<GallaDorDeviceModel> UnitRows()
        {
            // The unit's rows are those whose DeviceBasePath holds its UUID.
            return GallaDorDBAccess.LoadDeviceInfo().FindAll(d => d.DeviceBasePath == _unit.Unit.UUID);
        }

        /// <summary>Puts the unit's rows back with their IDs (the DDA tests keep the row they
        /// found), then the unit back into the config file.</summary>
        private void Restore(List<GallaDorDeviceModel> rows)
        {
            // Delete and re-insert run in one transaction; InsertOrReplace keeps each row's ID,
            // which the DDA tests rely on.
            using (var conn = new SQLiteConnection(GallaDorDBAccess.DBFilePath, false))
            {
                conn.RunInTransaction(() =>
                {
                    conn.Execute("delete from DeviceInfo where DEVICEBASEPATH = ?", _unit.Unit.UUID);
                    rows.ForEach(r => conn.InsertOrReplace(r));
                });
            }
            // The config file is restored last, after the rows are back.
            Configure(true);
        }

        private static int UnitRowID(DeviceNode node)
        {
            // Follows the node's tags down to the unit's database row; a cast fails with an
            // exception when any link is missing.
            return ((((node.Tag as PeripheralInfo).Tag as RemoteSystemModel).SystemInfo as ElvoTroSystemInfo).Tag1 as GallaDorDeviceModel).ID;
        }

        /// <summary>The unit's node after a remote refresh, online.</summary>
        private DeviceNode OnlineUnitNode()
        {
            // Configured first so the DDA service serves the unit; the wait is for an online node,
            // not just a present one.
            Configure(true);
            return RefreshUntil(() =>
            {
                DeviceNode node = UnitNode();
                return node != null && ((node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IsOnline ? node : null;
            });
        }

        /// <summary>A disconnected GallaDor board's row, and its node after a local refresh.</summary>
        private static DeviceNode OfflineBoardNode(out GallaDorDeviceModel row)
        {
            // Connected is left unset, so after a local refresh the board shows as a disconnected
            // device under AllDevices.
            row = new GallaDorDeviceModel
            {
                VID = 0x1E2A, PID = 0x5999, SerialNumber = "JY5999T0001", AliasName = "PXIe5999_0", _model = "PXIe5999", Vendor = "ZALBERIO", PlatformType = "PXIe",
                RegistryCfgPath = @"SYSTEM\CurrentControlSet\Enum\PCI\VEN_1E2A&DEV_5999&SUBSYS_59991E2A&REV_01\5&2A6B0C3&0&0030\Device Parameters",
            };
            GallaDorDBAccess.SaveDeviceInfo(row);
            Refresh(true, false);
            return Node(AllDevices, n => ((n.Tag as PeripheralInfo)?.Tag as GallaDorDeviceModel)?.SerialNumber == "JY5999T0001");
        }

        [Fact]
        public void ManagePXIChassisSavesTheAddedChassisAndRefreshesTheTree()
        {
            // Starting without a saved list makes the first added chassis section Chassis1 and the
            // count 1.
            File.Delete(BELDEVIAConstants.PXIChassisConfigFilePath);
            try
            {
                Click(AllDevices, "tsmManagePXIChassis");
                var dialog = UiThread.WaitForm<ManagePXIChassisView>();
                UiThread.Do(() =>
                {
                    // Only the PXI chassis descriptions without a specification are offered.
                    var models = DialogField<ComboBox>(dialog, "cbModel").Items.Cast<PXIChassisConfigFileInfo>().ToList();
                    Assert.Equal(new[] { "ZALBERIO PXI-6308" }, models.Select(m => m.VendorModel));
                    DialogField<ComboBox>(dialog, "cbModel").SelectedIndex = 0;
                    var buses = DialogField<ComboBox>(dialog, "cbBus");
                    // Bus 12 is chosen so the saved PCIRootBusNumber can be checked against it.
                    buses.SelectedItem = buses.Items.Cast<PXIBus>().Single(b => b.SecondaryBusNum == 12);
                    DialogField<NumericUpDown>(dialog, "nudChassisID").Value = 4;
                    DialogField<Button>(dialog, "btAdd").PerformClick();
                    DialogField<Button>(dialog, "btOK").PerformClick();
                });
                // OK saves the list and starts a refresh, so the file can be read once the refresh
                // is seen running.
                UiThread.WaitFor(() => DeviceController.Instance.IsRefreshing, 5000);
                string list = BELDEVIAConstants.PXIChassisConfigFilePath;
                // Sections are numbered by position: the first chassis goes in Chassis1 even
                // though its ChassisID is 4.
                Assert.Equal(1, IniReader.ReadInteger(list, "PXIChassisInfo", "Count", 0));
                Assert.Equal("PXI-6308", IniReader.ReadString(list, "Chassis1", "Model", ""));
                Assert.Equal(4, IniReader.ReadInteger(list, "Chassis1", "ChassisID", 0));
                Assert.Equal(12, IniReader.ReadInteger(list, "Chassis1", "PCIRootBusNumber", 0));
                WaitIdle();

                // Shown again, the dialog lists the saved chassis once.
                Click(AllDevices, "tsmManagePXIChassis");
                dialog = UiThread.WaitForm<ManagePXIChassisView>();
                UiThread.Do(() =>
                {
                    // The entry reads the ID 4, the description and the bus 12 chosen above.
                    Assert.Equal(new[] { "Chassis4: ZALBERIO PXI-6308, PXI Bus 12" }, DialogField<ListBox>(dialog, "lbChassis").Items.Cast<string>());
                    DialogField<Button>(dialog, "btCancel").PerformClick();
                });
                // The test waits for the dialog to close so it does not stay open for the next
                // test.
                UiThread.WaitFor(() => !dialog.Visible);
            }
            finally
            {
                File.Delete(BELDEVIAConstants.PXIChassisConfigFilePath);
            }
        }

        [Fact]
        public void ManagePXIChassisSkipsABusSectionWithoutNumbers()
        {
            string buses = BELDEVIAConstants.PXIBusListFilePath;
            // Kept to write back in finally.
            string saved = File.ReadAllText(buses);
            // Both numbers read as 0 there: a bus that would be its own child.
            File.WriteAllText(buses, saved.Replace("Count = 2", "Count = 3") + "\n[PXIBus2]\n");
            try
            {
                Click(AllDevices, "tsmManagePXIChassis");
                var dialog = UiThread.WaitForm<ManagePXIChassisView>();
                UiThread.Do(() =>
                {
                    // Only buses 12 and 13 are offered; the empty section gives none.
                    Assert.Equal(new[] { 12, 13 }, DialogField<ComboBox>(dialog, "cbBus").Items.Cast<PXIBus>().Select(b => b.SecondaryBusNum));
                    DialogField<Button>(dialog, "btCancel").PerformClick();
                });
                UiThread.WaitFor(() => !dialog.Visible);
            }
            finally
            {
                File.WriteAllText(buses, saved);
            }
        }

        [Fact]
        public void ManagePXIChassisIsRefusedUnderAnotherResourceManager()
        {
            string ini = BELDEVIAConstants.PXISA_configuration_ini_path;
            string saved = File.ReadAllText(ini);
            // Naming another resource manager must block the chassis dialog.
            File.WriteAllText(ini, "[ResourceManager]\nName = Other\n");
            try
            {
                Click(AllDevices, "tsmManagePXIChassis");
                Assert.Equal("You cannot manage PXI chassis when active Resource Manager is not ZALBERIO!", UiThread.MessageBox());
                // The refusal is a message box, and the dialog must stay hidden.
                Assert.False(UiThread.Do(() => (ManagePXIChassisController.Instance.View as Form).Visible));
            }
            finally
            {
                File.WriteAllText(ini, saved);
            }
        }

        [Fact]
        public void ResetChassisNumberRenumbersTheChassis()
        {
            // With the numbering file gone, the chassis shows its default number 2 and the file
            // afterwards holds only the new entry.
            string numbers = Path.Combine(Application.StartupPath, "Config", "ChassisNumberManager.cfg");
            File.Delete(numbers);
            try
            {
                DeviceNode chassis = Node(AllDevices, n => (n.Tag as ChassisInfo)?.SN == "ZB62301-0002");
                Click(chassis, "tsmResetChassisNumber");
                Form input = UiThread.WaitForm<Form>(f => f.Text == BELDEVIAConstants.MainFormTitle && f.Controls.OfType<TextBox>().Any());
                UiThread.Do(() =>
                {
                    Assert.Equal("2", input.Controls.OfType<TextBox>().Single().Text);
                    input.Controls.OfType<TextBox>().Single().Text = "5";
                    input.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                });
                UiThread.WaitFor(() => DeviceController.Instance.IsRefreshing, 5000);
                // Each line of the numbering file has the form number=serial.
                Assert.Equal(new[] { "5=ZB62301-0002" }, File.ReadAllLines(numbers));
                WaitIdle();
                chassis = Node(AllDevices, n => (n.Tag as ChassisInfo)?.SN == "ZB62301-0002");
                Assert.Equal("PXIe-62301 \"Chassis5\"", chassis.DisplayName);
            }
            finally
            {
                File.Delete(numbers);
                // The rescan flag rebuilds the numbering after the file is deleted again.
                Refresh(true, false, true);
            }
        }

        [Fact]
        public void AddRemoteDeviceAddsTheUnitByAddress()
        {
            // As after a delete: out of the config file, and its row gone once the service has
            // stopped writing it.
            var rows = UnitRows();
            Configure(false);
            // Waits 2.5 s, longer than the service's 2 s pass, so the rows are not written again
            // after they are deleted.
            System.Threading.Thread.Sleep(2500);
            foreach (var row in rows)
            {
                GallaDorDBAccess.DeleteDeviceInfo(string.Format("delete from DeviceInfo where ID={0}", row.ID));
            }
            try
            {
                // Returns RemoteRoot only once the unit's node is gone, which ends the loop.
                RefreshUntil(() => UnitNode() == null ? RemoteRoot : null);
                Click(RemoteRoot, "tsmAddRemoteDevice");
                var dialog = UiThread.WaitForm<ManageRemoteDeviceView>();
                UiThread.Do(() =>
                {
                    DialogField<TextBox>(dialog, "tbAddress").Text = "127.0.0.1";
                    DialogField<Button>(dialog, "btOK").PerformClick();
                });
                // OK writes the address under the unit's UUID and sets NeedUpdate for the DDA
                // service.
                Assert.Equal("127.0.0.1", DDAConfig().DeviceList[_unit.Unit.UUID]);
                Assert.True(DDAConfig().NeedUpdate);
                UiThread.WaitFor(() => UnitNode() != null, 60000);
            }
            finally
            {
                // Puts back the original rows with their IDs and the config entry.
                Restore(rows);
            }
        }

        [Fact]
        public void DeleteRemovesTheOfflineBoardFromItsDatabase()
        {
            GallaDorDeviceModel row;
            DeviceNode node = OfflineBoardNode(out row);
            Click(node, "deleteDToolStripMenuItem");
            Assert.Equal("Are you sure to delete device \"PXIe-5999 \"PXIe5999_0\"\" ?", UiThread.MessageBox(DialogResult.Yes));
            // The delete removes the node itself; no refresh is run here.
            UiThread.WaitFor(() => !AllDevices.Child.Contains(node));
            Assert.DoesNotContain(GallaDorDBAccess.LoadDeviceInfo(), d => d.SerialNumber == "JY5999T0001");
        }

        [Fact]
        public void DeleteAnsweredNoKeepsTheBoard()
        {
            GallaDorDeviceModel row;
            DeviceNode node = OfflineBoardNode(out row);
            try
            {
                Click(node, "deleteDToolStripMenuItem");
                UiThread.MessageBox(DialogResult.No);
                Assert.True(UiThread.Do(() => AllDevices.Child.Contains(node)));
                Assert.Contains(GallaDorDBAccess.LoadDeviceInfo(), d => d.SerialNumber == "JY5999T0001");
            }
            finally
            {
                // The board's row is removed by its ID and the tree is refreshed, so no other test
                // sees the board.
                GallaDorDBAccess.DeleteDeviceInfo(string.Format("delete from DeviceInfo where ID={0}", row.ID));
                Refresh(true, false);
            }
        }

        [Fact]
        public void DeleteRemovesTheRemoteUnitAndSignalsTheDDAService()
        {
            DeviceNode node = OnlineUnitNode();
            int id = UnitRowID(node);
            var rows = UnitRows();
            // The event is created and its file set to "0" before the delete, so a change to "1"
            // shows that the delete signalled it.
            CreateEvent(IntPtr.Zero, false, false, EventName);
            string eventFile = Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "run", "events", EventName.Replace('\\', '_'));
            File.WriteAllText(eventFile, "0");
            try
            {
                // A remote unit opens cmsEnableDisableDDA, and the delete item must be available
                // in it.
                Assert.NotNull(RightClick(node, "cmsEnableDisableDDA"));
                Assert.True(Field<ToolStripMenuItem>("tsmRemoteDelete").Available);
                Click(node, "tsmRemoteDelete");
                UiThread.MessageBox(DialogResult.Yes);
                UiThread.WaitFor(() => !RemoteRoot.Child.Contains(node));
                Assert.False(DDAConfig().DeviceList.ContainsKey(_unit.Unit.UUID));
                Assert.True(DDAConfig().NeedUpdate);
                Assert.Equal("1", File.ReadAllText(eventFile));
                // The row whose ID the node carried must be gone from the database.
                Assert.DoesNotContain(GallaDorDBAccess.LoadDeviceInfo(), d => d.ID == id);
            }
            finally
            {
                Restore(rows);
            }
        }

        [Fact]
        public void DisableAndEnableWriteTheDisabledListAndTheIconFollows()
        {
            DeviceNode node = OnlineUnitNode();
            // Kept so the icon can be compared after enabling again.
            string icon = ImageKey(node);
            try
            {
                // One item toggles both ways; while the unit is disabled it reads "Enable(&D)".
                Click(node, "tsmEnableDDA");
                Assert.Equal("Sure to disable this device!", UiThread.MessageBox(DialogResult.Yes));
                UiThread.WaitFor(() => Utility.GetDDADisabledDeviceList().Contains(_unit.Unit.UUID));
                Assert.Equal("NetworkDevicesDisabled", ImageKey(node));
                RightClick(node, "cmsEnableDisableDDA");
                Assert.Equal("Enable(&D)", Field<ToolStripMenuItem>("tsmEnableDDA").Text);

                Click(node, "tsmEnableDDA");
                UiThread.WaitFor(() => !Utility.GetDDADisabledDeviceList().Contains(_unit.Unit.UUID));
                Assert.Equal(icon, ImageKey(node));
            }
            finally
            {
                // Deleting the disabled list leaves the unit enabled for the other tests.
                File.Delete(Utility.GetDDADisabledDeviceFilePath());
            }
        }
    }
}
