/*
 * Adds Restore extension methods for WinForms forms and WPF windows. Each un-minimizes the window,
 * recenters it on the primary screen's working area if its position is negative, and activates it.
 * Null or non-minimized windows are left alone.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace Exodus.Core.Helpers
{
    public static class FormExtensions
    {
        public static void Restore(this Form form)
        {
            if ( form != null && form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;

                // Centering example: a 1920-wide working area and an 800-wide form give X = 560; a
                // form at least as wide as the area goes to 0.
                if(form.Location.X < 0 || form.Location.Y < 0)
                {
                    Rectangle primaryWorkingArea = Screen.PrimaryScreen.WorkingArea;
                    form.Location = new System.Drawing.Point((primaryWorkingArea.Width > form.Width) ? ((primaryWorkingArea.Width - form.Width) / 2) : 0,
                                              (primaryWorkingArea.Height > form.Height) ? ((primaryWorkingArea.Height - form.Height) / 2) : 0);
                }
                
                form.Activate();
                form.BringToFront();
            }
        }

        /// <summary>
        /// Same steps for a WPF window, which is only activated, with no separate BringToFront
        /// call.
        /// </summary>
        public static void Restore(this Window form)
        {
            if (form != null && form.WindowState == WindowState.Minimized)
            {
                form.WindowState = WindowState.Normal;

                if (form.Left < 0 || form.Top < 0)
                {
                    Rectangle primaryWorkingArea = Screen.PrimaryScreen.WorkingArea;
                    form.Left = (primaryWorkingArea.Width > form.Width) ? ((primaryWorkingArea.Width - form.Width) / 2) : 0;
                    form.Top = (primaryWorkingArea.Height > form.Height) ? ((primaryWorkingArea.Height - form.Height) / 2) : 0;
                }

                form.Activate();
            }
        }
    }
}
