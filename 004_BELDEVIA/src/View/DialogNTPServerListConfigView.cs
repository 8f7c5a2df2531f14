using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BELDEVIA.View
{
    /// <summary>
    /// Edits the NTP server list held as the items of the given combo box; OK writes the list back.
    /// </summary>
    internal class DialogNTPServerListConfigView : Form
    {
        private readonly ComboBox _serverCombo;
        private ListBox lbServers;
        private TextBox tbServer;
        private Button btAdd;
        private Button btRemove;
        private Button btOK;
        private Button btCancel;

        public DialogNTPServerListConfigView(ComboBox serverCombo)
        {
            InitializeComponent();
            _serverCombo = serverCombo;
            lbServers.Items.AddRange(serverCombo.Items.Cast<object>().ToArray());
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            // Blanks and duplicates are not added.
            string server = tbServer.Text.Trim();
            if (server.Length > 0 && !lbServers.Items.Contains(server))
            {
                lbServers.Items.Add(server);
            }
            tbServer.Clear();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            if (lbServers.SelectedItem != null)
            {
                lbServers.Items.Remove(lbServers.SelectedItem);
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            _serverCombo.Items.Clear();
            _serverCombo.Items.AddRange(lbServers.Items.Cast<object>().ToArray());
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lbServers = new ListBox();
            this.tbServer = new TextBox();
            this.btAdd = new Button();
            this.btRemove = new Button();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.lbServers.Location = new Point(8, 8);
            this.lbServers.Size = new Size(230, 160);
            this.tbServer.Location = new Point(8, 176);
            this.tbServer.Size = new Size(230, 21);
            this.btAdd.Location = new Point(246, 174);
            this.btAdd.Size = new Size(70, 25);
            this.btAdd.Text = "Add";
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            this.btRemove.Location = new Point(246, 8);
            this.btRemove.Size = new Size(70, 25);
            this.btRemove.Text = "Remove";
            this.btRemove.Click += new EventHandler(this.btRemove_Click);
            this.btOK.Location = new Point(168, 212);
            this.btOK.Size = new Size(70, 28);
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(246, 212);
            this.btCancel.Size = new Size(70, 28);
            this.btCancel.Text = "Cancel";
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(324, 250);
            this.Controls.AddRange(new Control[] { this.lbServers, this.tbServer, this.btAdd, this.btRemove, this.btOK, this.btCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogNTPServerListConfigView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "NTP Server List";
            this.ResumeLayout(false);
        }
    }
}
