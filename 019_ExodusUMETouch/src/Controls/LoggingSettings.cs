/*
 * Hosts the logging-settings controls and gives them two helpers: one shows a drive-picker over
 * the given drives and waits until it closes, returning the chosen drive or null, and one shows a
 * message dialog in the main window's dialog container.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Controls.Settings;
using Exodus.UMETouch.Dialogs;

namespace Exodus.UMETouch.Controls
{
    public partial class LoggingSettings : UserControl
    {
        ButtonsBoardDialog selectUsbDriveDialog;

        public LoggingSettings()
        {
            InitializeComponent();
        }

        private DriveInfo SelectDrive(IEnumerable<DriveInfo> allDrives)
        {
            UsbDrivesFormatter formatter = new UsbDrivesFormatter();
            selectUsbDriveDialog = new ButtonsBoardDialog(allDrives, formatter,
                Strings.ExtractLogs_SelectRemovableDrive_Caption);

            bool abort = false;
            DriveInfo selection = null;
            selectUsbDriveDialog.Closed += (d, result) =>
            {
                // Set on every close, OK or not, so the wait loop ends; selection stays null
                // unless the result is OK.
                abort = true;
                if (result == DialogResult.OK)
                {
                    ButtonsBoardDialog dialog = (ButtonsBoardDialog)d;
                    // Takes the first selected item, so an OK close needs at least one selection.
                    selection = (DriveInfo)dialog.SelectedItems[0];
                }
            };

            selectUsbDriveDialog.ShowDialog(App.MainWindow.DialogContainer);

            while (!abort)
            {
                // Pumps window messages so the Closed handler can run and set the flag that ends
                // this loop.
                Application.DoEvents();
            }

            return selection;
        }

        private void ShowMessage(string caption, string message)
        {
            new MessageBoxDialog { Caption = caption, Message = message }.ShowDialog(
                App.MainWindow.DialogContainer);
        }
    }
}
