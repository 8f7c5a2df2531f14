using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Util;
using BELDEVIA.View;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// The start path (MainController, Mainview with its controller, the device view inside) on
    /// the UI thread, and the software update check.
    /// </summary>
    [Collection("host")]
    public class StartupTests
    {
        static MainController _controller;

        /// <summary>
        /// The main window with its controller. The controller is given after the window is
        /// shown, so that showing it runs no update check whose question would meet other tests.
        /// </summary>
        internal static Mainview Main()
        {
            UiThread.Do(() =>
            {
                if (!Mainview.Instance.Visible)
                {
                    Mainview.Instance.Show();
                }
                if (_controller == null)
                {
                    _controller = new MainController();
                    Mainview.Instance.Controller = _controller;
                }
            });
            return Mainview.Instance;
        }

        static string Status(string name)
        {
            return UiThread.Do(() =>
            {
                ToolStripItem label = Mainview.Instance.Controls.OfType<StatusStrip>().Single().Items[name];
                return label.Text + (label.ForeColor == System.Drawing.Color.Red ? " (red)" : "");
            });
        }

        /// <summary>Points the update check at baseUrl (the setting is read once, then kept).</summary>
        static void UseDriverBaseUrl(string baseUrl)
        {
            Utility.SaveConfigValue(VersionManage.Constants.DriverBaseUrlStr, baseUrl);
            typeof(VersionManage.Constants).GetField("_driverInfoRequestUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
        }

        [Fact]
        public void MainWindowHostsTheDeviceViewAndShowsStatusSetFromAWorkerThread()
        {
            Mainview main = Main();
            Assert.StartsWith(BELDEVIAConstants.MainFormTitle, UiThread.Do(() => main.Text));
            Assert.Same(main, UiThread.Do(() => DeviceView.Instance.Parent.FindForm()));

            Task.Run(() => main.SetGallaDorRuntimeStatus("GallaDorRuntime 9.1.0 is available", true)).Wait();
            UiThread.WaitFor(() => Status("lblGallaDorRuntimeStatus") == "GallaDorRuntime 9.1.0 is available (red)", 2000);
            UiThread.WaitFor(() => !DeviceController.Instance.IsRefreshing, 60000);
            UiThread.WaitFor(() => Status("lblRefreshStatus") == "Ready", 2000);
        }

        /// <summary>
        /// The check against the update server (stubs/update-server): a critical GallaDor runtime
        /// update, whose question the test answers No, and an optional BELDEVIA one.
        /// </summary>
        [Fact]
        public void UpdateCheckAtStartShowsTheCriticalAndTheOptionalUpdate()
        {
            Mainview main = Main();
            UiThread.Do(() =>
            {
                main.SetBELDEVIAStatus("", false);
                _controller.UpdateSoftwareInfo();
            });
            UiThread.WaitFor(() => Status("lblBELDEVIAStatus") == "BELDEVIA 1.0.1 is available");
            Assert.True(_controller.GallaDorRuntimeIsCritical);
            Assert.Equal("GallaDorRuntime 1.3.0 is available (red)", Status("lblGallaDorRuntimeStatus"));
            Assert.False(_controller.BELDEVIAIsCritical);
            Assert.Contains("of GallaDorRuntime", UiThread.MessageBox(DialogResult.No));
        }

        /// <summary>
        /// This build is BELDEVIA 1.0.0. versions: the local software list (the update server out
        /// of reach), '!' marks an important release, '*' a faulty one. A critical update asks,
        /// after 2 s, whether to download; the test answers No.
        /// </summary>
        [Theory]
        [InlineData("1.0.0 1.1.0 1.2.0! 1.3.0", "1.2.0", true, "important version")]
        [InlineData("1.0.0* 1.1.0* 1.4.0 1.5.0*", "1.4.0", true, "faultness")]
        [InlineData("1.0.0* 1.1.0*", "1.1.0", false, null)]
        [InlineData("0.9.0 1.0.0", null, false, null)]
        public void UpdateCheckOffersTheRightVersionAndAsksOnlyForCriticalOnes(string versions, string offered, bool critical, string tip)
        {
            string list = string.Join(",", versions.Split(' ').Select(v =>
                $"{{\"Version\":\"{v.TrimEnd('!', '*')}\",\"IsImportant\":{(v.EndsWith("!") ? "true" : "false")},\"IsFaultiness\":{(v.EndsWith("*") ? "true" : "false")},\"DownloadUrl\":\"http://127.0.0.1:1/BELDEVIA_{v.TrimEnd('!', '*')}.run\",\"ReleaseNotes\":\"notes\"}}"));
            string file = Path.Combine(Application.StartupPath, "Config", "JYSoftwareInfo.json");
            File.WriteAllText(file, "{\"BELDEVIA\":{\"Name\":\"BELDEVIA\",\"Versions\":[" + list + "]}}");
            string server = Utility.GetConfigValue(VersionManage.Constants.DriverBaseUrlStr);
            UseDriverBaseUrl("http://127.0.0.1:1/upgrade/driver/");
            try
            {
                Mainview main = Main();
                UiThread.Do(() =>
                {
                    main.SetBELDEVIAStatus("", false);
                    _controller.BELDEVIACurrentVersion = null;
                    _controller.BELDEVIAUpdateVersion = null;
                    _controller.UpdateSoftwareInfo();
                });
                UiThread.WaitFor(() => _controller.BELDEVIACurrentVersion != null, 10000);
                Assert.Equal("1.0.0", _controller.BELDEVIACurrentVersion.Version);
                Assert.Equal(offered, _controller.BELDEVIAUpdateVersion?.Version);
                Assert.Equal(critical, _controller.BELDEVIAIsCritical);
                Assert.Equal(offered == null ? "" : $"BELDEVIA {offered} is available" + (critical ? " (red)" : ""), Status("lblBELDEVIAStatus"));
                if (tip != null)
                {
                    // Questions of earlier checks may come first; this one names the offered version.
                    string question;
                    do
                    {
                        question = UiThread.MessageBox(DialogResult.No);
                    }
                    while (!question.Contains(offered + " of BELDEVIA") && !question.Contains("upgrading to " + offered));
                    Assert.Contains(tip, question);
                    Assert.EndsWith("Please click \"Yes\" button to download installer of new version.", question);
                }
            }
            finally
            {
                File.Delete(file);
                UseDriverBaseUrl(server);
            }
        }
    }
}
