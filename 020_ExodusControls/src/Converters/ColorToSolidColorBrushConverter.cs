/*
 * Wraps a colour from System.Drawing or WPF in a new SolidColorBrush. Any other value passes
 * through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Media;
using DColor = System.Drawing.Color;

namespace Exodus.Controls.Converters
{
    public class ColorToSolidColorBrushConverter : BaseValueConverter
    {
        /// <summary>
        /// Converts Color to SolidColorBrush
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color color;

            if (value is DColor)
            {
                var dcolor = (DColor)value;
                // Copies each channel, including alpha, so transparency is kept; for example (128,
                // 255, 0, 0) gives a half-transparent red.
                color = Color.FromArgb(dcolor.A, dcolor.R, dcolor.G, dcolor.B);
            }
            else if (value is Color) { color = (Color)value; }
            else { return value; }

            // A new brush is created on every conversion.
            return new SolidColorBrush(color);
        }
    }
}
