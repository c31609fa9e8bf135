/*
 * Runs all startup work from the App constructor through Launch, which initializes shared startup
 * services, parses command-line switches, restores settings if asked, and builds and runs the
 * state machine for the configured application type. Launch then drives that machine's
 * StateInitialize. A non-null result from Launch ends the process, with a relaunch first when it
 * is -1. A null result lets WPF continue, and for interactive launch types a Startup handler then
 * wires software-update services, shows the main window and starts auto-detection. Device
 * notifications and the hub connection are set up only when MainWindow is activated, because they
 * need its window handle. Unhandled exceptions on any thread are logged and shown, then the
 * process exits with code 1.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Devices.AutoDetect;
using Zalvetor.Exodus.Devices.Connectivity;
using Zalvetor.Exodus.Devices.Hub;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel;
using Exodus.Core;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.IdleTimeDetection;
using Exodus.Core.Properties;
using Exodus.Core.States;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.Update.Contracts;
using log4net;
using log4net.Repository;
using Microsoft.Practices.Unity;
using Exodus.Types;
using Exodus.UMETouch.Controls;
using Exodus.UMETouch.Controls.Settings;
using Exodus.UMETouch.Dialogs;
using Exodus.UMETouch.Properties;
using Exodus.UMETouch.Settings2.Model;
using StateMachineCreationData = Exodus.Core.StateMachineCreationData;
using PredefinedParams = Exodus.Core.Configuration.PredefinedParams;
using Settings = Exodus.UMETouch.Properties.Settings;
using System.Threading;
using System.Runtime.InteropServices;
using Exodus.Core.Update.Impl;
using Exodus.Core.Update.API;

namespace Exodus.UMETouch
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Exit codes produced by Launch. The constructor passes every value to Environment.Exit,
        /// and Restart alone first triggers RestartTheApplication.
        /// </summary>
        private enum ExodusReturnValues
        {
            Restart = -1,  // RestartApplication
            Success = 0, // success
            ActivationFailed = 1, // activation has failed
            FamiliesCacheFailure = 2, // building families cache failed
            AutoActivationInvalidLogin = 3, // auto activation: invalid login
            AutoActivationQuotaExhausted = 4, // auto activation: quota exhausted
            Other = 255, // exception or any other fatal error
        }

        // get a logger
        private static readonly ILog _log = LogManager.GetLogger(typeof(App));

        /// <summary>
        /// Both flags are public and mutable. RestartTheApplication clears IsRestartPending and
        /// sets IsRestartInProgress just before it requests the relaunch.
        /// </summary>
        public static bool IsRestartPending = false;
        public static bool IsRestartInProgress = false;

        /// <summary>
        /// Set only by InitStateMachine, together with State2PageMapping, so both are null until
        /// Launch has reached that step.
        /// </summary>
        internal static IStateMachine StateMachine { get; private set; }
        internal static IState2PageMapping State2PageMapping { get; private set; }

        /// <summary>
        /// The transfer context that the running state machine's states share.
        /// </summary>
        internal static IContext GetAppContext()
        {
            return StateMachine.CurrentState.Context;
        }

        /// <summary>
        /// Assigned in the Startup handler and also stored as Application.Current.MainWindow.
        /// InitDeviceManagement reads its handle, so it must be set before Activated fires.
        /// </summary>
        public static MainWindow MainWindow { get; private set; }

        /// <summary>
        /// A static constructor runs before any App instance exists, so the render-mode adjustment
        /// is in place before the constructor creates anything.
        /// </summary>
        static App()
        {
            // this call fixes the rendering artifact issue we faced on Intelunit HP nuc NUC62BLHM4
            RenderModeAdapter.AdjustProcessRenderMode();

            // Deferred, so the name is computed on the first GetApplicationName call and then
            // cached for the life of the process.
            _applicationName = new Lazy<string>(CreateApplicationName);
        }

        /// <summary>
        /// All startup runs inside the constructor. A non-null Launch result ends the process here,
        /// while null continues to theme loading and the normal WPF run.
        /// </summary>
        public App()
        {
            // args[0] is the executable path. ParseArguments scans it too, but it matches no
            // switch.
            var ret = Launch(Environment.GetCommandLineArgs());

            if (ret != null)
            {
                var r = ret.Value;
                if (r == (int)ExodusReturnValues.Restart)
                {
                    // RestartTheApplication normally exits with code 0 itself. Control comes back
                    // here only if requesting the restart threw, and then the process exits with
                    // -1.
                    RestartTheApplication();
                }

                Environment.Exit(r); // terminate the app after we parsed the arguments...
            }

            // load theme
            ThemeProvider.Load();
        }

        /// <summary>
        /// This method is responsible only to parse the command line args
        /// It does not initialize anything else other then what is needed to parse the args.
        /// </summary>
        /// <param name="args">The application's command line arguments</param>
        /// <param name="launchType">(Out) indicates the requested launch type</param>
        /// <param name="postInstallCommitStatus">(Out) indicates whether we want to commit or to discard the pending installation (only relevant if launchType == /postInstall)</param>
        /// <param name="restoreSettingsAndExit">(Out) indicates whether we want to restore the original Settings folder and exit or to continue the launch normally (only relevant if launchType == /restoreSettings)</param>
        static void ParseArguments(string[] args, out StateInitialize.LaunchType launchType, out bool postInstallCommitStatus, out bool restoreSettingsAndExit)
        {
            // These defaults apply when no recognized switch is present: a normal launch that
            // discards and continues.
            launchType = StateInitialize.LaunchType._Normal;
            postInstallCommitStatus = false;
            restoreSettingsAndExit = false;

            // Switches are matched exactly and case-sensitively, and each match overwrites
            // launchType, so the last one wins. For example, "/cache /collect x" ends as
            // _ExtractionOnly.
            for (int i = 0; i < args.Length; ++i)
            {
                switch (args[i])
                {
                    case "/cache":
                        _log.Info("program argument: /cache");
                        launchType = StateInitialize.LaunchType.BuildCache;
                        break;

                    case "/collect":
                    case "/backupdirpath":
                    case "/reportfilename":
                        // A value-taking switch in last position stops parsing immediately.
                        // launchType keeps whatever earlier switches set, and no parameter is
                        // stored.
                        if (args.Length <= (i + 1))
                        {
                            return;
                        }

                        // The pre-increment consumes the value so it is not read as a switch on
                        // the next pass. For example, "/reportfilename r.txt" stores r.txt under
                        // "/reportfilename".
                        PredefinedParams.Instance.Add(args[i], args[++i], readParamValueFromNonExistingKey: true);
                        launchType = StateInitialize.LaunchType._ExtractionOnly;
                        break;

                    case "/postInstall":
                        launchType = StateInitialize.LaunchType.PostInstall;
                        // Unlike the value switches, /postInstall only peeks at the next argument
                        // without advancing i. That value then reaches the default case on the
                        // next iteration.
                        if (args.Length <= (i + 1))
                        {
                            _log.Info("program argument: /postInstall <no value> - discraded assumed");
                            postInstallCommitStatus = false;
                        }
                        else
                        {
                            if (args[i + 1] == "committed")
                            {
                                _log.Info("program argument: /postInstall committed ");
                                postInstallCommitStatus = true;
                            }
                            else if (args[i + 1] == "discarded")
                            {
                                _log.Info("program argument: /postInstall discarded");
                                postInstallCommitStatus = false;
                            }
                            else
                            {
                                // For an unrecognized value, postInstallCommitStatus keeps its
                                // current value, which is false unless an earlier /postInstall set
                                // it to true.
                                _log.Error("program argument: /postInstall - not valid params");
                            }
                        }
                        break;

                    case "/restoreSettings":
                        launchType = StateInitialize.LaunchType.RestoreSettings;
                        if (args.Length <= (i + 1))
                        {
                            _log.Info("program argument: /restoreSettings <no value> - andContinue assumed");
                            restoreSettingsAndExit = false;
                        }
                        else
                        {
                            if (args[i + 1] == "andExit")
                            {
                                _log.Info("program argument: /restoreSettings andExit");
                                restoreSettingsAndExit = true;
                            }
                            else if (args[i + 1] == "andContinue")
                            {
                                _log.Info("program argument: /restoreSettings andContinue");
                                restoreSettingsAndExit = false;
                            }
                            else
                            {
                                // For an unrecognized value, restoreSettingsAndExit keeps its
                                // current value, which is false unless an earlier /restoreSettings
                                // andExit set it.
                                _log.Error("program argument: /restoreSettings - not valid params");
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        private static int? Launch(string[] args)
        {
            // The handlers are attached before anything else, so exceptions thrown later on any
            // thread, outside Launch's own catch blocks, reach HandleUnhandledException.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            System.Windows.Forms.Application.ThreadException += OnGuiUnhandedException;

            try
            {
                // Init code for both application and installation (Args check, logger,)
                if (!StartupInitializer.Initialize(args, out var restartRequired)) return (restartRequired ? (int)ExodusReturnValues.Restart : (int)ExodusReturnValues.Other);

                // parse the arguments we did receive
                ParseArguments(args, out var launchType, out var postInstallCommitStatus, out var restoreSettingsAndExit);

                // Settings are restored for every /restoreSettings launch and for a discarded
                // post-install. A committed post-install skips the restore.
                if (launchType == StateInitialize.LaunchType.RestoreSettings || // we restore the settings without launching the app in all other calls
                    (launchType == StateInitialize.LaunchType.PostInstall && !postInstallCommitStatus)) // commit is handled by the next launch and after we did re-point the user/shortcut relevant folders
                {
                    AdminTasks.RestoreApplicationSettings();
                    // Success is non-null, so the constructor passes this result straight to
                    // Environment.Exit without a relaunch.
                    if (restoreSettingsAndExit) return (int)ExodusReturnValues.Success; // we restore the settings and exit
                }

                var touchSettings = Settings.Default;
                var coreSettings = Core.Properties.Settings.Default;

                // Fix : WPF strange issue with the idle detector.
                // http://stackoverflow.com/questions/18046698/using-dispatcher-invokeasynctask-makes-the-application-crash-after-await?noredirect=1#comment26440146_18046698 
                SynchronizationContext theContext = null;
                // The lambda captures the local theContext by reference. It returns null until the
                // Startup handler stores the UI thread's SynchronizationContext, and returns that
                // context afterwards.
                var asyncService = new AsyncService(() => theContext, LogManager.GetLogger(typeof(AsyncService)));

                // initialize the state machine and inject it to all desired components     
                InitStateMachine(coreSettings, StartupInitializer.WebBindingBuilder, StartupInitializer.CredentialsStrategy, asyncService);

                // Everything below drives StateInitialize, so the freshly run machine must start
                // in that state. Any other starting state aborts with Other.
                if (!(StateMachine.CurrentState is StateInitialize init))
                {
                    return (int)ExodusReturnValues.Other;
                }

                // For every launch other than /postInstall the first argument is false. The commit
                // flag is passed through as parsed.
                init.SetInstallationResults(launchType == StateInitialize.LaunchType.PostInstall, postInstallCommitStatus);

                // A missing cache or a changed license hash turns any launch type into BuildCache.
                if (init.CanBuildCache)
                {
                    // handle missing cache scenarios
                    if (!SuperStateInitialization.CacheFilesFound() || LicenseHandler.Instance.LicenseHashChanged)
                    {
                        launchType = StateInitialize.LaunchType.BuildCache;
                    }
                }

                // Adding handlers before we call Initialize.
                if (launchType == StateInitialize.LaunchType.BuildCache)
                {
                    _log.Info($"Launch type is PrepareCache, Adding 'OnPerformCaching' handler");
                    // The splash is turned off because OnPerformCaching shows its own
                    // CachingWindow and ends by restarting the process.
                    SplashScreen.ShowSplash = false;
                    init.OnPerformCaching += OnPerformCaching;
                }

                if (!init.Initialize(launchType, touchSettings.EnableSounds))
                {
                    _log.DebugFormat("Initialization error. StateInitialize.Initialize(launchType='{0}', touchSettings.EnableSounds='{1}') returned '{2}'", launchType, touchSettings.EnableSounds, init.ErrorCode);
                    SplashScreen.ShowSplash = false; // Hide the splash screen when notifying and activation failure                    
                    // Error codes map to exit codes as follows: AutoInit401 gives
                    // FamiliesCacheFailure (2), AutoInit429 and LANDisabled return their own
                    // InitError numeric values, and anything else gives Other (255). Only
                    // LANDisabled also shows a message box.
                    switch (init.ErrorCode)
                    {
                        case StateInitialize.InitError.AutoInit401:
                            return (int)ExodusReturnValues.FamiliesCacheFailure;
                        case StateInitialize.InitError.AutoInit429:
                            return (int)StateInitialize.InitError.AutoInit429;
                        case StateInitialize.InitError.LANDisabled:
                            System.Windows.Forms.MessageBox.Show(Strings.InitFailure_LANDisabled, Strings.InitFailure_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return (int)StateInitialize.InitError.LANDisabled;
                        default:
                            return (int)ExodusReturnValues.Other;
                    }
                }

                // if it was (re)installation -> do not enter transfer type screen any further
                // on deployment without license string, we need to enter the 'default' state GUI if configured so, don't skip this step
                if (launchType == StateInitialize.LaunchType._Normal ||
                    (launchType == StateInitialize.LaunchType.RestoreSettings && !restoreSettingsAndExit) ||   // exit case handled by code in launch at beginning of method
                    launchType == StateInitialize.LaunchType.PostInstall
                    || launchType == StateInitialize.LaunchType._ExtractionOnly)
                {
                    // Of the launch types ParseArguments can produce, BuildCache is the only one
                    // that gets no Startup handler here, so no main window or auto-detection is
                    // started for it.
                    LicenseHandler.ReloadLicense(true);
                    // Wire up and construct startup actions...
                    System.Windows.Application.Current.Startup += (s, e) =>
                    {
                        // Initialize software update (Non UI)            
                        InjectSwUpdateDependencies(StateMachine, StartupInitializer.VersionDescriptor, StartupInitializer.WebClientBuilder);
                        // The update services are wired before the window is constructed, so the
                        // static version and watcher fields the settings and about components read
                        // are already filled when the window is built.
                        System.Windows.Application.Current.MainWindow = MainWindow = new MainWindow();

                        // From this point the AsyncService context getter returns the UI thread's
                        // context instead of null.
                        theContext = SynchronizationContext.Current;
                        // The handler is never removed, so every activation of the window calls
                        // InitDeviceManagement again.
                        MainWindow.Activated += (sender, ar) =>
                        {
                            // Target-side auto-detection is disabled only for the UfedTouch
                            // application type.
                            var diableAutodetectForTargetPort = Settings.Default.ApplicationType == ApplicationType.UfedTouch;
                            InitDeviceManagement(diableAutodetectForTargetPort);
                        };
                        MainWindow.Loaded += (sender, ar) =>
                        {
                            _log.Debug("TempDir=" + Path.GetTempPath());
                            _log.Debug("AppData=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                        };
                        MainWindow.Show();

                        // The getter reads StateMachine.CurrentState on each call, so AutoDetect
                        // sees the state current at that moment rather than a snapshot.
                        AutoDetect.SetCurrentStateGetter(() => StateMachine.CurrentState);
                        AutoDetect.Start();
                    };
                }
            }
            catch (SEHException se)
            {
                System.Windows.Forms.MessageBox.Show("SEHException: " + se.Source + Environment.NewLine + se.StackTrace, se.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return (int)ExodusReturnValues.Other;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, e.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return (int)ExodusReturnValues.Other;
            }
            return null;
        }

        /// <summary>
        /// Chooses one of three state machines and its matching page mapping from ApplicationType
        /// and EnableAutodetectOnSelectTransferTypeState, and only the first choice receives the
        /// web binding builder and credentials strategy. Init and Run are called here, so on return
        /// CurrentState is whatever the chosen machine starts in, which Launch then checks for
        /// StateInitialize.
        /// </summary>
        static void InitStateMachine(Core.Properties.Settings coreSettings, IWebBindingBuilder webBindingBuilder, ICredentialsStrategy credentialsStrategy, AsyncService asyncService)
        {
            // initialize state machine
            if (coreSettings.ApplicationType != ApplicationType.UfedTouch)
            {
                StateMachine = new UmeTouchStateMachine(new UmeTouchStateMachine.UmeTouchSmCreationData(coreSettings, asyncService, webBindingBuilder, credentialsStrategy));
                State2PageMapping = new UmeState2PageMapping();
            }
            else if (coreSettings.EnableAutodetectOnSelectTransferTypeState)
            {
                StateMachine = new AwareStateMachine(new StateMachineCreationData(coreSettings, asyncService));
                State2PageMapping = new AwareState2PageMapping();
            }
            else
            {
                StateMachine = new UfedNewFlowStateMachine(new StateMachineCreationData(coreSettings, asyncService));
                State2PageMapping = new UfedState2PageMapping();
            }

            StateMachine.Init();
            StateMachine.Run();
        }

        /// <summary>
        /// Builds the update service and idle detector, registers both in the Unity container, and
        /// copies the watcher and installed version into static fields of several components. Those
        /// fields stay unset until the Startup handler has run this method.
        /// </summary>
        static void InjectSwUpdateDependencies(IStateMachine sm, VersionDescriptor installedVersion, IWebClientBuilder webClientBuilder)
        {
            // Initialize software update (Non UI)            
            var swUpdateWebUpdateWatcher = new UpdateService(installedVersion, webClientBuilder);

            // resolve/create idle detector
            var idleWatcher = new IdleTimeDetectorProvider(sm, swUpdateWebUpdateWatcher.WebUpdateWatcher);

            // Be able to resolve idleDetector
            IWebUpdateWatcher swUpdateWatcher = swUpdateWebUpdateWatcher.WebUpdateWatcher;
            // RegisterInstance makes later Resolve calls for these interfaces return these same
            // objects.
            Unity.Instance.RegisterInstance(swUpdateWatcher);
            Unity.Instance.RegisterInstance<IIdleTimeDetectorProvider>(idleWatcher);

            // inject dependencies into components invloved in software update            
            AutomaticShutdownManager.WebUpdateWatcher = swUpdateWatcher;
            SoftwareUpdateSettings._WEB_UPDATE_WATCHER = swUpdateWatcher;
            SettingsAboutTabCtl._INSTALLED_VERSION = installedVersion;
            AboutTab._INSTALLED_VERSION = installedVersion;
            TabVersionSettingsModel._INSTALLED_VERSION = installedVersion;           
        }

        /// <summary>
        /// Initialize receives MainWindow's native handle, which is why this runs from the
        /// Activated handler rather than earlier. Notifications are registered first, then
        /// auto-detect is initialized, and the hub connects last.
        /// </summary>
        static void InitDeviceManagement(bool diableAutodetectForTargetPort)
        {
            var deviceConnectivityManager = Unity.Instance.Resolve<IDeviceConnectivityManager>();
            deviceConnectivityManager.Initialize(new WindowInteropHelper(MainWindow).Handle);
            deviceConnectivityManager.RegisterDeviceNotifications(KnownDeviceInterfaces.UsbHub);       // Register notifications for the Hub.
            deviceConnectivityManager.RegisterDeviceNotifications(KnownDeviceInterfaces.UsbDevice);    // Register notifications for any devices.
            deviceConnectivityManager.RegisterDeviceNotifications(KnownDeviceInterfaces.Volume);        // Register notifications for volumes.

            InitializeAutoDetectManager(diableAutodetectForTargetPort);

            // Connect to the hub
            var hubManager = Unity.Instance.Resolve<IHubManager>();
            hubManager.Initialize();
        }

        private static void InitializeAutoDetectManager(bool diableAutodetectForTargetPort)
        {
            var autoDetectMananger = Unity.Instance.Resolve<IAutoDetectManager>();
            autoDetectMananger.Initialize();
            // Only Side._Target is disabled. Any other side stays as Initialize left it.
            if (diableAutodetectForTargetPort) autoDetectMananger.Disable(Side._Target);
        }

        /// <summary>
        /// Shows the caching dialog modally and records its result with LicenseHandler, where a
        /// null dialog result counts as false. It then restarts the process, so control returns
        /// from here only if the restart request throws.
        /// </summary>
        private static void OnPerformCaching()
        {
            // Jump start Windows message handling in UI thread with DoEvents
            System.Windows.Forms.Application.DoEvents();
            _log.Info($"Entering 'OnPerformCaching' handler");
            var cachingWindow = new CachingWindow();
            var res = cachingWindow.ShowDialog();
            LicenseHandler.HandleCacheBuild(res ?? false);
            RestartTheApplication();
        }

        /// <summary>
        /// The end marker is logged after base processing, making the version line the final entry
        /// for the run.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            _log.Info($"##### Program ended. Version={StartupInitializer.VersionDescriptor} #####");
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) => HandleUnhandledException(e.ExceptionObject);
        private static void OnGuiUnhandedException(object sender, System.Threading.ThreadExceptionEventArgs e) => HandleUnhandledException(e.Exception);

        /// <summary>
        /// Temporary data is deleted first, then either the exception or, for a thrown object that
        /// is not an Exception, its text is logged. Finally the message is shown and the process
        /// exits with code 1.
        /// </summary>
        private static void HandleUnhandledException(object o)
        {
            StartupInitializer.DeleteTemporaryDataLocation();
            var ex = o as Exception;

            if (ex != null)
                _log.Fatal(ex.ToString());
            else
                _log.Fatal(o.ToString());

            TryShowUnhandledExceptionMessageToTheUser(ex, "An unhandled exception has occurred and the application is shutting down.");

            Environment.Exit(1);
        }

        /// <summary>
        /// Recurses down the InnerException chain, logging each level and showing one message box
        /// per level, with nested ones captioned "Inner exception". The catch keeps a failing log
        /// call or message box from escaping, so the caller still reaches Environment.Exit.
        /// </summary>
        private static void TryShowUnhandledExceptionMessageToTheUser(Exception e, string caption)
        {
            string message = $"{e.GetType().ToString()}: {e.Message}\n{e.StackTrace}";

            try
            {
                _log.Fatal(caption);
                _log.Fatal(e);
                _log.Fatal("End of unhandled exception.");
                System.Windows.Forms.MessageBox.Show(message, caption);
                if (e.InnerException != null)
                    TryShowUnhandledExceptionMessageToTheUser(e.InnerException, "Inner exception");
            }
            catch (Exception ex)
            {
                _log.Fatal(ex);
            }
        }

        /// <summary>
        /// Requests a new instance and then ends this one immediately with code 0. If anything
        /// throws, the failure is logged and the method returns with the current process still
        /// running.
        /// </summary>
        public static void RestartTheApplication()
        {
            try
            {
                IsRestartPending = false;
                IsRestartInProgress = true;
                _log.InfoFormat("Restarting application...");
                // Buffered appenders are flushed here because Environment.Exit follows at once,
                // and buffered entries such as the restart message would otherwise be lost.
                FlushLog4Net();
                System.Windows.Forms.Application.Restart();
                // After we request restart, we do exit the application to ensure no init code will be hit in areas we don't care if we in the middle of initializing.
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                _log.Error("Failed restarting the application.", e);
            }
        }

        private static void FlushLog4Net()
        {
            try
            {
                ILoggerRepository repository = LogManager.GetRepository();
                foreach (var app in repository.GetAppenders())
                {
                    // Only appenders derived from BufferingAppenderSkeleton hold entries in
                    // memory, so others are skipped. The empty catch makes any logging failure
                    // invisible to the restart path.
                    var bi = app as log4net.Appender.BufferingAppenderSkeleton;
                    if (bi != null)
                    {
                        bi.Flush();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lazy&lt;T&gt; built from a delegate uses thread-safe initialization by default, so
        /// CreateApplicationName runs at most once even with concurrent callers.
        /// </summary>
        private static readonly Lazy<string> _applicationName;
        public static string GetApplicationName()
        {
            return _applicationName.Value;
        }

        // This never need to change, as all these customizations are package specific and won't change at runtime.
        static string CreateApplicationName()
        {
            // The name is chosen by hardware type first, then by ApplicationType. For example,
            // MeldaLin hardware with UmeTouch and HideID set gives "Touch", and UFEDExpert
            // hardware with UfedKiosk gives "Kiosk". Any hardware type or application type not
            // listed falls through to the default name at the end.
            var handwareType = HardwareDescriptor.HardwareType;
            switch (handwareType)
            {
                case HardwareType.MeldaLin:
                    switch (Settings.Default.ApplicationType)
                    {
                        case ApplicationType.UmeTouch:
                            if (!Settings.Default.HideID)
                                return "MeldaLin";
                            else
                                return "Touch";
                        case ApplicationType.UfedKiosk:
                            return "Kiosk";
                        case ApplicationType.UfedTouch:
                            return "UFED Touch";
                    }
                    break;

                case HardwareType.ZalvetorDesktop:
                case HardwareType.UFED4PC:
                case HardwareType.UFEDExpert:
                    switch (Settings.Default.ApplicationType)
                    {
                        case ApplicationType.UmeTouch:
                            if (!Settings.Default.HideID)
                                return "Zalvetor Desktop";
                            else
                                return "Desktop";
                        case ApplicationType.UfedKiosk:
                            return "Kiosk";
                        case ApplicationType.UfedTouch:
                            return "UFED 4PC";
                    }
                    break;
            }

            return "Zalvetor";
        }
    }
}
