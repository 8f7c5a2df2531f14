using System;
using System.Drawing;
using System.Windows.Forms;

namespace BELDEVIA.UserControls
{
    /// <summary>
    /// A message box whose text uses FONT and whose window grows with the text.
    /// </summary>
    public static class FlexibleMessageBox
    {
        public static Font FONT = SystemFonts.MessageBoxFont;

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Padding = new Padding(12);

                TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2 };
                Icon sysIcon = icon == MessageBoxIcon.Error ? SystemIcons.Error
                    : icon == MessageBoxIcon.Exclamation ? SystemIcons.Exclamation
                    : icon == MessageBoxIcon.Question ? SystemIcons.Question
                    : icon == MessageBoxIcon.Asterisk ? SystemIcons.Information : null;
                if (sysIcon != null)
                {
                    table.Controls.Add(new PictureBox { Image = sysIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
                }
                Label label = new Label
                {
                    Text = text,
                    Font = FONT,
                    AutoSize = true,
                    MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width * 2 / 3, 0),
                    Margin = new Padding(8)
                };
                table.Controls.Add(label, 1, 0);

                FlowLayoutPanel buttonRow = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                DialogResult[] results = buttons == MessageBoxButtons.OKCancel ? new[] { DialogResult.OK, DialogResult.Cancel }
                    : buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No }
                    : buttons == MessageBoxButtons.YesNoCancel ? new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }
                    : buttons == MessageBoxButtons.RetryCancel ? new[] { DialogResult.Retry, DialogResult.Cancel }
                    : buttons == MessageBoxButtons.AbortRetryIgnore ? new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }
                    : new[] { DialogResult.OK };
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    Button button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                    buttonRow.Controls.Add(button);
                    if (i == 0)
                    {
                        form.AcceptButton = button;
                    }
                }
                form.CancelButton = (IButtonControl)buttonRow.Controls[0];
                table.Controls.Add(buttonRow, 0, 1);
                table.SetColumnSpan(buttonRow, 2);
                form.Controls.Add(table);
                return form.ShowDialog(owner);
            }
        }
    }
}
