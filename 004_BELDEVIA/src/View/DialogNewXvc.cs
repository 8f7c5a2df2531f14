/*
 * Shows a modal dialog that lists the ports returned by XvcUtil.GetValidPortList, sorted ascending
 * with the lowest one preselected. If that list is null or empty, Load shows an error and closes
 * the dialog with Cancel before anything is shown. OK parses the chosen entry into Port and closes
 * with OK, so a caller should read Port only after checking for DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Model.XvcUtil;


namespace BELDEVIA.View
{
    public class DialogNewXvc : Form
    {
        private IContainer components;
        private Button btOK;
        private Button btCancel;
        private Label label1;
        private ComboBox cbPortList;

        /// <summary>
        /// Written only by the OK handler; after Cancel or an empty port list it keeps its default
        /// of 0.
        /// </summary>
        public int Port { get;set; }
        public DialogNewXvc()
        {
            InitializeComponent();
        }

        private void DialogNewXvc_Load(object sender, EventArgs e)
        {
            List<int> ports = XvcUtil.GetValidPortList();
            if (ports==null|| ports.Count == 0)
            {
                MessageBox.Show(Mainview.Instance, "No valid socket port.", "BELDEVIA", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
            var validPortsStr = new List<object>();
            // Sorts the returned list in place so index 0 is the lowest port, e.g. [5001, 2542]
            // becomes [2542, 5001] and 2542 is preselected.
            ports.Sort();
            ports.ForEach(p => {
                validPortsStr.Add(p);
            });
            this.cbPortList.Items.AddRange(validPortsStr.ToArray());
            if (validPortsStr.Count > 0)
            {
                this.cbPortList.SelectedIndex = 0;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // The combo box is a DropDownList with an item preselected, so Text is the string form
            // of one of the listed ports and parses back to that int.
            Port = Convert.ToInt32(cbPortList.Text);
            Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogNewXvc));
            this.btOK = new Button();
            this.btCancel = new Button();
            this.label1 = new Label();
            this.cbPortList = new ComboBox();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.Location = new Point(28, 78);
            this.btOK.Name = "btOK";
            this.btOK.Size = new Size(75, 40);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK(&A)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new Point(189, 78);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 40);
            this.btCancel.TabIndex = 0;
            this.btCancel.Text = "Cancel(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(32, 30);
            this.label1.Name = "label1";
            this.label1.Size = new Size(59, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "JTAG Port";
            // 
            // cbPortList
            // 
            this.cbPortList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPortList.FormattingEnabled = true;
            this.cbPortList.Location = new Point(115, 26);
            this.cbPortList.Name = "cbPortList";
            this.cbPortList.Size = new Size(149, 20);
            this.cbPortList.TabIndex = 2;
            // 
            // DialogNewXvc
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(294, 146);
            this.Controls.Add(this.cbPortList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(310, 185);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(310, 185);
            this.Name = "DialogNewXvc";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Enable Virtual JTAG for FPGA Debug";
            this.Load += new EventHandler(this.DialogNewXvc_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
