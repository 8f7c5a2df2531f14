/*
 * Edits an existing startup entry or creates a new one, then hands it back through StartAPPInfo.
 * Load fills the controls from the entry passed in, or else from an optional file path, with the
 * "/usr/" prefix removed for display. OK puts the prefix back, copies every field into the entry
 * and gives a new entry a fresh GUID. Closing is refused while DialogResult is still None, so each
 * way out must set a result first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ElvoTro.Common;

namespace BELDEVIA.View
{
    /// <summary>
    /// 添加一个启动应用
    /// </summary>
    internal class DialogRemoteAddStartup : Form
    {
        /// <summary>
        /// 填入新添加的启动应用的文件路径
        /// </summary>
        private string _newStartupFile;

        /// <summary>
        /// Null until OK when creating an entry; when editing it is the caller's own object, so OK
        /// changes that object in place.
        /// </summary>
        private StartAPPInfo _startupInfo;

        private IContainer components;
        private Label label1;
        private TextBox tbStartupFilePath;
        private Button btOK;
        private Button btCancel;
        private Label label2;
        private TextBox tbStartupArgs;
        private NumericUpDown numPriority;
        private Label label3;
        private Label label4;
        private CheckBox cbEnabled;

        public StartAPPInfo StartAPPInfo
        {
            get { return _startupInfo; }
        }

        /// <summary>
        /// Shown stripped in the path box and put back on save, e.g. "/usr/bin/app" is shown as
        /// "bin/app" and saved again as "/usr/bin/app".
        /// </summary>
        private const string _startupPathPrefix = "/usr/";
        /// <summary>
        /// 创建新的实例
        /// </summary>
        public DialogRemoteAddStartup(StartAPPInfo startupInfo, string newStartupFile = null)
        {
            InitializeComponent();
            _startupInfo = startupInfo;
            _newStartupFile = newStartupFile;
        }

        /// <summary>
        /// Cancels any close attempt made while DialogResult is None, so the dialog only closes
        /// once a button handler has set a result.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.None)
                e.Cancel = true;
            base.OnClosing(e);
        }

        private void DialogRemoteNewFolder_Load(object sender, EventArgs e)
        {
            if (_startupInfo != null)
            {
                // Replace removes every "/usr/" in the string, not only a leading one.
                tbStartupFilePath.Text = _startupInfo.Path.Replace(_startupPathPrefix, "");
                tbStartupArgs.Text = _startupInfo.Args;
                // The control keeps its default 0–100 range, so a stored priority outside that
                // range makes this assignment throw.
                numPriority.Value = _startupInfo.StartPriority;
                cbEnabled.Checked = _startupInfo.Enabled;
                // An existing entry wins: the optional new file path is ignored when editing.
                return;
            }
            if (_newStartupFile != null)
            {
                tbStartupFilePath.Text = _newStartupFile.Replace(_startupPathPrefix, "");
            }

        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Only a new entry gets a GUID; an edited entry keeps the one it already has.
            if (_startupInfo == null)
            {
                _startupInfo = new StartAPPInfo();
                _startupInfo.GUID = Guid.NewGuid().ToString();
            }
            _startupInfo.Path = _startupPathPrefix + tbStartupFilePath.Text;
            _startupInfo.Args = tbStartupArgs.Text;
            // NumericUpDown has no decimal places set here, so the cast keeps the whole value
            // shown.
            _startupInfo.StartPriority = (int) numPriority.Value;
            _startupInfo.Enabled = cbEnabled.Checked;
            // Every entry saved through this dialog is marked to run under Mono, whatever it held
            // before.
            _startupInfo.UsingMono = true;
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogRemoteAddStartup));
            this.label1 = new Label();
            this.tbStartupFilePath = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.label2 = new Label();
            this.tbStartupArgs = new TextBox();
            this.numPriority = new NumericUpDown();
            this.label3 = new Label();
            this.label4 = new Label();
            this.cbEnabled = new CheckBox();
            ((ISupportInitialize)(this.numPriority)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 22);
            this.label1.Name = "label1";
            this.label1.Size = new Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Startup App Path";
            // 
            // tbStartupFilePath
            // 
            this.tbStartupFilePath.Location = new Point(115, 19);
            this.tbStartupFilePath.Name = "tbStartupFilePath";
            this.tbStartupFilePath.ReadOnly = true;
            this.tbStartupFilePath.Size = new Size(304, 21);
            this.tbStartupFilePath.TabIndex = 1;
            // 
            // btOK
            // 
            this.btOK.DialogResult = DialogResult.OK;
            this.btOK.Location = new Point(294, 116);
            this.btOK.Name = "btOK";
            this.btOK.Size = new Size(58, 33);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(361, 116);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(58, 33);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 49);
            this.label2.Name = "label2";
            this.label2.Size = new Size(89, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Start Argument";
            // 
            // tbStartupArgs
            // 
            this.tbStartupArgs.Location = new Point(115, 46);
            this.tbStartupArgs.Name = "tbStartupArgs";
            this.tbStartupArgs.Size = new Size(304, 21);
            this.tbStartupArgs.TabIndex = 1;
            // 
            // numPriority
            // 
            this.numPriority.Location = new Point(115, 73);
            this.numPriority.Name = "numPriority";
            this.numPriority.Size = new Size(304, 21);
            this.numPriority.TabIndex = 3;
            this.numPriority.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(89, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "Start Priority";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(113, 97);
            this.label4.Name = "label4";
            this.label4.Size = new Size(239, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "From 0 to 100, more smaller more higher";
            // 
            // cbEnabled
            // 
            this.cbEnabled.AutoSize = true;
            this.cbEnabled.Checked = true;
            this.cbEnabled.CheckState = CheckState.Checked;
            this.cbEnabled.Location = new Point(210, 125);
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.Size = new Size(66, 16);
            this.cbEnabled.TabIndex = 4;
            this.cbEnabled.Text = "Enabled";
            this.cbEnabled.UseVisualStyleBackColor = true;
            // 
            // DialogRemoteAddStartup
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(430, 158);
            this.Controls.Add(this.cbEnabled);
            this.Controls.Add(this.numPriority);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbStartupArgs);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbStartupFilePath);
            this.Controls.Add(this.label1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(446, 197);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(446, 197);
            this.Name = "DialogRemoteAddStartup";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Edit Startup Application";
            this.Load += new EventHandler(this.DialogRemoteNewFolder_Load);
            ((ISupportInitialize)(this.numPriority)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
