using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Event;

namespace BELDEVIA.UserControls
{
    /// <summary>
    /// A caption and a text box. TextBoxValueChanged and TextBoxLeave are called with the inner
    /// TextBox as sender.
    /// </summary>
    public class JYLabelTextBox : UserControl
    {
        private readonly Label _label = new Label { AutoSize = true };
        private readonly TextBox _textBox = new TextBox();

        public JYLabelTextBox()
        {
            Controls.Add(_label);
            Controls.Add(_textBox);
            _textBox.TextChanged += (s, e) => TextBoxValueChanged?.Invoke(_textBox, e);
            _textBox.Leave += (s, e) => TextBoxLeave?.Invoke(_textBox, e);
            Size = new Size(360, 28);
        }

        public string LabelText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public string TextBoxText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public bool TextBoxEnabled
        {
            get { return _textBox.Enabled; }
            set { _textBox.Enabled = value; }
        }

        public ValueChangedEvent TextBoxValueChanged { get; set; }

        public LeaveEvent TextBoxLeave { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            _label.Location = new Point(0, (Height - _label.Height) / 2);
            _textBox.SetBounds(JYLabelLabel.ValueLeft, (Height - _textBox.Height) / 2, System.Math.Max(20, Width - JYLabelLabel.ValueLeft - 2), _textBox.Height);
        }
    }
}
