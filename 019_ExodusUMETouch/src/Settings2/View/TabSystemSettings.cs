/*
 * Binds a settings tab to a Settings model passed to InitializeTabControls, which must run once
 * after construction before the tab is usable. Most controls are bound through WiringUtils
 * helpers. The date/time and Wi-Fi controls use local closures that keep their model parts and
 * refresh their labels when a dialog closes or the model changes. Button handlers open dialogs in
 * the main window's dialog container. Log export takes a folder-browser path on PC hardware and a
 * drive-chooser path elsewhere, and its failures are both shown in message dialogs and logged.
 */
namespace Exodus.UMETouch.Settings2.View
{
	using System;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Threading;

	using Exodus.UMETouch.Settings2.Model;
	
	using Zalvetor.Exodus.UI.Controls;

	public partial class TabSystemSettings : UserControl
	{
		private log4net.ILog _log = log4net.LogManager.GetLogger(typeof(TabSystemSettings));
        /// <summary>
        /// While true, any nested call to OnUlgLogLevelChanged returns at once, so setting the
        /// dropdown from inside that handler is not taken as a new user choice.
        /// </summary>
        private bool _isLogLevelChanging = false;
        /// <summary>
        /// Set by InitializeTabControls and read by the trace-level callback and the log export
        /// handlers, so they must not run before that call.
        /// </summary>
        private Settings _model;

        public TabSystemSettings()
		{
			// Drawing stays suspended from here until ResumeDrawing near the end of
			// InitializeTabControls, so the tab draws nothing until that method runs.
			this.SuspendDrawing();
			InitializeComponent();
		}

		public void InitializeTabControls(Settings model)
		{
			_model = model;
			btnMapUsbPorts.Visible = model.MapUSBPortsButtonVisible;

			InitWifiControl(btnWifiSettings, model.ConnectedWifiNetwork);

			WiringUtils.InitCheckboxProperty(checkBoxPlayNotificationSounds, model.PlayNotificationSounds);
			WiringUtils.InitCheckboxProperty(checkBoxMuteWindowsAudio, model.MuteSettings);
			WiringUtils.InitCheckboxProperty(checkBoxDisableScreensaver, model.BlockScreenSaver);

			// The Bluetooth checkbox is bound to the model only on this hardware type; elsewhere
			// it is never tied to the model.
			if (Core.HardwareDescriptor.HardwareType == Types.HardwareType.UFED_4PC)
			{
				WiringUtils.InitCheckboxProperty(checkBoxEnableBluetooth, model.BlueTootSetting);
			}

			InitSystemTimeControls(model.SystemTime, model.DateFormatFormatSelector, model.TimeFormatFormatSelector, model.TimeZoneSelector, model.DaylightOffset);
			InitApplicationLoggingControls();

			// Only PC hardware passes OnUlgLogLevelChanged, which asks for a target folder; other
			// hardware binds the same model property with no change callback.
			if (Core.HardwareDescriptor.IsPc)
			{
				WiringUtils.InitSingleItemSelectorProperty(lblUlgLogsLevel, Strings.SelectSingleValueDialogCaption, ddlChannelTraceLevel, model.Logging_LogLevel_ChannelTrace, OnUlgLogLevelChanged, new WiringUtils.ChannelTraceStateFormatter());
			}
			else
			{
				WiringUtils.InitSingleItemSelectorProperty(lblUlgLogsLevel, Strings.SelectSingleValueDialogCaption, ddlChannelTraceLevel, model.Logging_LogLevel_ChannelTrace, new WiringUtils.ChannelTraceStateFormatter());
			}

			InitReportingClientControls(model.ReportingClient);
			exodusButtonSystemInformation.Visible = Exodus.UMETouch.Properties.Settings.Default.ShowSystemInformationButton;
			// The transfer counter button shows only for the Transactional application type; the
			// display-mode button below also needs the hardware type tested above.
			btnTransferCounter.Visible = Exodus.UMETouch.Properties.Settings.Default.ApplicationType == Types.ApplicationType.Transactional;
			this.ResumeDrawing();
			btnDisplayMode.Visible = (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == Types.ApplicationType.Transactional) && (Core.HardwareDescriptor.HardwareType == Types.HardwareType.UFED_4PC);

        }

