/*
 * Runs program startup in a fixed order. It first fills the Unity container and sets the program
 * paths, working directory and logging, then records the installed version and refuses to run
 * beside another instance. Once per user it migrates AppData and user.config settings, and asks
 * for a restart when it does. It then shows the splash screen on a normal launch, clears temp
 * data, builds the web request builders from the proxy settings, hooks log-off, redirects TMP and
 * swaps resource managers by application type and screen resolution. Initialize returns false when
 * the caller must stop, and other code reads the static builder properties it fills.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using Zalvetor.Connectivity;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Infrastructure.Log;
using Zalvetor.Exodus.Infrastructure.Threading;
using Zalvetor.Exodus.Infrastructure.Synchronization;
using Exodus.Core;
using Exodus.Core.Features;
using Exodus.Core.Configuration;
using Exodus.Core.Configuration.Devices;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;
using Exodus.Core.Update.Impl.VersionProviders;
using Exodus.Types;
using Exodus.Types.Devices;
using log4net;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using System.Configuration;
using Zalvetor.Exodus.Utilities.AppRenameSupport;
using System.Security.Principal;

namespace Exodus.UMETouch
{
    public static class StartupInitializer
    {
        #region private consts

        /// <summary>
        /// Win32 broadcast handle: a message posted to it reaches every top-level window, including
        /// those of another running instance.
        /// </summary>
        private const uint HWND_BROADCAST = 0xffff;

        #endregion

        #region private fields

        /// <summary>
        /// The logger is named after this class, found through reflection because a static class
        /// has no instance to ask.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set by EnsureSingleApplicationInstance and never cleared, so the object stays referenced
        /// for the rest of the process.
        /// </summary>
        private static ApplicationState _applicationState;

        #endregion

        #region externs

        /// <summary>
        /// Returns the same non-zero message id in every process for the same string, or zero on
        /// failure, so two instances can agree on a private message.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 RegisterWindowMessage(string lpString);

        /// <summary>
        /// Queues the message and returns at once, without waiting for any window to handle it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        #endregion


        #region public/internal properties

        /// <summary>
        /// These three builders are null until Initialize reaches ConfigureWebRequests, which
        /// always assigns all of them.
        /// </summary>
        internal static Zalvetor.Exodus.Utilities.WebRequestsBuilders.IWebClientBuilder WebClientBuilder {get; private set;}
        internal static Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding.IWebBindingBuilder WebBindingBuilder {get; private set;}
        internal static Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel.ICredentialsStrategy CredentialsStrategy {get; private set;}

        /// <summary>
        /// Assigned from InitInstalledVersion before the single-instance check, so it is set even
        /// when Initialize later returns false.
        /// </summary>
        internal static VersionDescriptor VersionDescriptor { get; private set; }

        #endregion

        /// <summary>
        /// The aggregated "ApplicationInitialize". In here we do all method calls we need to make for Exodus to run.
        /// It is here so Application and other places that need to initialized the app (BBT, in memory MD&tests) needs to call this
        /// method for Exodus.Uitility to run 
        /// </summary>
        /// <param name="args"></param>
        /// <param name="restartRequired">set to true is restart required</param>
        public static bool Initialize(String[] args, out bool restartRequired)
        {
            // The out value must be assigned on every path; only the AppData migration sets it to
            // true.
            restartRequired = false;

            var coreSettings = Exodus.Core.Properties.Settings.Default;
            var uiSettings = Exodus.UMETouch.Properties.Settings.Default;

            // A mismatch aborts startup by exception before any initialization has run.
            if (coreSettings.ApplicationType != uiSettings.ApplicationType)
            {
                throw new Exception("The Exodus.Core ApplicationType should match the GUI ApplicationType.");
            }

            if (coreSettings.EnableAutodetectOnSelectTransferTypeState && coreSettings.ApplicationType != ApplicationType.Ufed)
            {
                // Trace.Fail reports through the trace listeners and does not throw, so startup
                // carries on.
                Trace.Fail("EnableAutodetectOnSelectTransferTypeState is set to true buf ApplicationName is not ufed, its " + coreSettings.ApplicationType.ToString());
            }

            // Must stay first: the version logging below needs logging configured, and later steps
            // rely on the container, program paths and working directory set there.
            CriticalOrderDependentInitializationSteps_DoNotPutAnyCodeAboveThisLine();
            VersionDescriptor = InitInstalledVersion();

            // False means either the running instance was asked to come to the front or an error
            // box was shown; the caller should stop.
            if (!EnsureSingleApplicationInstance())
            {
                return false;
            }

            // After a migration the method stops with restartRequired true, so the caller can
            // restart on the migrated data.
            if (EnsureAppDataRenamed())
            {
                restartRequired = true;
                return false;
            }

            // Launches that carry any of these switches skip the splash screen and the
            // synchronization context registration. Intersect is case-sensitive: args {"/cache",
            // "x"} give {"/cache"} and skip the splash, while "/Cache" matches nothing.
            var openingArgs = args.Intersect(new[] { "/cache", "/isActivated", "/restoreSettings", "/AppDataRename","/manualActivate","/autoActivate","/activationUsername","/postInstall"});
            if (!openingArgs.Any())
            {
                ShowSplashScreen();
                ConfigureSynchronizationContext();
            }
     

            // Temp data is removed here, before SetTempFolder redirects the TMP variable later on.
            CleanTempFolder();
            InitPhoneDataLocationCallbacks();

			ConfigureWebRequests(coreSettings);
            // Must follow ConfigureWebRequests, which is the step that assigns WebClientBuilder.
            ContentPackHelper.__webClientBuilder = WebClientBuilder;
			InjectDependencies();
            InstallLogOffHandler();
            SetTempFolder();
            // Runs last, so only resource lookups made after it go through the swapped managers.
            SetResourcesByApplication();

            return true;
        }


        /// <summary>
        /// Exodus is plagued with BAD TIME-TO-RUN initialization code that needs to run before OR AFTER variouse need-before-need-after steps
        /// </summary>
        private static void CriticalOrderDependentInitializationSteps_DoNotPutAnyCodeAboveThisLine()
        {
            ConfigureDependencyInjection();
            // Fixes the AppData paths from the company and product names; the migration code reads
            // SharedAppData.ProgramPaths later.
            SharedAppData.InitProgramPaths(Application.CompanyName, Application.ProductName);
            // Relative paths used by later steps then resolve against the executable's folder
            // rather than the launch folder.
            SetCurrentDir();
            SetupLogging();
            Application.EnableVisualStyles(); // Every program that uses Windows Forms should call this method.
            // Windows Forms allows this only before the first window is created, and so before the
            // splash screen; afterwards it throws.
            Application.SetCompatibleTextRenderingDefault(true);
        }   

        private static void ConfigureDependencyInjection()
        {
            // The event aggregator and the logs manager are container singletons; the three
            // registrations without a lifetime manager give a new object on every resolve.
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<IEventAggregator, EventAggregator>(
                new ContainerControlledLifetimeManager());
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<ILogsManager, LogsManager>(
                new ContainerControlledLifetimeManager());
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<IActiveOperationProcessor, ActiveOperationProcessor>();
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<IDevicesConfiguration, DevicesConfiguration>();
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<IAutoDetectWrapper, AutoDetectWrapper>();

            // The devices configurator is registered as a fixed instance, then resolved and asked
            // to configure the same container.
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterInstance<Zalvetor.Exodus.Devices.IDevicesConfigurator>(
                Zalvetor.Exodus.Devices.DevicesConfigurator.Instance);
            Zalvetor.Exodus.Utilities.Unity.Instance.Resolve<Zalvetor.Exodus.Devices.IDevicesConfigurator>().Configure(
                Zalvetor.Exodus.Utilities.Unity.Instance);
        }

        private static void SetCurrentDir()
        {
            String executableDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Directory.SetCurrentDirectory(executableDir);
        }

        private static void SetupLogging()
        {
            // Overwrites the process-level APPDATA variable with the resolved folder before
            // logging is configured, so anything that expands %APPDATA% afterwards sees that path.
            Environment.SetEnvironmentVariable("APPDATA", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            // Set before ConfigureLogging because the same flag is passed to it.
            Zalvetor.Connectivity.WifiManager.FeatureEnabled = ShouldEnableWifiManager();
            LoggingConfiguration.ConfigureLogging(Properties.Settings.Default.ApplicationType, WifiManager.FeatureEnabled);
        }

        private static bool EnsureSingleApplicationInstance()
        {
            _applicationState = new ApplicationState();
            try
            {
                // A refusal comes either as one of the exceptions caught below or as the
                // bring-to-front flag.
                _applicationState.CanExodusRun();

                if (_applicationState.ExodusBringToFrontRequired)
                {
                    // A second launch that only needs to raise the first instance exits quietly,
                    // with no error box.
                    PostExodusBringToFrontMessage();
                    return false;
                }
            }
            catch (ApplicationState.ExodusAlreayRunningException)
            {
                return ShowErrorMessageAndExit(String.Format(Strings.AnotherInstanceAlreadyRunningFormat, App.GetApplicationName()));
            }
            catch (ApplicationState.IosLogicalAlreayRunningException)
            {
                return ShowErrorMessageAndExit(String.Format(Strings.AnotherInstanceAlreadyRunningFormat, Strings.IosLogicalAppName));
            }
            catch (ApplicationState.IosPhysicalAlreayRunningException)
            {
                return ShowErrorMessageAndExit(String.Format(Strings.AnotherInstanceAlreadyRunningFormat, Strings.IosPhysicalAppName));
            }
            catch (Exception ex1)
            {
                _log.Error("ApplicationCannotBeStartedUnknownError ", ex1);
                return ShowErrorMessageAndExit(Strings.ApplicationCannotBeStartedUnknownError);
            }
            return true;
        }

        private static void PostExodusBringToFrontMessage()
        {
            uint wmShowme = RegisterWindowMessage("BRING_EXODUS_TO_FRONT");
            // Zero means registration failed, and then nothing is posted.
            if (wmShowme != 0)
            {
                // Every top-level window receives it; the running instance must have registered
                // the same string to recognise it.
                PostMessage((IntPtr)HWND_BROADCAST, wmShowme, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private static bool ShowErrorMessageAndExit(string msg)
        {
            _log.Error(msg);
            MessageBox.Show(msg, Strings.ApplicationCannotBeStartedCaption, MessageBoxButtons.OK);

            // Always false, so callers can return its result directly.
            return false;
        }

        private static bool EnsureAppDataRenamed()
        {
            // With a debugger attached, the whole migration is skipped and no restart is
            // requested.
            if (Debugger.IsAttached)
            {
                return false;
            }
            object value;
            var hive = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            _log.DebugFormat("EnsureAppDataRenamed: Reading registry key from '{0}\\{1}\\{2}'...", hive, "Software\\Zalvetor\\Exodus", "AppDataRename");
            bool isRenamed;
            // If the marker value is present, the migration has already run for this user; if it
            // is absent, the migration starts.
            if (!RegistryHelper.TryGetRegValue(hive, "Software\\Zalvetor\\Exodus", "AppDataRename", out value))
            {
                _log.DebugFormat("EnsureAppDataRenamed: Registry key '{0}\\{1}\\{2}' doesn't exist. Starting to rename AppData...", hive, "Software\\Zalvetor\\Exodus", "AppDataRename");
                // AppDataRename registry value doesn't exists, that means app renaming hasn't been completed yet.
                try
                {
                    RenameAppData();
                    isRenamed = true;
                }
                finally
                {
                    // Runs in finally, so the marker is written even when RenameAppData throws;
                    // the migration is then not retried on the next start, while the exception
                    // still leaves Initialize.
                    _log.DebugFormat("EnsureAppDataRenamed: Setting registry key '{0}\\{1}\\{2}'...", hive, "Software\\Zalvetor\\Exodus", "AppDataRename");
                    RegistryHelper.SetRegistryValue(hive, "Software\\Zalvetor\\Exodus", "AppDataRename", 1);
                    _log.DebugFormat("EnsureAppDataRenamed: Registry key '{0}\\{1}\\{2}' was set.", hive, "Software\\Zalvetor\\Exodus", "AppDataRename");
                }
            }
            else
            {
                _log.DebugFormat("EnsureAppDataRenamed: Registry key '{0}\\{1}\\{2}' already exists.", hive, "Software\\Zalvetor\\Exodus", "AppDataRename");
                // AppDataRename registry value exists, that means app renaming has been completed successfully.
                return false;
            }
            // Reached only after RenameAppData has returned, so this is true and tells Initialize
            // that a restart is needed.
            return isRenamed;
        }

        private static void ShowSplashScreen()
        {
            //AAA: Logically, this should go in view-controller done in the Touch project, but, we need it as early as possible.
            var splash = new SplashScreen();
            try
            {
                // On PC the splash is shown modeless and topmost on the calling thread; on Touch,
                // ShowDialog runs its own message loop on a background thread, which does not keep
                // the process alive.
                if (HardwareDescriptor.IsPc)
                { // This is fast, so we can use it for PC
                    splash.TopMost = true;
                    splash.Show();
                }
                else
                { // This causes delay so we only start it on TOUCH
                    new Thread(delegate()
                    {
                        splash.ShowDialog();
                    }) {IsBackground = true}.Start();
                }
            }
            catch (Exception ex)
            {
                // Only errors raised while creating or starting the splash are caught here, not
                // ones thrown inside the background thread.
                _log.Error("Error on show splash", ex);
            }
        }

        private static void ConfigureSynchronizationContext()
        {
            // Registered only on a normal launch, since Initialize skips this step when an opening
            // switch is present.
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterInstance<ISynchronizationContext>(SyncContext.Instance);
        }

        /// <summary>
        /// Potentially rename the Exodus.Core.AppData folder based on signing-certificate.common-name + OS-VERSION.
        /// Basically look for previous Cert=XXX+WIN-vSOMETHING & rename to Cert=XXX+WIN-vThis.  
        /// </summary>
        internal static void RenameAppData()
        {
            var touchExecPath = Application.ExecutablePath;
            // The PC executable path is fixed under Program Files and given to the upgrader
            // alongside the running executable.
            var pcExecPath = Path.Combine(PathsProvider.ProgramFilesPath, "Exodus", "Exodus.MeldaLin.exe");
            var appRenameUpgrader = new AppDataUpgraderOnAppRename(touchExecPath, pcExecPath);
            // When the upgrader detects a folder rename, its own upgrade of previous settings runs
            // instead, and the genesis move and CallUpgrade upgrade below are skipped.
            if (appRenameUpgrader.folderRenameDetected)
            {
                EnsureExodusCoreUserConfigCreatedHack(); //AAA: make sure we have a user.config (new one is generated by saving an empty setting and deleting) BEFORE we start renaming stuff
                EnsureExodusTouchUserConfigCreatedHack(); //AAA: same as above
                _log.Info("begin upgradeAppDataOnAppRename");
                appRenameUpgrader.UpgradePreviuosVersionSettings();
                _log.Info("end upgradeAppDataOnAppRename");
                return;
            }
            BackwardsCompatability_MoveGenesisFilesToProductRoot();
            UpgradeUserConfigsFromPrevVersion_OrderDependentInitializationStep();
        }

        private static void UpgradeUserConfigsFromPrevVersion_OrderDependentInitializationStep()
        {
            // Both settings sets are upgraded when either flag is set; each upgrade clears its own
            // flag and saves, so the next start skips this.
            bool shouldUpgrade = Exodus.Core.Properties.Settings.Default.CallUpgrade || Exodus.UMETouch.Properties.Settings.Default.CallUpgrade;
            if(!shouldUpgrade)
            { 
                return; //don't upgrade if not needed
            }

            _log.Info("version upgrade detected. upgrading user.configs");
            UpgradeExodusCoreSettings();
            UpgradeExodusTouchSettings();
        }

        private static void BackwardsCompatability_MoveGenesisFilesToProductRoot()
        {
            //Note: This is an option when bits runs under User but ProgramData is under Admin
            var exodusAppDataPath = SharedAppData.ProgramPaths.ExodusAppDataPath;
            // If genesis.ini is already at the product root, the move was done; if the AppData
            // folder is missing, there is nothing to move.
            if (File.Exists(Path.Combine(exodusAppDataPath, "genesis.ini")))
            {
                return;
            }
            if (!Directory.Exists(exodusAppDataPath))
            {
                return;
            }
            // Copying must come first because the delete removes every subfolder, including the
            // version folder the files come from.
            CopyGenesisFilesFromVersionDirToProductRoot();
            DeleteUnusedVersionSettings();
        }

        private static bool ShouldEnableWifiManager()
        {
            // All four conditions must hold. A Windows major version below 6 means earlier than
            // Vista; Windows 7 reports 6.1, so the Wi-Fi manager stays off there.
            bool enableWifiManager = !Exodus.Core.Properties.Settings.Default.LiteHardware &&
                                   HardwareDescriptor.HardwareType == HardwareType.Touch && 
                                   Environment.OSVersion.Version.Major < 6 &&
                                   !Exodus.UMETouch.Properties.Settings.Default.DisableSettingsConnectivityTab;
            return enableWifiManager;
        }

        private static void UpgradeExodusCoreSettings()
        {
            _log.Info("UpgradeExodusCoreSettings called");

            // Upgrade copies values from the previous version's user.config; clearing CallUpgrade
            // and saving records that the upgrade was done.
            Exodus.Core.Properties.Settings.Default.Upgrade();
            Exodus.Core.Properties.Settings.Default.CallUpgrade = false;
            Exodus.Core.Properties.Settings.Default.Save();
        }

        private static void UpgradeExodusTouchSettings()
        {
            _log.Info("UpgradeExodusTouchSettings called");

            Exodus.UMETouch.Properties.Settings.Default.Upgrade();
            Exodus.UMETouch.Properties.Settings.Default.CallUpgrade = false;
            Exodus.UMETouch.Properties.Settings.Default.Save();
        }

        private static void EnsureExodusTouchUserConfigCreatedHack()
        {
			//To ensure a config file exists, we need to trigger a 'Save'. To do this we write and reset some arbitrary value
			var oldVal = Exodus.UMETouch.Properties.Settings.Default.HideBorder;
            // Flipping two values and saving writes the file; the second save restores HideBorder,
            // while CallUpgrade always ends false whatever it was before.
            Exodus.UMETouch.Properties.Settings.Default.CallUpgrade = true;
			Exodus.UMETouch.Properties.Settings.Default.HideBorder = !oldVal;
            Exodus.UMETouch.Properties.Settings.Default.Save();

			Exodus.UMETouch.Properties.Settings.Default.CallUpgrade = false;
			Exodus.UMETouch.Properties.Settings.Default.HideBorder = oldVal;
            Exodus.UMETouch.Properties.Settings.Default.Save();
        }

        private static void EnsureExodusCoreUserConfigCreatedHack()
        {
			//To ensure a config file exists, we need to trigger a 'Save'. To do this we write and reset some arbitrary value
			var oldVal = Exodus.UMETouch.Properties.Settings.Default.HideBorder;
            // Only CallUpgrade is toggled here, and it too always ends false after the two saves.
            Exodus.Core.Properties.Settings.Default.CallUpgrade = true;
			Exodus.Core.Properties.Settings.Default.Save();
            Exodus.Core.Properties.Settings.Default.CallUpgrade = false;
			Exodus.Core.Properties.Settings.Default.Save();
        }

        private static void CopyGenesisFilesFromVersionDirToProductRoot()
        {
            var exodusAppProductRootPath = SharedAppData.ProgramPaths.ExodusAppDataPath;
            // The highest parsable version folder under the product root holds the settings to
            // carry over.
            Version prevVersion = GetHighestVersion(new DirectoryInfo(exodusAppProductRootPath));
            if (prevVersion == null)
            {
                return; // perhaps this is the first install?
            }
            _log.Debug("Prev version: " + prevVersion);
            var exodusAppActualVersionPath = Path.Combine(exodusAppProductRootPath, prevVersion.ToString());
            var exodusVersionAppDataPathInfo = new DirectoryInfo(exodusAppActualVersionPath);
            _log.Debug("Trying to find prev version settings at: " + exodusAppActualVersionPath);

            if (!exodusVersionAppDataPathInfo.Exists)
            {
                return;
            }

            var files = exodusVersionAppDataPathInfo.GetFiles();
            foreach (var file in files)
            {
                // Only top-level files are copied, overwriting same-named files at the root;
                // subfolders are left out.
                file.CopyTo(Path.Combine(exodusAppProductRootPath, file.Name), true);
                _log.DebugFormat("copying {0} to {1} ", file.FullName, exodusAppProductRootPath);
            }
        }

        private static Version GetHighestVersion(DirectoryInfo productRoot)
        {
            Version res = new Version("0.0.0.0");
            DirectoryInfo[] versionFolders = null;
            try
            {
                versionFolders = productRoot.GetDirectories();

            }
            catch (Exception ex)
            {
                _log.Error("Exception while getting highest version: " + ex);
            }
            if (versionFolders != null)
            {
                foreach (DirectoryInfo di in versionFolders)
                {
                    Version candidate = null;
                    try
                    {
                        candidate = new Version(di.Name);
                    }
                    catch(Exception)
                    {
                        candidate = null;
                        _log.Info("Current Version format not supported : " + di);
                    }

                    bool isVersionDescriptorValid = candidate != null;
                    bool isCandidateHigher = candidate > res;
                    bool shouldUpdateHighest = isVersionDescriptorValid && isCandidateHigher;
                    if (shouldUpdateHighest)
                    {
                        res = candidate;
                    }
                }
            }
            return res;
        }

        private static void DeleteUnusedVersionSettings()
        {
            try
            {
                var directoryInfo = new DirectoryInfo(SharedAppData.ProgramPaths.ExodusAppDataPath);
                var allVersionFolders = directoryInfo.GetDirectories();
                foreach (var folder in allVersionFolders)
                {
                    // Every subfolder is deleted recursively, whether it is a version folder or
                    // not; the first failure ends the loop and leaves the rest in place.
                    folder.Delete(true);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Exception while deleting previous version settings: " + ex);
            }
        }

        private static void SetResourcesByApplication()
        {
            string touchResFilePath = "Exodus.UMETouch.Properties.Resources";
            string controlsResFilePath = "Zalvetor.Exodus.UI.Controls.Properties.Resources";
            var resType = typeof(Exodus.UMETouch.Properties.Resources);
            var resUiType = typeof(Zalvetor.Exodus.UI.Controls.Properties.Resources);
            if (Properties.Settings.Default.ApplicationType == ApplicationType.Ufed)
            {
                // Suffixes stack in this order: a Ufed build on a low-res screen loads
                // "Exodus.UMETouch.Properties.Resources.Ufed.Lowres".
                touchResFilePath += ".Ufed";
                controlsResFilePath += ".Ufed";
            }
            if (LowresHelper.IsLowRes)
            {
                touchResFilePath += ".Lowres";
                controlsResFilePath += ".Lowres";
            }

            _log.Info("touch resource file name: " + touchResFilePath);

            // resourceMan is the private static cache of the generated Resources class, and First
            // throws if it is absent. Because the field is static, SetValue ignores the instance
            // passed, so every later Resources lookup uses the new manager.
            var fiResMan = resType.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(fInfo => fInfo.Name == "resourceMan").First();
            var dynResMan = new Exodus.UMETouch.Properties.Resources();
            ResourceManager resMan = new ResourceManager(touchResFilePath, resType.Assembly);
            fiResMan.SetValue(dynResMan, resMan);


            // The same swap for the controls library's resources.
            var fiResUiMan = resUiType.GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(fInfo => fInfo.Name == "resourceMan").First();
            var dynUiResMan = new Zalvetor.Exodus.UI.Controls.Properties.Resources();
            ResourceManager resUiMan = new ResourceManager(controlsResFilePath, resUiType.Assembly);
            fiResUiMan.SetValue(dynUiResMan, resUiMan);

        }

        private static void InstallLogOffHandler()
        {
            // Either event kills the process at once, so no normal shutdown code, finally block or
            // settings save runs on log-off.
            SystemEvents.SessionEnded +=
                delegate(object sender, SessionEndedEventArgs e)
                {
                    _log.Info("(1) Log off detected - killing exodus, reason=" + e.Reason);
                    Process.GetCurrentProcess().Kill();
                };
            SystemEvents.SessionEnding +=
                delegate(object sender, SessionEndingEventArgs e)
                {
                    _log.Info("(2) Log off detected - killing exodus, reason=" + e.Reason);
                    Process.GetCurrentProcess().Kill();
                };
        }

        private static void InjectDependencies()
        {
            try
            {
                // The address itself is discarded; only the missing-adapter exception is
                // tolerated, and any other exception leaves Initialize.
                Zalvetor.Exodus.Activation.ActivationHelper.GetUniquePhysicalAddress();
            }
            catch (Zalvetor.Exodus.Activation.UnableToIdentifyComputerException)
            {
                _log.Error("Unable get unique physical address. It seems there is no network adapter enabled (this is OK for Touch, but not for PC).");
            }
            Exodus.Core.Properties.Settings.Features = new AppFeatures();

            // The users' login of the initialization states (UsersManagment) follows the users
            // permissions feature; the UFED type logs in through the permission manager instead
            // (MainWindow). Admins edit the users list, users view it.
            var uiSettings = Exodus.UMETouch.Properties.Settings.Default;
            Exodus.Core.UsersManagement.UsersManagment.Initialize(
                uiSettings.ApplicationType != ApplicationType.UFED && uiSettings.AllowFeature_UsersPermissions && uiSettings.EnabledUsersPermissions,
                Exodus.Core.UsersManagement.Permission.Edit, Exodus.Core.UsersManagement.Permission.View);
		}


		private static void ConfigureWebRequests(Exodus.Core.Properties.Settings coreSettings)
		{
            // These are the defaults when no proxy is used, and the builders are replaced below: a
            // proxy without a user name gets a plain proxy client, and one with a user name gets a
            // credentialed client and credentials strategy.
            WebBindingBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding.NoProxy();
            CredentialsStrategy = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel.NoCredentials();
            if(!coreSettings.SoftwareUpdaterProxy_UseProxy)
            {
                WebClientBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebClientBuilder();
                return;
            }

            string url = coreSettings.SoftwareUpdaterProxy_Uri;
            if(false == Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                url = String.Format("{0}{1}{2}", Uri.UriSchemeHttp, Uri.SchemeDelimiter, url);
            }
            
            var uri = new Uri(url);
            // The proxy binding wraps the no-proxy binding created above.
            WebBindingBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding.WithProxy(WebBindingBuilder as Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding.NoProxy, uri);

            var username = coreSettings.SoftwareUpdaterProxy_UserName;
            if(String.IsNullOrEmpty(username))
            {
                var proxyBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy.WebProxyBuilder(uri);
                WebClientBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebClientWithProxyBuilder(proxyBuilder);
                return;
            }

            var password = coreSettings.SoftwareUpdaterProxy_Password;
            var proxyWithCredentialsBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy.WebProxyWithCredentialsBuilder(uri, username, password);
            WebClientBuilder = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebClientWithProxyBuilder(proxyWithCredentialsBuilder);
            CredentialsStrategy = new Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel.WithCredentials(username, password);
		}

        /// <summary>
        /// Create a VersionDescriptor based on InstalledVersion and Package Installer.exe version.
        /// Assign to StateInitialize.
        /// </summary>
        private static VersionDescriptor InitInstalledVersion()
        {
            // One application version provider plus two package version providers.
            var versionDescriptor =
                new VersionDescriptor(new InstalledVersionProviderApp(),
                                      new List<IVersionProviderPackage>()
                                          {
                                              new InstalledVersionProviderPsp(),
                                              new InstalledVersionProviderDiagPackage()
                                          });
            _log.InfoFormat("##### Program started. Version={0} , Running as: {1}, OSPlatform: {2}, Major Version: {3} #####",
                versionDescriptor, WindowsIdentity.GetCurrent().Name, Environment.OSVersion.VersionString, Environment.OSVersion.Version.Major);
            // Stored in StateInitialize as well as returned to Initialize.
            StateInitialize.InstalledVersion = versionDescriptor;
            return versionDescriptor;
        }

        private static void InitPhoneDataLocationCallbacks()
        {
            ClearablePhoneDataLocation.SafeDeleteFunc 
                = Exodus.Connector.FileUtils.SafeDeleteFileOrFolder;
        }

        private static void CleanTempFolder()
        {
            try
            {
                // Failure is only logged as a warning, and startup continues.
                Utils.FolderUtils.RemoveTempFolder(true);
            }
            catch (Exception ex)
            {
                _log.Warn("Remove temp folder fault", ex);
            }
        }

        private static void SetTempFolder()
        {
            string tempPath = Exodus.UMETouch.Properties.Settings.Default.TempFolder;
            // An empty setting leaves the system temp location unchanged.
            if (!string.IsNullOrEmpty(tempPath))
            {
                if (!TrySetTempFolder(tempPath))
                {
                    // A failed redirect is reported but does not stop startup.
                    MessageBox.Show(string.Format("Failed to set temp folder to {0}. Using default.", tempPath));
                }
            }
        }

        private static bool TrySetTempFolder(string tempPath)
        {
            if (!Directory.Exists(tempPath))
            {
                // Any creation error, such as missing permission, fails the redirect, so
                // startup warns and keeps the default temp folder.
                try
                {
                    Directory.CreateDirectory(tempPath);
                }
                catch (Exception)
                {
                    _log.Error("ERROR: Failed to create temp folder: " + tempPath);
                    return false;
                }
            }

            DirectoryInfo info = new DirectoryInfo(tempPath);
            if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                _log.Error("ERROR: temp folder: " + tempPath + " is read only");
                return false;
            }

            // A write-then-read round trip proves the folder is usable; an error from writing or
            // deleting the test file, such as access denied, fails the redirect too.
            string testFile = Path.Combine(tempPath, "testFile.txt");
            try
            {
                if (File.Exists(testFile))
                {
                    File.Delete(testFile);
                }

                File.WriteAllText(testFile, "test pattern");
                if (File.ReadAllText(testFile) != "test pattern")
                {
                    _log.Error("ERROR: Failed to write to temp file");
                    return false;
                }
                File.Delete(testFile);
            }
            catch (Exception)
            {
                _log.Error("ERROR: Failed to write to temp file");
                return false;
            }

            // Path.GetTempPath reads TMP first, so later temp paths in this process, including the
            // one in DeleteTemporaryDataLocation, use this folder.
            Environment.SetEnvironmentVariable("TMP", tempPath);
            _log.Debug("Temp folder set to: " + tempPath);
            return true;
        }

        internal static void DeleteTemporaryDataLocation()
        {
            // Follows TMP as redirected by SetTempFolder.
            string backupDir = Path.Combine(Path.GetTempPath(), "UME_Touch_Backups");
            try
            {
                // The delete is recursive; IOException, which includes a missing folder, is
                // ignored, and other exceptions propagate.
                Directory.Delete(backupDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
