using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Util.Remote;

namespace BELDEVIA.View
{
    /// <summary>
    /// 在远程设备的目录下新建文件夹：asks for the name of a new folder under the given folder.
    /// </summary>
    internal class DialogRemoteNewFolder : Form
    {
        private Label label1;
        private TextBox tbFolderName;
        private Button btOK;
        private Button btCancel;

        public string FolderName { get; private set; }

        public DialogRemoteNewFolder(RemoteFileTreeInfo parent)
        {
            InitializeComponent();
            Text = "New Folder in " + parent.FullName;
        }

        /// <summary>
        /// Closing is refused while DialogResult is None, which is the state a refused name leaves.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.None)
                e.Cancel = true;
            base.OnClosing(e);
        }

        private void DialogRemoteNewFolder_Load(object sender, EventArgs e)
        {
            this.tbFolderName.Focus();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // A folder name is one path element: not empty, no '/'.
            string name = tbFolderName.Text.Trim();
            if (name.Length == 0 || name.Contains("/") || name == "." || name == "..")
            {
                MessageBox.Show(this, "Invalid folder name.", "ZALBERIO Device Manager", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }
            FolderName = name;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbFolderName = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 22);
            this.label1.Text = "Folder Name";
            this.tbFolderName.Location = new Point(104, 19);
            this.tbFolderName.Size = new Size(218, 21);
            this.tbFolderName.TabIndex = 1;
            this.btOK.Location = new Point(197, 60);
            this.btOK.Size = new Size(58, 33);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(264, 60);
            this.btCancel.Size = new Size(58, 33);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Cancel";
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(343, 105);
            this.Controls.AddRange(new Control[] { this.label1, this.tbFolderName, this.btOK, this.btCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogRemoteNewFolder";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.DialogRemoteNewFolder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
