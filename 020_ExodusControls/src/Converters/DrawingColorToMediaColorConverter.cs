/*
 * Converts a System.Drawing colour into a WPF colour channel by channel, alpha included. Any other
 * input gives null, where the other converters return the input unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Media;

namespace Exodus.Controls.Converters
{
    public class DrawingColorToMediaColorConverter : BaseValueConverter
    {
        /// <summary>
        /// Converts drawing Color into media Color
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed System.Drawing.Color unboxes to the nullable type; any other value, or null,
            // yields null.
            var dcolor = value as System.Drawing.Color?;
            if (dcolor != null)
            {
                return ToWpfColor((System.Drawing.Color)value);
            }

            // Null, rather than the input value, for anything that is not a System.Drawing colour.
            return null;
        }

        /// <summary>
        /// Maps drawing Color to media Color
        /// </summary>
        private static Color ToWpfColor(System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
