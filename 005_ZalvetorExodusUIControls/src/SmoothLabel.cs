/*
 * Label with double buffering turned on to reduce flicker when it repaints.
 */
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class SmoothLabel : Label
    {
        public SmoothLabel()
        {
            DoubleBuffered = true;
        }
    }
}