		/// <summary>
		/// Any non-default level needs a target folder. The browser opens at the current path; OK
		/// stores both the path and the level, while cancel puts the dropdown back to the model's
		/// level so the view and the model agree. Choosing the default level stores it with no
		/// prompt and keeps the old path.
		/// </summary>
		private void OnUlgLogLevelChanged()
		{
			if (!_isLogLevelChanging)
			{
				_isLogLevelChanging = true;
				try
				{
                    var newTraceState = (Types.ConfigurationEnums.TraceState)ddlChannelTraceLevel.SelectedItem;
                    // default(TraceState) is the one level saved without asking for a folder.
                    if (newTraceState != default(Types.ConfigurationEnums.TraceState))
					{
						folderBrowserDialog1.SelectedPath = _model.Logging_LogLevel_ChannelTrace.TargetDirectPath;
						var dialogResult = folderBrowserDialog1.ShowDialog();
						if (dialogResult == DialogResult.OK)
						{
							_model.Logging_LogLevel_ChannelTrace.TargetDirectPath = folderBrowserDialog1.SelectedPath;
							_model.Logging_LogLevel_ChannelTrace.SelectedItem = newTraceState;
							_log.InfoFormat("Logging_LogLevel_ChannelTrace was changed level: '{0}'. Path: '{1}'", _model.Logging_LogLevel_ChannelTrace.SelectedItem, _model.Logging_LogLevel_ChannelTrace.TargetDirectPath);
						}
						else
						{
							ddlChannelTraceLevel.SelectedItem = _model.Logging_LogLevel_ChannelTrace.SelectedItem;
						}
					}
					else
					{
						_model.Logging_LogLevel_ChannelTrace.SelectedItem = newTraceState;
						_log.InfoFormat("Logging_LogLevel_ChannelTrace was changed level: '{0}'. Path: '{1}'", _model.Logging_LogLevel_ChannelTrace.SelectedItem, _model.Logging_LogLevel_ChannelTrace.TargetDirectPath);
					}
				}
				finally
				{
					_isLogLevelChanging = false;
				}
			}
		}

		private void InitReportingClientControls(ReportingClient modelReportingClient)
		{
			WiringUtils.InitSingleItemSelectorProperty(lblReportTo, Strings.SelectSingleValueDialogCaption, ddlReportingClient, modelReportingClient, new WiringUtils.ReportingClientAppFormatter());
		}

		/// <summary>
		/// The three date/time controls are shown or hidden together; when hidden the method
		/// returns before attaching any click handler. The label pattern is the date format, a
		/// space, then the time format, so a date selector giving "dd/MM/yyyy" and a time selector
		/// giving "HH:mm" produce "dd/MM/yyyy HH:mm".
		/// </summary>
		private void InitSystemTimeControls(SystemTime model, DateFormatFormatSelector dateFormatSelector, TimeFormatFormatSelector timeFormatSelector, TimeZoneSelector timeZoneSelector, DaylightOffset daylightOffset)
		{
			// Init system time visibility
			btnSetUnitDateTime.Visible = model.Visible;
			lblUnitDateTime.Visible = model.Visible;
			lblUnitDateTimeCaption.Visible = model.Visible;

			if (!model.Visible)
			{
				return;
			}

			// Init system time controls
			var userDefinedDateTime = model.Value;
			var dateTimeFormat = string.Format("{0} {1}", dateFormatSelector.SelectedItem.ToString(), timeFormatSelector.ToTimeFormatString(timeFormatSelector.SelectedItem));
			lblUnitDateTime.Text = model.Value.ToString(dateTimeFormat);

            // Each click builds a new dialog preloaded with the model's time. The closures keep
            // the model and the selectors, so on OK the label is rebuilt from the formats selected
            // at that moment, not from those in use when the tab was built.
            btnSetUnitDateTime.Click += (sender, e) =>
            {
                var dialogUnitDateTime = new Exodus.UMETouch.Dialogs.Lightbox.UnitDateTimeDialog(dateFormatSelector ,timeFormatSelector, timeZoneSelector, daylightOffset);
                dialogUnitDateTime.DateTime = model.Value;
                dialogUnitDateTime.Closed += (LightboxDialog lightboxDialog, DialogResult dialogResult) =>
                {
                    if (dialogResult == DialogResult.OK)
                    {
                        var unitsDateTimeDialog = lightboxDialog as Exodus.UMETouch.Dialogs.Lightbox.UnitDateTimeDialog;
                        Trace.Assert(unitsDateTimeDialog != null, "Expected dialog of type UnitDateTimeDialog");

                        // The model is updated and the label rebuilt before model.Save is called;
                        // any result other than OK leaves both unchanged.
                        model.Value = dialogUnitDateTime.DateTime;

                        userDefinedDateTime = model.Value;
                        dateTimeFormat = string.Format("{0} {1}", dateFormatSelector.SelectedItem.ToString(), timeFormatSelector.ToTimeFormatString(timeFormatSelector.SelectedItem));
                        lblUnitDateTime.Text = userDefinedDateTime.ToString(dateTimeFormat);

                        model.Save();
                    }
                };

                dialogUnitDateTime.ShowDialog(App.MainWindow.DialogContainer);
            };
		}

