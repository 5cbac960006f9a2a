using System.Windows;
using System.Windows.Controls;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// A slider with a title and the value shown beside it.
    /// </summary>
    public partial class ValueSliderControl : UserControl
    {
        public delegate void ValueSliderChanged();

        /// <summary>
        /// Raised on every change of the value, also one made through Value.
        /// </summary>
        public event ValueSliderChanged SliderValueChanged;

        public ValueSliderControl()
        {
            InitializeComponent();
        }

        public void setControlValues(string sTitle, double fValue, double fMin, double fMax)
        {
            titleTextBlock.Text = sTitle;
            slider.Minimum = fMin;
            slider.Maximum = fMax;
            slider.Value = fValue;
        }

        public double Value
        {
            get { return slider.Value; }
            set { slider.Value = value; }
        }

        public double Minimum
        {
            get { return slider.Minimum; }
        }

        public double Maximum
        {
            get { return slider.Maximum; }
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SliderValueChanged?.Invoke();
        }
    }
}
