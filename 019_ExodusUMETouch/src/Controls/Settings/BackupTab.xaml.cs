/*
 * Shows the configured local backup folder, opens it in Explorer when the path is clicked, and
 * lets the user pick another folder. A newly picked path is written to
 * PhoneDataLocationConfiguration.LocalPath. If that assignment throws LocalPathException, its
 * error code picks the warning text and the warning border is shown. A successful assignment hides
 * the warning again.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;

namespace Exodus.UMETouch.Controls.Settings
{
	/// <summary>
	/// Interaction logic for BackupTab.xaml
	/// </summary>
	public partial class BackupTab : System.Windows.Controls.UserControl
	{

		public BackupTab()
		{
			// Must run first: the named elements used below are only assigned by
			// InitializeComponent.
			InitializeComponent();

			// Initialize the phone data locations texts:
			labelLocalBackupPath.Text = PhoneDataLocationConfiguration.LocalPath;

			// In the designer the constructor stops here, so the warning keeps the visibility set
			// in markup.
			if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
			{
				return;
			}
			// Initially hide all warnings:
			warningLocalBackup.Visibility = Visibility.Collapsed;
		}


		private void labelLocalBackupPath_Click(object sender, EventArgs e)
		{
			// Quoting keeps a path with spaces as a single Explorer argument. The main window is
			// then minimized.
			Process.Start("explorer", string.Format("\"{0}\"", labelLocalBackupPath.Text));
			App.MainWindow.WindowState = WindowState.Minimized;
		}

		private void buttonChangeBackupFolder_Click(object sender, EventArgs e)
		{
			using (var dialog = new FolderBrowserDialog())
			{
				dialog.Description = Strings.SettingsDialog_LocalBackupFolderDialog_Description;
				dialog.ShowNewFolderButton = true;
				dialog.SelectedPath = labelLocalBackupPath.Text;

				// Cancelling, or confirming the same folder, changes nothing and triggers no
				// validation.
				if (dialog.ShowDialog(App.MainWindow.DialogContainer) == DialogResult.OK)
				{
					if (labelLocalBackupPath.Text != dialog.SelectedPath)
					{
						labelLocalBackupPath.Text = dialog.SelectedPath;
						// TextBlock has no TextChanged event, so validation must be called
						// explicitly after the text is set.
						this.labelLocalBackupPath_TextChanged();
					}
				}
			}
		}

		private void labelLocalBackupPath_TextChanged()
		{

			if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
			{
				return;
			}

			// When local storage is not allowed, the label still shows the picked path, but the
			// configuration is not updated and no warning changes.
			if (!PhoneDataLocationConfiguration.LocalAllowed)
			{
				return;
			}

			var newPath = labelLocalBackupPath.Text;
			if (string.IsNullOrEmpty(newPath))
			{
				return;
			}
			try
			{
				// The assignment itself is the check: if it throws, the label keeps the new path
				// and the catch below shows why it was rejected.
				PhoneDataLocationConfiguration.LocalPath = newPath;
				warningLocalBackup.Visibility = Visibility.Collapsed;
			}
			catch (PhoneDataLocationConfiguration.LocalPathException ex)
			{
				switch (ex.Error)
				{
					case PhoneDataLocationConfiguration.Error.NotFixedAndNotNetwork:
						{
							warningLocalBackupLabel.Text = Strings.SettingsDialog_LocalBackupFolderWarning_NotFixedAndNotNetwork;
						}
						break;
					case PhoneDataLocationConfiguration.Error.NotReady:
						{
							warningLocalBackupLabel.Text = Strings.SettingsDialog_LocalBackupFolderWarning_NotReady;
						}
						break;
					case PhoneDataLocationConfiguration.Error.NotWritable:
						{
							warningLocalBackupLabel.Text = Strings.SettingsDialog_LocalBackupFolderWarning_NotWritable;
						}
						break;
					case PhoneDataLocationConfiguration.Error.DoesNotExist:
						{
							warningLocalBackupLabel.Text = Strings.SettingsDialog_LocalBackupFolderWarning_DoesNotExist;
						}
						break;
					// None leaves the warning's visibility as it was.
					case PhoneDataLocationConfiguration.Error.None:
						return;
					default:
						// An unknown error code propagates out of the button's click handler.
						throw new ArgumentOutOfRangeException();
				}

				warningLocalBackup.Visibility = Visibility.Visible;
			}
		}
	}
}
