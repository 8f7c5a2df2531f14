/*
 * Drives the main window's per-node views the way a user does, then checks what they show and do.
 * Every test runs on the shared UI thread through OnUi: Node waits for the device refresh to
 * finish and finds a tree node, Click selects it and waits for the view docked in dockInfo, and
 * Answering runs an action while a WinForms timer closes message boxes and collects their texts.
 * Because the tests block the UI thread, every wait goes through Until, which pumps messages so
 * that timers, painting and the views' handlers keep running. Views are reached through their
 * private fields by name. Results are checked against the native trigger calls, the device
 * databases, a log of started test panels and TCP ports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Model.XvcUtil;
using BELDEVIA.UserControls;
using BELDEVIA.Util;
using BELDEVIA.View;
using SeeSharpTools.JY.GUI;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// Each device-tree node's view as a click in the tree builds it: the main window is shown as
    /// the program shows it, its first refresh runs on the stand-ins, then a test selects a node
    /// in the tree and works the view docked for it.
    /// </summary>
    [Collection("host")]
    public class NodeViewTests
    {
        /// <summary>
        /// Every reflective lookup uses these flags; a misspelt field name makes GetField return
        /// null, and the GetValue call on it then throws.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Runs a test on the UI thread the main window and its device tree live on (UiThread, shared
        /// with the other tests of the main window), where it pumps the UI itself while it waits.
        /// </summary>
        private static void OnUi(Action test)
        {
            UiThread.Do(test);
        }

        /// <summary>Pumps the UI until done() holds; false after ms.</summary>
        private static bool Until(Func<bool> done, int ms = 10000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // done() is checked before any pumping, so a condition that already holds returns at
            // once; Until(() => false, ms) serves throughout as a delay that keeps the UI alive
            // for ms.
            while (!done())
            {
                if (clock.ElapsedMilliseconds > ms)
                {
                    return false;
                }
                // DoEvents lets timers, paint messages and the views' event handlers run while
                // this thread waits; the short sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        private static IEnumerable<DeviceNode> All(DeviceNode n)
        {
            // Depth-first with each parent before its children, so FirstOrDefault in Node returns
            // the first match in tree order.
            return new[] { n }.Concat(n.Child.SelectMany(All));
        }

        /// <summary>
        /// The first node of the tree the main window's refresh built that matches (message boxes
        /// the main window shows meanwhile, such as update tips, are answered).
        /// </summary>
        private static DeviceNode Node(Func<DeviceNode, bool> match)
        {
            DeviceNode node = null;
            bool found = false;
            Answering(() =>
            {
                if (!Mainview.Instance.Visible)
                {
                    // Show is called only once; later calls find the window visible.
                    Mainview.Instance.Show();
                }
                // The search runs only when no refresh is in progress, so nodes from a half-built
                // tree are never returned; the match is retried on every poll for up to 60 s
                // because some fields are filled late.
                found = Until(() => !DeviceController.Instance.IsRefreshing &&
                    (node = DeviceNode.GetRootNodes().SelectMany(All).FirstOrDefault(match)) != null, 60000);
            });
            Assert.True(found);
            return node;
        }

        private static DeviceNode Board(string model)
        {
            // The Type test comes first, so the cast is evaluated only on peripheral nodes.
            return Node(n => n.Type == NodeType.Peripheral && (n.Tag as PeripheralInfo).Model == model);
        }

        /// <summary>The texts of the message boxes the last Click's view showed as it came up.</summary>
        private static List<string> _boxesShown;

        /// <summary>
        /// Expands the branches down to the node and selects it in the tree, after "My System" so
        /// that its view is built anew, and returns the view docked for it once shown.
        /// </summary>
        private static T Click<T>(DeviceNode node) where T : Form
        {
            T view = null;
            // _boxesShown is replaced on each Click, so a test must read it right after the Click
            // whose boxes it means.
            _boxesShown = Answering(() => view = Show<T>(node));
            return view;
        }

        private static T Show<T>(DeviceNode node) where T : Form
        {
            CustomTreeListView tree = DeviceView.Instance.tvDevices;
            List<DeviceNode> path = new List<DeviceNode>();
            // Ancestors are inserted at the front, giving the path from the root down; they are
            // expanded in that order so every row exists before the node is selected.
            for (DeviceNode n = node.ParentNode; n != null; n = n.ParentNode)
            {
                path.Insert(0, n);
            }
            path.ForEach(n => tree.Expand(n));
            // Selecting the root first makes selecting the node a real change even if it was
            // already selected, which is what makes the view be built again.
            tree.SelectedObject = DeviceNode.GetRootNodes()[0];
            tree.SelectedObject = node;
            T view = null;
            // The view shows as a visible child of DeviceView's private dockInfo panel; the wait
            // fails the test after the default 10 s.
            Assert.True(Until(() => (view = Get<Control>(DeviceView.Instance, "dockInfo").Controls.OfType<T>().FirstOrDefault(v => v.Visible)) != null));
            // A further 300 ms lets the view's start-up work and message boxes run while
            // Answering's timer is still watching.
            Until(() => false, 300);
            return view;
        }

        private static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, Private).GetValue(o);
        }

        private static string Label(Form view, string field)
        {
            JYLabelLabel label = Get<JYLabelLabel>(view, field);
            // A hidden label reads as null, so tests can assert that a field is not shown at all.
            return label.Visible ? label.Label2Text : null;
        }

        /// <summary>
        /// Runs act while a timer answers the dialogs it opens: message boxes are closed and their
        /// texts returned; any other new dialog goes to other, which returns true once done.
        /// </summary>
        private static List<string> Answering(Action act, Func<Form, bool> other = null)
        {
            List<string> texts = new List<string>();
            // Forms already open, the main window among them, are never touched; only forms that
            // appear during act are answered.
            HashSet<Form> done = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A WinForms timer ticks on this UI thread whenever messages are pumped, including
            // inside a modal box's own message loop, so boxes that block act are still closed.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The list is copied first because closing a form changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !done.Contains(f)).ToList())
                    {
                        // A form counts as a message box only if it has a private msgbox_text
                        // field; its text is taken before Close.
                        FieldInfo text = f.GetType().GetField("msgbox_text", Private);
                        if (text != null)
                        {
                            texts.Add((string)text.GetValue(f));
                            done.Add(f);
                            f.Close();
                        }
                        else if (other != null && other(f))
                        {
                            done.Add(f);
                        }
                    }
                };
                timer.Start();
                act();
                // Pumping for 200 ms after act catches boxes raised at its very end; leaving the
                // using block disposes the timer and so stops the answering.
                Until(() => false, 200);
            }
            return texts;
        }

        /// <summary>
        /// The test panel program appends one line per start to this file: its process id, a space,
        /// then the argument it was given.
        /// </summary>
        private static string PanelLog => Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "run", "testpanel.log");

        /// <summary>The stand-in panels started since the log had skip lines: process id and argument.</summary>
        private static List<Tuple<int, string>> PanelsStarted(int skip)
        {
            // Each line is split at its first space only, so an argument containing spaces stays
            // whole; for example "4711 SlotNumber|6" gives (4711, "SlotNumber|6"). With no file
            // yet, the list is empty.
            return File.Exists(PanelLog) ? File.ReadAllLines(PanelLog).Skip(skip).Select(l => Tuple.Create(int.Parse(l.Split(' ')[0]), l.Substring(l.IndexOf(' ') + 1))).ToList() : new List<Tuple<int, string>>();
        }

        /// <summary>
        /// Clicks Test Panel twice: the first click starts the panel with arg, the second brings the
        /// running one forward instead of starting another.
        /// </summary>
        private static void TestPanelStartsOnceWith(Form view, string arg)
        {
            // Lines already in the log belong to earlier starts and are skipped.
            int skip = File.Exists(PanelLog) ? File.ReadAllLines(PanelLog).Length : 0;
            ToolStripButton button = Get<ToolStripButton>(view, "tsbTestPanel");
            Assert.True(button.Enabled);
            button.PerformClick();
            // Waits for exactly one new start; a panel that never starts fails the test here after
            // 10 s.
            Assert.True(Until(() => PanelsStarted(skip).Count == 1));
            try
            {
                Assert.Equal(arg, PanelsStarted(skip)[0].Item2);
                // The second click must bring the running panel forward without showing any
                // message box.
                Assert.Empty(Answering(() => button.PerformClick()));
                Until(() => false, 500);
                // After half a second there is still only the one start.
                Assert.Single(PanelsStarted(skip));
            }
            finally
            {
                // Every panel this test started is killed even when an assertion failed, including
                // any second one the log shows.
                PanelsStarted(skip).ForEach(p => Process.GetProcessById(p.Item1).Kill());
            }
        }

        #region Chassis, My System
        [Fact]
        public void ChassisViewShowsItsChassisInfo()
        {
            OnUi(() =>
            {
                // The chassis is picked by serial number, so another chassis in the tree cannot be
                // taken for it.
                ChassisGeneralInfoView view = Click<ChassisGeneralInfoView>(Node(n => n.Type == NodeType.Chassis && (n.Tag as ChassisInfo).SN == "ZB62590-0001"));
                // Rows are keyed by their first column and valued by their second; a repeated
                // caption would make ToDictionary throw.
                Dictionary<string, string> rows = Get<ListView>(view, "lvInfo").Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text);
                Assert.Equal(new[] { "ZALBERIO", "PXIe-62590", "ZB62590-0001", "PXIe", "1, 2, 3, 4, 5, 6, 7, 8, 9", "1: slots 1, 2, 3, 4, 5, 6, 7, 8, 9", "ZALBERIO" },
                    new[] { rows[BELDEVIAConstants.VendorStr], rows[BELDEVIAConstants.ModelStr], rows["Serial number"], rows["Type"], rows["Slots"], rows["Trigger buses"], rows["Trigger manager"] });
                // The name row is "Chassis" followed by whatever the chassis-number row shows.
                Assert.Equal("Chassis" + rows["Chassis number"], rows[BELDEVIAConstants.NameStr]);
            });
        }

        [Fact]
        public void MySystemShowsBusyWhileARefreshRuns()
        {
            OnUi(() =>
            {
                SystemConfigView view = Click<SystemConfigView>(Node(n => n.Type == NodeType.SystemRoot));
                Label status = Get<Label>(view, "lbStatus");
                // A refresh is started only when none is running, and is started again on later
                // polls, since one may finish between polls before the busy text is seen.
                Assert.True(Until(() =>
                {
                    if (!DeviceController.Instance.IsRefreshing)
                    {
                        DeviceController.Instance.UpdateDeviceList(false, false, false, true, false, false);
                    }
                    return status.Text == "Refreshing devices...";
                }, 60000));
                // Once the refresh ends, the status label is cleared to an empty string.
                Assert.True(Until(() => !DeviceController.Instance.IsRefreshing && status.Text == "", 60000));
            });
        }
        #endregion

        #region System module
        /// <summary>
        /// A property, so each use runs Node again and returns the node of the latest finished
        /// refresh.
        /// </summary>
        private static DeviceNode SystemModule => Node(n => n.Type == NodeType.SystemModule && (n.Tag as SystemModuelInfo).InstanceName == "PXI1Slot1");

        [Fact]
        public void SystemModuleGeneralTabShowsHostStartTimeMemoryDiskAndCpuUse()
        {
            OnUi(() =>
            {
                EBDSystemModuleInfoView view = Click<EBDSystemModuleInfoView>(SystemModule);
                Assert.Equal("PXIe-3117a", Label(view, "lbModel"));
                // The host name is filled in after the view shows, so the test waits for it.
                Assert.True(Until(() => Label(view, "lbHostName") == Dns.GetHostName()));
                Assert.StartsWith(Dns.GetHostName(), Label(view, "lbDNSName"));
                // The start time is shown to the minute in the current culture, so the boot moment
                // derived from TickCount (milliseconds since the system started) may lie up to 2
                // minutes after it; a boot at 10:03:40 shown as 10:03 gives about 0.67.
                DateTime start = DateTime.ParseExact(Label(view, "lbSystemStartTime"), "yyyy/M/d HH:mm", null);
                Assert.InRange((DateTime.Now.AddMilliseconds(-Environment.TickCount) - start).TotalMinutes, 0, 2);
                // Memory and total disk must be given in GB, while only a trailing B is asked of
                // the available disk size, so any unit passes there.
                Assert.True(Until(() => Label(view, "lbTotalPhyMem").EndsWith(" GB") && Label(view, "lbAvailableMainDiskSize").EndsWith("B")));
                Assert.EndsWith(" GB", Label(view, "lbTotalMainDiskSize"));
                // The CPU use comes on the view's 5 s timer, one figure per core.
                Assert.True(Until(() => Label(view, "lbCPUUsage").Contains("%"), 12000));
                // The label holds one figure per logical processor, separated by '|'.
                Assert.Equal(Environment.ProcessorCount, Label(view, "lbCPUUsage").Split('|').Length);
            });
        }

        [Fact]
        public void SystemModuleGeneralTabShowsThisMachinesCpuModelAndOperatingSystem()
        {
            // Read outside OnUi since no UI is needed; Split with a count of 2 keeps any colon
            // that is part of the model name.
            string cpu = File.ReadAllLines("/proc/cpuinfo").First(l => l.StartsWith("model name")).Split(new[] { ':' }, 2)[1].Trim();
            // PRETTY_NAME= is 12 characters long; the surrounding quotes are trimmed off the
            // value.
            string os = File.ReadAllLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME=")).Substring(12).Trim('"');
            OnUi(() =>
            {
                EBDSystemModuleInfoView view = Click<EBDSystemModuleInfoView>(SystemModule);
                Assert.True(Until(() => Label(view, "lbCPUModel") == cpu && Label(view, "lbOS") == os));
            });
        }

        /// <summary>The line's route source as the module reports it, through the view's handle.</summary>
        private static SELVAFEN_Trig_Lines RouteOf(EBDSystemModuleInfoView view, SELVAFEN_Trig_Lines line)
        {
            SELVAFEN_Trig_Lines source = SELVAFEN_Trig_Lines.None;
            // The view's private _smHandle is an open handle onto the module; the call must return
            // 0 and write the line's source into source.
            Assert.Equal(0, SELVAFENNativeMethods.SELVAFEN_Trig_GetRouteSignal(Get<IntPtr>(view, "_smHandle"), line, ref source));
            return source;
        }

        /// <summary>The system module's view on its TriggerIO Route tab, every route cleared first.</summary>
        private static EBDSystemModuleInfoView TriggerTab()
        {
            EBDSystemModuleInfoView view = Click<EBDSystemModuleInfoView>(SystemModule);
            IntPtr sm = Get<IntPtr>(view, "_smHandle");
            // The bits 1 << 0 through 1 << 8 are cast to line values, one line per bit, and each
            // line is routed from None through the native call.
            for (int i = 0; i < 9; i++)
            {
                SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(sm, (SELVAFEN_Trig_Lines)(1 << i), SELVAFEN_Trig_Lines.None);
            }
            // Tab index 1 is the TriggerIO Route tab; the pause lets it draw and start its timer.
            Get<TabControl>(view, "tabControl1").SelectedIndex = 1;
            Until(() => false, 200);
            return view;
        }

        private static int RedPixels(Control panel)
        {
            // The panel's area is copied from the screen, so the window must be shown and
            // uncovered for the count to mean anything.
            Rectangle r = panel.RectangleToScreen(panel.ClientRectangle);
            using (Bitmap bmp = new Bitmap(r.Width, r.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                }
                int red = 0;
                for (int x = 0; x < bmp.Width; x++)
                {
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // A pixel counts as red when its red channel is above 200 and its green
                        // and blue channels are both below 60.
                        red += c.R > 200 && c.G < 60 && c.B < 60 ? 1 : 0;
                    }
                }
                return red;
            }
        }

        [Fact]
        public void RouteChosenOnTheTriggerTabReachesTheModuleAndIsDrawn()
        {
            OnUi(() =>
            {
                EBDSystemModuleInfoView view = TriggerTab();
                Panel panel = Get<Panel>(view, "panel2");
                // With every route cleared, nothing red is drawn.
                Assert.Equal(0, RedPixels(panel));

                // Index 1 of a PXI line's box routes that line from TRIG, as the native read-back
                // shows.
                Get<ComboBox>(view, "cbPXITrigCfg2").SelectedIndex = 1;
                Until(() => false, 200);
                Assert.Equal(SELVAFEN_Trig_Lines.Trig_IN_Out, RouteOf(view, SELVAFEN_Trig_Lines.PXI_Trig2));
                Assert.Equal("To->PXI_Trig2", Get<ComboBox>(view, "cbTrigCfg").Text);
                // TRIG now feeds a PXI line, so its own box shows the destination and is locked.
                Assert.False(Get<ComboBox>(view, "cbTrigCfg").Enabled);
                // More than 50 red pixels is taken to mean that the route is drawn.
                Assert.True(RedPixels(panel) > 50);

                // A route made outside the view shows after Read Route.
                SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(Get<IntPtr>(view, "_smHandle"), SELVAFEN_Trig_Lines.PXI_Trig6, SELVAFEN_Trig_Lines.Trig_IN_Out);
                // Read Route reloads every box from the module, so the route set natively shows as
                // index 1 on PXI_Trig6.
                Get<Button>(view, "btReadRoute").PerformClick();
                Assert.Equal(1, Get<ComboBox>(view, "cbPXITrigCfg6").SelectedIndex);
            });
        }

        [Fact]
        public void RouteFromTrigWhileTrigIsADestinationIsRefused()
        {
            OnUi(() =>
            {
                EBDSystemModuleInfoView view = TriggerTab();
                // Index 4 of TRIG's box makes TRIG a destination fed from PXI_Trig3.
                Get<ComboBox>(view, "cbTrigCfg").SelectedIndex = 4;
                Assert.Equal(SELVAFEN_Trig_Lines.PXI_Trig3, RouteOf(view, SELVAFEN_Trig_Lines.Trig_IN_Out));

                // Routing PXI_Trig5 from TRIG is now refused with one box; the choice goes back to
                // index 0 and the module keeps no route on PXI_Trig5.
                List<string> boxes = Answering(() => Get<ComboBox>(view, "cbPXITrigCfg5").SelectedIndex = 1);
                Assert.Equal(new[] { "Cannot route from TRIG when it's route destination." }, boxes);
                Assert.Equal(0, Get<ComboBox>(view, "cbPXITrigCfg5").SelectedIndex);
                Assert.Equal(SELVAFEN_Trig_Lines.None, RouteOf(view, SELVAFEN_Trig_Lines.PXI_Trig5));
            });
        }

        [Fact]
        public void SwitchOfASoftwareOutLineDrivesIt()
        {
            OnUi(() =>
            {
                EBDSystemModuleInfoView view = TriggerTab();
                IndustrySwitch sw = Get<IndustrySwitch>(view, "isPXITrig4");
                // The switch becomes usable only once index 3 makes the line a software output.
                Assert.False(sw.Enabled);
                Get<ComboBox>(view, "cbPXITrigCfg4").SelectedIndex = 3;
                Assert.True(sw.Enabled);

                // Setting the switch drives the line, which is read back through the native
                // handle.
                sw.Value = true;
                bool level = false;
                SELVAFENNativeMethods.SELVAFEN_Trig_GetValue(Get<IntPtr>(view, "_smHandle"), SELVAFEN_Trig_Lines.PXI_Trig4, ref level);
                Assert.True(level);
            });
        }

        [Fact]
        public void InputLevelsArePolledOnlyWhileTheTriggerTabShows()
        {
            OnUi(() =>
            {
                EBDSystemModuleInfoView view = TriggerTab();
                // timer1 polls the input levels shown on the switches.
                System.Windows.Forms.Timer timer = Get<System.Windows.Forms.Timer>(view, "timer1");
                // Levels for PXI1Slot1 are read from this file under the STUBS directory; it is
                // deleted in finally so no level is left for other tests.
                string outside = Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "run", "trig", "PXI1Slot1");
                Directory.CreateDirectory(Path.GetDirectoryName(outside));
                try
                {
                    Assert.True(timer.Enabled);
                    File.WriteAllText(outside, "0x2");
                    // Within 2 s, the polled level shows on PXI_Trig1's switch.
                    Assert.True(Until(() => Get<IndustrySwitch>(view, "isPXITrig1").Value, 2000));

                    // Leaving the tab stops the polling timer.
                    Get<TabControl>(view, "tabControl1").SelectedIndex = 0;
                    Assert.False(timer.Enabled);
                }
                finally
                {
                    File.Delete(outside);
                }
            });
        }
        #endregion

        [Fact]
        public void StandardBoardShowsNameVendorModelSlotAndPciAddress()
        {
            OnUi(() =>
            {
                DeviceNode node = Board("PXIe-5611");
                PeripheralInfo info = node.Tag as PeripheralInfo;
                PeripheralGeneralInfoView view = Click<PeripheralGeneralInfoView>(node);
                Assert.Equal(new[] { info.Name, info.Vendor, "PXIe-5611", "2" },
                    new[] { Label(view, "lbName"), Label(view, "lbVendor"), Label(view, "lbModel"), Label(view, "lbSlotNum") });
                Assert.Equal(new[] { info.PCIBus.ToString(), info.PCIDevice.ToString(), info.PCIFunc.ToString() },
                    new[] { Label(view, "lbPCIBus"), Label(view, "lbPCIDev"), Label(view, "lbPCIFunc") });
                // A positive bus number rules out the labels matching an info whose address was
                // never filled in.
                Assert.True(info.PCIBus > 0);
            });
        }

        #region GallaDor board
        private static GallaDorDeviceModel DbRow(string serial)
        {
            // Single fails when the serial is absent from the database or present twice.
            return GallaDorDBAccess.LoadDeviceInfo().Single(d => d.SerialNumber == serial);
        }

        /// <summary>The PXIe-5320 once the refresh has looked up its driver and test panel.</summary>
        private static DeviceNode Pxie5320 => Node(n => (n.Tag as PeripheralInfo)?.Model == "PXIe-5320" && (n.Tag as PeripheralInfo).TestPanel != null);

        [Fact]
        public void GallaDorBoardWithCorruptEepromDataIsReported()
        {
            OnUi(() =>
            {
                DeviceNode node = Pxie5320;
                // The model object is the one the tree holds, so its _model is changed in place
                // for the click and restored in finally for later tests.
                GallaDorDeviceModel model = (node.Tag as PeripheralInfo).Tag as GallaDorDeviceModel;
                model._model = "PXIe5320-";
                try
                {
                    PeripheralGallaDorInfoView view = Click<PeripheralGallaDorInfoView>(node);
                    // The corruption is reported both in a message box as the view comes up and in
                    // the tips box.
                    Assert.Contains("The EEPROM data is corrupted, please contact ZALBERIO.", _boxesShown);
                    Assert.Contains("EEPROM data is corrupted", Get<TextBox>(view, "tbTips").Text);
                }
                finally
                {
                    model._model = "PXIe5320";
                }
            });
        }

        [Fact]
        public void GallaDorBoardNeedingANewerRuntimeIsReported()
        {
            OnUi(() =>
            {
                DeviceNode node = Pxie5320;
                IDeviceView tree = DeviceView.Instance;
                string installed = tree.GallaDorVersion;
                // GallaDorVersion is the installed runtime version the view checks the board's
                // requirement against; 0.9.0 is below the required 1.0.0.
                tree.GallaDorVersion = "0.9.0";
                try
                {
                    Click<PeripheralGallaDorInfoView>(node);
                    Assert.Contains("The GallaDor runtime required by this device must be 1.0.0 at least. Current installed is V0.9.0. ", _boxesShown);
                    // Exactly 1.0.0 passes with no box, so the minimum is inclusive.
                    tree.GallaDorVersion = "1.0.0";
                    Click<PeripheralGallaDorInfoView>(node);
                    Assert.Empty(_boxesShown);
                }
                finally
                {
                    tree.GallaDorVersion = installed;
                }
            });
        }

        [Fact]
        public void ARefreshWhileTheViewsWarningIsOpenLeavesTheProgramRunning()
        {
            OnUi(() =>
            {
                DeviceNode node = Pxie5320;
                CustomTreeListView tree = DeviceView.Instance.tvDevices;
                string installed = DeviceView.Instance.GallaDorVersion;
                DeviceView.Instance.GallaDorVersion = "0.9.0";
                // Once the last refresh has given its lock back, the board is selected. When its view
                // shows the runtime warning, a refresh starts (taking the selection away, as the driver
                // upgrade's refresh does) and the warning is closed; so are later boxes.
                System.Threading.Semaphore refreshLock = Get<System.Threading.Semaphore>(DeviceController.Instance, "_updateLock");
                // WaitOne(0) takes the refresh lock only if it is free, and Release then returns
                // the count before it, 0, so the wait ends once no refresh holds the lock and
                // leaves the lock as it was.
                Answering(() => Assert.True(Until(() => refreshLock.WaitOne(0) && refreshLock.Release() == 0, 60000)));
                HashSet<Form> done = new HashSet<Form>(Application.OpenForms.Cast<Form>());
                bool closing = false;
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // Takes the newest unanswered message box, found by its private
                        // msgbox_text field as in Answering.
                        Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !done.Contains(f) && f.GetType().GetField("msgbox_text", Private) != null);
                        if (box != null)
                        {
                            if (!closing)
                            {
                                // The first box starts a refresh; closing becomes true only once
                                // that refresh has cleared the tree's selection, and otherwise the
                                // next box tries again.
                                DeviceController.Instance.UpdateDeviceList(false, false, false, true, false, false);
                                closing = tree.SelectedObject == null;
                            }
                            // Every box is closed, whether or not a refresh was started on it.
                            done.Add(box);
                            box.Close();
                        }
                    };
                    timer.Start();
                    try
                    {
                        // Selecting the root first and then the board makes its view be built
                        // anew, so it shows the runtime warning.
                        tree.SelectedObject = DeviceNode.GetRootNodes()[0];
                        tree.SelectedObject = node;
                        // The warning must already have been shown and answered while the
                        // selection was being handled.
                        Assert.True(closing);
                        // Waits for the refresh started from inside the warning to finish, then
                        // one second more for anything it sets off.
                        Assert.True(Until(() => !DeviceController.Instance.IsRefreshing, 60000));
                        Until(() => false, 1000);
                    }
                    finally
                    {
                        DeviceView.Instance.GallaDorVersion = installed;
                    }
                }
                // The program is still running: the main window is visible and the tree has its
                // two roots again.
                Assert.True(Mainview.Instance.Visible);
                Assert.Equal(2, tree.Roots.Cast<object>().Count());
            });
        }

        [Fact]
        public void GallaDorAliasIsSavedAndTheTreeRenamed()
        {
            OnUi(() =>
            {
                DeviceNode node = Pxie5320;
                PeripheralGallaDorInfoView view = Click<PeripheralGallaDorInfoView>(node);
                JYLabelTextBox name = Get<JYLabelTextBox>(view, "lbtbName");
                ToolStripButton save = Get<ToolStripButton>(view, "tsbSave");
                // The stored alias is PXIe5320_0 before the test starts.
                Assert.Equal("PXIe5320_0", name.TextBoxText);
                try
                {
                    name.TextBoxText = "Bench5320";
                    // Editing the name enables Save; saving shows no box, writes the row in the
                    // database, renames the tree node and disables Save again.
                    Assert.True(save.Enabled);
                    Assert.Empty(Answering(() => save.PerformClick()));
                    Assert.Equal("Bench5320", DbRow("JY5320A0001").AliasName);
                    Assert.Equal("3: PXIe-5320 \"Bench5320\"", node.DisplayName);
                    Assert.False(save.Enabled);
                }
                finally
                {
                    // The old alias is saved back even when an assertion failed, and is checked in
                    // the database below.
                    name.TextBoxText = "PXIe5320_0";
                    Answering(() => save.PerformClick());
                }
                Assert.Equal("PXIe5320_0", DbRow("JY5320A0001").AliasName);
            });
        }

        [Fact]
        public void InvalidAliasIsRefusedAndTheNameGoesBack()
        {
            OnUi(() =>
            {
                PeripheralGallaDorInfoView view = Click<PeripheralGallaDorInfoView>(Pxie5320);
                JYLabelTextBox name = Get<JYLabelTextBox>(view, "lbtbName");
                // The name is checked as it is typed, before any save: the box is shown, the old
                // name comes back and Save stays disabled.
                List<string> boxes = Answering(() => name.TextBoxText = "5320 bench");
                Assert.Equal(new[] { "Invalid AliasName!" }, boxes);
                Assert.Equal("PXIe5320_0", name.TextBoxText);
                Assert.False(Get<ToolStripButton>(view, "tsbSave").Enabled);
            });
        }

        [Fact]
        public void AliasThatAnotherBoardOfEitherDatabaseHasIsRefused()
        {
            OnUi(() =>
            {
                DeviceNode node = Pxie5320;
                PeripheralGallaDorInfoView view = Click<PeripheralGallaDorInfoView>(node);
                JYLabelTextBox name = Get<JYLabelTextBox>(view, "lbtbName");
                // USB8262_0 is the low-cost USB board's alias, in the other database.
                name.TextBoxText = "usb8262_0";
                // An alias that differs only in case from the USB board's alias still clashes, so
                // names are compared without regard to case; the rename is refused on Save,
                // leaving the text box, the database and the tree unchanged.
                List<string> boxes = Answering(() => Get<ToolStripButton>(view, "tsbSave").PerformClick());
                Assert.Equal(new[] { "Rename failed. Alias name \"usb8262_0\" already exists." }, boxes);
                Assert.Equal("PXIe5320_0", name.TextBoxText);
                Assert.Equal("PXIe5320_0", DbRow("JY5320A0001").AliasName);
                Assert.Equal("3: PXIe-5320 \"PXIe5320_0\"", node.DisplayName);
            });
        }

        [Fact]
        public void FpgaTemperatureIsReadOnTheTimer()
        {
            OnUi(() =>
            {
                PeripheralGallaDorInfoView view = Click<PeripheralGallaDorInfoView>(Pxie5320);
                // The timer is already running when the view shows.
                Assert.True(Get<System.Windows.Forms.Timer>(view, "tmUpdateTemperature").Enabled);
                // The label may be hidden, and so read as null, until the first reading arrives; a
                // reading ends in " ℃".
                Assert.True(Until(() => (Label(view, "lbTemperature") ?? "").EndsWith(" ℃")));
                // The number is parsed with the invariant culture, so a dot is the decimal
                // separator, and it must lie between 1 and 149.
                double t = double.Parse(Label(view, "lbTemperature").Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
                Assert.InRange(t, 1, 149);
            });
        }

        [Fact]
        public void GallaDorTestPanelStartsWithTheAliasAndASecondClickBringsItForward()
        {
            OnUi(() =>
            {
                TestPanelStartsOnceWith(Click<PeripheralGallaDorInfoView>(Pxie5320), "PXIe5320_0");
            });
        }

        [Fact]
        public void PinsPictureShowsForABoardThatHasOne()
        {
            OnUi(() =>
            {
                PeripheralGallaDorInfoView view = Click<PeripheralGallaDorInfoView>(Pxie5320);
                TabControl tabs = Get<TabControl>(view, "tabControl1");
                // A board with a pins picture gets a second tab holding a 320 × 200 image; the
                // PXIe-1010 has none and keeps a single tab.
                Assert.Equal(2, tabs.TabPages.Count);
                tabs.SelectedIndex = 1;
                Assert.Equal(new Size(320, 200), Get<PictureBox>(view, "pbDevicePins").Image.Size);

                Assert.Single(Get<TabControl>(Click<PeripheralGallaDorInfoView>(Board("PXIe-1010")), "tabControl1").TabPages);
            });
        }
        #endregion

        #region JTAG debug
        /// <summary>Runs act on the PXIe-1010's view (the daemon stand-in is installed with its XVC server enabled).</summary>
        private static void WithJtag(Action<PeripheralGallaDorInfoView> act)
        {
            act(Click<PeripheralGallaDorInfoView>(Board("PXIe-1010")));
        }

        private static bool XvcEnabled(string alias)
        {
            BELDEVIA.Config.XvcDebugConfig config = XvcUtil.GetXvcDebugConfigFromFile();
            // A missing file gives null and counts as not enabled, as does an alias absent from
            // the list.
            return config != null && config.DeviceList.ContainsKey(alias) && config.DeviceList[alias].XvcEnabled;
        }

        [Fact]
        public void JtagDebugOnAFreePortStartsTheXvcServerAndMarksTheTree()
        {
            OnUi(() =>
            {
                WithJtag(view =>
                {
                    ToolStripButton jtag = Get<ToolStripButton>(view, "tsbFPGADebug");
                    // The first valid port is the one the port dialog is expected to preselect.
                    int port = XvcUtil.GetValidPortList().First();
                    // XvcUtil's private static _currentAnimation maps an alias to the animation
                    // that marks that board's row in the tree.
                    IDictionary<string, BrightIdeasSoftware.Animation> marked = (IDictionary<string, BrightIdeasSoftware.Animation>)typeof(XvcUtil).GetField("_currentAnimation", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    // The port dialog offers the free ports, the first chosen; OK starts the server.
                    string offered = null;
                    // The callback handles only the port dialog, pressing OK after reading its
                    // choice; for other forms it returns false, leaving them to be offered again.
                    Assert.Empty(Answering(() => jtag.PerformClick(), f =>
                    {
                        if (!(f is DialogNewXvc))
                        {
                            return false;
                        }
                        offered = Get<ComboBox>(f, "cbPortList").Text;
                        Get<Button>(f, "btOK").PerformClick();
                        return true;
                    }));
                    Assert.Equal(port.ToString(), offered);
                    try
                    {
                        // While the server runs, the button text carries the port.
                        Assert.Equal($"JTAG({port})", jtag.Text);
                        Assert.True(XvcEnabled("PXIe1010_0"));
                        Assert.True(marked.ContainsKey("PXIe1010_0"));
                        // Connect succeeds only if something listens on the port, so it proves the
                        // server is up.
                        using (TcpClient client = new TcpClient())
                        {
                            client.Connect(IPAddress.Loopback, port);
                        }
                        // A refresh of the view keeps the button, so the server can still be stopped.
                        view.UpdateInfo(Board("PXIe-1010"));
                        Assert.True(jtag.Available);
                    }
                    finally
                    {
                        // Clicking again stops the server, also when an assertion failed, so no
                        // server outlives the test.
                        Assert.Empty(Answering(() => jtag.PerformClick()));
                    }
                    Assert.False(XvcEnabled("PXIe1010_0"));
                    Assert.False(marked.ContainsKey("PXIe1010_0"));
                    Assert.Equal("JTAG", jtag.Text);
                    // The stop ends the server: nothing listens on the port any more.
                    using (TcpClient client = new TcpClient())
                    {
                        // With the server stopped, the connection is refused.
                        Assert.Throws<SocketException>(() => client.Connect(IPAddress.Loopback, port));
                    }
                    // A second start on another offered port serves on that port.
                    int other = 0;
                    Assert.Empty(Answering(() => jtag.PerformClick(), f =>
                    {
                        if (!(f is DialogNewXvc))
                        {
                            return false;
                        }
                        ComboBox ports = Get<ComboBox>(f, "cbPortList");
                        // Index 1 picks the second offered port; its text gives the number to
                        // connect to.
                        ports.SelectedIndex = 1;
                        other = int.Parse(ports.Text);
                        Get<Button>(f, "btOK").PerformClick();
                        return true;
                    }));
                    try
                    {
                        Assert.Equal($"JTAG({other})", jtag.Text);
                        using (TcpClient client = new TcpClient())
                        {
                            client.Connect(IPAddress.Loopback, other);
                        }
                    }
                    finally
                    {
                        Assert.Empty(Answering(() => jtag.PerformClick()));
                    }
                });
            });
        }

        [Fact]
        public void JtagDebugWithNoFreePortIsRefused()
        {
            OnUi(() =>
            {
                WithJtag(view =>
                {
                    // Listening on every valid loopback port leaves none free; the listeners are
                    // stopped in finally.
                    List<TcpListener> taken = new List<TcpListener>();
                    try
                    {
                        foreach (int p in XvcUtil.GetValidPortList())
                        {
                            TcpListener l = new TcpListener(IPAddress.Loopback, p);
                            l.Start();
                            taken.Add(l);
                        }
                        ToolStripButton jtag = Get<ToolStripButton>(view, "tsbFPGADebug");
                        Assert.True(jtag.Visible);
                        // The click is refused with a single box and leaves the button unchecked,
                        // its text plain and the alias not enabled.
                        List<string> boxes = Answering(() => jtag.PerformClick());
                        Assert.Equal(new[] { "No valid socket port." }, boxes);
                        Assert.False(jtag.Checked);
                        Assert.Equal("JTAG", jtag.Text);
                        Assert.False(XvcEnabled("PXIe1010_0"));
                    }
                    finally
                    {
                        taken.ForEach(l => l.Stop());
                    }
                });
            });
        }
        #endregion

        #region Low-cost USB board, board without a driver
        /// <summary>
        /// As with Pxie5320, the node is returned only once its test panel has been looked up.
        /// </summary>
        private static DeviceNode Usb8262 => Node(n => (n.Tag as PeripheralInfo)?.Model == "USB-8262" && (n.Tag as PeripheralInfo).TestPanel != null);

        [Fact]
        public void LowcostUsbAliasIsSavedAndTheTreeRenamed()
        {
            OnUi(() =>
            {
                DeviceNode node = Usb8262;
                PeripheralLowcostUSBInfoView view = Click<PeripheralLowcostUSBInfoView>(node);
                JYLabelTextBox name = Get<JYLabelTextBox>(view, "lbtbName");
                ToolStripButton save = Get<ToolStripButton>(view, "tsbSave");
                try
                {
                    name.TextBoxText = "Bench8262";
                    Assert.Empty(Answering(() => save.PerformClick()));
                    // The USB board's alias lives in its own database and is looked up there by
                    // serial number.
                    Assert.Equal("Bench8262", JYUSBDBAccess.LoadDeviceInfo().Single(d => d.SerialNumber == "JY8262U0004").AliasName);
                    // Its tree name is the model and the quoted alias alone.
                    Assert.Equal("USB-8262 \"Bench8262\"", node.DisplayName);
                }
                finally
                {
                    // The old alias is saved back whether or not the checks passed.
                    name.TextBoxText = "USB8262_0";
                    Answering(() => save.PerformClick());
                }
            });
        }

        [Fact]
        public void LowcostUsbTestPanelStartsWithTheAlias()
        {
            OnUi(() =>
            {
                TestPanelStartsOnceWith(Click<PeripheralLowcostUSBInfoView>(Usb8262), "USB8262_0");
            });
        }

        [Fact]
        public void BoardWithoutADriverShowsVendorModelDescriptionAndPciAddress()
        {
            OnUi(() =>
            {
                DeviceNode node = Board("PXIe-7811");
                PeripheralInfo info = node.Tag as PeripheralInfo;
                PeripheralNoDriverInfoView view = Click<PeripheralNoDriverInfoView>(node);
                // The description comes from the PCI device's mapping info; it is also asserted
                // non-empty so the match cannot be of two empty texts.
                Assert.Equal(new[] { info.Vendor, "PXIe-7811", (info.Tag as PCIDeviceInfo).MappingDeviceInfo.Desc },
                    new[] { Label(view, "lbVendor"), Label(view, "lbModel"), Label(view, "lbDesc") });
                Assert.False(string.IsNullOrEmpty(Label(view, "lbDesc")));
                Assert.Equal(new[] { info.PCIBus.ToString(), info.PCIDevice.ToString(), info.PCIFunc.ToString() },
                    new[] { Label(view, "lbPCIBus"), Label(view, "lbPCIDev"), Label(view, "lbPCIFunc") });
            });
        }
        #endregion

        #region SeeSharp board
        /// <summary>
        /// A SeeSharp board in slot 6 of the first chassis, made as the refresh makes one for an
        /// ADLINK board whose SeeSharp driver is configured (the stand-ins configure none).
        /// </summary>
        private static void WithSeeSharpBoard(Action<DeviceNode> act)
        {
            // The board is added under the first chassis found.
            DeviceNode chassis = Node(n => n.Type == NodeType.Chassis);
            SeeSharp.SeeSharpDriverInfo driver = new SeeSharp.SeeSharpDriverInfo { DriverName = "JYPXIe9529", DriverPath = "/opt/seesharp/JYPXIe9529.dll", DriverVersion = "2.1.0.0", Company = "ADLINK" };
            SeeSharp.Device.Common.SeeSharpDeviceInfo device = new SeeSharp.Device.Common.SeeSharpDeviceInfo("PXIe-9529")
            {
                DriverInfo = driver,
                DeviceIDType = SeeSharp.Device.Common.DeviceIDType.SlotNumber,
                DeviceID = 6,
            };
            // Type combines the Standard and SeeSharp flags, and the test panel is looked up by
            // driver name and model, as for a board the refresh finds.
            PeripheralInfo info = new PeripheralInfo
            {
                Vendor = "ADLINK",
                Model = "PXIe-9529",
                Name = "PXIe-9529",
                SlotNumber = 6,
                AddressInfo = "PXI0::7-0.0",
                Type = PeripheralType.Standard | PeripheralType.SeeSharp,
                Tag = new SeeSharpDeviceModel { Vendor = "ADLINK", Model = "PXIe-9529", DriverInfo = driver, DeviceInfo = device },
                TestPanel = TestPanel.TestPanelUtil.GetTestPanel(driver.DriverName, "PXIe-9529"),
            };
            DeviceNode node = new DeviceNode("6: PXIe-9529", NodeType.Peripheral, info, chassis);
            // The node is added to the chassis and the tree is rebuilt so the node has a row to
            // select; both steps are undone in finally so other tests see the tree as the refresh
            // built it.
            chassis.Child.Add(node);
            try
            {
                DeviceView.Instance.RefreshDeviceTree();
                act(node);
            }
            finally
            {
                chassis.Child.Remove(node);
                DeviceView.Instance.RefreshDeviceTree();
            }
        }

        [Fact]
        public void SeeSharpBoardShowsItsSlotDriverAndPciAddress()
        {
            OnUi(() =>
            {
                WithSeeSharpBoard(node =>
                {
                    PeripheralSeeSharpView view = Click<PeripheralSeeSharpView>(node);
                    // Driver path and version come from the driver info, and bus 7, device 0,
                    // function 0 come from the address PXI0::7-0.0.
                    Assert.Equal(new[] { "ADLINK", "PXIe-9529", "PXIe-9529", "6", "/opt/seesharp/JYPXIe9529.dll", "2.1.0.0", "7", "0", "0" },
                        new[] { "lbVendor", "lbModel", "lbName", "lbSlotNum", "lbDriverPath", "lbDriverRev", "lbPCIBus", "lbPCIDev", "lbPCIFunc" }.Select(l => Label(view, l)));
                    // The card-number label is hidden because the board is identified by slot
                    // number.
                    Assert.Null(Label(view, "lbCardNum"));
                });
            });
        }

        [Fact]
        public void SeeSharpTestPanelStartsWithTheSlotOfTheBoard()
        {
            OnUi(() =>
            {
                // The panel gets the ID type and the ID, slot 6, joined by '|'.
                WithSeeSharpBoard(node => TestPanelStartsOnceWith(Click<PeripheralSeeSharpView>(node), "SlotNumber|6"));
            });
        }
        #endregion
    }
}
