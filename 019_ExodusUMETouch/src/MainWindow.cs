/*
 * Hosts every workflow page of the station in one window and drives page changes from the
 * application state machine: after a state with a UI is entered, a page is built for it,
 * connected, placed in the page container, and then disposed when the state exits. Construction
 * wires commands, events, the window hosts and port indicators. Initialization finishes once,
 * either right after first render or after the first successful login, by hooking the state
 * machine and starting the initial state. Dialogs are added to a separate container whose host
 * shows only while it holds controls. A message hook relays keyboard and custom window messages to
 * popups and to the WinForms controls of whichever host is visible. Closing runs exit checks,
 * hardware cleanup and application shutdown.
 */
namespace Exodus.UMETouch
{
	using Zalvetor.Exodus.Devices;
	using Zalvetor.Exodus.Devices.Hub.Events;
	using Zalvetor.Exodus.Infrastructure.Events;
	using Zalvetor.Exodus.UI.Controls;
	using Zalvetor.Exodus.Utilities;
	using Zalvetor.Exodus.Utilities.Events;
	using Zalvetor.UFEDPermissionManager.Events;
	using Zalvetor.UFEDPermissionManager.Managers;
	using Zalvetor.UFEDPermissionManager.Views;
	using Exodus.Connector;
	using Exodus.Controls.Dialogs;
	using Exodus.Controls.ExtensionMethods;
	using Exodus.Controls.MetaData;
	using Exodus.Controls.Utils;
	using Exodus.Core;
	using Exodus.Core.Configuration;
	using Exodus.Core.Helpers;
	using Exodus.Core.Helpers.Controls;
	using Exodus.Core.License.AutomaticLicenseRenewal;
	using Exodus.Core.PortIndication;
	using Exodus.Core.States;
	using Exodus.Core.UsersManagement;
	using Exodus.Core.UsersManagement.Dal;
	using Exodus.Types;
	using Exodus.UMETouch.Controls;
	using Exodus.UMETouch.Dialogs;
	using Exodus.UMETouch.Dialogs.Lightbox;
	using Exodus.UMETouch.Dialogs.Settings;
	using Exodus.UMETouch.Dialogs.UserManagement;
	using Exodus.UMETouch.Helpers;
	using Exodus.UMETouch.Pages.Connection;
	using Exodus.UMETouch.Properties;
	using log4net;
	using Microsoft.Practices.Unity;
	using Microsoft.Win32;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Resources;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Forms;
	using System.Windows.Interop;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Threading;
	using Application = System.Windows.Application;
	using Cursors = System.Windows.Input.Cursors;
	using MessageBox = System.Windows.MessageBox;

    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Reads this window's own resource set; WifiVisibility reads the boolean
        /// "labelRadioStrength.Visible" entry from it each time the binding is evaluated.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", MessageId = "_resources", Justification = "Bug in ResX Generator")]
        private static ResourceManager _resources = new ResourceManager("Exodus.UMETouch.MainWindow", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Backing store for Caption, which raises a change notice on every assignment.
        /// </summary>
        private string _caption;

        /// <summary>
        /// Custom message numbers, fetched by name once when the type loads; WndProc compares every
        /// incoming message against these two values.
        /// </summary>
        private static readonly int Message_BRING_EXODUS_TO_FRONT = (int)WindowsMessagesRegistrar.GetMessage("BRING_EXODUS_TO_FRONT");
        private static readonly int Message_WM_DUMP_REMAINING_TIME = (int)WindowsMessagesRegistrar.GetMessage("WM_DUMP_REMAINING_TIME");

        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Fixed at construction; when true, a login popup gates FinilizeInitialization and the
        /// logout button stays visible.
        /// </summary>
        private readonly bool _canLogin;
        /// <summary>
        /// Set by SetCurrentPage and set back to null by the state-exit handler, so between a state
        /// exit and the next UI state entry there is no current page.
        /// </summary>
        private PageDescriptor _currentPage;
        /// <summary>
        /// True only when the window size exactly matched the primary screen bounds on the first
        /// InitializeSize pass.
        /// </summary>
        private bool _fullScreenMode;

        /// <summary>
        /// Created and owned on the first page activation and then kept for the window's lifetime;
        /// a second process that finds the name already in use exits.
        /// </summary>
        private Mutex _exodusVisibleMutex;
        /// <summary>
        /// Set by OnSessionEnding or by WM_QUERYENDSESSION in WndProc; TryExit reads it and does
        /// not restart the virtual keyboard during a shutdown.
        /// </summary>
        private bool _systemIsShuttingDown;
        /// <summary>
        /// Refreshed by IndicatePageActivity every time a page becomes current or reports activity.
        /// </summary>
        public DateTime _lastPageActivityTime = DateTime.Now;
        /// <summary>
        /// Non-null only while the hub wait dialog is open; HubConnectionDialog_Close clears it.
        /// </summary>
        private WaitDialog _dialogHubConnect;
        /// <summary>
        /// Created only on hub hardware by InitializeReconnectPcBoxDialog; null on any other
        /// hardware.
        /// </summary>
        private ReconnectPcBoxDialog _dialogReconnectHub;
        private SerialAuthenticationDialog _dialogSerialAuthentication;
        /// <summary>
        /// Non-null while the no-license dialog is open, so repeated invalidations refresh that
        /// dialog instead of opening another.
        /// </summary>
        private NoLicenseDialog _dialogNoLicense;
        /// <summary>
        /// Repeats the clock sync at the configured interval once InitiateTimeSyncTimerIfNecessary
        /// starts it.
        /// </summary>
        private readonly DispatcherTimer _timerTimeSync = new DispatcherTimer();
        private readonly ILog _log = LogManager.GetLogger(typeof(MainWindow));
        /// <summary>
        /// The first InitializeSize call computes the geometry and clears this flag; every later
        /// call replays the stored geometry.
        /// </summary>
        private bool _isFirst_InitializeSize = true;
        /// <summary>
        /// Stores the geometry the first InitializeSize pass decided on; Left, Top, Width and
        /// Height stay unset unless that pass changed them, so a replay leaves those values as they
        /// are.
        /// </summary>
        private ScreenGeometry _screenGeometry;

        /// <summary>
        /// Token of the keyboard request subscription made in SubscribeToEvents.
        /// </summary>
        private SubscriptionToken _keyboardRequestSubscription;

        #endregion
        
        #region Properties

        /// <summary>
        /// The WinForms control inside the main host; ActivatePage replaces its only child with the
        /// active page's control.
        /// </summary>
        public Control PageContainer { get; private set; }
        /// <summary>
        /// The WinForms control inside the dialog host; dialogs shown against it are added here,
        /// and each add or remove re-evaluates the dialog host's visibility.
        /// </summary>
        public Control DialogContainer { get; private set; }

        /// <summary>
        /// Shown only on non-PC hardware that is not set as lite hardware.
        /// </summary>
        public Visibility BatteryVisibility { get { return ConvertToVisibility(HardwareDescriptor.IsPc == false && Exodus.Core.Properties.Settings.Default.LiteHardware == false); } }
        /// <summary>
        /// Needs non-lite hardware and a true resource flag; if either is false the Wi-Fi button is
        /// collapsed.
        /// </summary>
        public Visibility WifiVisibility { get { return ConvertToVisibility(Exodus.Core.Properties.Settings.Default.LiteHardware == false && (bool) _resources.GetObject("labelRadioStrength.Visible")); } }
        public Visibility KeyboardVisibility { get { return ConvertToVisibility(Exodus.UMETouch.Properties.Settings.Default.AllowFeature_VirtualKeyboard); } }
        /// <summary>
        /// Visible when the users-management module requires authentication or when the local login
        /// is enabled.
        /// </summary>
        public Visibility LogoutVisibility { get { return ConvertToVisibility(UsersManagment.RequireAuthentication || _canLogin); } }
        public Visibility TutorialsVisibility { get { return ConvertToVisibility(Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.UFED); } }
        public Visibility ExitVisibility { get { return ConvertToVisibility(Exodus.UMETouch.Properties.Settings.Default.PCB_DisplayExit); } }

        /// <summary>
        /// Bound from XAML with this window as DataContext; these properties raise no change
        /// notice, so InitCommands must assign them before InitializeComponent creates the
        /// bindings.
        /// </summary>
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand WifiCommand { get; private set; }
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand KeyboardCommand { get; private set; }
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand LogoutCommand { get; private set; }
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand HomeCommand { get; private set; }
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand SettingsCommand { get; private set; }
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand TutorialsCommand { get; private set; }
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand ExitCommand { get; private set; }
        /// <summary>
        /// Receives the ButtonMetadata item itself as CommandParameter from the bottom button
        /// templates.
        /// </summary>
        public Zalvetor.Exodus.Utilities.Commands.DelegateCommand<ButtonMetadata> NavigationButtonCommand { get; private set; }

        /// <summary>
        /// Prefers a branding background.png in shared app data; otherwise returns the
        /// Images\background.png path beside the executing assembly without checking that it
        /// exists.
        /// </summary>
        public string LogoFilename
        {
            get
            {
                //try company logo (saved in shared app data)
                var companyLogo = FileUtilities.CombinePath(SharedAppData.ProgramPaths.BrandingPath, "background.png");
                if (File.Exists(companyLogo))
                {
                    return companyLogo;
                }

                //try fixed filename (within exodus folder)
                return FileUtilities.CombinePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Images", "background.png");
            }
        }

        /// <summary>
        /// Raises PropertyChanged for "Caption" on every set, even when the value is unchanged.
        /// </summary>
        public string Caption
		{
			get { return _caption; }
			set
			{
				_caption = value;
				PropertyChanged.Raise(this, "Caption");
			}
		}

		#endregion

        #region Constructor

        /// <summary>
        /// The order matters: commands must exist before InitializeComponent binds to them, named
        /// elements must exist before InitWindow fills the hosts, and Login runs last so the window
        /// is fully wired when the login popup appears.
        /// </summary>
        public MainWindow()
        {
            // Copies the low-resolution flag into LowResSupport before any control is built, so
            // controls created later can read it.
            LowResSupport.IsLowRes = LowresHelper.IsLowRes;

            _eventAggregator = Zalvetor.Exodus.Utilities.Unity.Instance.Resolve<IEventAggregator>();

            // Login is enabled only when all four conditions hold: the UFED application type, the
            // feature allowed, the feature enabled, and at least one application user existing.
            _canLogin = Settings.Default.ApplicationType == ApplicationType.UFED &&
                        Settings.Default.AllowFeature_UsersPermissions &&
                        Settings.Default.EnabledUsersPermissions &&
                        UsersManager.AnyApplicationUsersExist;

			LeftButtons = new ObservableCollection<ButtonMetadata>();
			RightButtons = new ObservableCollection<ButtonMetadata>();

            // Only the UME application type switches text rendering to Display formatting mode.
            if (Settings.Default.ApplicationType == ApplicationType.UME)
            {
                TextOptions.SetTextFormattingMode(this, TextFormattingMode.Display);
            }

            InitCommands();

            InitializeComponent();

            SubscribeToEvents();
            RegisterDiagnosticEvents();
            // Needs MainContainerHost and DialogHost, which exist only after InitializeComponent.
            InitWindow();
            RegisterPortIndicator();

            InitPhoneImages();

            // With login enabled, a popup opens and initialization waits for a LoginEvent;
            // otherwise the user is logged in directly and initialization happens in
            // OnContentRendered.
            Login();
        }

        private void InitCommands()
        {
            WifiCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleWifiCommand);
            KeyboardCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleKeyboardCommand);
            HomeCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleHomeCommand);
            SettingsCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleSettingsCommand);
            LogoutCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleLogoutCommand);
            TutorialsCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleTutorialsCommand);
            ExitCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand(HandleExitCommand);
            NavigationButtonCommand = new Zalvetor.Exodus.Utilities.Commands.DelegateCommand<ButtonMetadata>(HandleNavigationButtonCommand);
        }

        private void SubscribeToEvents()
        {
            // On session end, keyboard calls are turned off first so Close does not start or drive
            // the virtual keyboard during logoff.
            SystemEvents.SessionEnded += (state, args) =>
            { 
                VirtualKeyboard.ExecuteCalls = false;
                Close(); 
            };
            SystemEvents.SessionEnding += OnSessionEnding;
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;

			// Keyboard requests from anywhere in the application are delivered on the UI thread
			// and handled by OpenKeyboard; a None hint is ignored there.
			_keyboardRequestSubscription = _eventAggregator.GetEvent<KeyboardRequestEvent>().Subscribe(keyboardHintEnum => OpenKeyboard(keyboardHintEnum), ThreadOption.UiThread, true);

            SubscribeToLogin();

            UsersManagment.SessionManager.SessionExpired += OnUserSessionManager_SessionExpired;
            // A successful automatic license renewal always leads to the restart dialog, which
            // restarts the application when it closes.
            _eventAggregator.GetEvent<LicenseRenewalSucceeded>().Subscribe(eventArgs =>
                                                                               {
                                                                                   ShowRestartDialog();
                                                                               }, ThreadOption.UiThread);
        }

        /// <summary>
        /// Runs initialization once, on the first LoginEvent: the handler unsubscribes itself with
        /// the token captured in its closure, so later logins do not initialize again.
        /// </summary>
        private void SubscribeToLogin()
        {
            if (_canLogin)
            {
                // Notifies the binding because LogoutVisibility depends on _canLogin, which is
                // already set by now.
                PropertyChanged.Raise(this, "LogoutVisibility");

                // Declared before the Subscribe call so the lambda can capture the variable and
                // read the token once Subscribe has returned it.
                SubscriptionToken loginSubscription = null;
                loginSubscription = _eventAggregator.GetEvent<LoginEvent>().Subscribe(e =>
                                                                                          {
                                                                                              _eventAggregator.GetEvent<LoginEvent>().Unsubscribe(loginSubscription);
                                                                                              FinilizeInitialization();
                                                                                          }, ThreadOption.UiThread, true);

            }
        }

        /// <summary>
        /// Sets icon, title, centering and low-res size, then puts a GradientControl into each
        /// WinForms host and exposes each inner child as the page or dialog container.
        /// </summary>
        private void InitWindow()
        {
            Icon = GetIcon();
            Title = App.GetApplicationName();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AdaptResolutions();

            var hostPage = new GradientControl();
            MainContainerHost.Child = hostPage;

            PageContainer = hostPage.Child;

            var hostDialog = new GradientControl();
            DialogHost.Child = hostDialog;

            DialogContainer = hostDialog.Child;
            // Both hosts share grid row 1, so the dialog host must collapse when empty or it would
            // cover the page host; every add and remove re-checks the child count.
            hostDialog.Child.ControlAdded +=  (s,e) => ToggleDialogHostVisibility();
            hostDialog.Child.ControlRemoved += (s,e) => ToggleDialogHostVisibility();
            // A popup flagged to hide main content hides the page host and moves focusability to
            // the dialog host.
            PopUp.PopupShowing += (popup) => 
                                      {
                                          if (popup.HideMainWindowContent)
                                          {
                                              MainContainerHost.Visibility = Visibility.Hidden;
                                              Focusable = false;
                                              DialogHost.Focusable = true;
                                          }
                                      };
            // The page host returns only when such a popup closes and no popups remain; with two
            // popups open, closing the first leaves the page hidden.
            PopUp.PopupClosed += (popup) => 
                                     {
                                         if (popup.HideMainWindowContent && PopUp.PopupsCount == 0)
                                         {
                                             MainContainerHost.Visibility = Visibility.Visible;
                                             Focusable = true;
                                         }
                                     };
        }

        /// <summary>
        /// PC hardware registers the hub indicator for two hardware types, UFED adds the Oneshot
        /// indicator, and the arrows indicator is registered as the fallback for everything else.
        /// </summary>
        private void RegisterPortIndicator()
        {
            if (HardwareDescriptor.IsPc)
            {
                PortIndicatorFactory.RegisterPortIndicator<HubPortIndicator>(HardwareType.ZalvetorHub); 
                PortIndicatorFactory.RegisterPortIndicator<HubPortIndicator>(HardwareType.Coronado);
            }

            if (Settings.Default.ApplicationType == ApplicationType.UFED)
            {
                PortIndicatorFactory.RegisterPortIndicator<OneshotPortIndicator>(HardwareType.Oneshot);
            }

            PortIndicatorFactory.RegisterDefaultPortIndicator<Arrows_PortIndication>();
        }

        /// <summary>
        /// Fills the static images PhoneModelHelper uses for phones, SIM readers and storage
        /// targets; it runs once per window construction and overwrites any earlier values.
        /// </summary>
        private static void InitPhoneImages()
        {
            PhoneModelHelper.DefaultPhoneImage = Properties.Resources.side_picture_phone_default;

            PhoneModelHelper.SimReaderImages = new Dictionary<SimReaderType, Image>
                                                   {
                                                       {SimReaderType.ACS, Properties.Resources.SimReader_Acs},
                                                       {SimReaderType.Builtin, Properties.Resources.SimReader_Builtin},
                                                       {SimReaderType.Omnikey, Properties.Resources.SimReader_Omnikey},
                                                   };

            PhoneModelHelper.GeneralStoragePicture = Properties.Resources.general_storage;

            PhoneModelHelper.GeneralDrivePicture = Properties.Resources.general_drive;

            PhoneModelHelper.RemovableStoragePicture = Properties.Resources.removable_storage;

            PhoneModelHelper.FlashDrivePicture = Properties.Resources.usb_drive;

            PhoneModelHelper.LocalFolderPicture = Properties.Resources.local_folder;

            PhoneModelHelper.DisplayOnlyPicture = Properties.Resources.display_only;

            PhoneModelHelper.ComputerPicture = Properties.Resources.display_only;

            PhoneModelHelper.Web = Properties.Resources.web;
        }
        #endregion

        #region Events Handlers (Code Behind)

        /// <summary>
        /// Must run once and only after login (or right after first render when login is off): the
        /// page hooks have to be attached before RunSystem, or the first UI state would be entered
        /// with no page built for it.
        /// </summary>
        private void FinilizeInitialization()
        {
            InitializePages();

            // The SMART check runs only when enabled and only on Touch hardware; SMARTDriveCheck
            // itself limits it to once a week.
            if (Settings.Default.SMARTCheckEnabled && HardwareDescriptor.HardwareType == HardwareType.Touch)
            {
                SMARTDriveCheck();
            }

            SetupTransferCounters();

            // Assumes the state machine is still in its initial state; any other current state
            // makes this cast throw InvalidCastException.
            var stateInit = (StateInitialize)App.StateMachine.CurrentState;
            stateInit.RunSystem();
        }

        /// <summary>
        /// Registers transaction counters only for the UFED application type; each counter gets its
        /// display name and a licensing result for its transfer type.
        /// </summary>
        private void SetupTransferCounters()
        {
            if (Settings.Default.ApplicationType != ApplicationType.UFED) return;

            TransactionsCounter.SetupTransactionCounter(TransferType.CoronadoExtraction, CaptionHelper.GetTransferTypeName(TransferType.CoronadoExtraction), LicenseHandler.IsLicenseAvailable(TransferType.CoronadoExtraction, Feature.ZalvetorUfdAdapter));
            TransactionsCounter.SetupTransactionCounter(TransferType.Extraction, CaptionHelper.GetTransferTypeName(TransferType.Extraction), LicenseHandler.IsLicenseAvailable(TransferType.Extraction, Feature.ZalvetorUfdAdapter));
            TransactionsCounter.SetupTransactionCounter(TransferType.Backup, CaptionHelper.GetTransferTypeName(TransferType.Backup), LicenseHandler.IsLicenseAvailable(TransferType.Backup, Feature.ZalvetorUfdAdapter));
            TransactionsCounter.SetupTransactionCounter(TransferType.Restore, CaptionHelper.GetTransferTypeName(TransferType.Restore), LicenseHandler.IsLicenseAvailable(TransferType.Restore, Feature.ZalvetorUfdAdapter));
            TransactionsCounter.SetupTransactionCounter(TransferType.AdvancedLogical, CaptionHelper.GetTransferTypeName(TransferType.AdvancedLogical), LicenseHandler.IsLicenseAvailable(TransferType.AdvancedLogical, Feature.ZalvetorUfdAdapter));

            // Data carving is registered with the result of TransferManager.GetTools(null) as its
            // third argument instead of a license check.
            TransactionsCounter.SetupTransactionCounter(TransferType.DataCarving, CaptionHelper.GetTransferTypeName(TransferType.DataCarving), TransferManager.GetTools(null));
        }

        /// <summary>
        /// The HWND exists only from this point, so the message hook is attached here; in design
        /// mode nothing else runs.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);

            if (DesignerProperties.GetIsInDesignMode(this)) return;

            InitializeReconnectPcBoxDialog();
            InitiateTimeSyncTimerIfNecessary();
            // Subscribes to license changes and then replays an invalidation that happened before
            // subscription, so the no-license dialog is not missed.
            LicenseHandler.LicenseInvalidated += OnLicenseInvalidated;
            LicenseHandler.LicenseValidated += OnLicenseValidated;
            if (LicenseHandler.WasLicenseEverInvalidated)
            {
                this.OnLicenseInvalidated();
            }

            // The first InitializeSize call happens here, before Loaded, so the geometry is
            // computed and stored at this point.
            InitializeSize();
        }

        /// <summary>
        /// On Loaded: closes the splash, forces topmost, starts the screen saver suppressor and
        /// tries to load the optional device management form.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // For hardware other than Oneshot and hub, CloseSplash calls InitializeSize again,
            // which now replays the stored geometry.
            CloseSplash();
            // Topmost is forced here only until OnContentRendered sets it from the AlwaysOnTop
            // setting.
            Topmost = true;
            ScreenSaverSuppressor.Init();
            LoadDevicesManagerUI();
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.UFED)
            {
                // Hub connection notices are wired only for the UFED type; OnClosed removes the
                // same three handlers under the same condition.
                _eventAggregator.GetEvent<ZalvetorHubConnectionStarted>().Subscribe(this.HubStartConnecting, ThreadOption.UiThread);
                _eventAggregator.GetEvent<ZalvetorHubConnected>().Subscribe(this.HubConnected, ThreadOption.UiThread);
                _eventAggregator.GetEvent<ZalvetorHubDisconnected>().Subscribe(this.HubDisconnected, ThreadOption.UiThread);
            }

            // Without login nothing else triggers initialization, so it runs here; with login,
            // SubscribeToLogin triggers it on the first LoginEvent.
            if (!_canLogin)
            {
                FinilizeInitialization();
            }

            this.Topmost = Settings.Default.AlwaysOnTop;

            // Prevent the desired Topmost setting from overriding an attached debugger window
            if (System.Diagnostics.Debugger.IsAttached)
            {
                this.Topmost = false;
            }

            this.Focus();

            this.Activate();

            // Starts the content pack schedule after the window has rendered.
            ContentPackHelper.StartMCDSchedule();
        }

        /// <summary>
        /// Decides whether the close may go on: a pending restart shows a wait dialog and restarts;
        /// otherwise TryExit may cancel unless a software upgrade is running. Exceptions are logged
        /// and do not stop the close.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A negative Top is reset to 0 before anything else.
                if (this.Top < 0)
                {
                    this.Top = 0;
                }

                // During a pending restart the close is never canceled; the restart starts first,
                // then a message dialog that ignores button clicks is shown.
                if (App.IsRestartPending)
                {
                    var restartPage = new MessageBoxDialog 
                                          {
                                              IgnoreButtonClick = true, 
                                              Caption = Strings.PageRestartTheApplication_RestartingNow, 
                                              Message = Strings.PageRestartTheApplication_PleaseWaitRestarting, 
                                              Dock = DockStyle.Fill
                                          };
                    
                    App.RestartTheApplication();
                    restartPage.ShowDialog(DialogContainer);
                }
                else 
                {
                    // An upgrade in this class or in InstallationHelper skips TryExit, so the
                    // close cannot be canceled; otherwise a false result from TryExit cancels it.
                    if ((!SoftwareUpgradeRunning) && (!InstallationHelper.SoftwareUpgradeRunning))
                    {
                        e.Cancel = !TryExit();
                    }
                    
                }
                // Oneshot port settings are disarmed, cleared and cycled whenever the hardware is
                // Oneshot; a failure is logged and the rest of the close continues.
                if (Exodus.Core.HardwareDescriptor.IsOneshot)
                {
                    try
                    {
                        PnpManager.Instance.DisarmOneshot();
                        PnpManager.Instance.ClearOneshotPortFake();
                        PnpManager.Instance.CycleOneshotPort();
                    }
                    catch (Exception ex)
                    {
                        _log.ErrorFormat("Error while trying to clear oneshot settings, message : {0}", ex.Message);
                    }
                }
                base.OnClosing(e);
            }
            catch (Exception ex)
            {
                _log.Error("Error on Closing", ex);
            }
            finally
            {
                // Only a close that was not canceled marks the application as not running,
                // followed by a 20 ms sleep; errors here are logged and swallowed.
                try
                {
                    if (!e.Cancel)
                    {
                        ApplicationState.Instance.ExecutionState = ApplicationExecutionState.NotRunning;
                        Thread.Sleep(20);
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("Error on Closing finally", ex);
                }
            }
        }

        /// <summary>
        /// Turns off indication on all indicated ports, unhooks session and hub handlers and
        /// disposes the application state; the finally block still calls base and shuts the
        /// application down if that cleanup throws.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                try
                {
                    PortIndicatorFactory.GetPortIndicator().SetPortIndicationStatus(PortIndicationStatus.TransferInactive, false, PortIndicatorHelper.GetAllIndicatedPorts());
                    
                    SystemEvents.SessionEnding -= OnSessionEnding;
                    
                    if (Settings.Default.ApplicationType == ApplicationType.UFED)
                    {
                        _eventAggregator.GetEvent<ZalvetorHubConnectionStarted>().Unsubscribe(this.HubStartConnecting);
                        _eventAggregator.GetEvent<ZalvetorHubConnected>().Unsubscribe(this.HubConnected);
                        _eventAggregator.GetEvent<ZalvetorHubDisconnected>().Unsubscribe(this.HubDisconnected);
                    }

                    _log.Debug("Disposing ApplicationState");
                    ApplicationState.Instance.Dispose();
                }
                catch (Exception ex)
                {
                    _log.Error("Main container on close exception: ", ex);
                }
            }
            finally
            {
                try
                {
                    base.OnClosed(e);
                    Application.Current.Shutdown();
                }
                catch (Exception ex)
                {
                    _log.Error("Main container on close finally exception: ", ex);
                }
            }
        }

        /// <summary>
        /// Minimizing creates the keyboard and tells it the application was minimized; any other
        /// size change tells it the window was restored and clamps a negative Top to 0 unless
        /// maximized.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                VirtualKeyboard.Instance.Create();
                VirtualKeyboard.Instance.ExodusMinimized();
            }
            else
            {
                VirtualKeyboard.Instance.ExodusRestored();

                if (Top < 0 && WindowState != WindowState.Maximized)
                {
                    Top = 0;   
                }
            }
        }

        /// <summary>
        /// Records the shutdown so TryExit does not start the keyboard, and logs whether it is a
        /// shutdown or a logoff.
        /// </summary>
        private void OnSessionEnding(object sender, SessionEndingEventArgs e)
        {
            _systemIsShuttingDown = true;
            _log.Info("System is detected to be " + (e.Reason == SessionEndReasons.SystemShutdown ? "shutting down" : "logging off"));
        }

        /// <summary>
        /// An expired user session opens a new login dialog inside the dialog container.
        /// </summary>
        private void OnUserSessionManager_SessionExpired(object sender, UserDataEventArgs e)
        {
            LoginDialog login = new LoginDialog();

            login.ShowDialog(DialogContainer);
        }

        /// <summary>
        /// Collapsed for zero child controls, visible for one or more.
        /// </summary>
        private void ToggleDialogHostVisibility()
        {
            var grad = DialogHost.Child as GradientControl;
            DialogHost.Visibility = grad.Child.Controls.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        #region Commands Handlers

        /// <summary>
        /// Opens the wireless manager as a dialog inside the dialog container.
        /// </summary>
        private void HandleWifiCommand()
        {
            var wirelessManager = new WirelessManagerDialog();
            wirelessManager.ShowDialog(DialogContainer);
        }

        /// <summary>
        /// Creates the keyboard if needed, toggles it, then applies the default language.
        /// </summary>
        private void HandleKeyboardCommand()
        {
            VirtualKeyboard.Instance.Create();
            VirtualKeyboard.Instance.Toggle();
            VirtualKeyboard.Instance.SetLanguage();
        }

        /// <summary>
        /// The current state decides whether going home is allowed; if it refuses, only a warning
        /// is shown.
        /// </summary>
        private void HandleHomeCommand()
        {
            if (!App.StateMachine.CurrentState.GoHome())
            {
                MessageBox.Show(this, Strings.MainContainer_UnableToGoHomeNow, DataSource.GetString(StringId.AppPageRestartTheApplicationTitle), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void HandleSettingsCommand()
        {
            ShowSettingsDialog();
        }

        /// <summary>
        /// With users management requiring authentication, only its session is closed; the local
        /// re-login runs only when that module is inactive and login is enabled.
        /// </summary>
        private void HandleLogoutCommand()
        {
            /* Note: if UsersManagment is active, it has priority over UsersManager */

            if (UsersManagment.RequireAuthentication)
            {
                UsersManagment.SessionManager.CloseUserSession();
                return;
            }

            if (_canLogin)
            {
                Login();
            }
        }

        /// <summary>
        /// Runs only when the player exists at a path relative to the current working directory.
        /// The UI thread blocks until the player exits; Topmost is turned off so the player can
        /// appear above this window, and the earlier Topmost and window state come back in the
        /// finally block even after a failure.
        /// </summary>
        private void HandleTutorialsCommand()
        {
            if (File.Exists(@"Tutorials\telvinor_player.exe"))
            {
                ProcessStartInfo psi = new ProcessStartInfo(@"Tutorials\telvinor_player.exe");
                WindowState previousWindowState = this.WindowState;
                bool previousTopMostState = this.Topmost;
                try
                {
                    this.Topmost = false;
                    using (var process = Process.Start(psi))
                    {
                        process.WaitForExit();
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex.ToString());
                    MessageBoxDialog.ShowMessageBox(PageContainer, "Tutorial", ex.Message);
                }
                finally
                {
                    this.Topmost = previousTopMostState;
                    this.WindowState = previousWindowState;
                }
            }
        }

        private void HandleExitCommand()
        {
            Close();
        }

        /// <summary>
        /// Forwards a bottom button press to the current page; it expects a page to be active,
        /// since _currentPage is null between a state exit and the next UI entry.
        /// </summary>
        private void HandleNavigationButtonCommand(ButtonMetadata navigationButtonInfo)
        {
            this._currentPage.Page.HandleNavigationButton(navigationButtonInfo);
        }

        #endregion

        #region Methods

        /// <summary>
        /// May be raised off the UI thread, so the work is marshaled. The first invalidation shows
        /// the dialog, and later ones only refresh it while it stays open.
        /// </summary>
        private void OnLicenseInvalidated()
        {
            this.InvokeIfRequired(() =>
            {
                try
                {
                    if (_dialogNoLicense == null)
                    {
                        _dialogNoLicense = new NoLicenseDialog();
                        _dialogNoLicense.ShowDialog(DialogContainer);
                    }
                    else
                    {
                        _dialogNoLicense.RefreshLicenseStatus();
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("Error on LicenseHandler_LicenseBroken", ex);
                }
            });
        }

        /// <summary>
        /// Closes the no-license dialog on the UI thread once the license is valid again.
        /// </summary>
        private void OnLicenseValidated()
        {
            this.InvokeIfRequired(() =>
            {
                try
                {
                    this.CloseNoLicenseDialog();
                }
                catch (Exception ex)
                {
                    _log.Error("Error on LicenseHandler_LicenseBroken", ex);
                }
            });
        }

        /// <summary>
        /// Clearing the field after Close makes the next invalidation open a new dialog instead of
        /// refreshing the closed one.
        /// </summary>
        private void CloseNoLicenseDialog()
        {
            if (_dialogNoLicense == null) return;

            _dialogNoLicense.Close();
            _dialogNoLicense = null;
        }

        /// <summary>
        /// Does nothing when the feature is off or a debugger is attached. Otherwise it syncs at
        /// once and then on every tick; for example, a 60-minute setting gives one sync at startup
        /// and one every hour after it.
        /// </summary>
        private void InitiateTimeSyncTimerIfNecessary()
        {
            if (Exodus.UMETouch.Properties.Settings.Default.AllowFeature_AutomaticTimeSync == false) return;

            if (System.Diagnostics.Debugger.IsAttached)
            {
                return;
            }

            var timeSpan = TimeSpan.FromMinutes(Exodus.UMETouch.Properties.Settings.Default.TimeSync_CheckIntervalInMinutes);

            RunTimeSync(null, null);

            _timerTimeSync.Tick += RunTimeSync;
            _timerTimeSync.Interval = timeSpan;
            _timerTimeSync.Start();
        }

        /// <summary>
        /// Each call uses a new BackgroundWorker, so the sync itself runs off the UI thread.
        /// </summary>
        private void RunTimeSync(object sender, EventArgs e)
        {
            using (var bgWorker = new BackgroundWorker())
            {
                bgWorker.DoWork += TimeSyncBgWorker_DoWork;
                bgWorker.RunWorkerAsync();
                bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;
            }
        }

        /// <summary>
        /// A missing update server puts a message into Result for the completion handler; any other
        /// failure is only logged and leaves Result null.
        /// </summary>
        private void TimeSyncBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                TimeSync.SyncSystemTime();
            }
            catch (UpdateServerNotDefinedException ex)
            {
                e.Result = "Time sync failed!" + ex.Message;
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }

        /// <summary>
        /// A null Result means success or an already logged error; a non-empty message is raised as
        /// an ApplicationException in the completion handler.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e == null || e.Result == null)
                return;

            if (!string.IsNullOrEmpty(e.Result.ToString()))
            {
                throw new ApplicationException(e.Result.ToString());
            }
        }

        /// <summary>
        /// Attaches the page lifecycle to the state machine: entering a UI state builds and
        /// activates its page, and leaving a state disconnects and disposes the current page.
        /// </summary>
        private void InitializePages()
        {
            App.StateMachine.OnAfterStateEntry += s =>
            {
                // States without UI get no page, so the previous page has already been disposed
                // and the wait cursor stays until a later UI state is activated.
                if (!s.RequiresUI)
                {
                    return;
                }

                var pageType = App.State2PageMapping.GetPageType(s.GetType());
                // The mapped page type must have a constructor taking this window and the state,
                // because both are passed positionally to Activator.
                IUIPage pageUi = (IUIPage)Activator.CreateInstance(pageType, new object[] { this, s });

                // Registered without connecting; ActivatePage connects the page after resetting
                // the navigation buttons.
                SetCurrentPage(pageUi, false, false);

                ActivatePage(_currentPage, s);
            };

            App.StateMachine.OnBeforeStateExit += s =>
            {
                if (_currentPage == null) return;

                // Only a page that was actually connected gets disconnected; every page is
                // disposed.
                if (_currentPage.ConnectedToState)
                {
                    _currentPage.Page.DisconnectFromState();
                }

                _currentPage.Page.Dispose();
                _currentPage = null;

                // Shows the wait cursor during the transition; ActivatePage sets it back to the
                // arrow.
                Cursor = Cursors.Wait;
            };
        }

        /// <summary>
        /// Resets the local activity time and tells the session manager, which postpones the
        /// session timeout.
        /// </summary>
        public void IndicatePageActivity()
        {
            _lastPageActivityTime = DateTime.Now; // Prevents the timeout while processing
            UsersManagment.SessionManager.IndicateUserActivity();
        }

        /// <summary>
        /// Any caller can replace the current page. With connectToState true it is connected at
        /// once and marked connected whatever setAsConnectedToState says; otherwise the flag is
        /// taken as given.
        /// </summary>
        internal void SetCurrentPage(IUIPage newPage, bool connectToState, bool setAsConnectedToState)
        {
            _currentPage = new PageDescriptor { Page = newPage, ConnectedToState = setAsConnectedToState };
            IndicatePageActivity();

            if (connectToState == true)
            {
                ConnectPageToState(_currentPage);
            }
        }

        /// <summary>
        /// Connects the page and records it, so the state-exit handler knows to disconnect it.
        /// </summary>
        private void ConnectPageToState(PageDescriptor page)
        {
            page.Page.ConnectToState();
            page.ConnectedToState = true;
        }

        /// <summary>
        /// Swaps the visible page, then notifies the state and the page, and on the first
        /// activation takes the single-instance mutex. The finally block resets the keyboard and
        /// window position and focuses the new page even if activation failed.
        /// </summary>
        private void ActivatePage(PageDescriptor newPage, IState state)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine("Page:" + newPage.Page.GetType().Name);

                try
                {
                    // Layout is suspended while the old navigation buttons are cleared, the page
                    // is connected and its control replaces the old one; ResumeLayout runs even if
                    // one of these steps throws.
                    PageContainer.SuspendLayout();
                    ResetLeftControls();
                    ResetRightControls();
                    // A page's keyboard request goes through the same OpenKeyboard path as
                    // requests from the event aggregator.
                    newPage.Page.OpenKeyboard += delegate(object sender, KeyboardHintEnum keyboardHint)
                    {
                      OpenKeyboard(keyboardHint);
                    };
                    ConnectPageToState(newPage);
                    newPage.Page.UIControl.Dock = DockStyle.Fill;

                    // The previous control is only removed here; the previous page was already
                    // disposed in the state-exit handler.
                    PageContainer.Controls.Clear();
                    PageContainer.Controls.Add(newPage.Page.UIControl);

                    newPage.Page.DoAdaptResolutions();
                }
                finally
                {
                    PageContainer.ResumeLayout();
                }
                
                Cursor = Cursors.Arrow;
                
                // The state is told first that its UI is connected, then the page gets its
                // post-activation call.
                state.AfterUIConnected();
                newPage.Page.PostPageActivation();

                // The mutex is requested with initial ownership; if the name already exists,
                // another instance holds it, so a message is shown and the process exits with code
                // 1. Any failure creating it is rethrown with the mutex name.
                if (_exodusVisibleMutex == null)
                {
                    try
                    {
                        bool created;

                        _exodusVisibleMutex = new Mutex(
                            true,
                            "__exodus_is_visible__",
                            out created);

                        if (created == false)
                        {
                            MessageBox.Show(
                                Strings.MainContainer_ApplicationIsStillRunning_Message,
                                string.Format(Strings.MainContainer_ApplicationIsStillRunning_Caption, Settings.Default.ApplicationType.FirstName()));

                            Environment.Exit(1);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Failed to create __exodus_is_visible__ mutex", ex);
                    }
                }
            }
            finally
            {
                // Clears and hides the keyboard, fixes the window position and notifies
                // IsInStateOfFirstPage bindings; failures are logged, and the focus call after
                // this block still runs.
                try
                {
                    VirtualKeyboard.Instance.Clear();
                    RestoreMainWindowPosition();
                    VirtualKeyboard.Instance.Hide_NoRestore();

                    PropertyChanged.Raise(this, "IsInStateOfFirstPage");
                }
                catch (Exception ex)
                {
                    _log.Error("Error on ActivatePage: finally block", ex);
                }

                //focus to newPage
                newPage.Page.UIControl.Focus();
            }
        }

        /// <summary>
        /// None is ignored; Numeric selects the "numeric" layout, Normal the default language, and
        /// any other value triggers a Trace.Fail after the keyboard was created.
        /// </summary>
        public void OpenKeyboard(KeyboardHintEnum keyboardType)
        {
            if (keyboardType == KeyboardHintEnum.None)
            {
                return;
            }

            VirtualKeyboard.Instance.Create();

            if (keyboardType == KeyboardHintEnum.Numeric)
            {
                VirtualKeyboard.Instance.SetLanguage("numeric");
            }
            else if (keyboardType == KeyboardHintEnum.Normal)
            {
                VirtualKeyboard.Instance.SetLanguage();
            }
            else
            {
                Trace.Fail("Unknown keybaordType="+keyboardType);
            }
        }
        
        /// <summary>
        /// Tests the high bit of the async key state; for example a state of 0x8001 gives 0x8001
        /// &amp; 0x8000 = 0x8000, which is non-zero, so true.
        /// </summary>
        public static bool IsKeyPushedDown(Keys vKey)
        {
            return (0 != (Win32API.GetAsyncKeyState(vKey) & 0x8000));
        }
        
        public void HideKeyboard()
        {
            VirtualKeyboard.Instance.Hide_NoRestore();
        }

        /// <summary>
        /// Hidden keeps the top row's layout space, so the page area does not grow when the panel
        /// is hidden.
        /// </summary>
        public void ShowTopPanel(bool show)
        {
            TopPanel.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// A diagnostic session hides the top menu panel and its end shows it again.
        /// </summary>
        private void RegisterDiagnosticEvents()
        {
            DiagnosticEvents.SessionStarted += () => ShowTopPanel(false);
            DiagnosticEvents.SessionEnded += () => ShowTopPanel(true);
        }

        /// <summary>
        /// Both button collections feed the bottom DockPanel templates; ActivatePage clears them
        /// before each new page connects, so buttons of the previous page do not remain.
        /// </summary>
        public void ResetLeftControls()
        {
            LeftButtons.Clear();
        }

        public void AddLeftControl(ButtonMetadata navigationButtonInfo)
        {
            LeftButtons.Add(navigationButtonInfo);
        }

        /// <summary>
        /// Removes only the first item equal to the given metadata, and does nothing if none is
        /// found.
        /// </summary>
        public void RemoveLeftControl(ButtonMetadata navigationButtonInfo)
        {
            LeftButtons.Remove(navigationButtonInfo);
        }

        public void ResetRightControls()
        {
            RightButtons.Clear();
        }

        public void AddRightControl(ButtonMetadata navigationButtonInfo)
        {
            RightButtons.Add(navigationButtonInfo);
        }

        public void RemoveRightControl(ButtonMetadata navigationButtonInfo)
        {
            RightButtons.Remove(navigationButtonInfo);
        }

        #endregion

        #region Zalvetor Hub Connection

        /// <summary>
        /// Replaces any open wait dialog: the old one's cancel handler is detached first, so only
        /// the newest dialog can trigger the timeout message. The new dialog cannot be canceled by
        /// the user and has a 30-second timeout; errors are logged.
        /// </summary>
        private void HubStartConnecting(ZalvetorHubArgs args)
        {
            Trace.Assert(Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.UFED, "MainWindow.HubConnectionManager_HubStartConnecting: Relevant for UFED only!");

            try
            {
                if (_dialogHubConnect != null)
                {
                    _dialogHubConnect.Canceled -= OnHubConnectDialogCancel;
                }

                _dialogHubConnect = new WaitDialog
                                        {
                                            Cancelable = false,
                                            Timeout = TimeSpan.FromSeconds(30)
                                        };
                _dialogHubConnect.Canceled += OnHubConnectDialogCancel;
                _dialogHubConnect.Message = Strings.HubConnectionWaitDialog_Message;
                _dialogHubConnect.ShowDialog(DialogContainer);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }
        
        /// <summary>
        /// Connecting and disconnecting both just close the wait dialog.
        /// </summary>
        private void HubConnected(ZalvetorHubArgs args)
        {
            this.HubConnectionDialog_Close();
        }
        
        private void HubDisconnected(ZalvetorHubArgs args)
        {
            this.HubConnectionDialog_Close();
        }
        
        /// <summary>
        /// Closes the wait dialog, then tells the user the connection timed out.
        /// </summary>
        private void OnHubConnectDialogCancel(object sender, EventArgs e)
        {
            this.HubConnectionDialog_Close();
            var dlg = new MessageBoxDialog { Caption = string.Empty, Message = Strings.UfedAdapterConnectionTimoutMessage };
            dlg.ShowDialog(DialogContainer);
        }

        /// <summary>
        /// Detaches the cancel handler before closing so this dialog no longer calls back; the
        /// finally block clears the field even if Close throws, so the next connection attempt
        /// starts fresh.
        /// </summary>
        private void HubConnectionDialog_Close()
        {
            try
            {
                if (_dialogHubConnect != null)
                {
                    _dialogHubConnect.Canceled -= OnHubConnectDialogCancel;
                    _dialogHubConnect.Close();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
            finally
            {
                _dialogHubConnect = null;
            }
        }
        
       
        #endregion

        #region Reconnect PCB methods

        /// <summary>
        /// Both dialogs exist only on hub hardware and are created hidden; on any other hardware
        /// they stay null, so ShowReconnectPcBoxDialog should be called only on hub hardware.
        /// </summary>
        private void InitializeReconnectPcBoxDialog()
        {
            _dialogReconnectHub = null;
            _dialogSerialAuthentication = null;

            if (HardwareDescriptor.HardwareType != HardwareType.ZalvetorHub)
            {
                return;
            }

            _dialogReconnectHub = new ReconnectPcBoxDialog(PageContainer);
            _dialogSerialAuthentication = new SerialAuthenticationDialog(PageContainer);

            _dialogReconnectHub.Hide();
            _dialogSerialAuthentication.Hide();
        }

        public void ShowReconnectPcBoxDialog()
        {
            _dialogReconnectHub.ShowDialog(DialogContainer);
        }

        #endregion

        /// <summary>
        /// When Left and Top are both -32000 the position is left alone; otherwise a negative Top
        /// is clamped to 0.
        /// </summary>
        private void RestoreMainWindowPosition()
        {
            if (Left == -32000 && Top == -32000)
            {
                // do nothing
                return;
            }

            if (Top < 0)
            {
                Top = 0;
            }
        }

        /// <summary>
        /// The first call decides border style, position and size and records what it set; later
        /// calls (splash close, bring-to-front message) reapply only those recorded values.
        /// </summary>
        private void InitializeSize()
        {
            if (_isFirst_InitializeSize)
            {
                var primaryScreen = Screen.PrimaryScreen;
                // Full screen means an exact size match; a 1024x768 window on a 1024x768 primary
                // screen counts, but a 1024x768 window on a larger screen does not.
                _fullScreenMode = ((primaryScreen.Bounds.Width == Width) && (primaryScreen.Bounds.Height == Height));

                // The border is removed only when HideBorder is set and the window is full screen;
                // every other combination keeps a single border.
                if (!Exodus.UMETouch.Properties.Settings.Default.HideBorder || !_fullScreenMode)
                {
                    WindowStyle = WindowStyle.SingleBorderWindow;
                }
                else
                {
                    WindowStyle = WindowStyle.None;
                }

                WindowState = WindowState.Normal;

                bool changedLeftTop = false; 
                bool changedWidthHeight = false;

                if (_fullScreenMode)
                {
                    Left = 0;
                    Top = 0;
                    changedLeftTop = true;
                    // Full screen pins the window to the origin and allows only minimizing.
                    ResizeMode = System.Windows.ResizeMode.CanMinimize;
                }
                else if (HardwareDescriptor.IsPc)
                {
                    //increasing by text size ratio
                    var g = Graphics.FromHwnd(IntPtr.Zero);
                    // Ratios relative to 96 DPI; for example 120 DPI gives 1.25, so an actual
                    // width of 1024 becomes 1280.
                    float horizontalTextSizeRatio, verticalTextSizeRatio;
                    using (g)
                    {
                        horizontalTextSizeRatio = g.DpiX / 96.0f;
                        verticalTextSizeRatio = g.DpiY / 96.0f;
                    }

                    // Only ratios above 1 enlarge the window; at 96 DPI or below the size stays.
                    if (horizontalTextSizeRatio > 1)
                    {
                        Width = ActualWidth * horizontalTextSizeRatio;
                        changedWidthHeight = true;
                    }
                    if (verticalTextSizeRatio > 1)
                    {
                        Height = ActualHeight * verticalTextSizeRatio;
                        changedWidthHeight = true;
                    }


                    var borderWidths = SystemInformation.Border3DSize;

                    // Too wide or narrower than 1024 fits the window to the working area: with a
                    // 1920 working width and a 2-pixel 3D border, Width = 1920 - 4 - 4 = 1912 and
                    // Left = X + 2 + 2.
                    if (this.ActualWidth >= primaryScreen.WorkingArea.Size.Width || this.ActualWidth < 1024)
                    {
                        Width = primaryScreen.WorkingArea.Size.Width - borderWidths.Width*2 - 4;
                        Left = (primaryScreen.WorkingArea.X + 2 + borderWidths.Width);
                        changedLeftTop = true;
                        changedWidthHeight = true;
                    }

                    // The same fit applies vertically against 768: with a 1040 working height and
                    // a 2-pixel border, Height = 1040 - 4 - 4 = 1032 and Top = Y + 4.
                    if (this.ActualHeight >= primaryScreen.WorkingArea.Size.Height || this.ActualHeight < 768)
                    {
                        Height = primaryScreen.WorkingArea.Size.Height - borderWidths.Height * 2 - 4;
                        Top = (primaryScreen.WorkingArea.Y + 2 + borderWidths.Height);
                        changedLeftTop = true;
                        changedWidthHeight = true;
                    }
                }

                // Topmost comes from the setting and is recorded so replays restore the same
                // value.
                Topmost = Settings.Default.AlwaysOnTop;

                _screenGeometry.WindowStyle = WindowStyle;
                _screenGeometry.WindowState = WindowState;

                // Position and size are recorded only if this pass changed them; unrecorded values
                // stay unset and are not touched on replay.
                if (changedLeftTop)
                {
                    _screenGeometry.Left = Left;
                    _screenGeometry.Top = Top;
                }

                if (changedWidthHeight)
                {
                    _screenGeometry.Width = Width;
                    _screenGeometry.Height = Height;
                }

                _screenGeometry.Topmost = Topmost;

                _isFirst_InitializeSize = false;
            }
            else
            {
                // Replays style, state and Topmost always, and position and size only where a
                // value was recorded.
                WindowStyle = _screenGeometry.WindowStyle;
                WindowState = _screenGeometry.WindowState;

                if (_screenGeometry.Left != null)
                {
                    Left = _screenGeometry.Left.Value;
                }

                if (_screenGeometry.Top != null)
                {
                    Top = _screenGeometry.Top.Value;
                }

                if (_screenGeometry.Width != null)
                {
                    Width = _screenGeometry.Width.Value;
                }

                if (_screenGeometry.Height != null)
                {
                    Height = _screenGeometry.Height.Value;
                }

                Topmost = _screenGeometry.Topmost;
            }
        }

        /// <summary>
        /// Low-res displays override the 1024x768 size from XAML with 800x480.
        /// </summary>
        private void AdaptResolutions()
        {
            if (LowresHelper.IsLowRes)
            {
                this.Width = 800;
                this.Height = 480;
            }
        }

        /// <summary>
        /// Skips when fewer than 7 whole days have passed; for example 6 days 23 hours gives Days
        /// 6, so the test is skipped, while exactly 7 days runs it.
        /// </summary>
        private void SMARTDriveCheck()
        {
            // we want to do the SMART drive check only once a week
            DateTime lastCheckedDate = RegistrySettings.SMARTDriveCheckLastDate;
            if ((DateTime.Now - lastCheckedDate).Days < 7)
            {
                _log.InfoFormat("SMART drive check results: Last test date is {0}. Test skipped.", lastCheckedDate.ToString("yyyy-MM-dd"));
                return;
            }
            
            // time to check the SMART info
            SMARTDriveTest();
        }
        /// <summary>
        /// Runs the external drive utility at a fixed path and reads its full standard output and
        /// error. Any error output is thrown and logged, and then the date is not saved, so the
        /// check runs again at the next start.
        /// </summary>
        private void SMARTDriveTest()
        {
            string ariadexe = @"C:\Windows\smart\smartctl.exe";
            string params1 = @" -a /dev/sda";

            try
            {
                StringBuilder sbOutputError = new StringBuilder();
                StringBuilder sbEntireOutput = new StringBuilder();

                ProcessStartInfo start = new ProcessStartInfo();
                start.FileName = ariadexe;
                start.Arguments = params1;
                start.CreateNoWindow = true;
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                start.RedirectStandardError = true;

                using (Process process = new Process { StartInfo = start })
                {
                    process.Start();
                    // Output lines are read while the process runs, and whatever remains after
                    // exit is appended.
                    while (process.HasExited == false)
                    {
                        sbEntireOutput.AppendLine(process.StandardOutput.ReadLine());
                    }
                    process.WaitForExit();

                    if (!process.StandardOutput.EndOfStream)
                    {
                        sbEntireOutput.Append(process.StandardOutput.ReadToEnd());
                    }

                    if (!process.StandardError.EndOfStream)
                    {
                        sbOutputError.AppendLine(process.StandardError.ReadToEnd());
                    }
                }

                // Any error output counts as failure, even when standard output was complete.
                if (sbOutputError.Length > 0)
                {
                    throw new InvalidOperationException(sbOutputError.ToString());
                }

                string entireOutputRes = sbEntireOutput.ToString(); 

                // The output is split only on Environment.NewLine, so lines keep any other
                // line-end characters.
                string[] entireOutput = entireOutputRes.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                string firmwareLine = ExtractLine(entireOutput, "Firmware");
                // Group 1 is everything after the colon of the firmware line, up to its end.
                string firmwareValue = ExtractValue(firmwareLine, @"Firmware Version\s*:\s*(.+)$", 1);

                string rawReadErrorRateLine = ExtractLine(entireOutput, "Raw_Read_Error_Rate");
                // Group 2 is the number at the end after seven whitespace-separated fields; for "1
                // Raw_Read_Error_Rate a b c d e f g 5" it is "5". With no match the value is
                // empty, which is not "0".
                string rawReadErrorickValue = ExtractValue(rawReadErrorRateLine, @".*Raw_Read_Error_Rate(\s*\S+){7}\s*(\d+)$", 2);

                _log.DebugFormat("SMART firmwareValue = {0}", firmwareValue);

                // Reported only when both hold: that exact firmware string and a raw read error
                // value other than "0".
                if ((firmwareValue == "S5FAM014") && (rawReadErrorickValue != "0"))
                {
                    _log.ErrorFormat("SMART Problem, firmwareValue = {0}", firmwareValue);
                    ReportSmartError(Strings.MainContainer_SMARTDriveTestCaption, Strings.MainContainer_SMARTDriveTestMessage);
                }

                // The check date is saved only after a complete run, whether or not a problem was
                // reported.
                DateTime currentTime = DateTime.Now;
                RegistrySettings.SMARTDriveCheckLastDate = currentTime;

                _log.InfoFormat("SMART drive check results: Firmware = {0}, Raw read error rate = {1}, Last test date = {2}", 
                                firmwareValue, rawReadErrorickValue, currentTime.ToString("yyyy-MM-dd"));
            }
            catch (Exception ex)
            {
                _log.Error("Error on SMARTDriveCheck", ex);
            }
        }

        /// <summary>
        /// The message box is shown only for the UFED type from the core settings; otherwise the
        /// problem is only logged.
        /// </summary>
        private void ReportSmartError(string caption, string content)
        {
            if (Exodus.Core.Properties.Settings.Default.ApplicationType != ApplicationType.UFED)
                return;
            MessageBoxDialog.ShowMessageBox(DialogContainer, caption, content);
        }

        /// <summary>
        /// Matches lines containing the template, ignoring case. No match gives an empty string and
        /// one match gives that line unchanged.
        /// </summary>
        private string ExtractLine(string[] outputLines, string template)
        {
            var matches = outputLines.Where(o => o.IndexOf(template, StringComparison.InvariantCultureIgnoreCase) != -1);
            if (matches != null)
            {
                var result = new StringBuilder();
                matches.All(m =>
                {
                    result.AppendFormat("{0}{1}", result.Length == 0 ? string.Empty : "#", m);
                    return true;
                });
                return result.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the requested group when the pattern matches and the group exists, otherwise an
        /// empty string.
        /// </summary>
        private string ExtractValue(string input, string pattern, int groupIndex)
        {
            Match m = Regex.Match(input, pattern);
            if (m.Success)
            {
                if (m.Groups.Count > groupIndex) // 0 - the entire match value, 1 - the first matching group
                {
                    return m.Groups[groupIndex].Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the icon associated with the running executable; any failure leaves the window
        /// without an icon instead of throwing.
        /// </summary>
        private static ImageSource GetIcon()
        {
            ImageSource imageSource = null;
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                string filename = currentProcess.MainModule.FileName;
                if (File.Exists(filename))
                {
                    using (Icon sysicon = System.Drawing.Icon.ExtractAssociatedIcon(filename))
                    {
                        imageSource = Imaging.CreateBitmapSourceFromHIcon(
                                                  sysicon.Handle,
                                                  Int32Rect.Empty,
                                                  BitmapSizeOptions.FromEmptyOptions());
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return imageSource;
        }

        /// <summary>
        /// Design mode always shows the element; otherwise false gives Collapsed, not Hidden, so
        /// the element takes no layout space.
        /// </summary>
        private static Visibility ConvertToVisibility(bool isVisible)
        {
            if (DesignModeUtil.IsDesignMode())
            {
                return Visibility.Visible;
            }

            if (isVisible == false)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Defaults to No, so pressing Enter does not confirm the exit.
        /// </summary>
        private static bool GetUserExitConfirmation()
        {
            var shouldExit = false;
            var dlgResult = MessageBox.Show(Strings.UserExitConfirmation_Message, Strings.UserExitConfirmation_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (dlgResult == MessageBoxResult.Yes)
            {
                shouldExit = true;
            }
            return shouldExit;
        }

        /// <summary>
        /// With login enabled, shows the login popup and subscribes a one-time LoginEvent handler
        /// that closes the popup, goes home when a user was already logged in and hides the
        /// keyboard. Otherwise the user is logged in directly.
        /// </summary>
        private void Login()
        {
            if (_canLogin)
            {
                LoginView loginView = new LoginView();
                string header = string.Format(Strings.LoginViewHeader, App.GetApplicationName());
                var loginDialog = new PopupDialog(loginView, header) {VerticalDialogAlignment = VerticalAlignment.Top};
                // Captured before the popup opens, so a login after a logout (user already logged
                // in) returns home, while the first login at startup does not.
                bool wasAlreadyLoggedIn = UsersManager.IsLoggedIn;
                SubscriptionToken loginSubscription = null;
                // On the first login this handler and the one from SubscribeToLogin both run, each
                // unsubscribing only itself.
                loginSubscription = _eventAggregator.GetEvent<LoginEvent>().Subscribe(e =>
                                                                                          {
                                                                                              _eventAggregator.GetEvent<LoginEvent>().
                                                                                                  Unsubscribe(loginSubscription);
                                                                                              loginDialog.Close();
                                                                                              if (wasAlreadyLoggedIn)
                                                                                              {
                                                                                                  HandleHomeCommand();
                                                                                              }
                                                                                              HideKeyboard();
                                                                                          }, ThreadOption.UiThread, true);


                loginDialog.ShowDialog();
            }
            else
            {
                UsersManager.Login();
            }
        }

        /// <summary>
        /// Runs only while the splash flag is set, so the splash is handled once; Oneshot and hub
        /// hardware skip the geometry replay.
        /// </summary>
        private void CloseSplash()
        {
            if (SplashScreen.ShowSplash)
            {
                if (HardwareDescriptor.HardwareType != HardwareType.Oneshot && HardwareDescriptor.HardwareType != HardwareType.ZalvetorHub)
                {
                    InitializeSize();
                }

                SplashScreen.ShowSplash = false;
            }
        }

        /// <summary>
        /// Sets ExitingToMain and allows exit when the reconnect dialog is visible or the current
        /// state can be left. A refusal warns and resets the flag; an allowed exit on non-PC
        /// hardware closes or minimizes the keyboard, unless the system is shutting down.
        /// </summary>
        private bool TryExit()
        {
            AppHelper.ExitingToMain = true;

            bool shouldExit = ReconnectPcBoxDialog.IsVisible || App.StateMachine.CurrentState.CanLeave;
            
            if (shouldExit == false)
            {
                MessageBox.Show(this, Strings.MainContainer_UnableToExitNow, DataSource.GetString(StringId.AppPageRestartTheApplicationTitle), MessageBoxButton.OK, MessageBoxImage.Warning);
                AppHelper.ExitingToMain = false;
            }
            else
            {
                if (Settings.Default.PromptUserForExitConfirmation == true && 
                    App.IsRestartInProgress == false)
                {
                    shouldExit = GetUserExitConfirmation();
                }

                if (shouldExit && !Exodus.Core.HardwareDescriptor.IsPc)
                {
                    if (Exodus.UMETouch.Properties.Settings.Default.KillKeyboardOnExit)
                    {
                        // KillKeyboardOnExit closes the keyboard process; otherwise it is created
                        // and minimized unless a shutdown was detected, which is only logged.
                        VirtualKeyboard.Instance.CloseKeyboard();
                    }
                    else if (!_systemIsShuttingDown)
                    {
                        VirtualKeyboard.Instance.Create();
                        VirtualKeyboard.Instance.Minimize();
                    }
                    else
                    {
                        _log.Warn("VirtualKeyboard process was not started because system was detected to be shutting down");
                    }
                }
            }
            
            return shouldExit;
        }
        
        /// <summary>
        /// Refused on the connection and transfer pages; otherwise picks the UFED or UME settings
        /// dialog and resets and hides the keyboard before showing it modally. It expects a page to
        /// be active.
        /// </summary>
        public void ShowSettingsDialog()
        {
            if (_currentPage.Page is PageConnection || _currentPage.Page is PageTransfer)
            {
                MessageBox.Show(this, Strings.MainContainer_UnableToChangeSettingsNow,
                                DataSource.GetString(StringId.AppPageRestartTheApplicationTitle), MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return;
            }

            BaseSettingsDialog dlg = null;

            if (Settings.Default.ApplicationType == ApplicationType.UFED)
            {
                dlg = new UfedSettingsDialog();
            }
            else
            {
                dlg = new UmeSettingsDialog();
            }

            VirtualKeyboard.Instance.Clear();
            RestoreMainWindowPosition();
            HideKeyboard();

            dlg.ShowDialog();
        }

        #region LoadDevicesMgrUi

        /// <summary>
        /// This method loads the DevicesManagement UI into the MainContainer
        /// </summary>
        private void LoadDevicesManagerUI()
        {
            // Loads the optional device management form only if its executable is in the base
            // directory: it finds a type named FrmMain, calls its public Initialize with the Unity
            // container, then its parameterless Show. Any failure is swallowed, so startup
            // continues without it.
            try
            {
                var appName = "DeviceManagement.WinFormsTester.exe";
                var appPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appName);

                if (File.Exists(appPath))
                {
                    var frmAsm = Assembly.LoadFrom(appPath);
                    var frmType = frmAsm.GetTypes().SingleOrDefault(t => t.Name.Equals("FrmMain"));
                    var ui = Activator.CreateInstance(frmType);
                    var initMethodInfo = ui.GetType().GetMethod("Initialize", BindingFlags.Instance | BindingFlags.Public);
                    initMethodInfo.Invoke(ui, new object[] { Zalvetor.Exodus.Utilities.Unity.Instance });
                    var showMethodInfo = ui.GetType().GetMethod("Show", new Type[] { });
                    showMethodInfo.Invoke(ui, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a single OK button that closes itself after the configured timeout; the restart
        /// runs on Closed, however the dialog was closed. Failures are logged and no restart
        /// happens.
        /// </summary>
        void ShowRestartDialog()
        {
            try
            {
                var dlg = new MessageDialog(
                    Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired,
                    Strings.LicenceCtrl_RestartRequired, new ButtonMetadata[] 
                    { 
                                    new ButtonMetadata("buttonOK", Strings.OK, true, true) 
                                    {
                                        Timeout = TimeSpan.FromSeconds(Exodus.Core.Properties.Settings.Default.AutomaticLicenseRenewal_RestartDialogTimeout)
                                    } 
                    });
                dlg.Closed += (meta) => App.RestartTheApplication();
                dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                _log.Error("Failed showing restart dialog.", ex);
            }
        }
        #endregion

        #region PageDescriptor

        /// <summary>
        /// Pairs a page with whether ConnectToState has been called, so the state-exit handler
        /// disconnects only connected pages.
        /// </summary>
        private class PageDescriptor
        {
            public IUIPage Page;
            public bool ConnectedToState;
        }

        #endregion

        #region Navigation Buttons
        /// <summary>
        /// Bound as the ItemsSource of the left and right button rows; changes to the collections
        /// update the bar at once.
        /// </summary>
        public ObservableCollection<ButtonMetadata> LeftButtons { get; private set; }

        public ObservableCollection<ButtonMetadata> RightButtons { get; private set; }

        #endregion
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised through the Raise extension for Caption, LogoutVisibility and
        /// IsInStateOfFirstPage.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Static and process-wide; while true, OnClosing skips TryExit, so the close cannot be
        /// canceled.
        /// </summary>
        public static bool SoftwareUpgradeRunning { get; set; }

        /// <summary>
        /// Returns true whether the app is in the state of the First state machine's page
        /// "The first state machine's page" stands for the first state in the exodus state machine 
        /// over all e.g. : InitializeState, HomeState, WaitForConnectionState, and so on - are the first states.
        /// </summary>
        public bool IsInStateOfFirstPage
        {
            get
            {
                // Recomputed on every read; ActivatePage raises its change notice after each page
                // activation so bindings read it again.
                return App.StateMachine.IsInStateOfFirstPage();
            }
        }

        #region WndProc

        /// <summary>
        /// Observes messages without ever setting handled and always returns zero, so WPF still
        /// processes every message. Shutdown detection comes before the design-mode return so it is
        /// never skipped.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            Message m = Message.Create(hwnd, msg, wParam, lParam);

            #region System Shutdown Detection

            if (m.Msg == 0x0011 /* WM_QUERYENDSESSION */)
            {
                _log.Info("System is detected to be shutting down");

                _systemIsShuttingDown = true;
            }

            #endregion System Shutdown Detection

            #region Design Time Exception

            if (DesignModeUtil.IsDesignMode())
            {
                return IntPtr.Zero;
            }

            #endregion

            #region BRING_EXODUS_TO_FRONT

            // The bring-to-front message reapplies the geometry stored by the first InitializeSize
            // pass.
            if (m.Msg == Message_BRING_EXODUS_TO_FRONT)
            {
                InitializeSize();
            }

            #endregion
            #region WM_DUMP_REMAINING_TIME

            // Relays the remaining-time message to all descendants of the page container's
            // children.
            if (m.Msg == Message_WM_DUMP_REMAINING_TIME)
            {
                foreach (Control child in PageContainer.Controls)
                {
                    PostRecursiveMessage(child, ref m);
                }
            }
            #endregion

            // Key-down messages other than backspace and code 127 stop here; character messages
            // always go on to popups and to the visible host.
            if (m.Msg == 0x0100 || m.Msg == 0x0102)
            {
                // WM_KEYDOWN or WM_CHAR (See posted message in win32 API http://msdn.microsoft.com/en-us/library/ms632590(v=vs.85).aspx )

                #region active inside PopUp

                if (m.Msg == 0x0100)
                {
                    // Of the key-down messages only backspace and delete are forwarded

                    switch (m.WParam.ToInt32())
                    {
                        case (int) Keys.Back :
                        case 127 :
                             break;
                             default:
                                 return IntPtr.Zero;
                    }
                }

                try
                {
                    // Forwards the key to every PopUp in the content's adorner layer; any failure,
                    // including a missing layer, is logged and the host forwarding below still
                    // runs.
                    var areas = AdornerLayer.GetAdornerLayer(Content as Visual);
                    var count = VisualTreeHelper.GetChildrenCount(areas);
                    for (int i = 0; i < count; i++)
                    {
                        var child = (Visual)VisualTreeHelper.GetChild(areas, i);
                        if (child is PopUp)
                        {
                            var popUpChild = child as PopUp;
                            popUpChild.KeyPressedMessageFromMainWindow(m.WParam, m.LParam);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Error while trying to forward keyboard message to PopUp. Message: {0}", ex.Message);
                }

                #endregion

                // The page host wins when visible; the dialog host receives keys only while the
                // page host is hidden.
                if (MainContainerHost.Visibility == Visibility.Visible)
                {
                    foreach (Control child in PageContainer.Controls)
                    {
                        PostRecursiveMessage(child, ref m);
                    }
                }
                else if (DialogHost.Visibility == Visibility.Visible)
                {
                    foreach (Control child in DialogContainer.Controls)
                    {
                        PostRecursiveMessage(child, ref m);
                    }
                }

            }

            return IntPtr.Zero;
        }



        /// <summary>
        /// Foreign keys messages 256 or 258 are handled usualy by a the form's winproc in a bradcasting style
        /// we want to mimic that style of broadcasting the message
        /// //see http://msdn.microsoft.com/en-us/library/ms632590(v=vs.85).aspx for more info about the windows messages
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="m"></param>
        public static void PostRecursiveMessage(Control parent, ref Message m)
        {
            // Posts the message to every descendant of the given control, depth-first, but not to
            // the control itself. Reading Handle creates a window handle for any child that has
            // none yet.
            var msgInt = (UInt32)m.Msg;
            foreach (Control child in parent.Controls)
            {
                WindowsMessagesRegistrar.PostMessage(child.Handle, msgInt, m.WParam, m.LParam);

                //broadcasting:
                PostRecursiveMessage(child, ref m);
            }
        }

        #endregion
    }
}
