using System;
using Microsoft.Win32;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.Update.Contracts;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.States
{
    /// <summary>
    /// The state the machines wait in after Run: the host calls Initialize with its launch type, builds its pages
    /// and then calls RunSystem, which moves on to the initialization super-state.
    /// </summary>
    public class StateInitialize : StateWithoutUi
    {
        public static readonly Trigger InitializationCompleted = new Trigger("StateInitialize.InitializationCompleted");

        /// <summary>
        /// How the application was started (from its command line).
        /// </summary>
        public enum LaunchType
        {
            _Normal,
            BuildCache,
            _ExtractionOnly,
            PostInstall,
            RestoreSettings
        }

        /// <summary>
        /// Why Initialize failed; the host exits with these. AutoInit429 shares its number with the host's
        /// "quota exhausted" exit code, AutoInit401 with "invalid login".
        /// </summary>
        public enum InitError
        {
            None = 0,
            AutoInit401 = 3,
            AutoInit429 = 4,
            LANDisabled = 5
        }

        /// <summary>
        /// Thrown by GraceDaysLeft when the licence has no end date.
        /// </summary>
        public class GraceNotRelevantException : Exception
        {
            public GraceNotRelevantException() : base("The licence has no expiration date") { }
        }

        private const string ImageVersionValueName = "ImageVersion";
        private const string BiosKeyPath = @"HARDWARE\DESCRIPTION\System\BIOS";
        private const string BiosReleaseDateValueName = "BIOSReleaseDate";

        private bool _isPostInstall;
        private bool _installationCommitted;

        public StateInitialize(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        /// <summary>
        /// Installed version of the application and its packages (set by the host at start-up).
        /// </summary>
        public static VersionDescriptor InstalledVersion { get; set; }

        /// <summary>
        /// Version of the running application.
        /// </summary>
        public static Version DetailedVersion
        {
            get { return AssemblyHelpers.GetAppVersion(); }
        }

        /// <summary>
        /// Version of the unit's system image, written by the image installer; empty when there is none.
        /// </summary>
        public static string ImageVersion
        {
            get
            {
                object value;
                return RegistryHelper.TryGetRegValue(Registry.LocalMachine, RegistrySettings.ExodusKeyPath, ImageVersionValueName, out value) && value != null
                    ? value.ToString()
                    : string.Empty;
            }
        }

        /// <summary>
        /// Days left until the licence ends.
        /// </summary>
        /// <exception cref="GraceNotRelevantException">The licence has no end date.</exception>
        public static int GraceDaysLeft
        {
            get
            {
                DateTime? expirationDate = LicenseHandler.Instance.GetExpirationDate();
                if (expirationDate == null)
                {
                    throw new GraceNotRelevantException();
                }

                return Math.Max(0, (int)Math.Ceiling((expirationDate.Value - DateTime.Now).TotalDays));
            }
        }

        /// <summary>
        /// Release date of the unit's BIOS as the firmware reports it; empty when unknown.
        /// </summary>
        public static string GetBiosDate()
        {
            object value;
            return RegistryHelper.TryGetRegValue(Registry.LocalMachine, BiosKeyPath, BiosReleaseDateValueName, out value) && value != null
                ? value.ToString()
                : string.Empty;
        }

        /// <summary>
        /// Tells the transfer engine which hardware the application runs on.
        /// </summary>
        public static void SetDataSourceHardware()
        {
            DataSource.SetHardwareType(HardwareDescriptor.HardwareType);
        }

        /// <summary>
        /// Raised by Initialize for LaunchType.BuildCache: the host builds the families cache.
        /// </summary>
        public event Action OnPerformCaching;

        public InitError ErrorCode { get; private set; }

        /// <summary>
        /// The cache may be rebuilt unless this run follows an installation that was discarded.
        /// </summary>
        public bool CanBuildCache
        {
            get { return !_isPostInstall || _installationCommitted; }
        }

        public void SetInstallationResults(bool isPostInstall, bool installationCommitted)
        {
            _isPostInstall = isPostInstall;
            _installationCommitted = installationCommitted;
        }

        /// <summary>
        /// Initializes the transfer engine for the launch type.
        /// </summary>
        /// <returns>false when initialization failed (see ErrorCode).</returns>
        public bool Initialize(LaunchType launchType, bool enableSounds)
        {
            ErrorCode = InitError.None;
            mLog.InfoFormat("Initialize: launch type {0}, sounds {1}, post install {2} (committed {3})", launchType, enableSounds, _isPostInstall, _installationCommitted);

            try
            {
                DataSource.EnableSounds(enableSounds);
                SetDataSourceHardware();
            }
            catch (Exception ex)
            {
                mLog.Error("Initialize failed", ex);
                return false;
            }

            if (launchType == LaunchType.BuildCache && OnPerformCaching != null)
            {
                OnPerformCaching();
            }

            return true;
        }

        /// <summary>
        /// Starts the application flow once the host is ready to show pages.
        /// </summary>
        public void RunSystem()
        {
            Fire(InitializationCompleted);
        }
    }
}
