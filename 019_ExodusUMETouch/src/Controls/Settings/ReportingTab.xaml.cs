/*
 * The reporting (URS) tab of the settings dialog, in WPF: the server's status (UrsInfoUC), a
 * button that sends the pending records or, with none, only checks the connection, the progress of
 * that run (UrsUpdaterUC), and the reporting time limit and its extend option. It follows the
 * Windows Forms SettingsReportingTabCtl. The dialog calls OnExit on Cancel, which refuses while a
 * run is in progress and restores UrsInfoUC's setting, and OnExitWithOK on OK, which stores the
 * edited settings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Exodus.Connector;
using Exodus.Core;

namespace Exodus.UMETouch.Controls.Settings
{
	/// <summary>
	/// Interaction logic for ReportingTab.xaml
	/// </summary>
	public partial class ReportingTab : UserControl
	{
		/// <summary>
		/// Limit shown on screen, kept between 1 and 365 by the plus and minus buttons.
		/// </summary>
		private uint _ursTimeLimit;

		public ReportingTab()
		{
			InitializeComponent();

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				Init();
			}

			panelUrsOptions.Visibility = Properties.Settings.Default.AllowUserSetting_UrsSettings ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Returning false vetoes leaving the tab while a send or check is running.
		/// </summary>
		public bool OnExit()
		{
			if (ursUpdaterControl.InProgress)
			{
				MessageBox.Show(App.MainWindow, Strings.SettingsDialog_CantExitWhileUrsUpdating, Strings.MessageBox_Caption_Notice, MessageBoxButton.OK);
				return false;
			}

			ursInfo.Cancel();
			Disconnect();
			return true;
		}

		/// <summary>
		/// Stores the edited settings when the dialog closes with OK.
		/// </summary>
		public void OnExitWithOK()
		{
			if (UrsUpdater.Enabled)
			{
				ursInfo.Save();
				UrsUpdater.TimeLimit = checkboxUrsTimeLimit.IsChecked == true ? _ursTimeLimit : 0;
			}

			Disconnect();
		}

		private void Init()
		{
			checkboxUrsTimeLimit.Content = Strings.UrsCommunicationDialog_Cause_TimeLimit;
			checkboxUrsTimeDontBugMe.Content = Strings.UrsCommunicationDialog_DontBugMeTime;

			if (UrsUpdater.Enabled)
			{
				checkboxUrsTimeLimit.IsChecked = UrsUpdater.TimeLimit != 0;
				_ursTimeLimit = UrsUpdater.TimeLimit == 0 ? 1 : UrsUpdater.TimeLimit;
				labelUrsTimeLimit.Text = _ursTimeLimit.ToString();

				buttonUpdateUrs.Content = ursInfo.UpdateInformation() > 0 ? Strings.SettingsDialog_Urs_Update : Strings.SettingsDialog_Urs_Ping;

				ursUpdaterControl.ConnectToUpdater();
				ursUpdaterControl.UpdateOrPingSucceeded += () => UrsUpdateFinished(true);
				ursUpdaterControl.UpdateOrPingFailed += () => UrsUpdateFinished(false);

				// Set before the handler is attached, so this assignment does not write back.
				checkboxUrsTimeDontBugMe.IsChecked = UrsUpdater.ExtendTimeLimit;
				checkboxUrsTimeDontBugMe.Click += checkboxUrsTimeDontBugMe_Click;
			}
		}

		private void Disconnect()
		{
			if (UrsUpdater.Enabled)
			{
				ursUpdaterControl.DisconnectFromUpdater();
				checkboxUrsTimeDontBugMe.Click -= checkboxUrsTimeDontBugMe_Click;
			}
		}

		private void checkboxUrsTimeDontBugMe_Click(object sender, RoutedEventArgs e)
		{
			UrsUpdater.ExtendTimeLimit = checkboxUrsTimeDontBugMe.IsChecked == true;
		}

		private void buttonUpdateUrs_Click(object sender, RoutedEventArgs e)
		{
			// Stays disabled until the updater control reports the end of the run.
			buttonUpdateUrs.IsEnabled = false;

			if (DataSource.GetPendingTransactionsForUrs() > 0)
			{
				UrsUpdater.Instance.UpdateUrs(true);
			}
			else
			{
				UrsUpdater.Instance.PingUrs(true);
			}
		}

		private void UrsUpdateFinished(bool success)
		{
			ursInfo.UpdateInformation();
			// Enabled again after either outcome, so staff can send, check or retry.
			buttonUpdateUrs.IsEnabled = true;
		}

		private void buttonUrsTimeLess_Click(object sender, RoutedEventArgs e)
		{
			if (_ursTimeLimit == 1)
				return;

			_ursTimeLimit--;
			checkboxUrsTimeLimit.IsChecked = true;
			labelUrsTimeLimit.Text = _ursTimeLimit.ToString();
		}

		private void buttonUrsTimeMore_Click(object sender, RoutedEventArgs e)
		{
			if (_ursTimeLimit == 365)
				return;

			_ursTimeLimit++;
			checkboxUrsTimeLimit.IsChecked = true;
			labelUrsTimeLimit.Text = _ursTimeLimit.ToString();
		}
	}
}
