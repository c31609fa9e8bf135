using System;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public static class ControlExtension
    {
        private const int WM_SETREDRAW = 0x000B;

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

        /// <summary>
        /// Posts the action to the control's UI thread and returns at once; the result is handed to
        /// EndGUI to wait for the action to finish.
        /// </summary>
        public static IAsyncResult BeginGUI(this Control control, Action action)
        {
            return control.BeginInvoke(action);
        }

        /// <summary>Waits for the action that BeginGUI posted; no result (null): nothing to wait for.</summary>
        public static void EndGUI(this Control control, IAsyncResult asyncResult)
        {
            if (asyncResult != null)
                control.EndInvoke(asyncResult);
        }

        /// <summary>Stops the control from painting (WM_SETREDRAW off) until ResumeDrawing.</summary>
        public static void SuspendDrawing(this Control control)
        {
            SetRedraw(control, false);
        }

        /// <summary>Lets the control paint again and repaints it with its children.</summary>
        public static void ResumeDrawing(this Control control)
        {
            SetRedraw(control, true);
            control.Refresh();
        }

        private static void SetRedraw(Control control, bool redraw)
        {
            // Handed to the window's own procedure, as SendMessage would, without a native call.
            Message message = Message.Create(control.Handle, WM_SETREDRAW, new IntPtr(redraw ? 1 : 0), IntPtr.Zero);
            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            if (window != null)
                window.DefWndProc(ref message);
        }
    }
}
