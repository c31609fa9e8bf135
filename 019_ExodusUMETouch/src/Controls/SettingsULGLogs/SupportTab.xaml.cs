/*
 * Drives a settings tab with two jobs: switching detailed channel tracing on or off, and copying
 * the diagnostic logs to a removable drive. The constructor reads the saved trace level once into
 * IsActive. The Activate and Deactivate commands ask for confirmation and change only IsActive;
 * the configured level follows only when a caller invokes Save. The SaveLogs command counts
 * removable volumes and either reports that there are none, writes to the single one, or lets the
 * user pick one. ExtractLogs then copies the logs and shows one result dialog. Every bindable
 * property raises PropertyChanged so the XAML view refreshes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvetor.Connectivity;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities.Commands;
using Zalvetor.Interop;
using Exodus.Configuration;
using Exodus.Controls.ExtensionMethods;
using Exodus.Core;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.PortIndication;
using Exodus.Types;
using Exodus.Types.ConfigurationEnums;
using Exodus.UMETouch.Helpers;
using log4net;

namespace Exodus.UMETouch.Controls.SettingsULGLogs
{
    /// <summary>
    /// Interaction logic for SupportTab.xaml
    /// </summary>
    public partial class SupportTab : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// One logger is shared by all instances and is named after this class through reflection.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public SupportTab()
        {
            InitializeComponent();

            Localize();
        }

        private void Localize()
        {
            // The level is read only once, here, so later changes to ChannelTraceSettings.Level
            // made elsewhere do not show until a new tab is built. Any level other than
            // ActiveAndApply shows the tab as off.
            IsActive = ChannelTraceSettings.Level == TraceState.ActiveAndApply;

            // The display strings go through the property setters, so bound views receive a
            // PropertyChanged for each one.
            ActivateText = Strings.ULGLogs_Activate;
            DeactivateText = Strings.ULGLogs_Deactivate;
            ActiveStatus = Strings.ULGLogs_ActiveStatus;
            InactiveStatus = Strings.ULGLogs_InactiveStatus;
            Intro = Strings.ULGLogs_Introduction;

            AppIntro = Strings.AppLogs_Introduction;
        }

        /// <summary>
        /// Save the active state as the level to the application configuration
        /// </summary>
        public void Save()
        {
            // Update the level according to the control state
            switch (ChannelTraceSettings.Level)
            {
                // Only the two known levels are mapped. Inactive becomes ActiveAndApply when the
                // tab is on, and ActiveAndApply becomes Inactive when it is off. A level that
                // already matches IsActive is left untouched, so nothing is written.
                case TraceState.Inactive:
                    if (IsActive)
                    {
                        ChannelTraceSettings.Level = TraceState.ActiveAndApply;
                    }
                    break;
                case TraceState.ActiveAndApply:
                    if (!IsActive)
                    {
                        ChannelTraceSettings.Level = TraceState.Inactive;
                    }
                    break;
                // Any other stored level makes Save throw instead of being overwritten, so a
                // caller must be ready for an ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("TraceState does not support value from 'ChannelTraceSettings.Level': {0}", ChannelTraceSettings.Level));
            }
        }

        /// <summary>
        /// Property changed event -> notify subscribers when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region SaveLogs

        /// <summary>
        /// The command is created lazily on first access, so the binding always gets the same
        /// command instance.
        /// </summary>
        private ICommand _saveLogs;
        public ICommand SaveLogsCommand
        {
            get { return _saveLogs ?? (_saveLogs = new DelegateCommand(SaveLogs, CanSaveLogs)); }
        }

        /// <summary>
        /// Returns whether the SaveLogs command can execute. Always true.
        /// </summary>
        private bool CanSaveLogs()
        {
            // The button stays enabled even when no drive is attached; SaveLogs itself reports the
            // missing-drive case.
            return true;
        }

        /// <summary>
        /// Select the first removable drive to save the logs on
        /// </summary>
        private void SaveLogs()
        {
            // Volumes are looked up for the current hardware type on every click, so drives
            // plugged in after the tab opened are found.
            var removableDrives = VolumeUtilities.GetRemovableVolumes(HardwareDescriptor.HardwareType);

            switch (removableDrives.Length)
            {
                // With no drive, the Host2 port indicator is turned off while the error is shown.
                // errorDialog_Closed sets it back to slow blinking.
                case 0:
                    // No removable drive exists. Show an error dialog
                    var errorDialog = new MessageBoxDialog
                    {
                        Caption = Strings.ExtractLogs_NoUsbDrivesFound_Caption,
                        Message = StringsHelper.ExtractLogs_NoUsbDrivesFound_Message,
                    };
                    
                    PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Off, PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.Host2);
                    errorDialog.ShowDialog(App.MainWindow.DialogContainer);
                    errorDialog.Closed += errorDialog_Closed;

                    break;
                // With exactly one drive no prompt is shown: a drive rooted at E:\ gives the
                // target folder E:\Logs.
                case 1:
                    // Only one usb drive exists. Save the logs there
                    ExtractLogs(Path.Combine(removableDrives.First().RootDirectory.FullName, "Logs"));
                    break;
                default:
                    // Multiple USB drives exists.
                    // Show the drives to the user and let the user decide where to save the logs on.
                    var usbDrivesFormatter = new UsbDrivesFormatter();
                    // The formatter decides how each DriveInfo is labelled on the dialog's
                    // buttons. The user's choice is handled in selectUsbDriveDialog_Closed once
                    // the dialog closes.
                    var selectUsbDriveDialog = new ButtonsBoardDialog(removableDrives, usbDrivesFormatter, Strings.ExtractLogs_SelectRemovableDrive_Caption);
                    selectUsbDriveDialog.Closed += selectUsbDriveDialog_Closed;
                    selectUsbDriveDialog.ShowDialog(App.MainWindow.DialogContainer);
                    break;
            }
        }

        private void errorDialog_Closed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            // Restores the slow-blinking Host2 indicator that SaveLogs switched off for the
            // no-drive error, whichever button closed the dialog.
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.BlinkingSlow, PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.Host2);
        }

        /// <summary>
        /// Called when the "Select USB drive" dialog is closed
        /// </summary>
        private void selectUsbDriveDialog_Closed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            // Any result other than OK, such as a cancel, saves nothing and shows no further
            // dialog.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The cast holds because this handler is attached only to the ButtonsBoardDialog
                // created in SaveLogs, whose items are the DriveInfo values passed to it.
                var selectUsbDriveDialog = (ButtonsBoardDialog)dialog;

                // Treat only the first one in case it's multi-selection
                var driveToSaveLogsTo = (DriveInfo)selectUsbDriveDialog.SelectedItems[0];
                ExtractLogs(Path.Combine(driveToSaveLogsTo.RootDirectory.FullName, "Logs"));
            }
        }

        // Extracting logs is done every time "Extract Logs" is requested
        // This function is wrapped in a Try/Catch block
        private void ExtractLogs(string targetPath)
        {
            // Prepare an exception dialog in case the following code fail
            var exceptionDialog = new MessageBoxDialog();

            // Extract the volume name
            var driveInfo = default(DriveInfo); 

            // One MessageBoxDialog serves both outcomes. The try block fills it with the success
            // text, the catch fills it with a reason, and it is shown once at the end in either
            // case.
            try
            {
                // The volume root is taken from the target, so E:\Logs yields drive E:\. The
                // variable is declared before the try so the catch can inspect the same volume.
                driveInfo = new DriveInfo(Path.GetPathRoot(targetPath));

                // The WiFi feature flag is passed to the extractor together with the destination
                // folder.
                LogsExtractor.ExtractTo(targetPath, Zalvetor.Connectivity.WifiManager.FeatureEnabled);
                exceptionDialog.Caption = Strings.ExtractLogs_Success_Caption;
                // The success message is formatted with the full target path, for example E:\Logs.
                exceptionDialog.Message = string.Format(Strings.ExtractLogs_Success_Message_Format, targetPath);
            }
            catch (Exception ex)
            {
                // The caption is always the unexpected-error caption; only the message is refined
                // below.
                exceptionDialog.Caption = Strings.ExtractLogs_UnexpectedErrorOccured_Caption;
                bool failedReadingVolumeInfo = false;
                bool volumeIsReadOnly = false;
                // The read-only check runs in its own try. A Win32Exception there is logged and
                // marks the volume state as unknown. Exceptions of any other type are not caught
                // here and leave the method.
                try
                {
                    volumeIsReadOnly = NativeHelpers.IsVolumeReadOnly(driveInfo.Name);
                }
                catch (Win32Exception win32Exception)
                {
                    Log.Error("Error reading volume (IsVolumeReadOnly)", win32Exception);
                    failedReadingVolumeInfo = true;
                }

                // Causes are checked in order: write protection first, then free space, then a
                // generic message. When the volume state could not be read, the first two checks
                // are skipped and the generic message is used.
                if (!failedReadingVolumeInfo && volumeIsReadOnly)
                {
                    Log.Error("Volume is Write protected", ex);
                    exceptionDialog.Message = Strings.ExtractLogs_VolumeIsWriteProtected;
                }
                else if (!failedReadingVolumeInfo && driveInfo.AvailableFreeSpace <= 1024)
                {
                    // The volume counts as full at 1024 bytes free or less. With 512 bytes free
                    // this message is picked; with 2048 bytes free the code falls through to the
                    // generic one.
                    Log.Error("Volume is Full", ex);
                    exceptionDialog.Message = Strings.ExtractLogs_VolumeIsFull;
                }
                else
                {
                    // The original exception is logged in every branch, so the real cause stays in
                    // the log even when the dialog shows a friendlier message.
                    Log.Error("Error Extracting logs", ex);
                    exceptionDialog.Message = Strings.ExtractLogs_UnexpectedErrorOccured_Message;
                }
            }

            // Show the result dialog
            exceptionDialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        #endregion

        #region IsActive

        /// <summary>
        /// The level status of the tabl (Off / On)
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// This control can be in two states: Off / On
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // There is no equality check, so assigning the same value still notifies both
                // properties.
                _isActive = value;

                // IsInactive is notified as well, because it is derived from this value and has no
                // setter of its own.
                PropertyChanged.Raise(this, "IsActive");
                PropertyChanged.Raise(this, "IsInactive");
            }
        }

        #endregion

        #region IsInactive

        /// <summary>
        /// A helper for IsActive. `true` when IsActive is false, `false` otherwise
        /// It's used to save work having to use InveresBooleanConverter in Xaml
        /// </summary>
        public bool IsInactive
        {
            // Always the negation of IsActive, so it needs no field or notification of its own.
            get { return !IsActive; }
        }

        #endregion

        #region ActivateCommand

        /// <summary>
        /// Activate command is of type ICommand -> delegate command
        /// It has can, and action
        /// </summary>
        private ICommand _activate;

        /// <summary>
        /// Exposes the activate command
        /// </summary>
        public ICommand ActivateCommand
        {
            // Built lazily; whether it is enabled comes from CanActivate, which reads IsInactive.
            get { return _activate ?? (_activate = new DelegateCommand(Activate, CanActivate)); }
        }

        /// <summary>
        /// Returns whether the Activate command can execute; only permit when IsInactice and IsActive false
        /// </summary>
        private bool CanActivate()
        {
            // Enabled only while the tab is off, so Activate and Deactivate are never both
            // available for the same state.
            return IsInactive;
        }

        /// <summary>
        /// Make the ULG logs active
        /// </summary>
        private void Activate()
        {

            string confirmActiveText;

            // Specific text for each hardware type
            switch (HardwareDescriptor.HardwareType)
            {
                // Touch and UME units get their own confirmation wording; Desktop, Dedalus and OEM
                // share another.
                case HardwareType.Touch:
                case HardwareType.UME:
                    confirmActiveText = Strings.ULGLogs_ConfirmActivate_Touch_Text;
                    break;

                case HardwareType.Desktop:
                case HardwareType.Dedalus:
                case HardwareType.OEM:
                    confirmActiveText = Strings.ULGLogs_ConfirmActivate_Desktop_Text;
                    break;

                default: 
                    // Hardware types not listed fall back to the desktop wording and leave a debug
                    // log entry.
                    Log.DebugFormat("Text for {0} was not defined. Text will be as Desktop", HardwareDescriptor.HardwareType);
                    confirmActiveText = Strings.ULGLogs_ConfirmActivate_Desktop_Text;
                    break;
            }

            // Show the confirm dialog
            var confirmDialog = new ConfirmULGLogs
            {
                OkText = Strings.OK,
                CancelText = Strings.Cancel,
                Title = Strings.ULGLogs_ConfirmActivate_Title,
                QuestionText = confirmActiveText
            };

            // Activate once the user accepts
            if (confirmDialog.ShowDialog() == true)
            {
                // On PC hardware the user must also choose where traces are written; on other
                // hardware confirming is enough.
                if (HardwareDescriptor.IsPc)
                {
                    // Pending window messages are processed before the Windows Forms folder
                    // browser opens modally.
                    System.Windows.Forms.Application.DoEvents();

                    // Select the output directory for PC
                    var selectDir = new System.Windows.Forms.FolderBrowserDialog();
                    // The browser starts at the currently configured trace directory.
                    selectDir.SelectedPath = ChannelTraceSettings.TargetDirectPath;
                    var dr = selectDir.ShowDialog();
                    // If the folder browser is cancelled, neither the directory nor IsActive
                    // changes. The tab then stays off even though the first dialog was accepted.
                    if (dr == System.Windows.Forms.DialogResult.OK)
                    {
                        // The directory is stored right away, without waiting for Save, while the
                        // trace level itself still waits for Save.
                        ChannelTraceSettings.SetTargetDirectPath(selectDir.SelectedPath);
                        IsActive = true;
                    }
                }
                else
                {
                    // Configure the UI
                    IsActive = true;
                }
            }
            else
            {
                // Cancelling only logs a message; IsActive keeps its current value.
                Log.Info("User canceled the activate logs");
            }

        }

        #endregion

        #region InactiveStatus

        
        /// <summary>
        /// Inactive status text
        /// </summary>
        private string _inactiveStatus;

        /// <summary>
        /// Exposes the InactiveStatus property
        /// </summary>
        public string InactiveStatus
        {
            get
            {
                return _inactiveStatus;
            }

            set
            {
                // The notification is raised even when the text is unchanged, like the other text
                // properties.
                _inactiveStatus = value;

                PropertyChanged.Raise(this, "InactiveStatus");
            }
        }
        #endregion

        #region DeactivateCommand

        /// <summary>
        /// Deactivate command is of type ICommand -> delegate command
        /// It has can, and action
        /// </summary>
        private ICommand _deactivate;

        /// <summary>
        /// Exposes the deactivate command
        /// </summary>
        public ICommand DeactivateCommand
        {
            // Built lazily; whether it is enabled comes from CanDeactivate, which reads IsActive.
            get { return _deactivate ?? (_deactivate = new DelegateCommand(Deactivate, CanDeactivate)); }
        }

        /// <summary>
        /// Returns whether the Deactivate command can execute; only permit when IsActive
        /// </summary>
        private bool CanDeactivate()
        {
            return IsActive;
        }

        /// <summary>
        /// Deactivate the ULG logs
        /// </summary>
        private void Deactivate()
        {
            // Show the confirm dialog
            var confirmDialog = new ConfirmULGLogs
            {
                OkText = Strings.Yes,
                CancelText = Strings.No,
                Title = Strings.ULGLogs_ConfirmDeactivate_Title,
                QuestionText = Strings.ULGLogs_ConfirmDeactivate_Text
            };

            // Deactivate
            if (confirmDialog.ShowDialog() == true)
            {
                // Configure the UI
                IsActive = false;
            }
            else
            {
                // Declining leaves IsActive true, so a later Save keeps tracing on.
                Log.Info("User canceled the deactivate logs (ULG logs will remain till the next transaction)");
            }
        }

        #endregion

        #region ActiveStatus

        /// <summary>
        /// Active status text
        /// </summary>
        private string _activeStatus;

        /// <summary>
        /// Exposes the ActiveStatus property
        /// </summary>
        public string ActiveStatus
        {
            get 
            { 
                return _activeStatus; 
            }

            set 
            {
                _activeStatus = value;

                PropertyChanged.Raise(this, "ActiveStatus");
            }
        }
        #endregion

        #region ActivateText

        /// <summary>
        /// Activate text
        /// </summary>
        private string _activateText;

        /// <summary>
        /// Exposes the ActivateText property
        /// </summary>
        public string ActivateText
        {
            get
            {
                return _activateText;
            }

            set
            {
                _activateText = value;

                PropertyChanged.Raise(this, "ActivateText");
            }
        }
        #endregion

        #region DeactivateText

        /// <summary>
        /// Deactivate text
        /// </summary>
        private string _deactivateText;

        /// <summary>
        /// Exposes the DeactivateText property
        /// </summary>
        public string DeactivateText
        {
            get
            {
                return _deactivateText;
            }

            set
            {
                _deactivateText = value;

                PropertyChanged.Raise(this, "DeactivateText");
            }
        }
        #endregion

        #region Intro

        /// <summary>
        /// Intro
        /// </summary>
        private string _intro;

        /// <summary>
        /// Exposes the Intro property
        /// </summary>
        public string Intro
        {
            get
            {
                return _intro;
            }

            set
            {
                _intro = value;

                PropertyChanged.Raise(this, "Intro");
            }
        }

        #endregion

        #region AppIntro
        /// <summary>
        /// AppIntro
        /// </summary>
        private string _appIntro;

        /// <summary>
        /// Exposes the AppIntro property
        /// </summary>
        public string AppIntro
        {
            get
            {
                return _appIntro;
            }

            set
            {
                // Localize fills this with the introduction for the log extraction section rather
                // than for trace switching.
                _appIntro = value;

                PropertyChanged.Raise(this, "AppIntro");
            }
        }
        #endregion
    }
}
