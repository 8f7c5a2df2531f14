/*
 * Drives the trigger tool's main form through its combo boxes, buttons and switches, then checks
 * the effect on the first module through the same native trigger calls. The constructor opens its
 * own handle on PXI1Slot1, sets the source of each of the nine single-bit line values to None, and
 * only then builds and shows the form on the UI thread. Every test runs its body through
 * UiThread.Do, so control access and native reads happen on that one thread. RouteOf reads a
 * line's source back through the shared handle. Dispose releases only the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BELDEVIA.Util;
using SeeSharpTools.JY.GUI;
using SMTriggerTool;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// SMTriggerTool's Mainform as Program.Main creates it, on the stand-in pxiesys.ini and trigger
    /// library. The test holds its own handle on the first module to set and check line state.
    /// </summary>
    [Collection("host")]
    public class TriggerToolTests : IDisposable
    {
        /// <summary>
        /// Built with no command-line arguments, so it selects the default module; the first test
        /// expects that to be PXI1Slot1.
        /// </summary>
        private readonly Mainform _form;
        /// <summary>
        /// Filled by SELVAFEN_Trig_Open and used by RouteOf and the direct native calls; xUnit
        /// builds a new instance for each test, so each test gets its own handle.
        /// </summary>
        private IntPtr _sm;

        public TriggerToolTests()
        {
            SELVAFENNativeMethods.SELVAFEN_Trig_Open("PXI1Slot1", ref _sm);
            // Clearing routes before the form opens means every test starts with unrouted lines,
            // and a route left by an earlier test cannot appear in the form's combos; i from 0 to
            // 8 gives the values 1, 2, 4 and so on up to 256.
            for (int i = 0; i < 9; i++)
            {
                SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_sm, (SELVAFEN_Trig_Lines)(1 << i), SELVAFEN_Trig_Lines.None);
            }
            // On the UI thread, as the other WinForms tests: Mono's WinForms and GDI+ are not safe
            // to drive from two threads at once.
            _form = UiThread.Do(() =>
            {
                Mainform form = new Mainform(new string[0]);
                form.Show();
                // Handles the messages queued by Show so the form has finished loading before any
                // test reads its controls.
                Application.DoEvents();
                return form;
            });
        }

        public void Dispose()
        {
            // Disposes the form on the thread that created it.
            UiThread.Do(_form.Dispose);
        }

        /// <summary>
        /// Searches the whole control tree, so nested controls are found; a name with no match
        /// leaves an empty array, and [0] then throws IndexOutOfRangeException, failing the test.
        /// </summary>
        private T Get<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true)[0];
        }

        private SELVAFEN_Trig_Lines RouteOf(SELVAFEN_Trig_Lines line)
        {
            // Starts at None, the value the tests expect to read back for a line with no route.
            SELVAFEN_Trig_Lines src = SELVAFEN_Trig_Lines.None;
            SELVAFENNativeMethods.SELVAFEN_Trig_GetRouteSignal(_sm, line, ref src);
            return src;
        }

        [Fact]
        public void ListsTheSystemModulesAndSelectsTheOneNamedOnTheCommandLine()
        {
            UiThread.Do(() =>
            {
                using (Mainform form = new Mainform(new[] { "PXI2Slot1" }))
                {
                    form.Show();
                    ComboBox cbSM = (ComboBox)form.Controls.Find("cbSM", true)[0];
                    Assert.Equal(new[] { "PXI1Slot1", "PXI2Slot1" }, cbSM.Items.Cast<string>());
                    Assert.Equal("PXI2Slot1", cbSM.Text);
                }
                // Checked after the second form has been disposed: the module named on that form's
                // command line did not change the shared form's selection.
                Assert.Equal("PXI1Slot1", Get<ComboBox>("cbSM").Text);
            });
        }

        [Fact]
        public void RouteChosenInAComboReachesTheModuleAndReadRouteShowsRoutesBack()
        {
            UiThread.Do(() =>
            {
                // Index 1 in a PXI line's combo routes Trig_IN_Out onto that line; the trigger
                // combo then shows the reverse route and is disabled.
                Get<ComboBox>("cbPXITrigCfg3").SelectedIndex = 1;
                Assert.Equal(SELVAFEN_Trig_Lines.Trig_IN_Out, RouteOf(SELVAFEN_Trig_Lines.PXI_Trig3));
                Assert.Equal("To->PXI_Trig3", Get<ComboBox>("cbTrigCfg").Text);
                Assert.False(Get<ComboBox>("cbTrigCfg").Enabled);

                // A route made outside the tool shows after Read Route.
                SELVAFENNativeMethods.SELVAFEN_Trig_SetRouteSignal(_sm, SELVAFEN_Trig_Lines.PXI_Trig5, SELVAFEN_Trig_Lines.Trig_IN_Out);
                // Read Route queries the module and refreshes every combo, so a route set directly
                // on PXI_Trig5 shows up as index 1.
                Get<Button>("btReadRoute").PerformClick();
                Assert.Equal(1, Get<ComboBox>("cbPXITrigCfg5").SelectedIndex);
            });
        }

        [Fact]
        public void RoutingFromTrigWhileTrigIsADestinationIsRefusedAndSnapsBack()
        {
            UiThread.Do(() =>
            {
                // Index 3 in the trigger combo routes PXI_Trig2 into Trig_IN_Out, which makes the
                // trigger line a destination.
                Get<ComboBox>("cbTrigCfg").SelectedIndex = 3;
                Assert.Equal(SELVAFEN_Trig_Lines.PXI_Trig2, RouteOf(SELVAFEN_Trig_Lines.Trig_IN_Out));

                // Refusing the route opens a modal message box, and that box blocks the
                // SelectedIndex setter below. A WinForms timer still ticks inside the box's
                // message loop, so each tick closes every form that was not open before and counts
                // it.
                int dialogs = 0;
                List<Form> open = Application.OpenForms.Cast<Form>().ToList();
                using (Timer closer = new Timer { Interval = 100 })
                {
                    closer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Except(open).ToList())
                        {
                            dialogs++;
                            f.Close();
                        }
                    };
                    closer.Start();
                    Get<ComboBox>("cbPXITrigCfg4").SelectedIndex = 1;
                }
                // Exactly one box was shown, the combo went back to index 0, and the module has no
                // route on PXI_Trig4.
                Assert.Equal(1, dialogs);
                Assert.Equal(0, Get<ComboBox>("cbPXITrigCfg4").SelectedIndex);
                Assert.Equal(SELVAFEN_Trig_Lines.None, RouteOf(SELVAFEN_Trig_Lines.PXI_Trig4));
            });
        }

        [Fact]
        public void PressingTheSwitchOfASoftwareOutLineDrivesIt()
        {
            UiThread.Do(() =>
            {
                IndustrySwitch sw = Get<IndustrySwitch>("isPXITrig6");
                // The switch is disabled until its line's combo is set to index 3.
                Assert.False(sw.Enabled);
                Get<ComboBox>("cbPXITrigCfg6").SelectedIndex = 3;
                Assert.True(sw.Enabled);

                // OnMouseDown is protected, so it is called through reflection to act as a left
                // click; the switch handler then writes the level to the module, and the test
                // reads it back as high.
                typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(sw, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                bool level = false;
                SELVAFENNativeMethods.SELVAFEN_Trig_GetValue(_sm, SELVAFEN_Trig_Lines.PXI_Trig6, ref level);
                Assert.True(level);
            });
        }

        [Fact]
        public void TheTimerShowsInputLevels()
        {
            UiThread.Do(() =>
            {
                // Path of the file holding PXI1Slot1's input levels under the STUBS run folder; if
                // STUBS is unset, Path.Combine throws ArgumentNullException. The test expects 0x2
                // to show as isPXITrig1 on.
                string levels = Path.Combine(Environment.GetEnvironmentVariable("STUBS"), "run", "trig", "PXI1Slot1");
                Directory.CreateDirectory(Path.GetDirectoryName(levels));
                File.WriteAllText(levels, "0x2");
                try
                {
                    // Polls for up to five seconds, pumping messages so the form's timer can tick
                    // and read the levels.
                    DateTime end = DateTime.Now.AddSeconds(5);
                    while (!Get<IndustrySwitch>("isPXITrig1").Value && DateTime.Now < end)
                    {
                        Application.DoEvents();
                    }
                    Assert.True(Get<IndustrySwitch>("isPXITrig1").Value);
                }
                finally
                {
                    // Deleted even when the assertion fails, so later tests do not see these input
                    // levels.
                    File.Delete(levels);
                }
            });
        }
    }
}
