using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Photooptimizer.classes;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// Shows one image fitted into its area with its ratio kept, draws the open tool's output on
    /// top (OutputListener) and hands its mouse events to the open tool (InputListener).
    /// </summary>
    public class ImageView : FrameworkElement
    {
        private BitmapSource m_Source;

        public IInputEventListener InputListener { get; set; }
        public IOutputEventListener OutputListener { get; set; }

        public BitmapSource Source
        {
            get
            {
                return m_Source;
            }
            set
            {
                m_Source = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Where an image of fWidth x fHeight pixels lies in an area of the given size: as large as
        /// fits with its ratio kept, centred.
        /// </summary>
        public static Rect FitRect(double fWidth, double fHeight, Size area)
        {
            if (fWidth <= 0 || fHeight <= 0)
                return Rect.Empty;

            double fScale = System.Math.Min(area.Width / fWidth, area.Height / fHeight);
            return new Rect((area.Width - fWidth * fScale) / 2, (area.Height - fHeight * fScale) / 2, fWidth * fScale, fHeight * fScale);
        }

        protected override void OnRender(DrawingContext dc)
        {
            // A transparent background makes the whole area take the mouse.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (m_Source != null)
            {
                dc.DrawImage(m_Source, FitRect(m_Source.PixelWidth, m_Source.PixelHeight, RenderSize));
            }
            OutputListener?.OnRender(dc, RenderSize);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            CaptureMouse();
            InputListener?.OnLeftMouseDown(this, e);
            InvalidateVisual();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            InputListener?.OnLeftMouseUp(this, e);
            InvalidateVisual();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            InputListener?.OnMouseMove(this, e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            InputListener?.OnMouseWheel(this, e);
        }
    }
}
