/*
 * Asks for a user name and password and checks them against the remote device before returning
 * them. OK sends a VerifyPasswd request with both values; a null reply or one containing "invalid"
 * shows a warning and resets the result to None, which OnClosing treats as a reason to stay open.
 * Only after the device accepts the pair are Password and User set and the dialog closed with OK.
 * User can be preset by the caller to prefill the name box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Util.Remote;
using System.ComponentModel;
using System.Collections.Generic;

namespace BELDEVIA.View
{
    /// <summary>
    /// 远程设备的密码认证
    /// </summary>
    internal class DialogRemoteGetPasswd : Form
    {
        /// <summary>
        /// The device that each verification request is sent to.
        /// </summary>
        private DeviceInfo _remoteDeviceInfo;
        private IContainer components;
        private Label label1;
        private TextBox tbUser;
        private Button btOK;
        private Button btCancel;
        private Label label2;
        private TextBox tbPasswd;

        public string User { get; set; }

        /// <summary>
        /// Stays null unless the device accepted the pair, so a caller should read it only after
        /// DialogResult.OK.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// 创建新的实例
        /// </summary>
        public DialogRemoteGetPasswd(DeviceInfo devInfo)
        {
            InitializeComponent();
            _remoteDeviceInfo = devInfo;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // A close attempt made before any handler has set a result is cancelled.
            if (DialogResult == DialogResult.None)
                e.Cancel = true;
            base.OnClosing(e);
        }

        private void DialogRemoteNewFolder_Load(object sender, EventArgs e)
        {
            this.tbUser.Focus();
            // A null or whitespace-only preset leaves the name box empty.
            if (!string.IsNullOrWhiteSpace(User))
            {
                this.tbUser.Text = User;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Each press sends its own request with two new GUIDs; a rejection leaves the form
            // open, so the user can retry as often as they like.
            var reply = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), Guid.NewGuid(),
                "RequestCommandExcution",
                "VerifyPasswd",
                new Dictionary<string, string>() {{"user", this.tbUser.Text}, {"passwd", this.tbPasswd.Text}},true);
            if (null == reply || reply.Contains("invalid"))
            {
                MessageBox.Show(Mainview.Instance, @"User name or password is not correct.", @"ZALBERIO Device Manager",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // btOK sets no DialogResult of its own (under Mono that would close the dialog
                // before this check), so the dialog stays open for another try.
                DialogResult = DialogResult.None;

                return;
            }
            Password = this.tbPasswd.Text;
            // Replaces any preset name with the one the device accepted.
            this.User = this.tbUser.Text;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogRemoteGetPasswd));
            this.label1 = new Label();
            this.tbUser = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.label2 = new Label();
            this.tbPasswd = new TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 22);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "UserName";
            // 
            // tbUser
            // 
            this.tbUser.Location = new Point(104, 19);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new Size(218, 21);
            this.tbUser.TabIndex = 1;
            // 
            // btOK
            // 
            this.btOK.Location = new Point(197, 113);
            this.btOK.Name = "btOK";
            this.btOK.Size = new Size(58, 33);
            this.btOK.TabIndex = 4;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(264, 113);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(58, 33);
            this.btCancel.TabIndex = 5;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 51);
            this.label2.Name = "label2";
            this.label2.Size = new Size(53, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Password";
            // 
            // tbPasswd
            // 
            this.tbPasswd.Location = new Point(104, 46);
            this.tbPasswd.Name = "tbPasswd";
            this.tbPasswd.Size = new Size(218, 21);
            this.tbPasswd.TabIndex = 2;
            this.tbPasswd.UseSystemPasswordChar = true;
            // 
            // DialogRemoteGetPasswd
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(343, 158);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbPasswd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbUser);
            this.Controls.Add(this.label1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(359, 197);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(359, 197);
            this.Name = "DialogRemoteGetPasswd";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Input Remote UserName and Password";
            this.Load += new EventHandler(this.DialogRemoteNewFolder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
