// Stand-in for Common.NinePatchImage of the outside library Common: a stretchable frame element.
// Nothing sets its picture, so it draws a translucent rounded rectangle; where two lie on one
// another the place shows darker.
using System.Windows;
using System.Windows.Media;

namespace Common
{
    public class NinePatchImage : FrameworkElement
    {
        private static readonly Brush s_FillBrush = CreateFillBrush();

        public NinePatchImage()
        {
            MinWidth = 16;
            MinHeight = 16;
        }

        private static Brush CreateFillBrush()
        {
            Brush brush = new SolidColorBrush(Color.FromArgb(0x50, 0x20, 0x40, 0x80));
            brush.Freeze();
            return brush;
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRoundedRectangle(s_FillBrush, null, new Rect(RenderSize), 4, 4);
        }
    }
}
