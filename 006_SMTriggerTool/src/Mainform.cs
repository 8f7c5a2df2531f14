/*
 * Shows and edits the trigger routing of a chosen system module: one TRIG line and eight PXI
 * trigger lines, keyed 0–8 (8 is TRIG) in parallel dictionaries of switches, combo boxes, anchor
 * points and route states. Loading lists modules from pxiesys.ini, and choosing one opens a native
 * handle. ReadTrigConfig then fills _routeSourceType from the hardware, and UpdateTrigDisplay
 * syncs the controls from it. A combo edit calls the native route or config setter, then re-reads
 * and repaints, and Paint draws an arrow for each routed line. A timer polls input values, and
 * _isSetting keeps those code-driven switch updates from being written back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BELDEVIA.Util;
using NativeMethods = BELDEVIA.Util.SELVAFENNativeMethods;

namespace SMTriggerTool
{
    public partial class Mainform : Form
    {
        /// <summary>
        /// 信号源类型枚举，值为所用路径中Trig线对的数值
        /// </summary>
        private enum SourceType
        {
            /// <summary>
            /// 未使用路径
            /// </summary>
            None = 0,
            /// <summary>
            /// TRIG设为软件输入端
            /// </summary>
            SoftwareIN = 65521,
            /// <summary>
            /// TRIG设为软件输出端
            /// </summary>
            SoftwareOUT = 65522,
            /// <summary>
            /// PXI_Trig0作为输出端
            /// </summary>
            PXI_Trig0 = 1,
            /// <summary>
            /// PXI_Trig1作为输出端
            /// </summary>
            PXI_Trig1 = 2,
            /// <summary>
            /// PXI_Trig2作为输出端
            /// </summary>
            PXI_Trig2 = 4,
            /// <summary>
            /// PXI_Trig3作为输出端
            /// </summary>
            PXI_Trig3 = 8,
            /// <summary>
            /// PXI_Trig4作为输出端
            /// </summary>
            PXI_Trig4 = 16,
            /// <summary>
            /// PXI_Trig5作为输出端
            /// </summary>
            PXI_Trig5 = 32,
            /// <summary>
            /// PXI_Trig6作为输出端
            /// </summary>
            PXI_Trig6 = 64,
            /// <summary>
            /// PXI_Trig7作为输出端
            /// </summary>
            PXI_Trig7 = 128,
            /// <summary>
            /// TRIG作为输出端
            /// </summary>
            Trig_IN_Out = 256
        }

        /// <summary>
        /// Graphics for panel1 is created once here and reused by Mainform_Paint and DrawLineArrow;
        /// args are only read later, in Mainform_Load.
        /// </summary>
        public Mainform(string[] args)
        {
            InitializeComponent();
            this.g = this.panel1.CreateGraphics();
            this._args = args;
        }

        #region Field
        private Graphics g;
        /// <summary>
        /// Native handle filled by SELVAFEN_Trig_Open and passed to every later trigger call.
        /// </summary>
        private IntPtr _smHandle;
        /// <summary>
        /// Anchor point per line key in panel1 coordinates: keys 0–7 on the right edge beside each
        /// PXI label, key 8 on the left edge for TRIG.
        /// </summary>
        private Dictionary<int, Point> _PXITrigLocation = new Dictionary<int, Point>();
        /// <summary>
        /// Current state per line key as read by ReadTrigConfig. A value in PXI_Trig0..Trig_IN_Out
        /// names the source line, whose key is the value's base-2 logarithm, e.g. 256 gives key 8.
        /// </summary>
        private Dictionary<int, SourceType> _routeSourceType = new Dictionary<int, SourceType>();
        private Dictionary<int, SeeSharpTools.JY.GUI.IndustrySwitch> _switchControls = new Dictionary<int, SeeSharpTools.JY.GUI.IndustrySwitch>();
        /// <summary>
        /// Combo box per line key; the PXI combos and the TRIG combo hold different item lists, so
        /// an index means different things per key.
        /// </summary>
        private Dictionary<int, ComboBox> _destCheckControls = new Dictionary<int, ComboBox>();
        /// <summary>
        /// Last accepted SelectedIndex per combo key, used to restore a rejected choice.
        /// </summary>
        private Dictionary<int, int> _previousIndex = new Dictionary<int, int>();
        /// <summary>
        /// Keys of lines that currently feed a route, and, in matching order, the keys they feed;
        /// both are rebuilt by UpdateTrigDisplay.
        /// </summary>
        private List<int> _srcLines = new List<int>();
        private List<int> _dstLines = new List<int>();
        /// <summary>
        /// True while code writes a switch value, so sw_ValueChanged does not push that value back
        /// to the hardware.
        /// </summary>
        private bool _isSetting = false;
        private string[] _args;
        /// <summary>
        /// Module instance name from the first command-line argument, or empty to select the first
        /// listed module.
        /// </summary>
        private string _smName;
        #endregion

        #region UI Event
        private void Mainform_Load(object sender, EventArgs e)
        {
            if (this._args != null && this._args.Length > 0)
            {
                this._smName = this._args[0];
            }
            else
            {
                this._smName = string.Empty;
            }
            // Each PXI anchor sits 3 px inside the panel's right edge at its label's mid-height:
            // label1 at top 46 and height 12 gives Y 46 + 6 - 38 = 14, with X 233 - 3 = 230.
            this._PXITrigLocation.Add(0, new Point(panel1.Width - 3, label1.Top + label1.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(1, new Point(panel1.Width - 3, label2.Top + label2.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(2, new Point(panel1.Width - 3, label3.Top + label3.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(3, new Point(panel1.Width - 3, label4.Top + label4.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(4, new Point(panel1.Width - 3, label5.Top + label5.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(5, new Point(panel1.Width - 3, label6.Top + label6.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(6, new Point(panel1.Width - 3, label7.Top + label7.Height / 2 - panel1.Top));
            this._PXITrigLocation.Add(7, new Point(panel1.Width - 3, label8.Top + label8.Height / 2 - panel1.Top));
            // TRIG anchor at the panel's left edge and half its height, 117 for a 234 px panel.
            this._PXITrigLocation.Add(8, new Point(1, panel1.Height / 2));
            this._routeSourceType.Add(0, SourceType.None);
            this._routeSourceType.Add(1, SourceType.None);
            this._routeSourceType.Add(2, SourceType.None);
            this._routeSourceType.Add(3, SourceType.None);
            this._routeSourceType.Add(4, SourceType.None);
            this._routeSourceType.Add(5, SourceType.None);
            this._routeSourceType.Add(6, SourceType.None);
            this._routeSourceType.Add(7, SourceType.None);
            this._routeSourceType.Add(8, SourceType.None);
            this._switchControls.Add(0, isPXITrig0);
            this._switchControls.Add(1, isPXITrig1);
            this._switchControls.Add(2, isPXITrig2);
            this._switchControls.Add(3, isPXITrig3);
            this._switchControls.Add(4, isPXITrig4);
            this._switchControls.Add(5, isPXITrig5);
            this._switchControls.Add(6, isPXITrig6);
            this._switchControls.Add(7, isPXITrig7);
            this._switchControls.Add(8, isTRIG);
            this._destCheckControls.Add(0, cbPXITrigCfg0);
            this._destCheckControls.Add(1, cbPXITrigCfg1);
            this._destCheckControls.Add(2, cbPXITrigCfg2);
            this._destCheckControls.Add(3, cbPXITrigCfg3);
            this._destCheckControls.Add(4, cbPXITrigCfg4);
            this._destCheckControls.Add(5, cbPXITrigCfg5);
            this._destCheckControls.Add(6, cbPXITrigCfg6);
            this._destCheckControls.Add(7, cbPXITrigCfg7);
            this._destCheckControls.Add(8, cbTrigCfg);
            foreach (int i in _destCheckControls.Keys)
            {
                _previousIndex.Add(i, 0);
            }
            // The ini file is read from the Windows folder, falling back to the WINDIR variable
            // when the folder lookup returns empty.
            string pxiIniPath = (Environment.GetFolderPath(Environment.SpecialFolder.Windows) is string w && w.Length > 0 ? w : Environment.GetEnvironmentVariable("WINDIR")) + "\\pxiesys.ini";
            string chassisStr = IniReader.ReadString(pxiIniPath, "System", "ChassisList", string.Empty);
            chassisStr.Replace(" ", "");
            // With no chassis list, the module box stays empty, no handle is opened and the timer
            // is never started.
            if (string.IsNullOrWhiteSpace(chassisStr))
            {
                MessageBox.Show("No System Module found.");
                return;
            }
            // ChassisList is a comma-separated list of chassis numbers; for "1,3", the instance
            // names come from sections Chassis1Slot1 and Chassis3Slot1. Convert.ToInt32 throws on
            // an entry that is not a number.
            string[] chassisArr = chassisStr.Split(',');
            cbSM.Items.Clear();
            for (int i = 0; i < chassisArr.Length; i++)
            {
                if (!(string.IsNullOrWhiteSpace(chassisArr[i])))
                {
                    int idx = Convert.ToInt32(chassisArr[i]);
                    string instanceName = IniReader.ReadString(pxiIniPath, "Chassis" + idx.ToString() + "Slot" + 1.ToString(), "InstanceName", string.Empty);
                    cbSM.Items.Add(instanceName);
                }
            }
            // Setting the selection raises cbSM_SelectedIndexChanged, which opens the module and
            // starts polling.
            if (cbSM.Items.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(_smName))
                {
                    cbSM.SelectedIndex = 0;
                }
                else
                {
                    cbSM.Text = this._smName;
                }
            }
        }

        private void Mainform_Paint(object sender, PaintEventArgs e)
        {
            // Clears the whole panel and redraws from _routeSourceType, so routes removed since
            // the last paint disappear.
            this.g.Clear(SystemColors.Control);
            for (int i = 0; i < 9; i++)
            {
                // Only routed lines pass, since None (0) and the software values (65521, 65522)
                // lie outside 1..256. E.g. PXI_Trig3 (8) on key 8 draws from anchor log2(8) = 3 to
                // the TRIG anchor.
                if (_routeSourceType[i] >= SourceType.PXI_Trig0 && _routeSourceType[i] <= SourceType.Trig_IN_Out)
                {
                    DrawLineArrow(_PXITrigLocation[(int)Math.Log((int)_routeSourceType[i], 2)].X, _PXITrigLocation[(int)Math.Log((int)_routeSourceType[i], 2)].Y, _PXITrigLocation[i].X, _PXITrigLocation[i].Y);
                }
            }
        }

        private void cbSM_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Opens the module named in the box; on a non-zero result nothing is read and polling
            // is not started.
            int returnVal = NativeMethods.SELVAFEN_Trig_Open(cbSM.Text, ref this._smHandle);
            if (returnVal != 0)
            {
                MessageBox.Show("Open System Module failed.");
                return;
            }
            // Order matters: UpdateTrigDisplay works from _routeSourceType, which ReadTrigConfig
            // must fill first.
            ReadTrigConfig();
            UpdateTrigDisplay();
            timer1.Enabled = true;
        }

        private void btReadRoute_Click(object sender, EventArgs e)
        {
            ReadTrigConfig();
            UpdateTrigDisplay();
            // Mainform_Paint clears panel1 and draws the routes just read.
            this.Invalidate();
        }

        private void sw_ValueChanged(object sender, EventArgs e)
        {
            SeeSharpTools.JY.GUI.IndustrySwitch sw = sender as SeeSharpTools.JY.GUI.IndustrySwitch;
            if (sw == null)
            {
                return;
            }
            // Changes made by timer1_Tick or UpdateTrigDisplay stop here, so only user toggles
            // reach the hardware.
            if (this._isSetting)
            {
                return;
            }
            // The line bit comes from the switch name's last digit: isPXITrig5 gives '5' (code 53)
            // - 48 = 5, and 1 << 5 = 32.
            NativeMethods.SELVAFEN_Trig_SetValue(this._smHandle, sw.Name == "isTRIG" ? SELVAFEN_Trig_Lines.Trig_IN_Out : (SELVAFEN_Trig_Lines)(1 << ((int)sw.Name[sw.Name.Length - 1] - 48)), sw.Value);
        }

        private void trigCfg_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            ComboBox destCom = sender as ComboBox;
            try
            {
                // The combo's key is found by matching the sender by reference against
                // _destCheckControls.
                int idx = _destCheckControls.ToList().Find(t => t.Value == sender).Key;
                bool error = false;
                // A combo whose line currently feeds a route is locked, so any change to it is
                // undone.
                if (_srcLines.Contains(idx))
                {
                    error = true;
                }
                else if (idx >= 0 && idx <= 7 && destCom.SelectedIndex == 1 && _routeSourceType[8] >= SourceType.PXI_Trig0 && _routeSourceType[8] <= SourceType.PXI_Trig7)
                {
                    // Choosing From<-TRIG for a PXI line is refused while TRIG itself takes its
                    // signal from a PXI line.
                    MessageBox.Show("Cannot route from TRIG when it's route destination.");
                    error = true;
                }
                if (error)
                {
                    // The handler is detached while the previous index is restored, so the restore
                    // does not re-enter this method.
                    destCom.SelectedIndexChanged -= trigCfg_SelectedIndexChanged;
                    destCom.SelectedIndex = _previousIndex[idx];
                    destCom.SelectedIndexChanged += trigCfg_SelectedIndexChanged;
                }
                else
                {
                    // The accepted index is recorded before the hardware is written.
                    _previousIndex[idx] = destCom.SelectedIndex;
                    // TRIG's combo lists None, eight PXI sources and two software modes, so
                    // indices 1–8 map to PXI bits: index 3, From<-PXI_Trig2, sends 1 << 2 = 4.
                    if (idx == 8)
                    {
                        if (destCom.SelectedIndex == 0)
                        {
                            NativeMethods.SELVAFEN_Trig_SetRouteSignal(this._smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_Lines.None);
                        }
                        else if (destCom.SelectedIndex >= 1 && destCom.SelectedIndex <= 8) //select from pxi_trig
                        {
                            NativeMethods.SELVAFEN_Trig_SetRouteSignal(this._smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, (SELVAFEN_Trig_Lines)(1 << (destCom.SelectedIndex - 1)));
                        }
                        else if (destCom.SelectedIndex == 9)
                        {
                            NativeMethods.SELVAFEN_Trig_SetConfig(this._smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_LineOperatingType.SoftwareIN);
                        }
                        else if (destCom.SelectedIndex == 10)
                        {
                            NativeMethods.SELVAFEN_Trig_SetConfig(this._smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, SELVAFEN_Trig_LineOperatingType.SoftwareOUT);
                        }
                    }
                    else
                    {
                        // PXI combos hold None, From<-TRIG, SoftwareIN and SoftwareOUT at indices
                        // 0–3, and the line itself is bit 1 << idx.
                        if (destCom.SelectedIndex == 0)
                        {
                            NativeMethods.SELVAFEN_Trig_SetRouteSignal(this._smHandle, (SELVAFEN_Trig_Lines)(1 << idx), SELVAFEN_Trig_Lines.None);
                        }
                        else if (destCom.SelectedIndex == 1)
                        {
                            NativeMethods.SELVAFEN_Trig_SetRouteSignal(this._smHandle, (SELVAFEN_Trig_Lines)(1 << idx), SELVAFEN_Trig_Lines.Trig_IN_Out);
                        }
                        else if (destCom.SelectedIndex == 2)
                        {
                            NativeMethods.SELVAFEN_Trig_SetConfig(this._smHandle, (SELVAFEN_Trig_Lines)(1 << idx), SELVAFEN_Trig_LineOperatingType.SoftwareIN);
                        }
                        else if (destCom.SelectedIndex == 3)
                        {
                            NativeMethods.SELVAFEN_Trig_SetConfig(this._smHandle, (SELVAFEN_Trig_Lines)(1 << idx), SELVAFEN_Trig_LineOperatingType.SoftwareOUT);
                        }
                    }
                }
            }
            catch { }
            // Runs on every path, including a rejected choice or an exception, so the controls and
            // arrows are rebuilt from what the hardware reports.
            this.btReadRoute_Click(null, null);
        }

        /// <summary>
        /// Polls only lines that are unused or software inputs, and mirrors their values onto the
        /// switches with _isSetting raised.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            bool val = false;
            for (int i = 0; i < 9; i++)
            {
                if (_routeSourceType[i] == SourceType.None || _routeSourceType[i] == SourceType.SoftwareIN)
                {
                    NativeMethods.SELVAFEN_Trig_GetValue(this._smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref val);
                    _isSetting = true;
                    _switchControls[i].Value = val;
                    _isSetting = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills all nine _routeSourceType entries. A line whose operating type is None is routed
        /// or unused, so its route signal is read; any other type is stored as SoftwareIN or
        /// SoftwareOUT.
        /// </summary>
        private void ReadTrigConfig()
        {
            SELVAFEN_Trig_LineOperatingType lot = SELVAFEN_Trig_LineOperatingType.SoftwareIN;
            SELVAFEN_Trig_Lines line = SELVAFEN_Trig_Lines.None;
            NativeMethods.SELVAFEN_Trig_GetConfig(this._smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, ref lot);
            if (lot == SELVAFEN_Trig_LineOperatingType.None)
            {
                NativeMethods.SELVAFEN_Trig_GetRouteSignal(this._smHandle, SELVAFEN_Trig_Lines.Trig_IN_Out, ref line);
                // When the reported line falls outside this range, the previous entry for key 8 is
                // kept.
                if (line >= SELVAFEN_Trig_Lines.None && line <= SELVAFEN_Trig_Lines.Trig_IN_Out)
                {
                    // The cast relies on SELVAFEN_Trig_Lines values equalling SourceType values, which
                    // the range check above bounds.
                    _routeSourceType[8] = (SourceType)line;
                }
            }
            else
            {
                _routeSourceType[8] = lot == SELVAFEN_Trig_LineOperatingType.SoftwareIN ? SourceType.SoftwareIN : SourceType.SoftwareOUT;
            }
            // PXI keys 0–7 use bits 1 << i, and the same lot and line variables are reused for
            // each of them.
            for (int i = 0; i < 8; i++)
            {
                NativeMethods.SELVAFEN_Trig_GetConfig(this._smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref lot);
                if (lot == SELVAFEN_Trig_LineOperatingType.None)
                {
                    NativeMethods.SELVAFEN_Trig_GetRouteSignal(this._smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref line);
                    _routeSourceType[i] = (line == SELVAFEN_Trig_Lines.Trig_IN_Out) ? SourceType.Trig_IN_Out : SourceType.None;//不关心是哪一个PXI_Trig（避免引脚数不匹配的情况），直接显示为trig_out
                }
                else
                {
                    _routeSourceType[i] = lot == SELVAFEN_Trig_LineOperatingType.SoftwareIN ? SourceType.SoftwareIN : SourceType.SoftwareOUT;
                }
            }
        }

        /// <summary>
        /// Rebuilds control state from _routeSourceType and the route lists. The first pass handles
        /// routes and switch values, and the second resets every combo that is not a source. Each
        /// combo change is made with its handler detached, so no native call is issued.
        /// </summary>
        private void UpdateTrigDisplay()
        {
            panel1.SuspendLayout();
            bool val = false;
            this._srcLines.Clear();
            this._dstLines.Clear();
            for (int i = 0; i < 9; i++)
            {
                // A switch is clickable only for a software output; other lines are shown
                // read-only.
                _switchControls[i].Enabled = _routeSourceType[i] == SourceType.SoftwareOUT;
                if (_routeSourceType[i] >= SourceType.PXI_Trig0 && _routeSourceType[i] <= SourceType.Trig_IN_Out)
                {
                    // Source key from the value: e.g. Trig_IN_Out (256) on key 3 gives source 8,
                    // so combo 3 selects item 1 (From<-TRIG), and TRIG's combo is disabled with
                    // item 0 renamed To->PXI_Trig3.
                    int idx = (int)Math.Log((int)_routeSourceType[i], 2);
                    _srcLines.Add(idx);
                    _dstLines.Add(i);
                    _destCheckControls[idx].Enabled = false;
                    _destCheckControls[idx].SelectedIndexChanged -= this.trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].SelectedIndexChanged -= this.trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].SelectedIndex = idx == 8 ? 1 : idx + 1;
                    _destCheckControls[idx].Items[0] = "To->" + ((SourceType)(1 << i)).ToString();
                    _destCheckControls[idx].SelectedIndex = 0;
                    _destCheckControls[idx].SelectedIndexChanged += this.trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].SelectedIndexChanged += this.trigCfg_SelectedIndexChanged;
                }
                // Input and unused lines have their current level read once here, ahead of the
                // timer's next poll.
                if (_routeSourceType[i] == SourceType.None || _routeSourceType[i] == SourceType.SoftwareIN)
                {
                    NativeMethods.SELVAFEN_Trig_GetValue(this._smHandle, (SELVAFEN_Trig_Lines)(1 << i), ref val);
                    _isSetting = true;
                    _switchControls[i].Value = val;
                    _isSetting = false;
                }
            }
            // Combos that are not sources are re-enabled with item 0 restored to None, undoing a
            // To-> label left from an earlier pass.
            for (int i = 0; i < 9; i++)
            {
                if (!this._srcLines.Contains(i))
                {
                    _destCheckControls[i].SelectedIndexChanged -= this.trigCfg_SelectedIndexChanged;
                    _destCheckControls[i].Enabled = true;
                    _destCheckControls[i].Items[0] = "None";
                    // A destination keeps the From<- index set above; any other combo selects the
                    // item whose text equals the enum name: None, SoftwareIN or SoftwareOUT.
                    if (!(this._dstLines.Contains(i)))
                    {
                        _destCheckControls[i].Text = _routeSourceType[i].ToString();
                    }
                    _destCheckControls[i].SelectedIndexChanged += this.trigCfg_SelectedIndexChanged;
                }
            }
            panel1.ResumeLayout(true);
        }

        /// <summary>
        /// Draws a red route on panel1 from a source anchor to a destination anchor. When the Y
        /// values differ, the path bends: a horizontal leg of half the panel width toward the
        /// middle, a vertical leg to endY, then the final leg. E.g. PXI_Trig0 (230,14) to TRIG
        /// (1,117) with width 233 goes left to x 114, down to 117, then left to 1.
        /// </summary>
        private void DrawLineArrow(int startX, int startY, int endX, int endY)
        {
            using (Pen pen = new Pen(Color.Red))
            {
                using (System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    int x = startX;
                    int y = startY;
                    if (endY != startY)
                    {
                        if (startX > this.panel1.Width / 2)
                        {
                            g.DrawLine(pen, startX, startY, startX - this.panel1.Width / 2, startY);
                            g.DrawLine(pen, startX - this.panel1.Width / 2, startY, startX - this.panel1.Width / 2, endY);
                            x = startX - this.panel1.Width / 2;
                            y = endY;
                            graphicsPath.AddLine(10, -10, 0, 0);
                            graphicsPath.AddLine(-10, -10, 0, 0);
                        }
                        else
                        {
                            g.DrawLine(pen, startX, startY, startX + this.panel1.Width / 2, startY);
                            g.DrawLine(pen, startX + this.panel1.Width / 2, startY, startX + this.panel1.Width / 2, endY);
                            x = startX + this.panel1.Width / 2;
                            y = endY;
                            graphicsPath.AddLine(-10, -10, 0, 0);
                            graphicsPath.AddLine(10, -10, 0, 0);
                        }
                    }
                    // The cap is set only after the bend legs are drawn, so only the final segment
                    // ends in the arrowhead shape built above.
                    pen.CustomEndCap = new System.Drawing.Drawing2D.CustomLineCap(null, graphicsPath);
                    g.DrawLine(pen, x, y, endX, endY);
                }
            }
        }
    }
}
