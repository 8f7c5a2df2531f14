using System.Drawing;
using System.Windows.Forms;

namespace BELDEVIA.UserControls
{
    /// <summary>
    /// A caption and a value on one line: Label1Text on the left, Label2Text in the value column
    /// (moved sideways by Label2LocationXOffset).
    /// </summary>
    public class JYLabelLabel : UserControl
    {
        /// <summary>Left edge of the value column, shared by the JY label controls.</summary>
        internal const int ValueLeft = 130;

        private readonly Label _label1 = new Label { AutoSize = true };
        private readonly Label _label2 = new Label { AutoSize = true };
        private int _offset;

        public JYLabelLabel()
        {
            Controls.Add(_label1);
            Controls.Add(_label2);
            Size = new Size(360, 28);
            LayOut();
        }

        public string Label1Text
        {
            get { return _label1.Text; }
            set { _label1.Text = value; }
        }

        public string Label2Text
        {
            get { return _label2.Text; }
            set { _label2.Text = value; }
        }

        public int Label2LocationXOffset
        {
            get { return _offset; }
            set
            {
                _offset = value;
                LayOut();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayOut();
        }

        private void LayOut()
        {
            _label1.Location = new Point(0, (Height - _label1.Height) / 2);
            _label2.Location = new Point(ValueLeft + _offset, (Height - _label2.Height) / 2);
        }
    }
}
