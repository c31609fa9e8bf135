using System.Windows.Controls;
using System.Windows.Media;

namespace Exodus.Controls.Controls
{
    public class ExtendedProgressBar : ProgressBar
    {
        /// <summary>
        /// The fill colour of a progress bar, also the full-charge colour of BatteryIndicator.
        /// </summary>
        public static readonly Color DefaultProgressColor = Color.FromRgb(0, 200, 60);

        public ExtendedProgressBar()
        {
            Foreground = new SolidColorBrush(DefaultProgressColor);
        }
    }
}
