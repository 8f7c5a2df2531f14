/*
 * A modal dialog lets the user pick a firmware package, parses its header, and checks that it
 * targets the connected device. If it does, the dialog shows the version, target model and
 * importance level in a property grid, and enables Start. Start closes the dialog with OK only
 * when package info was parsed. The caller then reads FirmwareInfo and FirmwareFilePath. The
 * device check opens a native handle, reads the FPGA ID code and closes the handle on every path.
 */
using GallaDor.Flash;
using GallaDor.Flash.FirmwareConverter;
using GallaDor.Flash.FirmwareConverter.Ultility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Model;
using BELDEVIA.Util;

namespace BELDEVIA.View
{
    internal class ManualUpgradeFirmware : Form
    {

        private string _firmwareFilePath;
        private PeripheralInfo _peripheralInfo;
        private GallaDorDeviceModel _fdi;
        private IxvoBexFirmwareInfo _ixvoBexFirmwareInfo;
        /// <summary>
        /// Maps the package's numeric importance level to display text. Unmapped values show as
        /// "Unknown".
        /// </summary>
        private Dictionary<int, string> _importanceLevels = new Dictionary<int, string>()
        {
            { 0, "Minor" },
            { 1, "Recommended" },
            { 2, "Critical" },
        };

        private IContainer components;
        private Button btOpen;
        private TextBox tbFWPath;
        private PropertyGrid propFirmwareInfo;
        private Button btStart;
        private Button btCancel;
        private TextBox textBox1;

        public IxvoBexFirmwareInfo FirmwareInfo { get { return _ixvoBexFirmwareInfo; } }

        public string FirmwareFilePath { get { return _firmwareFilePath; } }

        public ManualUpgradeFirmware(PeripheralInfo per)
        {
            InitializeComponent();
            try {
                _peripheralInfo = per;
                // If per is null, reading Tag throws and is rethrown with a plainer message. A Tag
                // of another type leaves _fdi null without throwing.
                _fdi = per.Tag as GallaDorDeviceModel;
            } catch (Exception) {
                throw new Exception("PeripheralInfo is null.");
            }
        }

        private void ManualUpgradeFirmware_Load(object sender, EventArgs e)
        {
        }

        private void btOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "GallaDor Firmware File(*.fdf)|*.fdf";

            if (dialog.ShowDialog() == DialogResult.OK) {
                // Cleared up front so a failed selection does not keep the previous path.
                _firmwareFilePath = string.Empty;
                try {
                    tbFWPath.Text = dialog.FileName;
                    // A parse failure, or an exception from the device check below, lands in the
                    // catch, which shows the message and disables Start.
                    IxvoBexFirmwareInfo info = FirmwareUltility.GetPackInfo(dialog.FileName);

                    // Check Device ID Code, 检查升级固件ID和设备ID是否匹配
                    if (!CheckFirmwareIDCode(info.TargetFPGAIdCode)) {

                        MessageBox.Show(this
                            , "Firmware does not match the current device!"
                            , "Error"
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);

                        btStart.Enabled = false; tbFWPath.Text = string.Empty;
                        return;
                    }

                    SimpleFirmwareInfoAttribute attr = new SimpleFirmwareInfoAttribute();
                    attr.Version = "V" + Utility.ToFirmwareVersionString("R" + info.Rev.ToString());
                    attr.TargetModel = info.TargerHWModel;
                    // For example, level 2 shows "Critical" and level 5 shows "Unknown".
                    attr.ImportanceLevel = _importanceLevels.ContainsKey((int)info.ImportanceLevel) ? _importanceLevels[(int)info.ImportanceLevel] : "Unknown";
                    propFirmwareInfo.SelectedObject = attr;

                    _ixvoBexFirmwareInfo = info;

                } catch (Exception ex) {

                    MessageBox.Show(this, ex.Message, "Error"
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);
                    btStart.Enabled = false; _ixvoBexFirmwareInfo = null;
                    return;
                }

                // Set only after the parse and the ID check both succeed.
                _firmwareFilePath = dialog.FileName;

                btStart.Enabled = true;
                tbFWPath.Text = _firmwareFilePath;
            }
        }

