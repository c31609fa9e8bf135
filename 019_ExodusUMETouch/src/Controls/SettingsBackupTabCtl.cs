/*
 * Lets the user view, open and change the local folder where phone data is backed up. The label's
 * text is the only way a new path reaches PhoneDataLocationConfiguration: every text change,
 * including the one made in the constructor, runs labelLocalBackupPath_TextChanged, which writes
 * the path back to the configuration. The configuration rejects a bad path by throwing
 * LocalPathException, and that exception's error code picks which warning the panel shows.
 * Clicking the label opens the folder in Explorer, and the button opens a folder browser whose
 * result is written into the label.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.UMETouch.Properties;
using Settings = Exodus.UMETouch.Properties.Settings;

namespace Exodus.UMETouch.Controls
{
    public partial class SettingsBackupTabCtl : UserControl
    {
        #region Constructor

        public SettingsBackupTabCtl()
        {
            InitializeComponent();

            if (!Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                // This runs before the initial check below, so a warning raised by that check
                // stays shown.
                warningLocalBackup.Visible = false;
            }

            // InitializeComponent has already wired TextChanged, so this assignment runs the
            // validation handler whenever the path differs from the designer text.
            labelLocalBackupPath.Text = PhoneDataLocationConfiguration.LocalPath;
        }

        #endregion

        #region Data Members

        #endregion

        #region Overridden Functions

        private void labelLocalBackupPath_Click(object sender, EventArgs e)
        {
            // Process.Start returns without waiting for Explorer to exit.
            Process.Start("explorer",
                          string.Format(
                              // The quotes (") are need in case that the path contains spaces e.g.: "C:\Documents and Settings"
                              @"""{0}""",
                              labelLocalBackupPath.Text));

            App.MainWindow.WindowState = System.Windows.WindowState.Minimized; // Make sure GENESIS is not on top of the explorer.
        }

        #endregion

        #region Event Handlers

        private void buttonChangeBackupFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
                                                                 {
                                                                     Description = Strings.SettingsDialog_LocalBackupFolderDialog_Description,
                                                                     ShowNewFolderButton = true,
                                                                     SelectedPath = labelLocalBackupPath.Text
                                                                 })
            {
                // The dialog is owned by the main window's dialog container. Cancelling leaves the
                // label unchanged, so no configuration write happens. Accepting changes the label,
                // which triggers validation through TextChanged.
                if (folderBrowserDialog.ShowDialog(App.MainWindow.DialogContainer) == DialogResult.OK)
                {
                    labelLocalBackupPath.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        #endregion

        #region Methods

        #endregion

        #region Helper Methods

        private void labelLocalBackupPath_TextChanged(object sender, EventArgs e)
        {
            // Each of the three guards returns without touching the configuration or the warning
            // panel, so any earlier warning stays as it was.
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                return;
            }
            if (!PhoneDataLocationConfiguration.LocalAllowed)
            {
                return;
            }
            string localBackupPath = labelLocalBackupPath.Text;
            if (String.IsNullOrEmpty(localBackupPath))
            {
                return;
            }
            try
            {
                // The setter itself validates the path. The warning is cleared only when the
                // setter completes without throwing.
                PhoneDataLocationConfiguration.LocalPath = localBackupPath;
                warningLocalBackup.HideMessage();
            }
            catch (PhoneDataLocationConfiguration.LocalPathException ex)
            {
                switch (ex.Error)
                {
                    case PhoneDataLocationConfiguration.Error.NotFixedAndNotNetwork:
                        warningLocalBackup.SetMessage(Strings.SettingsDialog_LocalBackupFolderWarning_NotFixedAndNotNetwork);
                        break;

                    case PhoneDataLocationConfiguration.Error.NotReady:
                        warningLocalBackup.SetMessage(Strings.SettingsDialog_LocalBackupFolderWarning_NotReady);
                        break;

                    case PhoneDataLocationConfiguration.Error.NotWritable:
                        warningLocalBackup.SetMessage(Strings.SettingsDialog_LocalBackupFolderWarning_NotWritable);
                        break;

                    case PhoneDataLocationConfiguration.Error.DoesNotExist:
                        warningLocalBackup.SetMessage(Strings.SettingsDialog_LocalBackupFolderWarning_DoesNotExist);
                        break;

                    // None leaves the panel untouched. Any unlisted error code throws
                    // ArgumentOutOfRangeException out of the TextChanged handler.
                    case PhoneDataLocationConfiguration.Error.None:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion
    }
}
