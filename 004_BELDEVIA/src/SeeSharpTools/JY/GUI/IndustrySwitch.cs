/*
 * Draws a two-state switch either as a vertical lever with a track and knob or, in LED mode, as a
 * round lamp. Every property setter invalidates the control, and OnPaint redraws from the stored
 * fields. Only Value raises an event, and a left press toggles it through the same setter as code
 * does.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SeeSharpTools.JY.GUI {

    /// <summary>
    /// An on/off lever switch. In LED mode it shows a lamp lit in LEDColor instead of a lever.
    /// Value changes, from code or from a press when enabled, raise ValueChanged.
    /// </summary>
    [Designer(typeof(IndustySwitchDesigner))]
    [DefaultEvent("ValueChanged")]
    public class IndustrySwitch : Control {
        public enum InteractionStyle {
            SwitchWhenPressed,
        }

        public enum SwitchStyles {
            Vertical,
        }

        private bool _value;
        private bool _isLEDMode;
        private Color _onColor = Color.Lime;
        private Color _offColor = Color.Gray;
        private Color _ledColor = Color.Lime;
        private string _onText = "ON";
        private string _offText = "OFF";
        private bool _showText;

        public event EventHandler ValueChanged;

        public IndustrySwitch() {
            // Double-buffered user painting avoids flicker, and ResizeRedraw repaints on every
            // resize because all shapes are computed from the current size.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public InteractionStyle Interacton { get; set; }

        public SwitchStyles Style { get; set; }

        public bool Value {
            get { return _value; }
            set {
                // The equality check keeps a repeated assignment of the same value from redrawing
                // or raising ValueChanged.
                if (_value != value) {
                    _value = value;
                    Invalidate();
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public Color OnColor { get { return _onColor; } set { _onColor = value; Invalidate(); } }

        public Color OffColor { get { return _offColor; } set { _offColor = value; Invalidate(); } }

        public string OnText { get { return _onText; } set { _onText = value; Invalidate(); } }

        public string OffText { get { return _offText; } set { _offText = value; Invalidate(); } }

        public bool ShowText { get { return _showText; } set { _showText = value; Invalidate(); } }

        public bool IsLEDMode { get { return _isLEDMode; } set { _isLEDMode = value; Invalidate(); } }

        public Color LEDColor { get { return _ledColor; } set { _ledColor = value; Invalidate(); } }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // A disabled control gets no mouse input, so only an enabled switch toggles here.
            if (e.Button == MouseButtons.Left && Interacton == InteractionStyle.SwitchWhenPressed) {
                Value = !Value;
            }
        }

        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            // The lever's track and knob colors depend on Enabled, so a change of it needs a
            // repaint.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            if (_isLEDMode) {
                // The lamp is the largest centered circle that fits. For example, a 40x20 control
                // gives r of 39x19, d = 19 - 2 = 17, and a lamp at (11,1) of size 17.
                int d = Math.Min(r.Width, r.Height) - 2;
                Rectangle lamp = new Rectangle((Width - d) / 2, (Height - d) / 2, d, d);
                // The off state is shown as the LED color darkened, not as OffColor.
                using (Brush b = new SolidBrush(_value ? _ledColor : ControlPaint.Dark(_ledColor, 0.6f))) {
                    g.FillEllipse(b, lamp);
                }
                g.DrawEllipse(Pens.DimGray, lamp);
                // LED mode skips the lever, its track colors and the text.
                return;
            }
            // Vertical lever: the track is split in two and the knob sits in the upper half when on.
            Color track = Enabled ? (_value ? _onColor : _offColor) : SystemColors.ControlDark;
            using (Brush b = new SolidBrush(track)) {
                g.FillRectangle(b, r);
            }
            g.DrawRectangle(Pens.DimGray, r);
            // For a 30x60 control the knob is 25 wide and 27 tall, at y 2 when on and y 30 when
            // off.
            Rectangle knob = new Rectangle(2, _value ? 2 : Height / 2, Width - 5, Height / 2 - 3);
            g.FillRectangle(Enabled ? Brushes.WhiteSmoke : SystemBrushes.Control, knob);
            g.DrawRectangle(Pens.DimGray, knob);
            if (_showText) {
                // The label is drawn inside the knob's rectangle, so it moves with the knob.
                TextRenderer.DrawText(g, _value ? _onText : _offText, Font, knob, ForeColor);
            }
        }
    }
}
