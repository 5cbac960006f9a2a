/*
 * Selectable image tile for a rotation choice, with a hover animation and a selection indicator.
 * The ImageSource dependency property forwards each new bitmap to the inner iconImage element. The
 * control is its own DataContext, so its markup can bind to Selected and the derived
 * SelectedOpacity. Changing Selected raises notifications for both properties, so the indicator
 * follows the flag.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// Interaktionslogik für RotationSwitch.xaml
    /// </summary>
    public partial class RotationSwitch : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered under the name ImageSource, matching the CLR property below that wraps it.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("ImageSource", typeof(BitmapSource), typeof(RotationSwitch), new PropertyMetadata(null, OnImageSourceChanged));

        protected bool m_bSelected;
        protected BitmapSource m_ImageObject;

        /// <summary>
        /// A new value that is not a BitmapSource, including null, clears the shown image.
        /// </summary>
        public static void OnImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RotationSwitch)d).iconImage.Source = e.NewValue as BitmapSource;
        }

        public RotationSwitch()
        {
            m_bSelected = false;
            InitializeComponent();
            // Lets the control's own bindings reach its properties without naming a source.
            DataContext = this;
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Maps the flag to an opacity: false gives 0 and true gives 1.
        /// </summary>
        public double SelectedOpacity
        {
            get
            {
                if (!m_bSelected) return 0;
                return 1;
            }
        }

        public bool Selected
        {
            get
            {
                return m_bSelected;
            }

            set
            {
                m_bSelected = value;

                // Sent only when a listener exists. Both names are raised because SelectedOpacity
                // has no setter and would otherwise never be refreshed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                    PropertyChanged(this, new PropertyChangedEventArgs("SelectedOpacity"));
                }
            }
        }

        public BitmapSource ImageSource
        {
            get
            {
                return (BitmapSource)GetValue(SourceProperty);
            }

            set
            {
                SetValue(SourceProperty, value);
            }
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // A disabled switch skips the hover animation, while MouseLeave still plays its
            // storyboard.
            if (!IsEnabled)
            {
                return;
            }

            BeginStoryboard((System.Windows.Media.Animation.Storyboard)Resources["MouseEnterStoryboard"]);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            BeginStoryboard((System.Windows.Media.Animation.Storyboard)Resources["MouseLeaveStoryboard"]);
        }
    }
}