		/// <summary>
		/// The button and both labels share model.Visible; when it is false no status text is
		/// written and no Changed handler is attached.
		/// </summary>
		private void InitWifiControl(ExodusButton btnWifiSettings, ConnectedWifiNetwork model)
		{
			btnWifiSettings.Visible = model.Visible;
			lblWifiStatus.Visible = model.Visible;
			lblWifiStatusPrefix.Visible = model.Visible;
			
			if (model.Visible)
			{
				// Shows the disconnected text when there is no network value or it reports not
				// connected; otherwise "connected to" plus the display name is placed into the
				// signal-strength format together with the strength string.
				Action UpdateStatus = () =>
				{
					
					if (model == null || model.Value == null)
					{
						lblWifiStatus.Text = Strings.Wifi_Disconnected;
					}
					else if (model.Value.IsConnected == false)
					{
						lblWifiStatus.Text = Strings.Wifi_Disconnected;
					}
					else
					{
						var basicStatusString = string.Format("{0} {1}", Strings.Wifi_ConnectedTo, model.Value.DisplayName);
						lblWifiStatus.Text = string.Format(Strings.WifiManagerCtrl_SignalStrength_Format, basicStatusString, model.Value.SignalStrengthAsString);
					}
				};

				UpdateStatus();
				// The label follows later connection changes because it is refreshed on every
				// Changed event.
				model.Changed += () =>
				{
					UpdateStatus();
				};
			}
		}

		private void btnMapUsbPorts_Click(object sender, EventArgs e)
        {
			// PortConfigHelpers.IsIgnoreTargetPorts picks the subclass dialog; both dialogs are
			// shown the same way through the base type.
			var dlg = Core.Helpers.PortConfigHelpers.IsIgnoreTargetPorts ? 
				(ConfigureUsbPortsDialog)new ConfigureUsbPortsDialogUFED() : 
				new ConfigureUsbPortsDialog();
			
			dlg.ShowDialog(App.MainWindow.DialogContainer);
		}

		private void btnWifiSettings_Click(object sender, EventArgs e)
		{
			var dialog = new UMETouch.Dialogs.Lightbox.WirelessManagerDialog();
			dialog.ShowDialog(App.MainWindow.DialogContainer);
		}

		/// <summary>
		/// Exactly one export handler is attached to the button, chosen by IsPc.
		/// </summary>
		private void InitApplicationLoggingControls()
		{
			if (Core.HardwareDescriptor.IsPc)
				btnExtractApplicationLogs.Click += ExtractApplicationLogsForPC;
			else
				btnExtractApplicationLogs.Click += ExtractApplicationLogsForUFED;
		}

