/*
 * Converts between a bound double and a WPF grid column width, so a column's pixel width can be
 * bound both ways. Used from XAML as a markup extension, it hands out one shared converter, and
 * unreadable or missing widths fall back to 0.5.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Photooptimizer.classes
{
    class CRelativeColumnValueConverter  : MarkupExtension, IValueConverter
    {
        private static CRelativeColumnValueConverter g_RelativeColumnValueConverter = null;
        public CRelativeColumnValueConverter()
        {
        }

        /// <summary>
        /// The shared instance is created on the first call and returned to every later XAML usage,
        /// in place of the instance XAML itself built.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (g_RelativeColumnValueConverter == null)
            {
                g_RelativeColumnValueConverter = new CRelativeColumnValueConverter();
            }

            return g_RelativeColumnValueConverter;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null)
            {
                // The cast requires a boxed double; for example 120.0 becomes a 120-pixel width.
                double nValue = (double)value;
                return new GridLength(nValue, GridUnitType.Pixel);                
            }
            else
            {
                // Without a value, the column takes half a star share.
                return new GridLength(0.5, GridUnitType.Star);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null)
            {
                GridLength gridLength = (GridLength)value;
                // A pixel width prints as its bare number, so "120" parses to 120. Star and Auto
                // widths print as text such as "0.5*" or "Auto", fail to parse, and give 0.5.
                string strGridLengthValue = gridLength.ToString();
                double nGridLengthValue = 0.5;
                if (!double.TryParse(strGridLengthValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out nGridLengthValue))
                {
                    nGridLengthValue = 0.5;
                }

                return nGridLengthValue;
            }
            else
            {
                return 0.5;
            }
        }
    }
}
