/*
 * Shows an exception to the user: its message and details in a message box with the icon of its
 * severity; the details also go to the standard error stream.
 */
using System;
using System.Windows.Forms;

namespace Zalvetor.ManagedCrashHandler
{
    public static class ExceptionDialog
    {
        public static void Show(Exception exception)
        {
            Show(exception, ExceptionDialogSeverity.Error);
        }

        public static void Show(Exception exception, ExceptionDialogSeverity severity)
        {
            Console.Error.WriteLine("{0}: {1}", severity, exception);
            MessageBox.Show(exception.ToString(), severity.ToString(), MessageBoxButtons.OK,
                severity == ExceptionDialogSeverity.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
        }
    }
}