        /// <summary>
        /// Returns false only on a proven mismatch. If the device read fails or yields 0, any
        /// target code passes when it is 0 or in OldFpgaIdCodeList. If the read succeeds, a nonzero
        /// target must equal the device code exactly. A zero target passes only when the device
        /// code is in OldFpgaIdCodeList.
        /// </summary>
        private bool CheckFirmwareIDCode(uint targetFPGAIdCode) {
            var handleDevice = FrimDriveCoreImport.GallaDor_Init_WithAliasName((uint)_fdi.VID, (uint)_fdi.PID, _fdi.AliasName);
            // The exception propagates to btOpen_Click's catch.
            if (handleDevice == IntPtr.Zero) { throw new Exception("Device initialization failed!"); }
            try {

            // 设置权限密钥
            FrimDriveCoreImport.__test_only__(handleDevice, "<ACCESS-KEY-PLACEHOLDER>");

            // 读取设备IDCode
            int deviceICAPIDCode = 0;
            if (0 != FpgaUtil.ICAP_ReadIDCODE(handleDevice, ref deviceICAPIDCode) || deviceICAPIDCode == 0) {
                if (targetFPGAIdCode != 0 && !FpgaUtil.OldFpgaIdCodeList.Contains(targetFPGAIdCode)) {
                    return false;
                }
            } else {
                if (targetFPGAIdCode != 0) {
                    if (targetFPGAIdCode != (uint)deviceICAPIDCode) {
                        return false;
                    }
                }
                else {
                    if (!FpgaUtil.OldFpgaIdCodeList.Contains((uint)deviceICAPIDCode)) {
                        return false;
                    }
                }
            }
            return true;
            } finally {
                // Runs on every return path, so each check releases the handle it opened.
                FrimDriveCoreImport.GallaDor_Close(handleDevice);
            }
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            // Without parsed info, Start reports Cancel even if the button was somehow enabled.
            this.DialogResult = _ixvoBexFirmwareInfo !=  null ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ManualUpgradeFirmware_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so only base disposal normally
            // runs here.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btStart starts disabled and only btOpen_Click enables it. Enter maps to btStart and
        /// Escape to btCancel. Equal minimum and maximum sizes fix the window size.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManualUpgradeFirmware));
            this.btOpen = new Button();
            this.tbFWPath = new TextBox();
            this.propFirmwareInfo = new PropertyGrid();
            this.btStart = new Button();
            this.btCancel = new Button();
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            // 
            // btOpen
            // 
            this.btOpen.Image = BELDEVIA.Properties.Resources.Open;
            this.btOpen.ImageAlign = ContentAlignment.MiddleLeft;
            this.btOpen.Location = new Point(494, 8);
            this.btOpen.Margin = new Padding(4);
            this.btOpen.Name = "btOpen";
            this.btOpen.Size = new Size(135, 68);
            this.btOpen.TabIndex = 0;
            this.btOpen.Text = "Open Firmware";
            this.btOpen.TextAlign = ContentAlignment.MiddleRight;
            this.btOpen.UseVisualStyleBackColor = true;
            this.btOpen.Click += new EventHandler(this.btOpen_Click);
            // 
            // tbFWPath
            // 
            this.tbFWPath.BackColor = SystemColors.ButtonHighlight;
            this.tbFWPath.Location = new Point(7, 8);
            this.tbFWPath.Margin = new Padding(4);
            this.tbFWPath.Multiline = true;
            this.tbFWPath.Name = "tbFWPath";
            this.tbFWPath.ReadOnly = true;
            this.tbFWPath.Size = new Size(479, 66);
            this.tbFWPath.TabIndex = 1;
            // 
            // propFirmwareInfo
            // 
            this.propFirmwareInfo.Location = new Point(7, 82);
            this.propFirmwareInfo.Margin = new Padding(4);
            this.propFirmwareInfo.Name = "propFirmwareInfo";
            this.propFirmwareInfo.Size = new Size(622, 229);
            this.propFirmwareInfo.TabIndex = 2;
            // 
            // btStart
            // 
            this.btStart.Enabled = false;
            this.btStart.Image = BELDEVIA.Properties.Resources.upgrade;
            this.btStart.ImageAlign = ContentAlignment.MiddleLeft;
            this.btStart.Location = new Point(403, 321);
            this.btStart.Margin = new Padding(4);
            this.btStart.Name = "btStart";
            this.btStart.Size = new Size(131, 70);
            this.btStart.TabIndex = 0;
            this.btStart.Text = "Start Upgrading";
            this.btStart.TextAlign = ContentAlignment.MiddleRight;
            this.btStart.UseVisualStyleBackColor = true;
            this.btStart.Click += new EventHandler(this.btStart_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Image = BELDEVIA.Properties.Resources.Cancel;
            this.btCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.btCancel.Location = new Point(542, 321);
            this.btCancel.Margin = new Padding(4);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(87, 70);
            this.btCancel.TabIndex = 0;
            this.btCancel.Text = "Cancel";
            this.btCancel.TextAlign = ContentAlignment.MiddleRight;
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = SystemColors.Control;
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Cursor = Cursors.Default;
            this.textBox1.ForeColor = Color.DarkRed;
            this.textBox1.Location = new Point(7, 326);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ShortcutsEnabled = false;
            this.textBox1.Size = new Size(389, 70);
            this.textBox1.TabIndex = 3;
            this.textBox1.Text = resources.GetString("textBox1.Text");
            // 
            // ManualUpgradeFirmware
            // 
            this.AcceptButton = this.btStart;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(642, 402);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.propFirmwareInfo);
            this.Controls.Add(this.tbFWPath);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btStart);
            this.Controls.Add(this.btOpen);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(658, 441);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(658, 441);
            this.Name = "ManualUpgradeFirmware";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manual Upgrade Firmware";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.ManualUpgradeFirmware_FormClosing);
            this.Load += new EventHandler(this.ManualUpgradeFirmware_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