		/// <summary>
		/// The save action receives SelectDrive as its drive chooser and returns the saved
		/// location. A null result means nothing was saved, and no message is shown. A missing
		/// removable volume and any other error each get their own message, and the exception is
		/// logged after the catch blocks.
		/// </summary>
		private void ExtractApplicationLogsForUFED(object sender, EventArgs e)
		{
			Exception ex = null;
			try
			{
				var savedPath = _model.Logging_Action_SaveApplicationLogs.Execute(SelectDrive);
				if (savedPath != null)
				{
					this.ShowMessage(Strings.ExtractLogs_Success_Caption,
							 string.Format(Strings.ExtractLogs_Success_Message_Format, savedPath.FullName));
				}
			}
			catch (NoRemovableVolumeFoundException excp)
			{
				ex = excp;
				ShowMessage(Strings.ExtractLogs_NoUsbDrivesFound_Caption, UMETouch.Helpers.StringsHelper.ExtractLogs_NoUsbDrivesFound_Message);
			}
			catch (Exception exc)
			{
				ex = exc;
				ShowMessage(Strings.ExtractLogs_UnexpectedErrorOccured_Caption, Strings.ExtractLogs_UnexpectedErrorOccured_Message);
			}

			if (ex != null)
			{
				_log.ErrorFormat("ExtractApplicationLogsForUFED: Exception thrown\r\n{0}", ex.ToString());
			}
		}

		/// <summary>
		/// Cancelling the folder browser returns at once with nothing logged. CheckFolder validates
		/// the folder before the save. A LocalPathException maps its Error value to a matching
		/// warning, and any other value falls back to the generic error text. The finally block
		/// logs the chosen folder when no exception occurred, even if Execute returned false, and
		/// logs the exception otherwise.
		/// </summary>
		private void ExtractApplicationLogsForPC(object sender, EventArgs e)
		{
			var dialogResult = folderBrowserDialog1.ShowDialog();
			if (dialogResult != DialogResult.OK) return;

			Exception ex = null;
			try
			{
				Core.PhoneDataLocationConfiguration.CheckFolder(folderBrowserDialog1.SelectedPath);

				bool success = _model.Logging_Action_SaveApplicationLogs.Execute(folderBrowserDialog1.SelectedPath);
				if (success)
				{
					ShowMessage(Strings.ExtractLogs_Success_Caption, string.Format(Strings.ExtractLogs_Success_Message_Format, folderBrowserDialog1.SelectedPath));
				}
			}
			catch (NoRemovableVolumeFoundException exc)
			{
				ex = exc;
				ShowMessage(Strings.ExtractLogs_NoUsbDrivesFound_Caption, UMETouch.Helpers.StringsHelper.ExtractLogs_NoUsbDrivesFound_Message);
			}
			catch (Core.PhoneDataLocationConfiguration.LocalPathException exc)
			{
				ex = exc;
                string errorMsg = null;
				switch (exc.Error)
				{
                    case Core.PhoneDataLocationConfiguration.Error.NotFixedAndNotNetwork:
                        errorMsg = Strings.SettingsDialog_LocalBackupFolderWarning_NotFixedAndNotNetwork;
                        break;
                    case Core.PhoneDataLocationConfiguration.Error.NotReady:
                        errorMsg = Strings.SettingsDialog_LocalBackupFolderWarning_NotReady;
                        break;
                    case Core.PhoneDataLocationConfiguration.Error.NotWritable:
                        errorMsg = Strings.SettingsDialog_LocalBackupFolderWarning_NotWritable;
                        break;
                    case Core.PhoneDataLocationConfiguration.Error.DoesNotExist:
                        errorMsg = Strings.SettingsDialog_LocalBackupFolderWarning_DoesNotExist;
						break;
					default:
						errorMsg = Strings.ExtractLogs_UnexpectedErrorOccured_Message;
						break;
                }

				ShowMessage(Strings.ExtractLogs_SelectRemovableDrive_Caption, errorMsg);
			}
			catch (Exception exc)
			{
				ex = exc;
				ShowMessage(Strings.ExtractLogs_UnexpectedErrorOccured_Caption, Strings.ExtractLogs_UnexpectedErrorOccured_Message);
			}
			finally
			{
				if (ex == null)
				{
					_log.InfoFormat("ExtractApplicationLogsForPC: Folder to export application logs '{0}'", folderBrowserDialog1.SelectedPath);
				}
				else
				{
					_log.ErrorFormat("ExtractApplicationLogsForPC: Exception thrown\r\n{0}", ex.ToString());
				}
			}
		}

