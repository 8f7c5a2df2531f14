using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.View;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// The program's main window with its controller and the device view inside, as
    /// AppManager.Start shows it, on the test thread (xunit runs every test on one thread here);
    /// the tests pump its messages. The views are singletons, so it is made once per test run; the
    /// tests hide it again, so that no other test meets its update questions.
    /// </summary>
    static class MainWindow
    {
        static MainController _controller;

        public static MainController Controller => _controller;

        /// <summary>
        /// Shows the main window; the controller is given after the first showing, so that
        /// showing it starts no update check (the tests run that themselves).
        /// </summary>
        public static Mainview Show()
        {
            OnUiContext(() =>
            {
                Mainview.Instance.Show();
                if (_controller == null)
                {
                    _controller = new MainController();
                    Mainview.Instance.Controller = _controller;
                }
            });
            Pump(() => Mainview.Instance.Visible, 5000);
            return Mainview.Instance;
        }

        /// <summary>
        /// Waits for the device refresh in progress, then hides the main window.
        /// </summary>
        public static void Hide()
        {
            WaitForRefresh();
            Mainview.Instance.Hide();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs action with the WinForms synchronization context Application.Run would install,
        /// so that awaits in the program's handlers come back to this thread.
        /// </summary>
        public static void OnUiContext(Action action)
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        /// <summary>
        /// Processes window messages until done() or the timeout; returns done().
        /// </summary>
        public static bool Pump(Func<bool> done, int timeoutMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
            return done();
        }

        public static void WaitForRefresh()
        {
            if (!Pump(() => !DeviceController.Instance.IsRefreshing, 60000))
            {
                throw new TimeoutException("the device refresh did not finish");
            }
        }
    }
}
