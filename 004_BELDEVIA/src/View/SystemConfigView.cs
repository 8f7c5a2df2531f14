/*
 * Shows a two-column table of facts about this machine and program in a dockable page. The table
 * is rebuilt from scratch on load and each time a refresh ends. UpdateDisplay re-reads the host
 * name, OS version, this assembly's version, the runtime version from DriverManager and the
 * resource manager name from the PXI ini file, and an empty value shows as UnknownStr. SetBusy may
 * be called from worker threads and moves itself onto the UI thread.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Util;
using BELDEVIA.VersionManage;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    /// <summary>
    /// "My System" page: host, operating system, program and GallaDor runtime versions and the
    /// active PXI resource manager. One instance is shared through SystemConfigController.
    /// </summary>
    internal class SystemConfigView : DockContent, ISystemConfigView
    {
        private ListView lvInfo;
        private Label lbStatus;

        public SystemConfigView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lvInfo = new ListView();
            this.lbStatus = new Label();
            this.SuspendLayout();
            this.lvInfo.Dock = DockStyle.Fill;
            this.lvInfo.View = System.Windows.Forms.View.Details;
            this.lvInfo.FullRowSelect = true;
            this.lvInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvInfo.Columns.Add("Item", 220);
            this.lvInfo.Columns.Add("Value", 400);
            this.lbStatus.Dock = DockStyle.Bottom;
            this.lbStatus.Height = 24;
            this.Controls.Add(this.lvInfo);
            this.Controls.Add(this.lbStatus);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Name = "SystemConfigView";
            this.Text = BELDEVIAConstants.MySystemStr;
            this.Load += new EventHandler(this.SystemConfigView_Load);
            this.ResumeLayout(false);
        }

        public string Title { get { return this.Text; } set { this.Text = value; } }

        public Form Form { get { return this; } }

        public BaseController Controller { get; set; }

        void IView.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Called from the refresh workers: shows the busy text while the device list is rebuilt
        /// and reads the values again when it is done.
        /// </summary>
        public void SetBusy(bool busy)
        {
            // Before the window handle exists nothing can be marshalled, so the call then runs on
            // the caller's thread. BeginInvoke queues the call without waiting, so the calling
            // worker is not blocked.
            if (this.IsHandleCreated && this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => { SetBusy(busy); }));
                return;
            }
            lbStatus.Text = busy ? "Refreshing devices..." : string.Empty;
            if (!busy)
            {
                UpdateDisplay();
            }
        }

        private void SystemConfigView_Load(object sender, EventArgs e)
        {
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            // The empty default makes a missing section or key show as UnknownStr through AddItem.
            var resourceManager = IniReader.ReadString(BELDEVIAConstants.PXISA_configuration_ini_path, "ResourceManager", "Name", string.Empty);
            lvInfo.Items.Clear();
            AddItem("Host name", Environment.MachineName);
            AddItem("Operating system", Environment.OSVersion.VersionString);
            AddItem("BELDEVIA version", string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build));
            AddItem("GallaDor runtime version", DriverManager.GetGallaDorRuntimeVersion());
            AddItem("Active resource manager", resourceManager);
        }

        private void AddItem(string name, string value)
        {
            lvInfo.Items.Add(new ListViewItem(new string[] { name, string.IsNullOrEmpty(value) ? BELDEVIAConstants.UnknownStr : value }));
        }
    }
}
