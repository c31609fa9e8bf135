/*
 * Loads the configured theme into the application's resources before the main window is built:
 * ThemeBackgroundBrush, which MainWindow paints its background and top panel with, from the same
 * ThemeBackground settings that GradientControl paints the Windows Forms pages with (a vertical
 * gradient for LinearGradient, the first colour otherwise).
 */
using System.Windows;
using System.Windows.Media;
using Exodus.Types;
using Settings = Exodus.UMETouch.Properties.Settings;

namespace Exodus.UMETouch
{
    public static class ThemeProvider
    {
        public const string BackgroundBrushKey = "ThemeBackgroundBrush";

        public static void Load()
        {
            var settings = Settings.Default;
            var color1 = ToMediaColor(settings.ThemeBackgroundColor1);
            Brush brush = settings.ThemeBackgroundStyle == ThemeBackgroundStyle.LinearGradient
                ? new LinearGradientBrush(color1, ToMediaColor(settings.ThemeBackgroundColor2), 90)
                : (Brush)new SolidColorBrush(color1);
            brush.Freeze();
            Application.Current.Resources[BackgroundBrushKey] = brush;
        }

        private static Color ToMediaColor(System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
