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
    /// The start path (MainController, Mainview with its controller, the device view inside) and
    /// the software update check.
    /// </summary>
    [Collection("host")]
    public class StartupTests
    {
        static ToolStripItem Status(Mainview main, string name)
        {
            return main.Controls.OfType<StatusStrip>().Single().Items[name];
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
            try
            {
                Mainview main = MainWindow.Show();
                Assert.StartsWith(BELDEVIAConstants.MainFormTitle, main.Text);
                Assert.Same(main, DeviceView.Instance.Parent.FindForm());

                Task.Run(() => main.SetGallaDorRuntimeStatus("GallaDorRuntime 9.1.0 is available", true)).Wait();
                Assert.True(MainWindow.Pump(() => Status(main, "lblGallaDorRuntimeStatus").Text == "GallaDorRuntime 9.1.0 is available", 2000));
                Assert.Equal(System.Drawing.Color.Red, Status(main, "lblGallaDorRuntimeStatus").ForeColor);
                MainWindow.WaitForRefresh();
                Assert.True(MainWindow.Pump(() => Status(main, "lblRefreshStatus").Text == "Ready", 2000));
            }
            finally
            {
                MainWindow.Hide();
            }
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
            List<string> asked = new List<string>();
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    asked.Add(box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) as string);
                    box.DialogResult = DialogResult.No;
                }
            };
            try
            {
                Mainview main = MainWindow.Show();
                MainController controller = MainWindow.Controller;
                main.SetBELDEVIAStatus("", false);
                controller.BELDEVIACurrentVersion = null;
                controller.BELDEVIAUpdateVersion = null;
                answer.Start();
                MainWindow.OnUiContext(() => controller.UpdateSoftwareInfo());
                Assert.True(MainWindow.Pump(() => controller.BELDEVIACurrentVersion != null, 10000));
                Assert.Equal("1.0.0", controller.BELDEVIACurrentVersion.Version);
                Assert.Equal(offered, controller.BELDEVIAUpdateVersion?.Version);
                Assert.Equal(critical, controller.BELDEVIAIsCritical);
                Assert.Equal(offered == null ? "" : $"BELDEVIA {offered} is available", Status(main, "lblBELDEVIAStatus").Text);
                if (tip != null)
                {
                    // Other questions may be pending (earlier checks); this one names the offered version.
                    Assert.True(MainWindow.Pump(() => asked.Any(q => q.Contains(offered + " of BELDEVIA") || q.Contains("upgrading to " + offered)), 5000));
                    string question = asked.Last(q => q.Contains(offered + " of BELDEVIA") || q.Contains("upgrading to " + offered));
                    Assert.Contains(tip, question);
                    Assert.EndsWith("Please click \"Yes\" button to download installer of new version.", question);
                }
            }
            finally
            {
                answer.Dispose();
                File.Delete(file);
                UseDriverBaseUrl(server);
                MainWindow.Hide();
            }
        }
    }
}
