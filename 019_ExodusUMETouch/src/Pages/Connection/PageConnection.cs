/*
 * Drives the connection page from events raised by a connection state object. ConnectToState
 * subscribes every handler, places the navigation buttons and only then starts the state, and
 * DisconnectFromState removes the handlers, clears port lights after a Back press and tears down
 * the help browser. The state's events fill in the instructions text, the side-dependent panel
 * layout and device picture, and the help shown in an embedded web browser. The same events drive
 * port lights, the warning panel, progress and folder dialogs and error boxes. Navigation buttons
 * are routed back to state methods, and the browser, initial help URL and open-dialog fields are
 * shared between these handlers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Diagnostics;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Pages.Connection;
using Exodus.Controls.MetaData;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States.Connect;
using Exodus.UMETouch.Pages;
using Utilities;
using Exodus.Connector;
using Exodus.Types;
using log4net;
using Exodus.Core.PortIndication;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Devices;

using DataSource = Exodus.Connector.DataSource;
using DeviceType = Exodus.Core.States.Connect.StateConnect.DeviceType;
using PhoneDataDirectoryError = Exodus.Core.States.Connect.StateConnect.PhoneDataDirectoryError;
using Exodus.Core.States;
using System.Drawing;
using Zalvetor.Exodus.Infrastructure;
using CaptionHelper = Exodus.Core.Helpers.Controls.CaptionHelper;
using System.Resources;

namespace Exodus.UMETouch.Pages.Connection
{
	public partial class PageConnection : UIPageBase
	{
		/// <summary>
		/// HandleNavigationButton identifies the pressed button by reference equality, so these
		/// exact instances must be the ones handed to the owner in ConnectToState.
		/// </summary>
		private readonly ButtonMetadata buttonCancel;
		private readonly ButtonMetadata buttonConnectLater;
		private readonly ButtonMetadata buttonContinue;
		private readonly ButtonMetadata buttonFullHelpView;
		private readonly ButtonMetadata buttonBrowseBack;
		private readonly ILog _log = LogManager.GetLogger( "PageConnection" );

		/// <summary>
		/// Holds the help URL when help was loaded by navigation rather than inline text. It is
		/// null otherwise, and the full help view only opens when it is set.
		/// </summary>
		private string m_initialURL;
		/// <summary>
		/// A new browser is built for each help display and parented into roundedPanelHelp.
		/// DisposeWebBrowser detaches, disposes and nulls it.
		/// </summary>
		private WebBrowser _webBrowserHelp;
		/// <summary>
		/// The currently shown progress dialog, or null when none is open.
		/// </summary>
		private WaitDialog waitDlg = null;
		/// <summary>
		/// The open folder selection dialog. It is read again in dirSelectDlg_Closed to fetch the
		/// chosen directory.
		/// </summary>
		private DirectorySelectDialog _dirSelectDlg = null;

		// Prevent flicker on the side panels
		private readonly int LeftPanelX;
		/// <summary>
		/// Offsets used by SetCommonDeviceInfo to place the picture and content panels; the
		/// constructor fills them with smaller values in low resolution.
		/// </summary>
		private readonly int DistanceBetweenPanels;
		private readonly int PanelsY;

		/// <summary>
		/// Shared by port indication events and the Back-press cleanup, so both drive the same set
		/// of lights.
		/// </summary>
		private readonly BasePortIndicator _PortIndicator;
		/// <summary>
		/// Non-null while the empty-folder error dialog is open, which keeps repeated events from
		/// stacking a second dialog.
		/// </summary>
		private object ErrorEmptyUSBDriveDialog = null;

		private static readonly Color LabelForeColor = Exodus.UMETouch.Properties.Settings.Default.LabelForeColor;

		public PageConnection( MainWindow owner, StateConnect state )
			: base( owner, state )
		{
			InitializeComponent();

			_PortIndicator = PortIndicatorFactory.GetDefaultPortIndicator();

			SuspendLayout();

			// Create navigation button metadata.
			buttonCancel = new ButtonMetadata( "buttonCancel", DataSource.GetString( StringId.StrSTCancel ), true, true );
			buttonConnectLater = new ButtonMetadata( "buttonConnectLater", Strings.PageConnection_ConnectLater, true, true );
			buttonContinue = new ButtonMetadata( "buttonContinue", Strings.ButtonContinue_Text + " »", true, true );
			buttonFullHelpView = new ButtonMetadata( "buttonFullHelpView", "Enlarge Help", visible_: false, enabled_: true );
			buttonBrowseBack = new ButtonMetadata( "buttonBrowseBack", "Browse Back", visible_: false, enabled_: true );

			// Starts with an empty caption for both sides until a device-info event supplies the
			// real waiting caption.
			_owner.Caption = FormatStandardCaption( "", Side.Both, false, false );

			labelModelSide.ForeColor = LabelForeColor;
			labelModelName.ForeColor = LabelForeColor;

			labelInstructions.ForeColor = LabelForeColor;

			// In normal resolution, panels start at x=3, y=3 with a 9-pixel gap; in low resolution
			// the values are 2, 2 and 7.
			if( LowresHelper.IsNotLowRes )
			{
				LeftPanelX = 3;
				DistanceBetweenPanels = 9;
				PanelsY = 3;
			}
			else
			{
				LeftPanelX = 2;
				DistanceBetweenPanels = 7;
				PanelsY = 2;
			}

			ResumeLayout( false );
		}

		/// <summary>
		/// Casts the base page's state, so this page must always be built with a StateConnect.
		/// </summary>
		private StateConnect State { get { return (StateConnect)this._state; } }

		/// <summary>
		/// This method do some clenup to maintain the ports ligts indications.
		/// </summary>
		public override void DisconnectFromState()
		{
			// Unregister call backs.
			UnregisterStateCallbacks();

			// Runs after the handlers are removed, so no late port event can relight the ports
			// that were just switched off.
			TurnOffAnyIndicationsIfBackFired();
			DisposeWebBrowser();
      
			base.DisconnectFromState();

			// Hide top image for iPhone/iPad
			if ( State.Context.TransferSetup.TransferType == TransferType.Apple )
			{
				_owner.ShowTopPanel( false );
			}
		}

		/// <summary>
		/// If the use clicked on 'Back' arrow, we need to turn off indications that was on.
		/// </summary>
		private void TurnOffAnyIndicationsIfBackFired()
		{
			// Lights are cleared only when leaving through Back; on a forward exit they stay as
			// the state last set them.
			if( State.Context.BackPressed )
			{
				_PortIndicator.SetPortIndicationStatus(
					PortIndicationStatus.NoIndication,
					PnpManager.Instance.IsPortsAreSwapped,
					PortIndicatorHelper.GetAllIndicatedPorts() );
			}
		}

		/// <summary>
		/// Registers the call backs.
		/// </summary>
		private void RegisterStateCallbacks()
		{
			// Must be called once per ConnectToState and balanced by UnregisterStateCallbacks,
			// otherwise each event would run its handler twice after a reconnect.
			State.OnDeviceConnected += new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnDeviceConnected );
			State.OnWaitingForDevice += new StateConnect.WaitingForDeviceDelegate( State_OnWaitingForDevice );

			State.OnShowPortIndication += new StateConnect.ShowPortIndicationDelegate( State_OnShowPortIndication );

			State.OnShowFolderListDialog += new StateConnect.ShowFolderListDialogDelegate( State_OnShowFolderListDialog );
			State.OnHideFolderListDialog += new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnHideFolderListDialog );

			State.OnShowWarningPanel += new Exodus.Core.States.Connect.StateConnect.ShowMessageDelegate( State_OnShowWarningPanel );
			State.OnHideWarningPanel += new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnHideWarningPanel );

			State.OnShowProgressDialog += new StateConnect.ShowProgressDialogDelegate( State_OnShowProgressDialog );
			State.OnHideProgressDialog += new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnHideProgressDialog );

			State.OnShowErrorMessageBox += new StateConnect.ShowMessageDelegate( State_OnShowErrorMessageBox );
			State.OnShowEmptyFolderMessageBox += new StateConnect.ShowEmptyFolderMessageBoxDelegate( State_OnShowEmptyFolderMessageBox );

			State.OnShowNormalDeviceInfo += new StateConnect.ShowNormalDeviceInfoDelegate( State_OnShowNormalDeviceInfo );
			State.OnShowUsbFlashDriveInfo += new StateConnect.ShowUsbFlashDriveInfoDelegate( State_OnShowUsbFlashDriveInfo );

			State.BackupDriveFull += State_OnBackupDriveFull;

			State.OnUpdatePhoneHelp += new StateConnect.UpdatePhoneHelpDelegate( PrepareAndShowPhoneHelp );

			State.OnCleanUpHTMLHelp += new StateConnect.CleanUpHTMLHelp( CleunUpHTMLHelp );
		}

		/// <summary>
		/// Unregisters the call backs.
		/// </summary>
		private void UnregisterStateCallbacks()
		{
			State.BackupDriveFull -= State_OnBackupDriveFull;

			// Removing with a freshly built delegate works because delegate equality compares
			// target and method, not the instance.
			State.OnDeviceConnected -= new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnDeviceConnected );
			State.OnWaitingForDevice -= new StateConnect.WaitingForDeviceDelegate( State_OnWaitingForDevice );

			State.OnShowPortIndication -= new StateConnect.ShowPortIndicationDelegate( State_OnShowPortIndication );

			State.OnShowFolderListDialog -= new StateConnect.ShowFolderListDialogDelegate( State_OnShowFolderListDialog );
			State.OnHideFolderListDialog -= new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnHideFolderListDialog );

			State.OnShowWarningPanel -= new Exodus.Core.States.Connect.StateConnect.ShowMessageDelegate( State_OnShowWarningPanel );
			State.OnHideWarningPanel -= new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnHideWarningPanel );

			State.OnShowProgressDialog -= new StateConnect.ShowProgressDialogDelegate( State_OnShowProgressDialog );
			State.OnHideProgressDialog -= new Zalvetor.Exodus.Utilities.MethodInvoker( State_OnHideProgressDialog );

			State.OnShowErrorMessageBox -= new StateConnect.ShowMessageDelegate( State_OnShowErrorMessageBox );
			State.OnShowEmptyFolderMessageBox -= new StateConnect.ShowEmptyFolderMessageBoxDelegate( State_OnShowEmptyFolderMessageBox );

			State.OnShowNormalDeviceInfo -= new StateConnect.ShowNormalDeviceInfoDelegate( State_OnShowNormalDeviceInfo );
			State.OnShowUsbFlashDriveInfo -= new StateConnect.ShowUsbFlashDriveInfoDelegate( State_OnShowUsbFlashDriveInfo );

			State.OnUpdatePhoneHelp -= new StateConnect.UpdatePhoneHelpDelegate( PrepareAndShowPhoneHelp );

			State.OnCleanUpHTMLHelp -= new StateConnect.CleanUpHTMLHelp( CleunUpHTMLHelp );
		}

		private void State_OnBackupDriveFull( object sender, BackupDriveFullArgs e )
		{
			// Only Full and AlmostFull map to a warning text; both reuse the same warning panel as
			// connect exceptions.
			if( e.FreeSpaceStatus == BackupDriveFreeSpaceEnum.Full )
			{
				warningPanel.SetMessage( Strings.BackupDrive_Full );
			}
			else if( e.FreeSpaceStatus == BackupDriveFreeSpaceEnum.AlmostFull )
			{
				warningPanel.SetMessage( Strings.BackupDrive_AlmostFull );
			}
			else
			{
				Trace.Fail( "Add more messages types here" );
			}
		}

		private void State_OnShowUsbFlashDriveInfo( Types.Side side, bool sdCardAvailable )
		{
			_owner.Caption = FormatStandardCaption( Strings.PageConnection_Caption_WaitingForRemovableDrive, side, false, true );

			string sideName, sideLocation;
			// Passes false for portsSwapped, so the removable-drive prompt always names the
			// unswapped location: left for Source, right for Target.
			GetSideStrings( side, false, out sideName, out sideLocation );

			StringBuilder userInstructions = new StringBuilder();
			// Both prompt formats receive the side name as {0} and the location as {1}; the SD
			// card variant is chosen when a card slot is reported.
			userInstructions.AppendFormat(
				sdCardAvailable ? StringsHelper.PageConnection_ConnectPrompt_RemovableDriveOrSdCard :
					Strings.PageConnection_ConnectPrompt_RemovableDrive,
				sideName,
				sideLocation );

			labelInstructions.Text = userInstructions.ToString();
			// Drives get no help pane; device prompts decide help visibility in
			// PrepareAndShowPhoneHelp.
			roundedPanelHelp.Visible = false;

			// Posted rather than run inline, so the layout and picture update happens after this
			// handler returns, on the page container's thread.
			_owner.PageContainer.BeginInvoke(
				new MethodInvoker( delegate() { SetCommonDeviceInfo( side ); } ) );
		}

		private void State_OnShowNormalDeviceInfo( Types.Side side, bool portsSwapped, StateConnect.DeviceType deviceType, string modelName, LinkInfo linkInfo )
		{
			_owner.Caption = FormatStandardCaption( Strings.PageConnection_Caption_WaitingForSideDevice, side, false, true );

			string sideName, sideLocation;
			GetSideStrings( side, portsSwapped, out sideName, out sideLocation );

			StringBuilder userInstructions = new StringBuilder();
			switch( deviceType )
			{
				case DeviceType.UsbActiveSync:
				case DeviceType.UsbZalvetorDevice:
					// For the BuyBack application on a PC the prompt is a fixed text without side
					// name or location; otherwise the side-specific format is used.
					if (Properties.Settings.Default.ApplicationType == ApplicationType.BuyBack &&
						HardwareDescriptor.IsPc)
					{
						if (HardwareDescriptor.IsOneshot)
						{
							userInstructions.Append(Strings.PageConnection_ConnectPrompt_UsbDevice_IsOneshot);
						}
						else
						{
							userInstructions.Append(Strings.PageConnection_ConnectPrompt_UsbDevice_NoOneshot);
						}
					}
					else
					{
						userInstructions.AppendFormat(
						Strings.PageConnection_ConnectPrompt_UsbDevice,
						sideName,
						sideLocation);
					}
					break;

				case DeviceType.BuiltinSerialPort:
					if (Properties.Settings.Default.ApplicationType == ApplicationType.BuyBack &&
						HardwareDescriptor.IsPc)
					{
						userInstructions.Append(
						       Strings.PageConnection_ConnectPrompt_SerialPort_Oneshot);
					}
					else
					{
						userInstructions.AppendFormat(
							Strings.PageConnection_ConnectPrompt_SerialPort,
							sideName,
							sideLocation);
					}
					break;

				case DeviceType.UsbSerialPort:
					userInstructions.AppendFormat(
						Strings.PageConnection_ConnectPrompt_UsbSerialPort,
						sideName,
						sideLocation );
					break;

				case DeviceType.UsbSmartCardReader:
					// This format takes three values: {0} side name, {1} model name and {2}
					// location.
					userInstructions.AppendFormat(
						Strings.PageConnection_ConnectPrompt_UsbSmartCardReader,
						sideName,
						modelName,
						sideLocation );
					break;

				case DeviceType.Bluetooth:
					// Bluetooth prompts take only the side name. A device type with no case here
					// leaves the instructions empty.
					userInstructions.AppendFormat(
						Strings.PageBlueToothConnection_UserInstructionsFormat,
						sideName );
					break;
			}

			labelInstructions.Text = userInstructions.ToString();

			PrepareAndShowPhoneHelp( side, deviceType );

			_owner.PageContainer.BeginInvoke(
				new MethodInvoker( delegate() { SetCommonDeviceInfo( side ); } ) );
		}

		private void PrepareAndShowPhoneHelp( Types.Side side, DeviceType deviceType )
		{
			// State events may arrive on a worker thread; Invoke re-enters this method on the UI
			// thread and blocks the caller until it finishes.
			if (this.InvokeRequired)
			{
				MethodInvoker md = new MethodInvoker(() => PrepareAndShowPhoneHelp(side, deviceType));
				this.Invoke(md);
				return;
			}

			// Resets both help buttons and the URL first, so a device with no help never shows
			// stale buttons from the previous one.
			this.buttonFullHelpView.Visible = false;
            this.buttonBrowseBack.Visible = false;
			m_initialURL = null;

			bool helpIsText = true;
			string helpStr = GetHelpHtmlText( side, deviceType, out helpIsText );
			// The help pane is visible only when GetHelpHtmlText returned something; an empty
			// string still counts as help.
			roundedPanelHelp.Visible = ( helpStr != null );

			if( helpStr != null )
			{
				// DisposeWebBrowser always leaves the field null, so a new browser is created each
				// time and the old one's handler is already detached.
				DisposeWebBrowser();
				if( _webBrowserHelp == null )
				{
					_webBrowserHelp = new WebBrowser
					{
						Dock = DockStyle.Fill,
						Name = "webBrowserHelp",
						WebBrowserShortcutsEnabled = false,
						IsWebBrowserContextMenuEnabled = false,
						AllowNavigation = true,
					};
				}
				// Lets the Back button follow the browser's history; DisposeWebBrowser removes
				// this handler.
				_webBrowserHelp.CanGoBackChanged += new EventHandler( mbrowser_CanGoBackChanged );

				if( !helpIsText )
				{
					// The URL is remembered for the full help dialog, which reopens it from the
					// start rather than at the current page.
					m_initialURL = string.Copy( helpStr );
					_webBrowserHelp.Navigate( helpStr );
				}
				else
				{
					_webBrowserHelp.DocumentText = helpStr;
				}

				// Adding the browser to the panel only after its content is set makes it appear
				// with the new help loaded or loading.
				_webBrowserHelp.Parent = roundedPanelHelp;

                // Only navigated help offers the enlarged view; inline HTML text has no URL to
                // reopen.
                if (m_initialURL != null)
                {
                    this.buttonFullHelpView.Visible = true;
                }
			}
		}

		private void SetCommonDeviceInfo( Types.Side side )
		{
			// All four controls are suspended so that moving both panels and swapping the picture
			// and labels produces a single relayout.
			SuspendLayout();
			roundedPanelPicture.SuspendLayout();
			panelContent.SuspendLayout();
			pictureModel.SuspendLayout();

			// Arrange the side panels
			switch( side )
			{
				// With a designer width of 305 in normal resolution, the Source side puts the
				// picture at (3,3) and the content at (314,3); the Target side mirrors this using
				// the content width.
				case Types.Side.Source:
					roundedPanelPicture.Location = new Point( LeftPanelX, PanelsY );
					panelContent.Location = new Point( roundedPanelPicture.Width + DistanceBetweenPanels, PanelsY );
					break;

				case Types.Side.Target:
					panelContent.Location = new Point( LeftPanelX, PanelsY );
					roundedPanelPicture.Location = new Point( panelContent.Width + DistanceBetweenPanels, PanelsY );
					break;
			}

			// Assigns a picture box to display a phone image according to its model
			// (if there is no phone model, the image shown is the "Unknown Device").
			pictureModel.Image = _state.Context.TransferSetup.GetPhoneImage( side );
			// Side label and model caption come from shared helpers, so they match the wording
			// used in the window caption.
			labelModelSide.Text = CaptionHelper.GetPageCaptionSide( side );
			labelModelName.Text = GetDeviceCaption( side, true );

			ResumeLayout( false );
			roundedPanelPicture.ResumeLayout( false );
			panelContent.ResumeLayout( false );
			pictureModel.ResumeLayout( false );
		}

		/// <summary>
		/// Maps a side to its display name and physical location. For example, Source with ports
		/// not swapped gives the left location and with ports swapped gives the right; Target is
		/// the reverse.
		/// </summary>
		private static void GetSideStrings( Types.Side side, bool portsSwapped, out string sideName, out string sideLocation )
		{
			switch( side )
			{
				case Types.Side.Source:
					sideName = Strings.PageConnection_SourceSide;
					sideLocation = GetSideLocationName( portsSwapped ? AnchorStyles.Right : AnchorStyles.Left );
					break;

				case Types.Side.Target:
					sideName = Strings.PageConnection_TargetSide;
					sideLocation = GetSideLocationName( portsSwapped ? AnchorStyles.Left : AnchorStyles.Right );
					break;

				default:
					// Only Source and Target are valid here; any other side throws.
					throw new InvalidOperationException();
			}
		}

		private static string GetSideLocationName( AnchorStyles sideAnchor )
		{
			// Top is supported here even though GetSideStrings only ever asks for Left or Right.
			switch( sideAnchor )
			{
				case AnchorStyles.Top:
					return Strings.PageConnection_TopLocation;
				case AnchorStyles.Left:
					return Strings.PageConnection_LeftLocation;
				case AnchorStyles.Right:
					return Strings.PageConnection_RightLocation;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		// Sets up the error image and text
		private void State_OnShowErrorMessageBox( StateConnect.ConnectException connectExcetion )
		{
			// Errors go to the base page's ShowError, unlike the empty-folder case, which opens
			// its own tracked dialog.
			ShowError( ConnectExceptionToString( connectExcetion ) );
		}

		private void State_OnShowEmptyFolderMessageBox( StateConnect.ConnectException connectExcetion )
		{
			// A second empty-folder event while the dialog is up is ignored rather than queued.
			if( ErrorEmptyUSBDriveDialog != null )
				return;

			MessageBoxDialog dialog = new MessageBoxDialog();
			dialog.Caption = DataSource.GetString( StringId.APP_ERROR );
			dialog.Message = ConnectExceptionToString( connectExcetion );
			dialog.Dock = DockStyle.Fill;
			// The field is set before ShowDialog, so an event fired while the dialog is showing
			// already sees it as open.
			ErrorEmptyUSBDriveDialog = dialog;
			dialog.Closed += OnShowEmptyFolderDialogDismissed;
			dialog.ShowDialog( _owner.DialogContainer );
		}

		private void OnShowEmptyFolderDialogDismissed( LightboxDialog dialog, DialogResult result )
		{
			// Clearing the field on close lets the next empty-folder event show a dialog again.
			ErrorEmptyUSBDriveDialog = null;
		}

		/// <summary>
		/// Folder errors map to fixed texts, apart from General, which inserts the inner
		/// exception message. Connect errors are format strings filled with that message, except
		/// two that return directly; unknown values throw.
		/// </summary>
		private static string ConnectExceptionToString( StateConnect.ConnectException connectExcetion )
		{
			StateConnect.PhoneDataDirectoryException pdde = connectExcetion as StateConnect.PhoneDataDirectoryException;
			if( pdde != null )
			{
				switch( pdde.PhoneDataDirectoryError )
				{
					case PhoneDataDirectoryError.DirDoesntExist_RemovableMedia:
						return Strings.PageConnection_FolderList_DoesNotExist_RemovableDrive;

					case PhoneDataDirectoryError.DirDoesntExist_LocalDrive:
						return Strings.PageConnection_FolderList_DoesNotExist_LocalDrive;

					case PhoneDataDirectoryError.DirIsEmpty_RemovableMedia:
						return Strings.PageConnection_FolderList_Empty_RemovableDrive;

					case PhoneDataDirectoryError.DirIsEmpty_LocalMedia:
						return Strings.PageConnection_FolderList_Empty_LocalDrive;

					case PhoneDataDirectoryError.RemovableDrive_ReadOnly:
						return Strings.PageConnection_RemovableDrive_ReadOnly;

					case PhoneDataDirectoryError.RemovableDrive_CannotBeUsed:
						return Strings.PageConnection_RemovableDrive_CannotBeUsed;

					case PhoneDataDirectoryError.General:
						return string.Format( Strings.PageConnection_FolderList_Error, ExceptionHelper.GetMessage( pdde.InnerException ) );

					default:
						throw new ArgumentOutOfRangeException( "connectExcetion", "Unexpected enum value for PhoneDataDirectoryError" );
				}
			}
			else
			{
				string connectErrorString;
				// ConnectError is nullable; a plain connect exception without an error code is
				// rejected instead of falling into the default case.
				if( connectExcetion.ConnectError == null )
					throw new ArgumentOutOfRangeException( "connectExcetion", "ConnectError shouldn't be null" );

				switch( connectExcetion.ConnectError )
				{
					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.DeviceOpenConnected:
						connectErrorString = Strings.PageConnection_DeviceOpenConnectedError;
						break;

					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.DeviceConnect:
						connectErrorString = Strings.PageConnection_DeviceConnectError;
						break;

					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.ScanForConnectedDevices:
						connectErrorString = Strings.PageConnection_ScanForConnectedDevicesError;
						break;

					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.OtherUserRunningActiveSync:
						// Returned without formatting, so this text takes no inner message.
						return Strings.PageConnection_OtherUserRunningActiveSync;

					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.ActiveSync:
						connectErrorString = Strings.PageConnection_ActiveSyncError;
						break;

					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.SetupDevice:
						connectErrorString = Strings.PageConnection_SetupDeviceError;
						break;

					case global::Exodus.Core.States.Connect.StateConnect.ConnectError.General:
						// An unexpected error shows the inner exception's message by itself, with
						// no wrapping text.
						return ExceptionHelper.GetMessage( connectExcetion.InnerException );

					default:
						throw new ArgumentOutOfRangeException( "connectExcetion", "Unexpected enum value for ConnectError" );
				}

				// Guards against a missing resource text before it is used as a format string.
				if( string.IsNullOrEmpty( connectErrorString ) )
					throw new InvalidOperationException();

				// The inner exception message fills {0}; for example, DeviceConnect becomes
				// its resource text with that message inserted.
				return string.Format( connectErrorString, ExceptionHelper.GetMessage( connectExcetion.InnerException ) );
			}
		}

		private void State_OnHideProgressDialog()
		{
			// A hide without a preceding show does nothing.
			if( waitDlg == null )
				return;

			waitDlg.Dispose();
			waitDlg = null;
		}

		private void State_OnShowProgressDialog( StateConnect.ProgressDialogReason reason, bool showDelayed )
		{
			string waitDlgMessage;
			switch( reason )
			{
				case StateConnect.ProgressDialogReason.DisconnectWindowsMobileDevice:
					waitDlgMessage = Strings.PageConnection_DisconnectWindowsMobileDevice;
					break;

				case StateConnect.ProgressDialogReason.WaitingForActiveSync:
					waitDlgMessage = Strings.PageConnection_WaitingForActiveSync;
					break;

				default:
					throw new ArgumentOutOfRangeException( "reason" );
			}

			// Cancelable, so the operator can stop waiting; the Canceled handler forwards this to
			// the state.
			waitDlg = new WaitDialog { Message = waitDlgMessage, Cancelable = true };
			waitDlg.Canceled += waitDlg_Canceled;
			// When showDelayed is set, the overload taking 500 is used instead of showing the
			// dialog at once.
			if( showDelayed )
			{
				waitDlg.ShowDialog( _owner.DialogContainer, 500 );
			}
			else
			{
				waitDlg.ShowDialog( _owner.DialogContainer );
			}
		}

		private void State_OnShowPortIndication( PortIndicationStatus status, bool portsSwapped, IndicatedPort[] ports )
		{
			// Port lights are only passed through; the state decides status, swap and which ports.
			_PortIndicator.SetPortIndicationStatus( status, portsSwapped, ports );
		}

		private void State_OnHideWarningPanel()
		{
			warningPanel.HideMessage();
		}

		private void State_OnShowWarningPanel( Exodus.Core.States.Connect.StateConnect.ConnectException connectExcetion )
		{
			warningPanel.SetMessage( ConnectExceptionToString( connectExcetion ) );
		}

		private void State_OnHideFolderListDialog()
		{
			if( _dirSelectDlg == null )
				return;

			// The Closed handler is removed first, so closing the dialog from the state does not
			// report a selection or cancel back to the state.
			_dirSelectDlg.Closed -= dirSelectDlg_Closed;
			_dirSelectDlg.Close();
			_dirSelectDlg.Dispose();
			_dirSelectDlg = null;
		}

		private void State_OnShowFolderListDialog( string[] directories )
		{
			Trace.Assert( directories != null, "State_OnShowFolderListDialog was called with empy directories list" );

			_dirSelectDlg = new DirectorySelectDialog( directories );
			_dirSelectDlg.Closed += dirSelectDlg_Closed;
			_dirSelectDlg.ShowDialog( _owner.DialogContainer );
		}

		private void dirSelectDlg_Closed( LightboxDialog dialog, DialogResult result )
		{
			switch( result )
			{
				case DialogResult.OK:
					// OK hands the chosen directory to the state and Cancel tells it none was
					// chosen; every other result is logged and throws.
					State.SelectFolder( _dirSelectDlg.SelectedDirectory );
					break;

				case DialogResult.Cancel:
					State.DontSelectFolder();
					break;

				default:
					_log.Error( "SelectFolder dialog returned unexpected DialogResult " + result );
					throw new InvalidOperationException( "Unexpected result." );
			}
		}

		/// <summary>
		/// A null argument leaves the connect-later button as it is, while Continue is always
		/// disabled until a device connects.
		/// </summary>
		private void State_OnWaitingForDevice( bool? allowConnectLaterSkipping )
		{
			// Disable the continue button
			buttonContinue.Enabled = false;

			// Show/hide the connect later button according to the parameter sent to showCancelButton
			if( allowConnectLaterSkipping.HasValue )
				buttonConnectLater.Visible = allowConnectLaterSkipping.Value;
		}

		private void State_OnDeviceConnected()
		{
			// Enables the continue button when a phone is connected
			// (but before the zalvetor software is downloaded).
			buttonContinue.Enabled = true;
		}

		private void waitDlg_Canceled( object sender, EventArgs e )
		{
			// Aborts the wait that the progress dialog is covering.
			State.CancelWaitingForWmDevices();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			// The help browser is released whether or not disposing is true, and before the base
			// class disposes.
			DisposeWebBrowser();
			base.Dispose( disposing );
		}

		private void DisposeWebBrowser()
		{
			if( _webBrowserHelp != null )
			{
				// The handler is detached before disposal so the browser cannot call back into the
				// page while it is being torn down.
				_webBrowserHelp.CanGoBackChanged -= mbrowser_CanGoBackChanged;
				_webBrowserHelp.Parent = null;
				_webBrowserHelp.Dispose();
				_webBrowserHelp = null;
			}
		}

		/// <summary>
		/// Connects to the contol state and displays the proper help.
		/// </summary>
		public override void ConnectToState()
		{
			// Show top image for iPhone/iPad
			if ( State.Context.TransferSetup.TransferType == TransferType.Apple )
			{
				_owner.ShowTopPanel( true );
			}

			// Handlers are registered and buttons added before State.Start, so events raised while
			// starting find both in place.
			base.ConnectToState();
			RegisterStateCallbacks();

			// Cancel appears only when the state allows it, and is placed on the left.
			if( State.ShowCancelButton )
				_owner.AddLeftControl( buttonCancel );

			// Right-side buttons are added in this order; Browse Back and Enlarge Help start
			// hidden and become visible through the help code.
			_owner.AddRightControl( buttonBrowseBack );
			_owner.AddRightControl( buttonFullHelpView );
			_owner.AddRightControl( buttonConnectLater );
			_owner.AddRightControl( buttonContinue );

			// Hidden until a device-info event decides whether help exists.
			roundedPanelHelp.Visible = false;

			State.Start();
		}

		/// <summary>
		/// Rescales the two side panels and the rounded corners for low resolution before the base
		/// class adapts the rest.
		/// </summary>
		protected override void AdaptResolutions()
		{
			// Adapt locations and sizes to low resolution
			LowResSupport.AdaptAnchoredLocationsAndSizes(
					new Control[] { roundedPanelPicture, panelContent },
					this );

			// Adapt all rounded corners
			IControlWithRoundedCorners[] roundedCorners = new[]
			{
				panelContent,
				roundedPanelPicture,
				roundedPanelHelp
			};
			LowResSupport.AdaptRoundedCorners( roundedCorners );

			// Call base class that might adapt other corners
			base.AdaptResolutions();

			// Make sure UI page is always on top
			BringToFront();
		}

		/// <summary>
		/// An unknown reader type gives an empty string, which is still wrapped as HTML, so an
		/// empty help pane appears.
		/// </summary>
		private string GetHelpTextForSimReader()
		{
			switch( State.SimReaderType )
			{
				case SimReaderType.Omnikey:
					return Strings.PageConnection_Instruction_SimReader_Omnikey;
				case SimReaderType.Acs:
					return Strings.PageConnection_Instruction_SimReader_Acs;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets the help cue shown to a side during connection.
		/// </summary>
		/// <param name="side">The side to which the help cue appllies.</param>
		/// <param name="helpIsText">If the help is a Url it will return <c>false</c>, else it will return <c>true</c></param>
		private string GetHelpHtmlText( Types.Side side, DeviceType deviceType, out bool helpIsText )
		{
			// SIM reader help is always inline text; for other devices HelpUtils reports whether
			// it returned text or a URL.
			helpIsText = true;
			if( deviceType == DeviceType.UsbSmartCardReader )
			{
				return HelpUtils.FormatHtml( GetHelpTextForSimReader() );
			}

			return HelpUtils.GetHtml( TransferManager.HelpProvider, side, out helpIsText );
		}

		private void OnFullHelpView_Click()
		{
			// Does nothing for inline help, since only a URL can be reopened in the dialog.
			if( string.IsNullOrEmpty( m_initialURL ) )
			{
				return;
			}
			WebBrowserDialog dialog = new WebBrowserDialog( m_initialURL );
			dialog.ShowDialog( _owner.DialogContainer );
		}

		private void OnBrowseBack_Click()
		{
			if( _webBrowserHelp == null )
			{
				return;
			}

			// Only goes back when the browser has history; the button is normally hidden
			// otherwise.
			if( _webBrowserHelp.CanGoBack )
			{
				_webBrowserHelp.GoBack();
			}
		}

		private void mbrowser_CanGoBackChanged( object sender, EventArgs e )
		{
			if( _webBrowserHelp == null )
			{
				return;
			}

            // Keeps the Back button in step with the browser's history after each navigation.
            this.buttonBrowseBack.Visible = _webBrowserHelp.CanGoBack;
		}

		/// <summary>
		/// Clears the same help button state that PrepareAndShowPhoneHelp resets, but leaves the
		/// browser and its content in place.
		/// </summary>
		private void CleunUpHTMLHelp()
		{
			this.buttonFullHelpView.Visible = false;
			this.buttonBrowseBack.Visible = false;
			m_initialURL = null;
		}

		public override void HandleNavigationButton( ButtonMetadata navigationButtonMetadata )
		{
			// Page buttons map to state actions or help actions; any other button is passed to the
			// base page.
			if( navigationButtonMetadata == buttonCancel )
			{
				State.CancelConnectingDevices();
			}
			else if( navigationButtonMetadata == buttonConnectLater )
			{
				State.ConnectLater();
			}
			else if( navigationButtonMetadata == buttonContinue )
			{
				State.ContinueToNextDevice();
			}
			else if( navigationButtonMetadata == buttonFullHelpView )
			{
				OnFullHelpView_Click();
			}
			else if( navigationButtonMetadata == buttonBrowseBack )
			{
				OnBrowseBack_Click();
			}
			else
			{
				base.HandleNavigationButton( navigationButtonMetadata );
			}
		}
	}
}
