using System.Drawing;
using System.Windows.Forms;
using BELDEVIA.Event;

namespace BELDEVIA.UserControls
{
    /// <summary>
    /// A caption and a drop-down list. ComboBoxSelectedIndexChanged is called with the inner
    /// ComboBox as sender.
    /// </summary>
    public class JYLabelCombox : UserControl
    {
        private readonly Label _label = new Label { AutoSize = true };
        private readonly ComboBox _comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public JYLabelCombox()
        {
            Controls.Add(_label);
            Controls.Add(_comboBox);
            _comboBox.SelectedIndexChanged += (s, e) => ComboBoxSelectedIndexChanged?.Invoke(_comboBox, e);
            Size = new Size(360, 28);
        }

        public string LabelText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public string ComboText
        {
            get { return _comboBox.Text; }
            set { _comboBox.Text = value; }
        }

        public bool ComboBoxEnabled
        {
            get { return _comboBox.Enabled; }
            set { _comboBox.Enabled = value; }
        }

        public ComboBox.ObjectCollection ComboBoxItems
        {
            get { return _comboBox.Items; }
        }

        public int ComboBoxSelectedIndex
        {
            get { return _comboBox.SelectedIndex; }
            set { _comboBox.SelectedIndex = value; }
        }

        public ValueChangedEvent ComboBoxSelectedIndexChanged { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            _label.Location = new Point(0, (Height - _label.Height) / 2);
            _comboBox.SetBounds(JYLabelLabel.ValueLeft, (Height - _comboBox.Height) / 2, System.Math.Max(20, Width - JYLabelLabel.ValueLeft - 2), _comboBox.Height);
        }
    }
}
