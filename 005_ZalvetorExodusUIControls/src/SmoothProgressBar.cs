/*
 * Progress bar with double buffering turned on to reduce flicker when it repaints.
 */
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class SmoothProgressBar : ProgressBar
    {
        public SmoothProgressBar()
        {
            DoubleBuffered = true;
        }
    }
}
