using System;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public static class ControlExtension
    {
        /// <summary>
        /// Runs the action on the control's UI thread, waiting for it; at once when already there
        /// or when the control has no handle yet.
        /// </summary>
        public static void GUI(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
