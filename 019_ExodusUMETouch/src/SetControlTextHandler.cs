/*
 * Sets a control's text; the dialogs invoke it on their UI thread when a text arrives from another
 * thread.
 */
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    public delegate void SetControlTextHandler(Control control, string text);
}
