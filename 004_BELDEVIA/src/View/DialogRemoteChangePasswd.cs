/*
 * Collects a user name, the old password and a new password typed twice, and checks them before it
 * returns them. OK first requires the two new entries to match, then sends a VerifyPasswd request
 * to the device with the user name and old password. Only when the device accepts them are
 * OldPassword, NewPassword and User filled in and the dialog closed with OK. On any failure the
 * result is put back to None, and OnClosing then keeps the dialog open. The dialog itself changes
 * nothing on the device; the caller acts on the values it returns.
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
    /// 修改远程设备的密码
    /// </summary>
    internal class DialogRemoteChangePasswd : Form
    {
        /// <summary>
        /// The device that the verification request is sent to.
        /// </summary>
        private DeviceInfo _remoteDeviceInfo;
        private IContainer components;
        private Label label1;
        private TextBox tbOldPasswd;
        private Button btOK;
        private Button btCancel;
        private Label label2;
        private TextBox tbNewPasswd1;
        private Label label3;
        private TextBox tbNewPasswd2;
        private Label label4;
        private TextBox tbUser;

        public string OldPassword { get; private set; }

        public string NewPassword { get; private set; }

        /// <summary>
        /// A caller can set this before showing the dialog to prefill the user name; on success it
        /// is replaced with the name typed in.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// 创建新的实例
        /// </summary>
        public DialogRemoteChangePasswd(DeviceInfo devInfo)
        {
            InitializeComponent();
            _remoteDeviceInfo = devInfo;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.None)
                e.Cancel = true;
            base.OnClosing(e);
        }

        private void DialogRemoteNewFolder_Load(object sender, EventArgs e)
        {
            this.tbUser.Focus();
            // A preset that is null, empty or only whitespace leaves the box as it is.
            if (!string.IsNullOrWhiteSpace(User))
            {
                this.tbUser.Text = User;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // An exact, case-sensitive comparison; two empty boxes count as a match and go on to
            // verification.
            if (this.tbNewPasswd1.Text != this.tbNewPasswd2.Text)
            {
                MessageBox.Show(Mainview.Instance, @"New password does not match.", @"ZALBERIO Device Manager",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }
            // Each attempt sends a new request with two freshly made GUIDs, checking only the user
            // name and old password, never the new one.
            var reply = RemoteDeviceUtility.CommonRequest(_remoteDeviceInfo, Guid.NewGuid(), Guid.NewGuid(),
                "RequestCommandExcution",
                "VerifyPasswd",
                new Dictionary<string, string>() {{"user", this.tbUser.Text}, {"passwd", this.tbOldPasswd.Text}},true);
            // A null reply, or any reply containing "invalid" anywhere, counts as a rejection; any
            // other reply counts as success.
            if (null == reply || reply.Contains("invalid"))
            {
                MessageBox.Show(Mainview.Instance, @"User name or old password is not correct.", @"ZALBERIO Device Manager",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // btOK sets no DialogResult of its own (under Mono that would close the dialog
                // before this check), so the dialog stays open for another attempt.
                DialogResult = DialogResult.None;

                return;
            }
            // These are set only after both checks pass, so after a cancel they are still null.
            NewPassword = this.tbNewPasswd1.Text;
            OldPassword = this.tbOldPasswd.Text;
            User = this.tbUser.Text;
            DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Setting a result that is not None lets OnClosing allow the close.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogRemoteChangePasswd));
            this.label1 = new Label();
            this.tbOldPasswd = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.label2 = new Label();
            this.tbNewPasswd1 = new TextBox();
            this.label3 = new Label();
            this.tbNewPasswd2 = new TextBox();
            this.label4 = new Label();
            this.tbUser = new TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(8, 42);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Old Password";
            // 
            // tbOldPasswd
            // 
            this.tbOldPasswd.Location = new Point(104, 39);
            this.tbOldPasswd.Name = "tbOldPasswd";
            this.tbOldPasswd.Size = new Size(218, 21);
            this.tbOldPasswd.TabIndex = 1;
            this.tbOldPasswd.UseSystemPasswordChar = true;
            // 
            // btOK
            // 
            this.btOK.Location = new Point(197, 139);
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
            this.btCancel.Location = new Point(264, 139);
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
            this.label2.Location = new Point(8, 71);
            this.label2.Name = "label2";
            this.label2.Size = new Size(77, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "New Password";
            // 
            // tbNewPasswd1
            // 
            this.tbNewPasswd1.Location = new Point(104, 66);
            this.tbNewPasswd1.Name = "tbNewPasswd1";
            this.tbNewPasswd1.Size = new Size(218, 21);
            this.tbNewPasswd1.TabIndex = 2;
            this.tbNewPasswd1.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 97);
            this.label3.Name = "label3";
            this.label3.Size = new Size(77, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "New Password";
            // 
            // tbNewPasswd2
            // 
            this.tbNewPasswd2.Location = new Point(104, 93);
            this.tbNewPasswd2.Name = "tbNewPasswd2";
            this.tbNewPasswd2.Size = new Size(218, 21);
            this.tbNewPasswd2.TabIndex = 3;
            this.tbNewPasswd2.UseSystemPasswordChar = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 15);
            this.label4.Name = "label4";
            this.label4.Size = new Size(59, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "User Name";
            // 
            // tbUser
            // 
            this.tbUser.Location = new Point(104, 12);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new Size(218, 21);
            this.tbUser.TabIndex = 1;
            // 
            // DialogRemoteChangePasswd
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(343, 184);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbNewPasswd2);
            this.Controls.Add(this.tbNewPasswd1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbUser);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbOldPasswd);
            this.Controls.Add(this.label1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(359, 223);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(359, 223);
            this.Name = "DialogRemoteChangePasswd";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change Remote Password";
            this.Load += new EventHandler(this.DialogRemoteNewFolder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
