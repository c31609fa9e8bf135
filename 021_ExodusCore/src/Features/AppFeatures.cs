/*
 * Builds the application's feature flags. The constructor first copies the sensitive-data logging
 * setting into static flags on this class, the logger, the license fetcher base and the license
 * handler. Initialize then creates one feature object per property. Mcd is created last because
 * its constructor calls IsEnabled on the AppUpload and Diagnostics objects, which must already
 * exist.
 */
using Exodus.Types;
using log4net;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Helpers;
using Feature = Exodus.Types.Feature;
using LogManager = log4net.LogManager;

namespace Exodus.Core.Features
{
    // ReSharper disable InconsistentNaming

    public class AppFeatures
    {
        private ILicenseBase _license;
        /// <summary>
        /// Static, so it is shared by all instances and overwritten on each construction.
        /// </summary>
        private static bool _loggingAllowed = false;
        private static readonly ILog _log = LogManager.GetLogger("AppFeatures");

        public IAppFeature Statistics { get; private set; }
        public IAppFeature AppUpload { get; private set; }
        public IAppFeature Diagnostics { get; private set; }
        public IAppFeature Buyback { get; private set; }
        public IAppFeature Wipe { get; private set; }
        public IAppFeature Mcd { get; private set; }
        public IAppFeature PhoneToPhone { get; private set; }
        public IAppFeature Backup { get; private set; }
        public IAppFeature Restore { get; private set; }
        public IAppFeature Maintanenance { get; private set; }
        public IAppFeature Flash { get; private set; }

        public AppFeatures()
        {
            // Runs before Initialize, so the static flags are set before any feature object is
            // built.
            InjectSensitiveLogsDependencies(Properties.Settings.Default.EnableSensitiveDataLogging);
            Initialize();
        }

        private static void InjectSensitiveLogsDependencies(bool enableSensitiveLogs)
        {
            _loggingAllowed = enableSensitiveLogs;
            Helpers.SensitiveDataLogger.SensitiveDataLogger._LOGGING_ALLOWED = enableSensitiveLogs;
            License.Fetchers.LicenseFetcherBase._LOGGING_ALLOWED = enableSensitiveLogs;
            LicenseHandler._LOGGING_ALLOWED = enableSensitiveLogs;
        }

        /// <summary>
        /// Calling this again replaces every feature object, and each new object computes its
        /// enabled state afresh.
        /// </summary>
        public void Initialize()
        {
            PhoneToPhone = new FeaturePhoneToPhone();
            Backup = new FeatureBackup();
            Restore = new FeatureRestore();
            Statistics = new FeatureStatistics();
            AppUpload = new FeatureAppUpload();
            Diagnostics = new FeatureDiagnostics();
            Maintanenance = new FeatureMaintenance();
            Flash = new FeatureFlash();
            Buyback = new FeatureBuyback();
            Wipe = new FeatureWipe();
            // Must stay after AppUpload and Diagnostics. A null argument would fail in the
            // FeatureMcd constructor, and calling it earlier would read the previous objects.
            Mcd = new FeatureMcd(AppUpload, Diagnostics);
        }
    }
}
