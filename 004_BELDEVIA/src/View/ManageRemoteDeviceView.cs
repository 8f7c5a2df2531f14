/*
 * Registers a remote unit by its IP address. The typed address is validated, and the unit at that
 * address is sent a RequestQueryDeviceInfo request. The UUID in its JSON reply becomes the key
 * under which the address is stored in the shared config file. The file is read, merged and
 * rewritten whole, with NeedUpdate set and the time stamped. A named kernel event is then set so
 * that processes waiting on it can reload the file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BELDEVIA.Controller;
using BELDEVIA.Util;
using BELDEVIA.Util.Remote;
using Newtonsoft.Json;

namespace BELDEVIA.View
{
    /// <summary>
    /// Dialog that adds a remote DDA unit by its address: the unit is asked who it is
    /// (RequestQueryDeviceInfo), and its UUID and the address go into the DDA config file, whose
    /// readers are told through the update event.
    /// </summary>
    internal class ManageRemoteDeviceView : Form, IView
    {
        /// <summary>
        /// The Global\ prefix places the event in the global kernel namespace, so processes in
        /// other sessions share it. The name must match the one the readers create.
        /// </summary>
        private const string RemoteUpdateEventName = @"Global\GallaDorDDA_RemoteUpdateEvent_F7C40281-C492-4495-AF3E-A86312B57179";

        /// <summary>
        /// Content of the DDA config file: the configured units by UUID (value: the address they
        /// were added with), when the list last changed, and whether the readers must reload it.
        /// </summary>
        internal class RemoteDeviceInfo
        {
            /// <summary>
            /// Keyed by UUID, so adding a unit that is already listed replaces its address instead
            /// of adding a second entry.
            /// </summary>
            public Dictionary<string, string> DeviceList { get; set; } = new Dictionary<string, string>();
            public string UpdateTime { get; set; }
            public bool NeedUpdate { get; set; }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The file sits beside the DDA DeviceStatus.json under CommonApplicationData.
        /// </summary>
        public static string GetDDAConfigFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GallaDor", "DDA", "DDAConfig.json");
        }

        private ManageRemoteDeviceController _controller;
        private Label lbAddress;
        private TextBox tbAddress;
        private Button btOK;
        private Button btCancel;

        public ManageRemoteDeviceView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbAddress = new Label();
            this.tbAddress = new TextBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Location = new Point(12, 15);
            this.lbAddress.Size = new Size(90, 20);
            this.lbAddress.Text = "IP address:";
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Location = new Point(105, 12);
            this.tbAddress.Size = new Size(200, 25);
            this.btOK.Name = "btOK";
            this.btOK.Location = new Point(119, 50);
            this.btOK.Size = new Size(90, 28);
            this.btOK.Text = "OK";
            this.btOK.Click += new EventHandler(this.btOK_Click);
            this.btCancel.Name = "btCancel";
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(215, 50);
            this.btCancel.Size = new Size(90, 28);
            this.btCancel.Text = "Cancel";
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(317, 90);
            this.Controls.AddRange(new Control[] { this.lbAddress, this.tbAddress, this.btOK, this.btCancel });
            this.Font = new Font("Segoe UI", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageRemoteDeviceView";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Remote Device";
            this.ResumeLayout(false);
        }

        public string Title { get { return this.Text; } set { this.Text = value; } }

        public Form Form { get { return this; } }

        public BaseController Controller
        {
            get { return _controller; }
            // Any other controller type is stored as null.
            set { _controller = value as ManageRemoteDeviceController; }
        }

        void IView.Close()
        {
            this.Close();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            IPAddress address;
            // Surrounding spaces are trimmed first. From here on, the parsed address's ToString
            // form, not the typed text, is what is sent and stored.
            if (!IPAddress.TryParse(tbAddress.Text.Trim(), out address))
            {
                MessageBox.Show(this, "Please input a valid IP address.", BELDEVIAConstants.MainFormTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            string uuid = null;
            try
            {
                // A new pair of GUIDs is made for every request, and the request body is empty.
                var reply = RemoteDeviceUtility.CommonRequest(new DeviceInfo() { IPAddress = new List<string>() { address.ToString() } }, Guid.NewGuid(), Guid.NewGuid(), "RequestQueryDeviceInfo", string.Empty);
                // Every failure lands in the empty catch and leaves uuid null, which the check
                // below reports as no answer. Failures include no reply, a reply that is not JSON,
                // a missing UUID key, and a null UUID, whose ToString throws.
                uuid = JsonConvert.DeserializeObject<Dictionary<string, object>>(reply)["UUID"].ToString();
            }
            catch { }
            if (string.IsNullOrWhiteSpace(uuid))
            {
                MessageBox.Show(this, "No remote device answers at " + address + ".", BELDEVIAConstants.MainFormTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            RemoteDeviceInfo di = null;
            try
            {
                // A missing or unreadable file or bad JSON leaves di null, and so does a file that
                // is empty or holds just null. In all these cases a new object holding only this
                // entry is written over the file.
                di = JsonConvert.DeserializeObject<RemoteDeviceInfo>(File.ReadAllText(GetDDAConfigFilePath()));
            }
            catch { }
            di = di ?? new RemoteDeviceInfo();
            // The UUID is trimmed for the key, so a UUID with stray spaces maps to the same entry.
            di.DeviceList[uuid.Trim()] = address.ToString();
            // Local time in a 24-hour, year-first form.
            di.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            di.NeedUpdate = true;
            // Creates the GallaDor\DDA folders when they are missing and does nothing when they
            // exist, so WriteAllText does not fail with DirectoryNotFoundException.
            Directory.CreateDirectory(Path.GetDirectoryName(GetDDAConfigFilePath()));
            File.WriteAllText(GetDDAConfigFilePath(), JsonConvert.SerializeObject(di, Formatting.Indented));
            // As on delete: the readers of the file reload it when the event is set; without
            // them nobody has opened the event.
            IntPtr hevent = OpenEvent(0x00000002, false, RemoteUpdateEventName);
            if (hevent != IntPtr.Zero)
            {
                SetEvent(hevent);
                // Only this process's handle is closed. The event lives on for as long as the
                // readers keep theirs open.
                CloseHandle(hevent);
            }
            tbAddress.Text = string.Empty;
            // Setting DialogResult closes the modal dialog. On every early return above, the
            // dialog stays open with the typed text so the user can try again.
            this.DialogResult = DialogResult.OK;
        }
    }
}
