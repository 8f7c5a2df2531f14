using BELDEVIA.Controller;
using BELDEVIA.Util;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    /// <summary>
    /// The main window: hosts the device view, shows the refresh and update status, and opens the
    /// upgrade settings.
    /// </summary>
    internal partial class Mainview : Form, IMainView
    {
        static Mainview instance = null;
        private static readonly object _singletonLock = new object();

        /// <summary>
        /// The one main window. The first access must come from the UI thread.
        /// </summary>
        public static Mainview Instance
        {
            get
            {
                lock (_singletonLock)
                {
                    if (instance == null)
                    {
                        instance = new Mainview();
                    }
                    return instance;
                }
            }
        }

        private Mainview()
        {
            InitializeComponent();
            Text = BELDEVIAConstants.MainFormTitle;
        }

        #region IMainView members
        public BaseController Controller { get; set; }

        /// <summary>
        /// The window caption: the program name, then the shown item when there is one.
        /// </summary>
        public string Title
        {
            get { return Text; }
            set { Text = string.IsNullOrEmpty(value) ? BELDEVIAConstants.MainFormTitle : BELDEVIAConstants.MainFormTitle + " - " + value; }
        }

        public Form Form => this;

        void IView.Close()
        {
            Close();
        }

        public Form DockViewForm { get; set; }

        /// <summary>
        /// Shows content filling the main area, as a child control.
        /// </summary>
        public void ShowDockViewForm(DockContent content)
        {
            DockViewForm = content;
            content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
            pnlMain.Controls.Add(content);
            ((Form)content).Show();
        }

        public DialogResult ShowDialogForm(Form f)
        {
            return f.ShowDialog(this);
        }

        /// <summary>
        /// May be called from worker threads.
        /// </summary>
        public void SetRefreshStatus(bool isBusy)
        {
            SetStatus(lblRefreshStatus, isBusy ? "Refreshing devices..." : "Ready", false);
        }

        /// <summary>
        /// After delayms, asks whether to download; Yes opens downloadUrl. Nothing is asked if the
        /// window is no longer shown by then.
        /// </summary>
        public async void ShowSoftwareUpdateTips(string downloadUrl, string msg, int delayms)
        {
            await Task.Delay(delayms);
            if (!Visible)
            {
                return;
            }
            if (MessageBox.Show(this, msg, BELDEVIAConstants.MainFormTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                try
                {
                    Process.Start(downloadUrl);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, BELDEVIAConstants.MainFormTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public void SetGallaDorRuntimeStatus(string msg, bool isCritical)
        {
            SetStatus(lblGallaDorRuntimeStatus, msg, isCritical);
        }

        public void SetBELDEVIAStatus(string msg, bool isCritical)
        {
            SetStatus(lblBELDEVIAStatus, msg, isCritical);
        }
        #endregion

        /// <summary>
        /// Sets a status bar field on the UI thread; critical text is red.
        /// </summary>
        private void SetStatus(ToolStripStatusLabel label, string msg, bool isCritical)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SetStatus(label, msg, isCritical)));
                return;
            }
            label.Text = msg;
            label.ForeColor = isCritical ? Color.Red : SystemColors.ControlText;
        }

        private void Mainview_Load(object sender, EventArgs e)
        {
            ShowDockViewForm(DeviceView.Instance);
        }

        private void Mainview_Shown(object sender, EventArgs e)
        {
            (Controller as MainController)?.UpdateSoftwareInfo();
        }

        private void tsmiUpgradeSettings_Click(object sender, EventArgs e)
        {
            using (var dialog = new UpgradeConfig())
            {
                ShowDialogForm(dialog);
            }
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
