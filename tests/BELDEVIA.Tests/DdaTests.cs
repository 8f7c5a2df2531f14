/*
 * Drives the remote unit's device view through its WinForms UI and checks each action against the
 * unit itself. UiThread hosts one message loop; tests run UI work there with Do, which waits, or
 * with Post, which does not. Post is needed whenever a click opens a modal dialog, because the
 * test thread must then find that dialog in Application.OpenForms and answer it. DdaUnitFixture
 * takes a machine-wide lock, starts the unit and waits for discovery to list it. Each test opens a
 * view, acts, verifies through direct RemoteDeviceUtility requests or the local file system, and
 * in finally closes the view and restores what it changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Model;
using BELDEVIA.Util.Remote;
using BELDEVIA.View;
using BrightIdeasSoftware;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// A UI thread with a running message loop, as under Application.Run: the views are made and
    /// shown there, their worker tasks marshal back to it, and their modal dialogs run on it while
    /// the test answers them from the test thread.
    /// </summary>
    internal static class UiThread
    {
        /// <summary>
        /// Hidden control owned by the UI thread; Invoke and BeginInvoke on it run delegates on
        /// that thread. It is set once, in the static constructor, and never replaced.
        /// </summary>
        private static readonly Control _invoker;

        /// <summary>
        /// Runs once, before the first use of any member, and returns only after the control
        /// exists, so Do and Post never see a null invoker.
        /// </summary>
        static UiThread()
        {
            // Written by the new thread and read after ready.WaitOne, which orders the write
            // before the read.
            Control invoker = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                // Created on the new thread so that thread owns its handle and runs everything
                // later marshalled through it.
                invoker = new Control();
                // Forces the window handle into existence now; Invoke needs a handle, and
                // delegates sent before Application.Run starts wait in the queue until the loop
                // begins.
                invoker.CreateControl();
                // Signalled before Application.Run, because Run does not return while the process
                // lives.
                ready.Set();
                // A loop with no main form keeps pumping until the thread dies with the process.
                Application.Run();
            });
            // A background thread does not keep the test host alive once the tests end.
            thread.IsBackground = true;
            // Must be set before Start; WinForms, the common dialogs and Clipboard.GetText in
            // CopyMountPathPutsItOnTheClipboard need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            _invoker = invoker;
        }

        /// <summary>
        /// Started before any test: Mono's WinForms synchronization context posts every await to
        /// the thread that made the first control, so that must be this one, as under
        /// Application.Run in the program.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
        }

        /// <summary>
        /// Control.Invoke blocks until the delegate returns on the UI thread and rethrows its
        /// exception here. Never pass a step that opens a modal dialog: the delegate would not
        /// return until the dialog closes, and the blocked test thread could not answer it.
        /// </summary>
        public static T Do<T>(Func<T> f)
        {
            return (T)_invoker.Invoke(f);
        }

        /// <summary>
        /// Same as the generic Do, for steps with no result.
        /// </summary>
        public static void Do(Action a)
        {
            _invoker.Invoke(a);
        }

        /// <summary>Runs a click that opens a modal dialog without waiting for it.</summary>
        public static void Post(Action a)
        {
            // Queues the delegate and returns at once, so the test thread stays free to answer the
            // dialog that the delegate opens.
            _invoker.BeginInvoke(a);
        }

        /// <summary>
        /// Polls the condition on the UI thread every 100 ms, so it can read controls directly.
        /// With the default 20000 ms that is at most about 200 polls. The caller's source position
        /// and the titles of all open forms go into the timeout message, which shows which dialog
        /// was left waiting.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int ms = 20000, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // An exception inside the condition counts as not yet met, so a condition may touch
            // fields or lists that are still null or empty while the view loads.
            while (!Do(() => { try { return condition(); } catch { return false; } }))
            {
                // Checked only after a failed poll, so the condition is tried at least once even
                // with a timeout of zero.
                if (sw.ElapsedMilliseconds > ms)
                {
                    // The form titles are read on the UI thread as well, since OpenForms belongs
                    // to it.
                    throw new TimeoutException("condition at line " + line + " not met; open: " + string.Join(", ", Do(() => Application.OpenForms.Cast<Form>().Select(f => f.Text).ToArray())));
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Returns the first visible open form of type T that passes the optional match. A form
        /// that is created but not yet shown is skipped until it appears.
        /// </summary>
        public static T WaitForm<T>(Func<T, bool> match = null) where T : Form
        {
            T found = null;
            // The assignment inside the condition keeps the instance that made the wait succeed.
            WaitFor(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)))) != null);
            return found;
        }

        /// <summary>Answers the next message box with the given button; returns its text.</summary>
        public static string MessageBox(DialogResult answer = DialogResult.OK)
        {
            Form box = null;
            // The box is recognised by the name of Mono's internal form type, as it has no public
            // type, and only once it is visible.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
            return Do(() =>
            {
                // The text is read from the form's private field; if that field is absent,
                // GetField returns null and the call fails inside Do.
                string text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) as string;
                // Setting DialogResult on a modal form ends its ShowDialog with that value, so the
                // view's code continues as if the user had pressed that button.
                box.DialogResult = answer;
                return text;
            });
        }

        /// <summary>Opens the control's context menu as a right click does (WM_CONTEXTMENU).</summary>
        public static void RightClick(Control control)
        {
            Do(() =>
            {
                // Builds a window message for the control's own handle; the last argument, -1, is
                // the Win32 convention for a context menu opened from the keyboard rather than at
                // a mouse position.
                object[] args = { Message.Create(control.Handle, 0x007B, control.Handle, new IntPtr(-1)) };
                // WndProc is protected, so it is invoked through reflection, delivering the
                // message straight to the control's handler. Callers then Post the menu item's
                // click, since that click may open a dialog.
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
            });
        }

        /// <summary>Answers the next open-file or choose-folder dialog with a path.</summary>
        public static void FileDialog(string path)
        {
            // Mono shows both open-file and folder dialogs as a form of this internal type; its
            // owner field leads to the CommonDialog that ShowDialog was called on.
            Form form = WaitForm<Form>(f => f.GetType().Name == "DialogForm");
            CommonDialog dialog = Field<CommonDialog>(form, "owner");
            Do(() =>
            {
                // A file dialog takes the path as typed text in its file name box; a folder
                // browser takes it through SelectedPath.
                if (dialog is FileDialog)
                {
                    Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                }
                else
                {
                    (dialog as FolderBrowserDialog).SelectedPath = path;
                }
            });
            // Posted because confirming the dialog lets the view carry on, often into a message
            // box that the caller must then answer; the button's field name differs between the
            // two dialog kinds.
            Post(() => Field<Button>(dialog, dialog is FileDialog ? "openSaveButton" : "okButton").PerformClick());
        }

        /// <summary>
        /// Reads a non-public instance field by name, searching the runtime type first and then
        /// each base type. DeclaredOnly with NonPublic does not see a base class's private fields,
        /// hence the walk. Public fields are never found; a missing name throws
        /// MissingFieldException.
        /// </summary>
        public static TControl Field<TControl>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    // The cast throws if the field holds another type, and unboxing a null into a
                    // value type such as bool throws too.
                    return (TControl)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(name);
        }
    }

    /// <summary>
    /// The stand-in unit (stubs/dda-unit/start.sh: the unit on 127.0.0.1:18063, sshd on
    /// 127.0.0.1:22) and the unit's node as DeviceController builds it from discovery. There is one
    /// unit per machine, so test runs take turns with it (flock on /tmp/dda-unit-tests.lock; a run
    /// that waits 5 minutes for its turn fails instead of waiting on).
    /// </summary>
    public sealed class DdaUnitFixture : IDisposable
    {
        /// <summary>
        /// The flock process that holds the lock for as long as its standard input stays open.
        /// </summary>
        private readonly Process _lock;

        /// <summary>
        /// User and password of the unit, which its SSH server also accepts.
        /// </summary>
        public const string User = "ddaadmin";
        public const string Passwd = "ddaadmin";

        /// <summary>
        /// Built once for the class before its first test and shared by all of them.
        /// </summary>
        public DdaUnitFixture()
        {
            // Walks up from the build output until a folder holding stubs/dda-unit is found. A
            // trailing separator costs one extra step: a directory ending in bin/Debug/ first
            // becomes bin/Debug, then bin.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "dda-unit")))
            {
                root = Path.GetDirectoryName(root);
            }
            // flock waits up to 300 s, then runs a shell that prints locked and copies its input
            // to its output with cat until that input closes. The lock therefore lasts until
            // Dispose closes standard input.
            _lock = Process.Start(new ProcessStartInfo("flock", "-w 300 /tmp/dda-unit-tests.lock -c 'echo locked; cat'") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            // Blocks here until the lock is held; if flock gave up, nothing is printed, ReadLine
            // returns null and the assertion fails.
            Assert.Equal("locked", _lock.StandardOutput.ReadLine());
            // The script must return with exit code 0 for the run to go on, so the unit's services
            // are left running in the background.
            Process p = Process.Start(new ProcessStartInfo("bash", Path.Combine(root, "stubs", "dda-unit", "start.sh")) { UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            // Queries discovery every 200 ms until the unit is listed with host name dda-unit and
            // connected. Find yields null until then, so the loop continues; after 15 s the
            // assertion fails.
            Stopwatch sw = Stopwatch.StartNew();
            while (Unit == null)
            {
                Unit = RemoteGallaDorDevice.GetDeviceList().Find(s => s.HostName == "dda-unit" && (s.Tag1 as GallaDorDeviceModel).Connected);
                Assert.True(sw.ElapsedMilliseconds < 15000, "the DDA service did not list the unit");
                Thread.Sleep(200);
            }
            // The main window and the device tree, which the views update, live on the UI thread.
            UiThread.Do(() => Mainview.Instance.Handle == (DeviceController.Instance.View as Form).Handle);
        }

        /// <summary>
        /// The unit as discovery lists it: Tag1 holds its database row (GallaDorDeviceModel) and
        /// Tag2 the DeviceInfo that direct requests go to.
        /// </summary>
        internal ElvoTroSystemInfo Unit { get; private set; }

        /// <summary>
        /// Closing cat's input ends the shell and flock, which releases the lock. Waiting for exit
        /// makes sure the release has happened before the next run starts. The unit itself keeps
        /// running.
        /// </summary>
        public void Dispose()
        {
            _lock.StandardInput.Close();
            _lock.WaitForExit();
        }

        /// <summary>The node as DeviceController.GetAllRemoteDevicesTask makes it.</summary>
        internal static DeviceNode Node(ElvoTroSystemInfo sys)
        {
            // The online flag comes from the row's Connected value. Tests can flip it afterwards,
            // as OfflineUnitShowsOnlyWhatIsKnown does, before opening the view.
            RemoteSystemModel remote = new RemoteSystemModel
            {
                IsOnline = (sys.Tag1 as GallaDorDeviceModel).Connected,
                Vendor = sys.Vendor,
                Model = sys.Model,
                UUID = sys.UUID,
                HostName = sys.HostName,
                DNSName = sys.DNSName,
                OS = sys.OSVersion,
                Comment = sys.Comment,
                IsEnabled = true,
                SystemInfo = sys
            };
            // The addresses go into the model's own list rather than replacing it.
            remote.IPAddressList.AddRange(sys.IPAddressList);
            // The name is the model followed by the alias in double quotes: model DDA-5850 with
            // alias bench gives DDA-5850 "bench".
            DeviceNode node = new DeviceNode { Type = NodeType.JYDDADevice, DisplayName = sys.Model + " \"" + (sys.Tag1 as GallaDorDeviceModel).AliasName + "\"" };
            // The view reaches the unit's model through this wrapper's Tag; both names repeat the
            // node's display name.
            node.Tag = new PeripheralInfo { Tag = remote, Type = PeripheralType.Remote, Vendor = sys.Vendor, Model = sys.Model, Name = node.DisplayName, InstanceName = node.DisplayName };
            return node;
        }
    }

    /// <summary>
    /// xUnit never runs test classes of one collection in parallel, so tests that share the unit
    /// and its files do not overlap.
    /// </summary>
    [Collection("host")]
    public class DdaTests : IClassFixture<DdaUnitFixture>
    {
        /// <summary>
        /// The unit's app folder; unit and tests share this machine, so tests create and check
        /// files there with File and Directory directly.
        /// </summary>
        private const string Apps = "/usr/ZALBERIO/Apps";
        private readonly DdaUnitFixture _unit;
        /// <summary>
        /// xUnit builds a new instance for each test, so this is the view that the current test
        /// opened.
        /// </summary>
        private DDAInfoView _view;

        /// <summary>
        /// Runs before every test.
        /// </summary>
        public DdaTests(DdaUnitFixture unit)
        {
            _unit = unit;
            // The views keep the credentials per unit for the whole process; each test starts
            // without them.
            (typeof(DDAInfoView).GetField("_sshUserPasswd", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) as System.Collections.IDictionary).Clear();
        }

        /// <summary>
        /// The unit's DeviceInfo, to which Get, Request and SetProp send requests past the view.
        /// </summary>
        private DeviceInfo Device
        {
            get { return _unit.Unit.Tag2 as DeviceInfo; }
        }

        /// <summary>
        /// Needs Open first; it reads a private field of the current view.
        /// </summary>
        private T ViewField<T>(string name)
        {
            return UiThread.Field<T>(_view, name);
        }

        /// <summary>
        /// Reads the label's second text on the UI thread.
        /// </summary>
        private string Label(string name)
        {
            return UiThread.Do(() => ViewField<BELDEVIA.UserControls.JYLabelLabel>(name).Label2Text);
        }

        /// <summary>Types into a labelled text box (the view reacts only to the focused one).</summary>
        private void Type(string box, string text)
        {
            // Activating the view and making the inner box the active control comes before setting
            // the text, because the view reacts only to the focused box; text set without focus
            // would be ignored and Save would stay disabled.
            UiThread.Do(() =>
            {
                BELDEVIA.UserControls.JYLabelTextBox labelled = ViewField<BELDEVIA.UserControls.JYLabelTextBox>(box);
                // Single throws unless the labelled control holds exactly one TextBox.
                TextBox inner = labelled.Controls.OfType<TextBox>().Single();
                _view.Activate();
                inner.Focus();
                labelled.ActiveControl = inner;
                labelled.TextBoxText = text;
            });
        }

        /// <summary>Opens the unit's view as a click on its node does.</summary>
        private DDAInfoView Open(DeviceNode node = null)
        {
            // Show is not modal, so it can run under Do; the view loads its data afterwards, which
            // is why tests then wait for its labels.
            _view = UiThread.Do(() =>
            {
                // Without a node, the fixture's connected unit is used.
                DDAInfoView view = new DDAInfoController { Model = node ?? DdaUnitFixture.Node(_unit.Unit) }.View as DDAInfoView;
                view.Show();
                return view;
            });
            return _view;
        }

        /// <summary>Closes the view, and first any dialog a failed step left open.</summary>
        private void Close()
        {
            // Cancels every modal form first, such as a message box or credentials dialog left
            // open by a failed assertion. The snapshot with ToList keeps the loop valid while
            // forms close.
            UiThread.Do(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    f.DialogResult = DialogResult.Cancel;
                }
            });
            // Closing runs in a second call, after the dialogs were told to close.
            UiThread.Do(() => _view.Close());
        }

        /// <summary>Answers the credentials dialog.</summary>
        private void Login(string passwd = DdaUnitFixture.Passwd)
        {
            // Waits for the credentials dialog that a tab switch or other step opened, then fills
            // it in on the UI thread.
            DialogRemoteGetPasswd dlg = UiThread.WaitForm<DialogRemoteGetPasswd>();
            UiThread.Do(() =>
            {
                UiThread.Field<TextBox>(dlg, "tbUser").Text = DdaUnitFixture.User;
                UiThread.Field<TextBox>(dlg, "tbPasswd").Text = passwd;
            });
            // OK is posted because a refused login opens a message box that the test must answer.
            UiThread.Post(() => UiThread.Field<Button>(dlg, "btOK").PerformClick());
        }

        /// <summary>Selects a tab; tabs 1 to 4 ask for the credentials first.</summary>
        private void Tab(int index)
        {
            // The tab switch is posted because, for tabs 1 to 4, the switch waits on the modal
            // credentials dialog that Login then answers.
            TabControl tabs = ViewField<TabControl>("tabControl1");
            UiThread.Post(() => tabs.SelectedIndex = index);
            // Tab 0 and tabs from 5 on open no credentials dialog; Tab(3) posts the switch,
            // answers the login, then waits until SelectedIndex reads 3.
            if (index > 0 && index < 5)
            {
                Login();
            }
            UiThread.WaitFor(() => tabs.SelectedIndex == index);
        }

        /// <summary>
        /// Asks the unit for a property directly, with fresh request IDs each time;
        /// RebootWaitsForTheUnitToComeBack relies on this giving null while the unit does not
        /// answer.
        /// </summary>
        private string Get(string name)
        {
            return RemoteDeviceUtility.GetProperty(Device, Guid.NewGuid(), Guid.NewGuid(), name);
        }

        /// <summary>
        /// Sends a command directly to the unit and returns its raw reply, used both for checks and
        /// for undoing a test's changes.
        /// </summary>
        private string Request(string type, string command, object param)
        {
            return RemoteDeviceUtility.CommonRequest(Device, Guid.NewGuid(), Guid.NewGuid(), type, command, param);
        }

        private void Click(string button)
        {
            // The item is looked up on the test thread and its click is posted, since most toolbar
            // actions end in a modal message box.
            ToolStripItem item = ViewField<ToolStripItem>(button);
            UiThread.Post(() => item.PerformClick());
        }

        private void ClickButton(string button)
        {
            // Same as Click, for plain buttons.
            Button b = ViewField<Button>(button);
            UiThread.Post(() => b.PerformClick());
        }

        [Fact]
        public void DiscoveryListsTheUnitFromItsRowAndHostDetails()
        {
            // Single also checks that discovery lists the unit exactly once.
            ElvoTroSystemInfo unit = RemoteGallaDorDevice.GetDeviceList().Single(s => s.UUID == _unit.Unit.UUID);
            GallaDorDeviceModel row = unit.Tag1 as GallaDorDeviceModel;
            Assert.Equal("DDA", row.PlatformType);
            Assert.Equal("DDA-5850", unit.Model);
            Assert.Equal(new[] { "127.0.0.1" }, unit.IPAddressList);
            // The DeviceInfo in Tag2 must carry the same addresses as the listed system.
            Assert.Equal(unit.IPAddressList, (unit.Tag2 as DeviceInfo).IPAddress);
            Assert.Equal("1.2.0", unit.TargetDriverVersion);
        }

        [Fact]
        public void OpeningTheNodeShowsTheUnit()
        {
            // The view loads asynchronously, so the host name label is awaited before the other
            // labels are read.
            Open();
            try
            {
                UiThread.WaitFor(() => Label("lbHostName") == "dda-unit");
                Assert.Equal("DDA58500001", Label("jyllSN"));
                Assert.Equal("127.0.0.1", Label("lbIPAddr"));
                Assert.Equal("Linux 5.10 (DDA stand-in)", Label("lbOS"));
                Assert.StartsWith("Connected", Label("lbStatus"));
                // Rebooting is offered only for a connected unit; OfflineUnitShowsOnlyWhatIsKnown
                // checks the opposite.
                Assert.True(UiThread.Do(() => ViewField<ToolStripButton>("tsbReboot").Enabled));
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void SystemTabPollsTheUnitsResources()
        {
            Open();
            try
            {
                // The labels get their units only once the first poll has filled them.
                UiThread.WaitFor(() => Label("lblbPhysicMemTotal").EndsWith(" MB") && Label("lblbCPUUsage").EndsWith("%"));
                // The disk label starts with its size in MB. The unit reports this machine's root
                // disk, so the two must match: a root of 512 GiB, 549755813888 bytes, divided
                // twice by 1024 gives 524288.
                long total = long.Parse(Label("lblbMainDiskSpace").Split(' ')[0]);
                Assert.Equal(new DriveInfo("/").TotalSize / 1024 / 1024, total);
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void SystemTabRunsTheUnitsClock()
        {
            Open();
            try
            {
                // The zone name ends the label only once the time has been filled in.
                UiThread.WaitFor(() => Label("lblbSysTime").EndsWith("Coordinated Universal Time"));
                // The first 19 characters hold date and time, which are parsed on their own.
                DateTime shown = DateTime.Parse(Label("lblbSysTime").Substring(0, 19));
                // The unit's clock runs in UTC, so it may differ from this machine's UTC time only
                // by the polling delay; five seconds either way is allowed.
                Assert.InRange((shown - DateTime.UtcNow).TotalSeconds, -5, 5);
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void ClosingTheViewClosesTheMainWindowsOtherDialogs()
        {
            // Forms owned by the main window but opened elsewhere must close together with the
            // view.
            Open();
            Form other = UiThread.Do(() =>
            {
                Form f = new Form { Owner = Mainview.Instance };
                f.Show();
                return f;
            });
            // Closed directly rather than through the Close helper, which would cancel modal forms
            // itself; this form is not modal anyway.
            UiThread.Do(() => _view.Close());
            // Close runs synchronously on the UI thread, so the owned form must already be
            // disposed when it returns.
            Assert.True(UiThread.Do(() => other.IsDisposed));
        }

        [Fact]
        public void SaveWritesTheAliasAndTheUnitsComment()
        {
            // The alias is kept so finally can restore the row.
            GallaDorDeviceModel row = _unit.Unit.Tag1 as GallaDorDeviceModel;
            string alias = row.AliasName;
            // The process ID makes the value differ between runs, so a value left over from an
            // earlier run cannot make the checks pass.
            string saved = "DDASaved" + Process.GetCurrentProcess().Id;
            Open();
            try
            {
                // Typing before the host name arrives would be overwritten by the first load.
                UiThread.WaitFor(() => Label("lbHostName") == "dda-unit");
                // A comment poll sent before the edit may still land and undo it: type again then,
                // and press Save in the same step as the check.
                UiThread.WaitFor(() =>
                {
                    // Each poll checks on the UI thread whether Save is enabled and the comment
                    // still holds the typed text. If not, both boxes are typed again and the poll
                    // fails. The nested Do calls inside Type run at once, because Invoke from the
                    // control's own thread calls the delegate directly.
                    if (!ViewField<ToolStripButton>("tsbSave").Enabled || ViewField<BELDEVIA.UserControls.JYLabelTextBox>("lbtbCmt").TextBoxText != "bench " + saved)
                    {
                        Type("lbtbAlias", saved);
                        Type("lbtbCmt", "bench " + saved);
                        return false;
                    }
                    // Posted from inside the poll, so Save runs right after this UI call, before
                    // any later comment reply is handled.
                    UiThread.Post(() => ViewField<ToolStripButton>("tsbSave").PerformClick());
                    return true;
                });
                // The unit's comment property must now hold the typed comment as a quoted JSON
                // string.
                UiThread.WaitFor(() => Get("GetComment").Contains("\"bench " + saved + "\""));
                // The alias is kept in the local device database, not on the unit.
                Assert.Equal(saved, BELDEVIA.Util.GallaDorDBAccess.LoadDeviceInfo().Find(r => r.ID == row.ID).AliasName);
            }
            finally
            {
                Close();
                // Renamed is cleared with the alias, so the restored row does not look renamed.
                row.AliasName = alias;
                row.Renamed = false;
                BELDEVIA.Util.GallaDorDBAccess.SaveDeviceInfo(row);
                // Clears the comment directly on the unit.
                RemoteDeviceUtility.SetProperty(Device, Guid.NewGuid(), Guid.NewGuid(), "SetComment", new Dictionary<string, string> { { "Comment", "" } });
            }
        }

        [Fact]
        public void NetworkTabReadsAndSavesTheAdapterSettings()
        {
            Open();
            try
            {
                // Logs in, since tab 1 asks for credentials.
                Tab(1);
                BELDEVIA.UserControls.JYFlowLayoutControl panel = ViewField<BELDEVIA.UserControls.JYFlowLayoutControl>("jyflNetworkSetting0");
                // The panel's title and enabled state come from the unit's adapter list, so they
                // show that loading has finished.
                UiThread.WaitFor(() => panel.TitleText == "eth0 Settings" && panel.Enabled);
                Assert.Equal("0C:1E:2A:00:00:01", Label("lbMAC"));
                // Index 0 is the setting the unit starts with; index 1 is then chosen, which the
                // unit stores as STATIC.
                Assert.Equal(0, UiThread.Do(() => ViewField<BELDEVIA.UserControls.JYLabelCombox>("lbcbIPv4Cfg0").ComboBoxSelectedIndex));
                UiThread.Do(() => ViewField<BELDEVIA.UserControls.JYLabelCombox>("lbcbIPv4Cfg0").ComboBoxSelectedIndex = 1);
                Assert.True(UiThread.Do(() => ViewField<ToolStripButton>("tsbSave").Enabled));
                // Posted because saving ends in a modal message box.
                Click("tsbSave");
                Assert.Equal("Config IP Success", UiThread.MessageBox());
                // The unit's own setting for the adapter must now name STATIC.
                Assert.Contains("\"STATIC\"", Request("RequestQueryNetwork", "GetIPConfig", new Dictionary<string, string> { { "InterfaceName", "eth0" } }));
                // The device list is refreshed, since the unit may answer on a new address.
                DeviceNode remote = DeviceNode.GetRootNodes()[1];
                // Root node 1 gets the unit again once the refresh has rebuilt the device list and
                // finished.
                UiThread.WaitFor(() => remote.Child.Any(n => n.Type == NodeType.JYDDADevice) && !DeviceController.Instance.IsRefreshing);
            }
            finally
            {
                Close();
                // The refreshed children are removed so later tests do not meet them.
                DeviceNode.GetRootNodes()[1].Child.Clear();
                // Sets the adapter back to DHCP for address and DNS directly on the unit.
                Request("RequestSetNetwork", "SetIPConfig", new Dictionary<string, IPConfig> { { "eth0", new IPConfig { AdapterName = "eth0", AdapterEnabled = true, IPAddressScheme = "DHCP", DnsAddressScheme = "DHCP" } } });
            }
        }

        [Fact]
        public void CredentialsDialogRefusesAWrongPassword()
        {
            Open();
            try
            {
                TabControl tabs = ViewField<TabControl>("tabControl1");
                // Posted, as Tab does, because the switch waits on the credentials dialog.
                UiThread.Post(() => tabs.SelectedIndex = 1);
                // A wrong password brings up a message box instead of the tab.
                Login("wrong");
                Assert.Equal("User name or password is not correct.", UiThread.MessageBox());
                // After the error the credentials dialog is visible again, ready for a second try.
                UiThread.WaitForm<DialogRemoteGetPasswd>();
                Login();
                // The right password lets the switch to tab 1 finish.
                UiThread.WaitFor(() => tabs.SelectedIndex == 1);
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void ChangePasswordChangesTheUnitsAndTheSshPassword()
        {
            Open();
            try
            {
                // Posted because the button opens a modal dialog.
                Click("tsbChangePasswd");
                DialogRemoteChangePasswd dlg = UiThread.WaitForm<DialogRemoteChangePasswd>();
                UiThread.Do(() =>
                {
                    UiThread.Field<TextBox>(dlg, "tbUser").Text = DdaUnitFixture.User;
                    UiThread.Field<TextBox>(dlg, "tbOldPasswd").Text = DdaUnitFixture.Passwd;
                    UiThread.Field<TextBox>(dlg, "tbNewPasswd1").Text = "changed-1";
                    UiThread.Field<TextBox>(dlg, "tbNewPasswd2").Text = "changed-1";
                });
                // Posted because OK leads to a modal message box.
                UiThread.Post(() => UiThread.Field<Button>(dlg, "btOK").PerformClick());
                Assert.Equal("Password Changed Success.", UiThread.MessageBox());
                // Logging in over SFTP with the new password shows that the SSH password changed
                // together with the unit's own.
                using (Renci.SshNet.SftpClient sftp = new Renci.SshNet.SftpClient("127.0.0.1", DdaUnitFixture.User, "changed-1"))
                {
                    sftp.Connect();
                    Assert.True(sftp.Exists(Apps));
                }
            }
            finally
            {
                Close();
                // Changes the password back directly on the unit, with the changed one as the old
                // password.
                Request("RequestCommandExcution", "ChangePasswd", new Dictionary<string, string> { { "user", DdaUnitFixture.User }, { "old_passwd", "changed-1" }, { "new_passwd", DdaUnitFixture.Passwd } });
            }
        }

        [Fact]
        public void RebootWaitsForTheUnitToComeBack()
        {
            Open();
            try
            {
                // The confirmation is a modal message box, so the click is posted.
                Click("tsbReboot");
                // OK confirms the reboot; the second box only announces it.
                Assert.Equal("Sure to reboot remote system?", UiThread.MessageBox(DialogResult.OK));
                Assert.Equal("Remote system is about to reboot.", UiThread.MessageBox());
                // The unit must stop answering within 5 s, which shows it really went down.
                UiThread.WaitFor(() => Get("GetComment") == null, 5000);
                // The view reports readiness only after the unit answers again; this box is
                // awaited with the full default timeout.
                Assert.Equal("Remote system is ready for using after reboot.", UiThread.MessageBox());
                Assert.NotNull(Get("GetComment"));
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void OfflineUnitShowsOnlyWhatIsKnown()
        {
            // A fresh node, so marking it offline changes nothing in later tests.
            DeviceNode node = DdaUnitFixture.Node(_unit.Unit);
            ((node.Tag as PeripheralInfo).Tag as RemoteSystemModel).IsOnline = false;
            Open(node);
            try
            {
                // The host name still comes from the discovery data the node carries.
                UiThread.WaitFor(() => Label("lbHostName") == "dda-unit");
                Assert.Equal("Disconnected", Label("lbStatus"));
                Assert.False(UiThread.Do(() => ViewField<ToolStripButton>("tsbReboot").Enabled));
                // The view takes tabPage2 out of its tab control for an offline unit, so the page
                // has no parent.
                Assert.Null(UiThread.Do(() => ViewField<TabPage>("tabPage2").Parent));
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void CredentialsDialogRefusesWhenTheUnitDoesNotAnswer()
        {
            // Same UUID as the unit, but at an address where nothing answers, so the login cannot
            // reach the unit.
            DeviceInfo away = new DeviceInfo { UUID = Device.UUID, IPAddress = new List<string> { "127.0.0.2" } };
            // Built on the UI thread, which must own the dialog.
            DialogRemoteGetPasswd dlg = UiThread.Do(() => new DialogRemoteGetPasswd(away));
            // ShowDialog is posted because it blocks until the dialog closes.
            UiThread.Post(() => dlg.ShowDialog());
            Login();
            // An unreachable unit gives the same message as a wrong password.
            Assert.Equal("User name or password is not correct.", UiThread.MessageBox());
            // The dialog stays open after the refusal instead of closing.
            Assert.True(UiThread.Do(() => dlg.Visible));
            // Cancel only closes the modal dialog, so it can run under Do; its ShowDialog then
            // returns.
            UiThread.Do(() => UiThread.Field<Button>(dlg, "btCancel").PerformClick());
        }

        /// <summary>
        /// Waits until the view has learned that the unit supports time settings before switching
        /// to tab 2, which logs in. The tab counts as loaded once its panel is enabled and the zone
        /// box shows a UTC zone.
        /// </summary>
        private void OpenTimeTab()
        {
            Open();
            UiThread.WaitFor(() => ViewField<bool>("_isRemoteSupportTimeConfiguration"));
            Tab(2);
            UiThread.WaitFor(() => ViewField<FlowLayoutPanel>("flpTimeConfiguration").Enabled && ViewField<ComboBox>("cbTimeZone").Text.StartsWith("UTC-"));
        }

        private Dictionary<string, string> Props(string name)
        {
            // Reads a property whose reply is a flat JSON object of strings.
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(Get(name));
        }

        private void SetProp(string name, Dictionary<string, string> values)
        {
            // Asserts that the unit accepted the new values.
            Assert.True(RemoteDeviceUtility.SetProperty(Device, Guid.NewGuid(), Guid.NewGuid(), name, values));
        }

        /// <summary>
        /// The view disables Save once saving is done, so the wait marks the end of the save.
        /// </summary>
        private void Save()
        {
            Click("tsbSave");
            // Click only posts; without this wait the check after saving could run too early.
            UiThread.WaitFor(() => !ViewField<ToolStripButton>("tsbSave").Enabled);
        }

        [Fact]
        public void TimeTabSetsTheUnitsClockAndZone()
        {
            OpenTimeTab();
            try
            {
                TextBox time = ViewField<TextBox>("tbSettingTime");
                ComboBox zone = ViewField<ComboBox>("cbTimeZone");
                // Moving focus from the time box to the zone box commits the typed time, which
                // enables Save.
                UiThread.Do(() =>
                {
                    time.Focus();
                    time.Text = "08:30:00";
                    zone.Focus();
                });
                UiThread.WaitFor(() => ViewField<ToolStripButton>("tsbSave").Enabled);
                // The unit converts the entered time into the chosen zone.
                UiThread.Do(() => zone.SelectedItem = "CST-China Standard Time");
                // The time entered is 08:30:00; the eight hours between UTC and China Standard
                // Time make the unit show 16:30:00, and the range allows one second early and ten
                // seconds of running clock.
                Save();
                Dictionary<string, string> now = Props("GetSysTime");
                // The zone setting starts with the zone code, followed by a bar.
                Assert.StartsWith("CST|", now["TZ"]);
                Assert.InRange(DateTime.Parse(now["SysTime"]).TimeOfDay, new TimeSpan(16, 29, 59), new TimeSpan(16, 30, 10));
            }
            finally
            {
                Close();
                // Sets the unit back to the current UTC time and the UTC zone.
                SetProp("SetSysTime", new Dictionary<string, string> { { "Time", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") }, { "TZ", "UTC" } });
            }
        }

        [Fact]
        public void TimeTabSavesPtpSettingsAndShowsThePorts()
        {
            // The current sync settings are restored in finally.
            Dictionary<string, string> saved = Props("GetTimeSyncSettings");
            // The unit's step threshold has a decimal point; this client writes a decimal comma.
            SetProp("SetTimeSync", new Dictionary<string, string> { { "PTPStepThreshold", "1.5" } });
            // The UI thread's culture is kept so finally can restore it.
            CultureInfo culture = UiThread.Do(() => Thread.CurrentThread.CurrentCulture);
            // Threads created from now on start in German culture, which uses a decimal comma.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            // The UI thread's own culture is switched too, since the view parses and formats the
            // value there.
            UiThread.Do(() => Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture);
            OpenTimeTab();
            try
            {
                // The point in 1.5 must be read as a decimal point despite the German culture.
                Assert.Equal(1.5m, UiThread.Do(() => ViewField<NumericUpDown>("numPTPStepThreshold").Value));
                UiThread.Do(() =>
                {
                    ViewField<ComboBox>("cbPTPMode").SelectedItem = "MasterOnly";
                    ViewField<CheckBox>("cbPTPEnabled").Checked = true;
                });
                // Saving must send 1.5 with a point; a comma written by the view would show up in
                // the unit's setting.
                Save();
                Dictionary<string, string> sync = Props("GetTimeSyncSettings");
                Assert.Equal("True", sync["PTPEnabled"]);
                Assert.Equal("MasterOnly", sync["PTPMode"]);
                Assert.Equal("1.5", sync["PTPStepThreshold"]);
                ObjectListView ports = ViewField<ObjectListView>("olvPTPStatus");
                // The port list appears once the unit has reported both of its PTP ports.
                UiThread.WaitFor(() => (ports.Objects as List<PTPPortInfo>)?.Count == 2);
                Assert.Equal(new[] { "Master", "Disabled" }, UiThread.Do(() => (ports.Objects as List<PTPPortInfo>).Select(p => p.PortState).ToArray()));
            }
            finally
            {
                Close();
                // Null restores the default culture for threads created later.
                CultureInfo.DefaultThreadCurrentCulture = null;
                UiThread.Do(() => Thread.CurrentThread.CurrentCulture = culture);
                // Writes back the settings read at the start.
                SetProp("SetTimeSync", saved);
            }
        }

        [Fact]
        public void NtpServerListDialogEditsTheServers()
        {
            Dictionary<string, string> saved = Props("GetTimeSyncSettings");
            OpenTimeTab();
            try
            {
                // Posted, since the button opens a modal dialog.
                ClickButton("btNTPServerEdit");
                DialogNTPServerListConfigView dlg = UiThread.WaitForm<DialogNTPServerListConfigView>();
                // Runs inside the dialog's modal loop, which also processes Invoke calls; OK only
                // closes the dialog, so all steps can share one Do.
                UiThread.Do(() =>
                {
                    UiThread.Field<TextBox>(dlg, "tbServer").Text = "ntp3.example";
                    UiThread.Field<Button>(dlg, "btAdd").PerformClick();
                    // Starting from the unit's two servers, a third is added and the second
                    // removed.
                    UiThread.Field<ListBox>(dlg, "lbServers").SelectedItem = "ntp2.example";
                    UiThread.Field<Button>(dlg, "btRemove").PerformClick();
                    UiThread.Field<Button>(dlg, "btOK").PerformClick();
                });
                // The preferred-server box must now list the first and third servers in that
                // order.
                Assert.Equal(new[] { "ntp1.example", "ntp3.example" }, UiThread.Do(() => ViewField<ComboBox>("cbPreferredNTPServer").Items.Cast<string>().ToArray()));
                Save();
                // After saving, the unit stores the list as a JSON array.
                Assert.Equal("[\"ntp1.example\",\"ntp3.example\"]", Props("GetTimeSyncSettings")["NTPServerList"]);
            }
            finally
            {
                Close();
                SetProp("SetTimeSync", saved);
            }
        }

        /// <summary>A managed program that runs until its input closes (Mono's C# shell).</summary>
        private static string Program(string name)
        {
            // Overwrites any earlier copy of the same name.
            string path = Path.Combine(Apps, name);
            File.Copy("/usr/lib/mono/4.5/csharp.exe", path, true);
            return path;
        }

        private static void Sh(string command)
        {
            // The command is wrapped in double quotes after -c, so it must contain none itself; a
            // non-zero exit fails the test.
            Process p = Process.Start(new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        private ElvoTro.Common.StartAPPInfo AddApp(string path, string args = "")
        {
            // A fresh GUID lets finally delete exactly this entry; UsingMono marks the path as a
            // managed program.
            ElvoTro.Common.StartAPPInfo app = new ElvoTro.Common.StartAPPInfo { GUID = Guid.NewGuid().ToString(), Path = path, Args = args, StartPriority = 5, Enabled = true, UsingMono = true };
            // The unit's reply must contain Success.
            Assert.Contains("Success", Request("RequestAppOperation", "AddApp", app));
            return app;
        }

        private ElvoTro.Common.StartAPPInfo App(string guid)
        {
            // Reads the entry back from the unit by GUID, bypassing the view.
            return JsonConvert.DeserializeObject<ElvoTro.Common.StartAPPInfo>(Request("RequestAppOperation", "GetAppInfo", new Dictionary<string, string> { { "GUID", guid } }));
        }

        private TreeListView OpenAppTab()
        {
            Open();
            // Tab 3 asks for credentials, which Tab answers.
            Tab(3);
            TreeListView tree = ViewField<TreeListView>("tlvFileTree");
            // Single throws while the tree has no root, which WaitFor counts as not ready; the
            // wait cursor is off once loading is done.
            UiThread.WaitFor(() => tree.Roots.Cast<RemoteFileTreeInfo>().Single().FullName.StartsWith(Apps) && !_view.UseWaitCursor);
            return tree;
        }

        private RemoteFileTreeInfo Root(TreeListView tree)
        {
            // The app tab's tree has exactly one root, the app folder.
            return UiThread.Do(() => tree.Roots.Cast<RemoteFileTreeInfo>().Single());
        }

        private void SelectFile(TreeListView tree, string name)
        {
            // The file may be listed only after the folder's children arrive.
            UiThread.WaitFor(() => Root(tree).Child.Exists(c => c.Name == name));
            UiThread.Do(() => tree.SelectedObject = Root(tree).Child.Find(c => c.Name == name));
        }

        [Fact]
        public void AppTabListsTheStartupAppsAndTheAppFolder()
        {
            // One character, so the tree must show its size as 1.
            File.WriteAllText(Path.Combine(Apps, "listed.txt"), "x");
            // A path that does not exist is enough, since only the listing is checked.
            ElvoTro.Common.StartAPPInfo app = AddApp(Path.Combine(Apps, "listed.exe"), "-v");
            try
            {
                TreeListView tree = OpenAppTab();
                Assert.Contains(Root(tree).Child, c => c.Name == "listed.txt" && c.Size == "1");
                ObjectListView apps = ViewField<ObjectListView>("olvAppList");
                // The startup list must show the added entry with its arguments.
                UiThread.WaitFor(() => apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().Any(a => a.GUID == app.GUID && a.Args == "-v"));
            }
            finally
            {
                Close();
                File.Delete(Path.Combine(Apps, "listed.txt"));
                // Removes the entry directly on the unit.
                Request("RequestAppOperation", "DeleteApp", new Dictionary<string, string> { { "GUID", app.GUID } });
            }
        }

        [Fact]
        public void CreateSubFolderMakesItInTheSelectedFolder()
        {
            TreeListView tree = OpenAppTab();
            try
            {
                // The new folder goes into the selected folder, here the root.
                UiThread.Do(() => tree.SelectedObject = Root(tree));
                ClickButton("btAppCreateFolder");
                DialogRemoteNewFolder dlg = UiThread.WaitForm<DialogRemoteNewFolder>();
                UiThread.Do(() => UiThread.Field<TextBox>(dlg, "tbFolderName").Text = "made");
                // Posted because OK leads to a modal message box.
                UiThread.Post(() => UiThread.Field<Button>(dlg, "btOK").PerformClick());
                Assert.Equal("Create sub folder success.", UiThread.MessageBox());
                // The folder must exist in the app folder on this machine.
                Assert.True(Directory.Exists(Path.Combine(Apps, "made")));
            }
            finally
            {
                Close();
                Directory.Delete(Path.Combine(Apps, "made"), true);
            }
        }

        [Fact]
        public void UploadCopiesTheChosenFileIntoTheFolder()
        {
            string local = Path.Combine(Path.GetTempPath(), "dda-upload.txt");
            File.WriteAllText(local, "uploaded");
            // A fixed write time lets the test check that the upload keeps the source's time.
            File.SetLastWriteTime(local, new DateTime(2020, 1, 2, 3, 4, 5));
            TreeListView tree = OpenAppTab();
            try
            {
                // Uploads go into the selected folder.
                UiThread.Do(() => tree.SelectedObject = Root(tree));
                // Another program has the file open for reading.
                using (File.Open(local, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    ClickButton("btAppUpload");
                    // Answers the open-file dialog and posts its confirm button.
                    UiThread.FileDialog(local);
                    Assert.Equal("Upload all files success.", UiThread.MessageBox());
                }
                Assert.Equal("uploaded", File.ReadAllText(Path.Combine(Apps, "dda-upload.txt")));
                // The uploaded copy keeps the source's last write time.
                Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), File.GetLastWriteTime(Path.Combine(Apps, "dda-upload.txt")));
            }
            finally
            {
                Close();
                File.Delete(Path.Combine(Apps, "dda-upload.txt"));
            }
        }

        [Fact]
        public void DownloadCopiesTheSelectedFolderHere()
        {
            // A nested folder checks that downloading copies whole subtrees.
            Directory.CreateDirectory(Path.Combine(Apps, "down", "sub"));
            File.WriteAllText(Path.Combine(Apps, "down", "sub", "f.txt"), "down");
            string local = Path.Combine(Path.GetTempPath(), "dda-download");
            Directory.CreateDirectory(local);
            TreeListView tree = OpenAppTab();
            try
            {
                SelectFile(tree, "down");
                // Opens the tree's context menu; the menu item's click is posted because it opens
                // a folder dialog.
                UiThread.RightClick(tree);
                UiThread.Post(() => ViewField<ToolStripMenuItem>("tsmDownload").PerformClick());
                UiThread.FileDialog(local);
                Assert.Equal("Download success.", UiThread.MessageBox());
                // The folder arrives under the chosen local folder with its own name and
                // subfolders.
                Assert.Equal("down", File.ReadAllText(Path.Combine(local, "down", "sub", "f.txt")));
            }
            finally
            {
                Close();
                Directory.Delete(Path.Combine(Apps, "down"), true);
                Directory.Delete(local, true);
            }
        }

        [Fact]
        public void UnzipExtractsAZipBesideIt()
        {
            File.WriteAllText("/tmp/dda-zipped.txt", "zipped");
            // Packs the file in the app folder under /tmp's relative name, so extraction yields it
            // at the folder's top level.
            Sh("cd /tmp && python3 -m zipfile -c " + Apps + "/pack.zip dda-zipped.txt");
            TreeListView tree = OpenAppTab();
            try
            {
                SelectFile(tree, "pack.zip");
                ClickButton("btAppUnzip");
                // The message box opens without a confirmation step.
                Assert.Equal("Unzip success.", UiThread.MessageBox());
                // The archive is extracted into the folder that holds it.
                Assert.Equal("zipped", File.ReadAllText(Path.Combine(Apps, "dda-zipped.txt")));
            }
            finally
            {
                Close();
                File.Delete(Path.Combine(Apps, "pack.zip"));
                File.Delete(Path.Combine(Apps, "dda-zipped.txt"));
            }
        }

        [Fact]
        public void UnzipFromTheMenuExtractsATarball()
        {
            File.WriteAllText("/tmp/dda-tarred.txt", "tarred");
            // A gzip-compressed tarball holding the file under its bare name.
            Sh("tar -czf " + Apps + "/pack.tar.gz -C /tmp dda-tarred.txt");
            TreeListView tree = OpenAppTab();
            try
            {
                SelectFile(tree, "pack.tar.gz");
                UiThread.RightClick(tree);
                // The context menu offers the same unzip as the button, for tarballs too.
                UiThread.Post(() => ViewField<ToolStripMenuItem>("tsmUnzip").PerformClick());
                Assert.Equal("Unzip success.", UiThread.MessageBox());
                Assert.Equal("tarred", File.ReadAllText(Path.Combine(Apps, "dda-tarred.txt")));
            }
            finally
            {
                Close();
                File.Delete(Path.Combine(Apps, "pack.tar.gz"));
                File.Delete(Path.Combine(Apps, "dda-tarred.txt"));
            }
        }

        [Fact]
        public void DeleteRemovesTheSelectedFolderAndItsFiles()
        {
            TreeListView tree = OpenAppTab();
            try
            {
                // Made after the tab loaded, so the view sees it only after a refresh.
                Directory.CreateDirectory(Path.Combine(Apps, "gone", "sub"));
                File.WriteAllText(Path.Combine(Apps, "gone", "sub", "f.txt"), "x");
                // Handed to the unit's user so that user may delete it.
                Sh("chown -R " + DdaUnitFixture.User + " " + Apps + "/gone");
                // Posted like every button; SelectFile then waits for the refreshed listing.
                ClickButton("btAppRefresh");
                SelectFile(tree, "gone");
                ClickButton("btAppDelete");
                // OK confirms, and then a second box reports success.
                Assert.Equal("Sure to delete selected folder? ", UiThread.MessageBox(DialogResult.OK));
                Assert.Equal("Delete success.", UiThread.MessageBox());
                Assert.False(Directory.Exists(Path.Combine(Apps, "gone")));
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void SetAsStartupAddsTheProgram()
        {
            // The program must exist in the app folder for the tree to list it.
            string program = Program("started.exe");
            TreeListView tree = OpenAppTab();
            string guid = null;
            try
            {
                SelectFile(tree, "started.exe");
                ClickButton("btSetStartup");
                DialogRemoteAddStartup dlg = UiThread.WaitForm<DialogRemoteAddStartup>();
                UiThread.Do(() =>
                {
                    // Enabled is checked and OK clicked in one UI call; OK only closes the dialog,
                    // which then adds the entry.
                    UiThread.Field<CheckBox>(dlg, "cbEnabled").Checked = true;
                    UiThread.Field<Button>(dlg, "btOK").PerformClick();
                });
                ObjectListView apps = ViewField<ObjectListView>("olvAppList");
                // The unit assigns the GUID, so the entry is found by its path.
                UiThread.WaitFor(() => apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().Any(a => a.Path == program));
                guid = UiThread.Do(() => apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().First(a => a.Path == program).GUID);
                // The unit must store the entry as enabled, as the dialog set it.
                Assert.True(App(guid).Enabled);
            }
            finally
            {
                Close();
                File.Delete(program);
                Request("RequestAppOperation", "DeleteApp", new Dictionary<string, string> { { "GUID", guid } });
            }
        }

        /// <summary>Clicks the Start/Kill button of the app's row.</summary>
        private void ClickOperation(string guid)
        {
            // Waits until the row is shown.
            ObjectListView apps = ViewField<ObjectListView>("olvAppList");
            UiThread.WaitFor(() => apps.Items.Cast<OLVListItem>().Any(i => (i.RowObject as ElvoTro.Common.StartAPPInfo).GUID == guid));
            // Posted because the click leads to modal message boxes.
            UiThread.Post(() =>
            {
                OLVListItem item = apps.Items.Cast<OLVListItem>().First(i => (i.RowObject as ElvoTro.Common.StartAPPInfo).GUID == guid);
                // Takes the bounds of the row's cell in the operation column.
                System.Drawing.Rectangle cell = item.SubItems[ViewField<OLVColumn>("olvColOperation").Index].Bounds;
                // Clicks the cell's centre: a cell at X 300, width 80, Y 40, height 20 is clicked
                // at 340, 50.
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                // OnMouseClick is protected, so it is invoked through reflection; the list then
                // finds the clicked cell from that position.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(apps, new object[] { click });
            });
        }

        [Fact]
        public void StartAndKillRunTheStartupProgram()
        {
            // The copied program runs until its input closes, so it stays up until killed.
            ElvoTro.Common.StartAPPInfo app = AddApp(Program("run.exe"));
            OpenAppTab();
            try
            {
                ClickOperation(app.GUID);
                // The unit reports the start as done.
                Assert.Equal("Start Success. ", UiThread.MessageBox());
                Assert.True(App(app.GUID).IsRunning);
                // The unit runs programs on this machine, so its PID can be checked under /proc.
                int pid = App(app.GUID).PID;
                // The process's command line must name the started program.
                Assert.Contains("run.exe", File.ReadAllText("/proc/" + pid + "/cmdline"));
                ClickOperation(app.GUID);
                // Yes confirms the kill, and the second box reports success.
                Assert.Equal("Sure to Kill this application.", UiThread.MessageBox(DialogResult.Yes));
                Assert.Equal("Kill Success. ", UiThread.MessageBox());
                Assert.False(App(app.GUID).IsRunning);
                // The program has stopped: gone, or an exited process not yet collected.
                Assert.True(!Directory.Exists("/proc/" + pid) || File.ReadAllText("/proc/" + pid + "/stat").Contains(") Z "));
            }
            finally
            {
                Close();
                Request("RequestAppOperation", "DeleteApp", new Dictionary<string, string> { { "GUID", app.GUID } });
                // Deleted after the entry, whose path it is.
                File.Delete(app.Path);
            }
        }

        [Fact]
        public void EditChangesTheStartupEntry()
        {
            ElvoTro.Common.StartAPPInfo app = AddApp(Path.Combine(Apps, "edited.exe"), "-a");
            OpenAppTab();
            try
            {
                ObjectListView apps = ViewField<ObjectListView>("olvAppList");
                // Waits for the row and selects it, since editing works on the selected entry.
                UiThread.WaitFor(() => apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().Any(a => a.GUID == app.GUID));
                UiThread.Do(() => apps.SelectedObject = apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().First(a => a.GUID == app.GUID));
                ClickButton("btStartupEdit");
                DialogRemoteAddStartup dlg = UiThread.WaitForm<DialogRemoteAddStartup>();
                UiThread.Do(() =>
                {
                    UiThread.Field<TextBox>(dlg, "tbStartupArgs").Text = "-b";
                    // OK closes the dialog, which then saves the entry.
                    UiThread.Field<Button>(dlg, "btOK").PerformClick();
                });
                // The unit's entry must get the new arguments.
                UiThread.WaitFor(() => App(app.GUID).Args == "-b");
            }
            finally
            {
                Close();
                Request("RequestAppOperation", "DeleteApp", new Dictionary<string, string> { { "GUID", app.GUID } });
            }
        }

        [Fact]
        public void DeleteStartupRemovesTheEntry()
        {
            ElvoTro.Common.StartAPPInfo app = AddApp(Path.Combine(Apps, "deleted.exe"));
            OpenAppTab();
            try
            {
                ObjectListView apps = ViewField<ObjectListView>("olvAppList");
                UiThread.WaitFor(() => apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().Any(a => a.GUID == app.GUID));
                // Deleting works on the selected entry.
                UiThread.Do(() => apps.SelectedObject = apps.Objects.Cast<ElvoTro.Common.StartAPPInfo>().First(a => a.GUID == app.GUID));
                ClickButton("btStartupDelete");
                // OK confirms, and then a second box reports success.
                Assert.Equal("Sure to delete selected startup application", UiThread.MessageBox(DialogResult.OK));
                Assert.Equal("Delete success.", UiThread.MessageBox());
                // The unit's list must no longer contain the GUID.
                Assert.DoesNotContain(app.GUID, Request("RequestAppOperation", "GetAppList", null));
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Mount point of the external storage that the unit reports; it is a folder on this
        /// machine.
        /// </summary>
        private const string Usb = "/media/usb0";

        /// <summary>The storage's menu finds its folder from a listed entry, so one is kept there.</summary>
        private TreeListView OpenExtStorageTab()
        {
            UsbFile("usb.txt", "x");
            Open();
            // Tab 4 asks for credentials, which Tab answers.
            Tab(4);
            BELDEVIA.UserControls.JYFlowLayoutControl panel = ViewField<BELDEVIA.UserControls.JYFlowLayoutControl>("jyflExtStorage1");
            // The panel is shown once the unit reports the partition; the wait cursor is off once
            // the listing is done.
            UiThread.WaitFor(() => panel.Visible && !_view.UseWaitCursor);
            return ViewField<TreeListView>("treeListView1");
        }

        /// <summary>The open SSH sessions on this machine: established connections to port 22.</summary>
        private static int SshSessions()
        {
            // Reads the IPv4 TCP table, skipping its header. Field 2 is the remote address and
            // port in hex, and field 3 is the state, where 01 means established. Only connections
            // from this machine to the SSH port are counted.
            return File.ReadLines("/proc/net/tcp").Skip(1).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Count(f => f[2].EndsWith(":0016") && f[3] == "01");
        }

        private static void UsbFile(string relPath, string text)
        {
            // Creates any folders on the path first.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Usb, relPath)));
            File.WriteAllText(Path.Combine(Usb, relPath), text);
            // The whole mount is handed to the unit's user so that user may change or delete the
            // files.
            Sh("chown -R " + DdaUnitFixture.User + " " + Usb);
        }

        private static void UsbClean(string relPath)
        {
            string path = Path.Combine(Usb, relPath);
            // A folder is deleted with its contents; File.Delete then does nothing for a path that
            // no longer exists.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            File.Delete(path);
        }

        [Fact]
        public void ExtStorageTabShowsThePartitionAndListsFoldersOnExpand()
        {
            UsbFile("a/b/c/deep.txt", "deep");
            // Counted before the tab opens, so the check below shows that no session stayed open.
            int sessions = SshSessions();
            TreeListView tree = OpenExtStorageTab();
            try
            {
                string title = UiThread.Do(() => ViewField<BELDEVIA.UserControls.JYFlowLayoutControl>("jyflExtStorage1").TitleText);
                // The title names the partition, file system and mount point before the remaining
                // details.
                Assert.StartsWith("/dev/sdb1 (vfat, mount@" + Usb + ", ", title);
                RemoteFileTreeInfo a = UiThread.Do(() => tree.Roots.Cast<RemoteFileTreeInfo>().Single(r => r.Name == "a"));
                // The first listing reaches one level below a root folder, but b's own children
                // are not fetched yet.
                RemoteFileTreeInfo b = a.Child.Single();
                Assert.False(b.ChildGot);
                UiThread.Do(() =>
                {
                    // Expanding a and then b fetches b's children, in that order.
                    tree.Expand(a);
                    tree.Expand(b);
                });
                Assert.Equal("c", b.Child.Single().Name);
                Assert.True(b.ChildGot);
                // The listing and the expand each closed their SSH sessions again.
                Assert.Equal(sessions, SshSessions());
            }
            finally
            {
                Close();
                UsbClean("a");
            }
        }

        /// <summary>
        /// Stops the unit, changes its saved state and starts it again (stubs/dda-unit/start.sh),
        /// as a unit whose hardware changed while it was off.
        /// </summary>
        private static void RestartUnit(Action<JObject> change)
        {
            // The unit's saved state lives under the STUBS folder.
            string stubs = Environment.GetEnvironmentVariable("STUBS"), state = Path.Combine(stubs, "run", "dda-unit", "state.json");
            // Stops the unit, then waits until neither the unit's port nor the SSH port accepts a
            // connection; editing the state while the unit still runs could be overwritten on
            // exit.
            Sh("bash " + stubs + "/dda-unit/start.sh stop; while (exec 3<>/dev/tcp/127.0.0.1/18063) 2>/dev/null || (exec 3<>/dev/tcp/127.0.0.1/22) 2>/dev/null; do sleep 0.1; done");
            JObject unit = JObject.Parse(File.ReadAllText(state));
            // The caller changes the parsed state, which is then written back in full.
            change(unit);
            File.WriteAllText(state, unit.ToString());
            // Starts the unit again with the changed state.
            Sh("bash " + stubs + "/dda-unit/start.sh");
        }

        [Fact]
        public void ExtStorageTabListsADiskOfTerabytes()
        {
            long capacity = 0;
            // A 4 TB disk: fdisk gives its size in TiB, and df more 1K blocks than an int holds.
            RestartUnit(unit =>
            {
                // The old capacity is kept so finally can restore it.
                capacity = (long)unit["ExternalStorage"]["CapacityBytes"];
                // 4000787030016 bytes is 3907018584 one-kilobyte blocks, more than int.MaxValue,
                // 2147483647, and about 3.64 TiB.
                unit["ExternalStorage"]["CapacityBytes"] = 4000787030016;
            });
            try
            {
                OpenExtStorageTab();
                // The partition title must still appear, so the large sizes were read.
                Assert.StartsWith("/dev/sdb1 (vfat, mount@" + Usb + ", ", UiThread.Do(() => ViewField<BELDEVIA.UserControls.JYFlowLayoutControl>("jyflExtStorage1").TitleText));
            }
            finally
            {
                Close();
                // Restarts the unit with its old capacity.
                RestartUnit(unit => unit["ExternalStorage"]["CapacityBytes"] = capacity);
            }
        }

        [Fact]
        public void ExtStorageMenuNewFolderMakesItAtTheMountRoot()
        {
            TreeListView tree = OpenExtStorageTab();
            try
            {
                // With nothing selected, the menu works on the mount root.
                UiThread.RightClick(tree);
                UiThread.Post(() => ViewField<ToolStripMenuItem>("tsmNewFolder").PerformClick());
                DialogRemoteNewFolder dlg = UiThread.WaitForm<DialogRemoteNewFolder>();
                UiThread.Do(() => UiThread.Field<TextBox>(dlg, "tbFolderName").Text = "madeext");
                // Posted because OK leads to a modal message box.
                UiThread.Post(() => UiThread.Field<Button>(dlg, "btOK").PerformClick());
                Assert.Equal("Create sub folder success.", UiThread.MessageBox());
                Assert.True(Directory.Exists(Path.Combine(Usb, "madeext")));
            }
            finally
            {
                Close();
                UsbClean("madeext");
            }
        }

        [Fact]
        public void ExtStorageMenuUploadHereCopiesIntoTheMountRoot()
        {
            string local = Path.Combine(Path.GetTempPath(), "dda-extup.txt");
            File.WriteAllText(local, "up");
            TreeListView tree = OpenExtStorageTab();
            try
            {
                UiThread.RightClick(tree);
                // Posted because the item opens an open-file dialog.
                UiThread.Post(() => ViewField<ToolStripMenuItem>("tsmUpload").PerformClick());
                UiThread.FileDialog(local);
                Assert.Equal("Upload all files success.", UiThread.MessageBox());
                Assert.Equal("up", File.ReadAllText(Path.Combine(Usb, "dda-extup.txt")));
            }
            finally
            {
                Close();
                UsbClean("dda-extup.txt");
            }
        }

        [Fact]
        public void ExtStorageMenuDeleteRemovesTheFileAndRefreshesItsFolder()
        {
            UsbFile("d/del.txt", "x");
            UsbFile("d/kept.txt", "x");
            TreeListView tree = OpenExtStorageTab();
            try
            {
                // d is listed with the first listing, but its files only after expanding it.
                RemoteFileTreeInfo d = UiThread.Do(() => tree.Roots.Cast<RemoteFileTreeInfo>().Single(r => r.Name == "d"));
                UiThread.Do(() =>
                {
                    tree.Expand(d);
                    // Selects the file within the expanded folder.
                    tree.SelectedObject = d.Child.Single(c => c.Name == "del.txt");
                });
                UiThread.RightClick(tree);
                UiThread.Post(() => ViewField<ToolStripMenuItem>("tsmDelete").PerformClick());
                // OK confirms, and then a second box reports success.
                Assert.Equal("Sure to delete selected file? ", UiThread.MessageBox(DialogResult.OK));
                Assert.Equal("Delete success.", UiThread.MessageBox());
                Assert.False(File.Exists(Path.Combine(Usb, "d", "del.txt")));
                // The folder's children are listed again, so only the kept file remains.
                Assert.Equal(new[] { "kept.txt" }, UiThread.Do(() => d.Child.Select(c => c.Name).ToArray()));
            }
            finally
            {
                Close();
                UsbClean("d");
            }
        }

        [Fact]
        public void ExtStorageMenuRefreshListsNewFiles()
        {
            TreeListView tree = OpenExtStorageTab();
            try
            {
                // Written after the tab loaded, so it can appear only through a refresh.
                UsbFile("late.txt", "late");
                UiThread.RightClick(tree);
                // Refresh opens no dialog, so it runs under Do.
                UiThread.Do(() => ViewField<ToolStripMenuItem>("tsmRefresh").PerformClick());
                // The new file must appear among the roots.
                UiThread.WaitFor(() => tree.Roots.Cast<RemoteFileTreeInfo>().Any(r => r.Name == "late.txt"));
            }
            finally
            {
                Close();
                UsbClean("late.txt");
            }
        }

        [Fact]
        public void CopyMountPathPutsItOnTheClipboard()
        {
            OpenExtStorageTab();
            try
            {
                // The panel's own context menu holds this item.
                UiThread.RightClick(ViewField<BELDEVIA.UserControls.JYFlowLayoutControl>("jyflExtStorage1"));
                UiThread.Do(() => ViewField<ToolStripMenuItem>("tsmCopyMountPath").PerformClick());
                // The clipboard is read on the UI thread, whose apartment allows it.
                Assert.Equal(Usb, UiThread.Do(() => Clipboard.GetText()));
            }
            finally
            {
                Close();
            }
        }

        [Fact]
        public void PinsTabShowsTheUnitsPinPicture()
        {
            // The view looks for the unit's picture under the pin image folder, named after vendor
            // and model.
            string pins = Path.Combine(BELDEVIA.Util.BELDEVIAConstants.PinImagesPath, "ZALBERIO_DDA-5850.png");
            Directory.CreateDirectory(Path.GetDirectoryName(pins));
            // A 40-pixel-wide picture, which the tab must show unchanged.
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(40, 30))
            {
                picture.Save(pins, System.Drawing.Imaging.ImageFormat.Png);
            }
            Open();
            try
            {
                // tabPage5 joins the tab control only once the view has found the picture.
                UiThread.WaitFor(() => ViewField<TabPage>("tabPage5").Parent != null);
                // Tab 5 asks for no credentials.
                Tab(5);
                Assert.Equal(40, UiThread.Do(() => ViewField<PictureBox>("pbDevicePins").Image.Width));
            }
            finally
            {
                Close();
                File.Delete(pins);
            }
        }

        [Fact]
        public void TestPanelStartsThePanelProgramWithTheAlias()
        {
            string output = Path.Combine(Path.GetTempPath(), "dda-panel.out");
            string panel = Path.Combine(Path.GetTempPath(), "dda-panel.sh");
            File.Delete(output);
            // The script writes its arguments to the output file, then replaces itself with a
            // sleep, so the process the view starts stays running.
            File.WriteAllText(panel, "#!/bin/sh\necho \"$@\" > " + output + "\nexec sleep 60\n");
            Sh("chmod +x " + panel);
            DeviceNode node = DdaUnitFixture.Node(_unit.Unit);
            BELDEVIA.TestPanel.TestPanelConfig config = new BELDEVIA.TestPanel.TestPanelConfig();
            // The panel program is chosen by the unit's model.
            config.TestPanels["DDA-5850"] = new BELDEVIA.TestPanel.TestPanelInfo { Path = panel };
            (node.Tag as PeripheralInfo).TestPanel = config;
            Open(node);
            // The dictionary in which the view tracks the panels it started; finally kills them.
            Dictionary<string, Process> opened = ViewField<Dictionary<string, Process>>("_openedPanelList");
            try
            {
                Click("tsbTestPanel");
                // Waits until the script has written its arguments.
                UiThread.WaitFor(() => File.Exists(output) && File.ReadAllText(output).Length > 0);
                // The panel is started with the unit's alias as its argument.
                Assert.Equal((_unit.Unit.Tag1 as GallaDorDeviceModel).AliasName, File.ReadAllText(output).Trim());
                // A second click brings the running panel forward instead of starting another.
                UiThread.Do(() => ViewField<ToolStripButton>("tsbTestPanel").PerformClick());
                // The second click must not add a second panel.
                Assert.Single(opened);
            }
            finally
            {
                // A snapshot, so killing cannot change the collection being looped over.
                foreach (Process p in opened.Values.ToList())
                {
                    p.Kill();
                }
                // Closed only after the panels are killed.
                Close();
            }
        }
    }
}
