// Stand-in for Xceed.Wpf.Toolkit's ColorCanvas (that package is not served here): a colour picker
// with a preview and one slider for each of the channels A, R, G and B. SelectedColor binds two-way.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.Core;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit.Core
{
    public enum ColorChannel
    {
        A,
        R,
        G,
        B
    }
}

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// The toolkit's ColorCanvas also has a saturation and brightness canvas, a spectrum slider and
    /// a hexadecimal text box, and it raises a SelectedColorChanged event. This stub builds only a
    /// preview and four channel sliders and raises no such event.
    /// </summary>
    public class ColorCanvas : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorCanvas),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        private readonly Slider[] m_aSliders = new Slider[4];
        private readonly Border m_Preview = new Border { Height = 20, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
        private bool m_bUpdating;

        public ColorCanvas()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(m_Preview);
            for (int i = 0; i < m_aSliders.Length; i++)
            {
                DockPanel row = new DockPanel();
                row.Children.Add(new TextBlock { Text = ((ColorChannel)i).ToString(), Width = 16 });
                m_aSliders[i] = new Slider { Minimum = 0, Maximum = 255, IsSnapToTickEnabled = true, TickFrequency = 1 };
                m_aSliders[i].ValueChanged += Slider_ValueChanged;
                row.Children.Add(m_aSliders[i]);
                panel.Children.Add(row);
            }
            Content = panel;
            ShowColor(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColorCanvas)d).ShowColor((Color)e.NewValue);
        }

        private void ShowColor(Color color)
        {
            m_Preview.Background = new SolidColorBrush(color);
            m_bUpdating = true;
            m_aSliders[(int)ColorChannel.A].Value = color.A;
            m_aSliders[(int)ColorChannel.R].Value = color.R;
            m_aSliders[(int)ColorChannel.G].Value = color.G;
            m_aSliders[(int)ColorChannel.B].Value = color.B;
            m_bUpdating = false;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (m_bUpdating)
                return;

            SelectedColor = Color.FromArgb(Channel(ColorChannel.A), Channel(ColorChannel.R), Channel(ColorChannel.G), Channel(ColorChannel.B));
        }

        private byte Channel(ColorChannel channel)
        {
            return (byte)m_aSliders[(int)channel].Value;
        }
    }
}
