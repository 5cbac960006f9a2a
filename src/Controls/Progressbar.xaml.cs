/*
 * Draws a horizontal progress bar as two star-sized grid columns whose widths follow the Progress
 * value.
 */
namespace Photooptimizer.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Progressbar : UserControl
    {
        private double m_fProgress;

        public Progressbar()
        {
            InitializeComponent();
            m_fProgress = 0.0;
        }

        public double Progress
        {
            get
            {
                return m_fProgress;
            }
            set
            {
                // Clamped to 0 to 1; setting 0.3 gives the columns 0.3* and 0.7*, so the first
                // fills 30% of the width.
                m_fProgress = Math.Max(0, Math.Min(1, value));

                thumbColumn1.Width = new GridLength(m_fProgress, GridUnitType.Star);
                thumbColumn2.Width = new GridLength(1.0 - m_fProgress, GridUnitType.Star);
            }
        }
    }
}
