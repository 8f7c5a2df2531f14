/*
 * A read-only, borderless TextBox with no background painting that resizes its width to fit its
 * text. Each text change re-measures the text and sets Width. Mouse and key events hide the caret.
 * Focus is handed to the parent, and losing focus collapses the selection to the end. The window
 * procedure consumes erase and edit-color messages itself and answers cursor requests with the
 * default arrow.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BELDEVIA.UserControls
{
    public class TransparentAutoSizeTextBox : TextBox
    {
        private const int WM_PAINT = 0x0F;
        private const int WM_CTLCOLOREDIT = 0x0133;
        private const int WM_ERASEBKGND = 0x14;
        private const int WM_SETCURSOR = 0x20;

        [DllImport("user32")]
        private static extern bool HideCaret(IntPtr hWnd);

        public TransparentAutoSizeTextBox()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.BorderStyle = BorderStyle.None;
            this.ReadOnly = true;
            this.Cursor = Cursors.Default; // 设置默认鼠标光标

            this.TextChanged += TransparentAutoSizeTextBox_TextChanged;
            this.MouseDown += TransparentAutoSizeTextBox_HideCursor;
            this.MouseMove += TransparentAutoSizeTextBox_HideCursor;
            this.KeyDown += TransparentAutoSizeTextBox_KeyDown;
            this.LostFocus += TransparentAutoSizeTextBox_LostFocus;

            AdjustWidth();
        }

        private void TransparentAutoSizeTextBox_LostFocus(object sender, EventArgs e)
        {
            // Places the caret after the last character with a zero-length selection, so no
            // highlighted text is left behind.
            try
            {
                ((TextBox)sender).Select(((TextBox)sender).Text.Length, 0);
            }
            catch { }
        }

        private void TransparentAutoSizeTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // HideCaret acts on this control's own window handle and is run again on each key
            // press, mouse press and mouse move.
            HideCaret(((TextBox)sender).Handle);
        }

        private void TransparentAutoSizeTextBox_HideCursor(object sender, MouseEventArgs e)
        {
            HideCaret(((TextBox)sender).Handle);
        }

        private void TransparentAutoSizeTextBox_TextChanged(object sender, EventArgs e)
        {
            AdjustWidth();
        }

        /// <summary>
        /// Width becomes the measured text width plus 5 px, so text measuring 80 px gives a Width
        /// of 85. Null or empty text leaves Width unchanged.
        /// </summary>
        private void AdjustWidth()
        {
            if (!string.IsNullOrEmpty(this.Text))
            {
                var size = TextRenderer.MeasureText(this.Text, this.Font);
                this.Width = size.Width + 5; // 添加5个像素的额外宽度
            }
        }

        protected override void WndProc(ref Message m)
        {
            // 当编辑框需要重绘时, 阻止在背景擦除消息之前透明背景的产生
            if (m.Msg == WM_CTLCOLOREDIT || m.Msg == WM_ERASEBKGND)
            {
                // These messages return zero and skip base processing.
                m.Result = IntPtr.Zero;
                return;
            }

            if (m.Msg == WM_SETCURSOR)
            {
                // Forces the arrow cursor instead of the text I-beam, and base never sees this
                // message.
                Cursor.Current = Cursors.Default;
                m.Result = IntPtr.Zero;
                return;
            }

            base.WndProc(ref m);

            if (m.Msg == WM_PAINT)
            {
                // Runs only after the base painting has finished.
                using (var g = Graphics.FromHwnd(Handle))
                {
                    g.FillRectangle(new SolidBrush(Color.Transparent), ClientRectangle);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // 不绘制背景
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Calls Parent.Focus, so the control needs a parent. base.OnGotFocus is not called, so
            // GotFocus is not raised.
            this.Parent.Focus();
        }
    }
}