		/// <summary>
		/// The loop pumps messages with Application.DoEvents until the Closed handler sets abort,
		/// so the caller gets the choice as a return value. Abort is set on every close, and the
		/// first selected drive is returned only on OK; any other result returns null.
		/// </summary>
		private DriveInfo SelectDrive(IEnumerable<DriveInfo> allDrives)
		{
			var formatter = new UsbDrivesFormatter();
			var dialog = new ButtonsBoardDialog(allDrives, formatter, Strings.ExtractLogs_SelectRemovableDrive_Caption);

			bool abort = false;
			DriveInfo selection = null;
			dialog.Closed += (d, result) =>
			{
				abort = true;

				if (result == DialogResult.OK)
				{
					var bbd = (ButtonsBoardDialog)d;
					selection = (DriveInfo)bbd.SelectedItems[0];
				}
			};

			dialog.ShowDialog(App.MainWindow.DialogContainer);
			while (!abort)
			{
				Application.DoEvents();
			}

			return selection;
		}

		private void ShowMessage(string caption, string message)
		{
			var dlg = new MessageBoxDialog { Caption = caption, Message = message };
			dlg.ShowDialog(App.MainWindow.DialogContainer);
		}

		private void exodusButtonSystemInformation_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Strings.ExportSystemInformation_Message, Strings.ExportSystemInformation_Caption,
			                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
			    DialogResult.OK)
			{
				// The button stays disabled until the exporter calls ReEnableExporterButton, so a
				// second export cannot start from this button while one is running.
				exodusButtonSystemInformation.Enabled = false;
				var exporter = new UMETouch.Helpers.SystemInformationExporter(ReEnableExporterButton);
				exporter.Export();
			}
		}

		/// <summary>
		/// May be called from a worker thread; when InvokeRequired is true, the call is re-run on
		/// the UI thread before the button is touched.
		/// </summary>
		private void ReEnableExporterButton()
		{
			if (InvokeRequired)
			{
				Invoke(new Action(ReEnableExporterButton));
				return;
			}

			exodusButtonSystemInformation.Enabled = true;
		}

		private void btnTransferCounter_Click(object sender, EventArgs e)
		{
			var transactionsCounterDialog = new TransactionsCounterDialog();
			transactionsCounterDialog.ShowDialog(App.MainWindow.DialogContainer);
		}

		/// <summary>
		/// Clears the main window's Topmost so the Windows display settings started from desk.cpl
		/// can appear above it. A pool thread waits for that process to exit. Its finally block
		/// restores the saved Topmost value on the UI thread through GUI, whether or not the launch
		/// succeeded, and a launch failure is logged and reported there too.
		/// </summary>
		private void btnDisplayMode_Click(object sender, EventArgs e)
		{
			var topMost = App.MainWindow.Topmost;
			if (topMost)
			{
				App.MainWindow.Topmost = false;
			}

			var ignore = ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				const string cmd = "desk.cpl";
				var process = new ProcessStartInfo(cmd);
				try
				{
					var displayTask = System.Diagnostics.Process.Start(process);
					displayTask.WaitForExit();
				}
				catch (Exception ex)
				{
					_log.ErrorFormat("{0}{1}{2}{1}{3}", Strings.TabSystemSettings_DisplayModeError_Message, Environment.NewLine, ex.Message, ex.ToString());
					this.GUI(() => ShowMessage(Strings.TabSystemSettings_DisplayModeError_Caption, Strings.TabSystemSettings_DisplayModeError_Message));
				}
				finally
				{
					this.GUI(() => App.MainWindow.Topmost = topMost);
				}
			});

		}
	}
}
