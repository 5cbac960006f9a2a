using System.Windows.Controls;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// A number box that shows its unit beside it.
    /// </summary>
    public partial class UnitTextBoxControl : UserControl
    {
        public delegate void ValueTextBoxChanged();

        /// <summary>
        /// Raised on every change of the text, also one made through Text.
        /// </summary>
        public event ValueTextBoxChanged TextBoxValueChanged;

        public UnitTextBoxControl()
        {
            InitializeComponent();
        }

        public string Unit
        {
            get { return unitTextBlock.Text; }
            set { unitTextBlock.Text = value; }
        }

        public string Text
        {
            get { return valueTextBox.Text; }
            set { valueTextBox.Text = value; }
        }

        public int CaretIndex
        {
            get { return valueTextBox.CaretIndex; }
            set { valueTextBox.CaretIndex = value; }
        }

        private void valueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBoxValueChanged?.Invoke();
        }
    }
}
