/*
 * Keeps one process-wide license object and forwards its validated, invalidated and restart events
 * to static subscribers. The LicenseSource setting decides whether that object is a file, dongle
 * or adapter license. The first read of Instance builds it through ReloadLicense, which
 * initializes LicenseWrapper, swaps the old object for a new one, loads it and raises the matching
 * event. The Activate methods save a new license source and device ID source in settings and then
 * reload. Fetch methods pair a fetcher (local file, USB, web server or adapter) with a writer and
 * report whether Write succeeded. Status, file, adapter and deactivation helpers build short-lived
 * license objects of their own and dispose them, leaving the shared object in place until a
 * reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using Exodus.Connector;
using Exodus.Core.License.AutomaticLicenseRenewal;
using Exodus.Core.License.Fetchers;
using Exodus.Types;
using Exodus.Types.License;
using log4net;
using System.Threading;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core
{
    /// <summary>
    /// Entry into the Exodus.Core namespace
    /// It is used to interact with a license manager
    /// </summary>
    public static class LicenseHandler
    {
        /// <summary>
        /// Runs once, before the class is first used. Static field initializers such as _log have
        /// already run by then, so the logging helpers can use them. The renewer is created here so
        /// its readonly field is assigned a single time.
        /// </summary>
        static LicenseHandler()
        {
			LogDebug("LicenseHandler C'TOR");
            _automaticLicaneRenewer = GetBackgroundLicenseRenewer();
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(LicenseHandler));
        /// <summary>
        /// Day counts at which GetNumberOfDaysTillLicesneExpires reports an upcoming expiry. Each
        /// matched entry is overwritten with -1, so each count is reported at most once per
        /// process.
        /// </summary>
        private static readonly int[] _periodsTillExpiration = { 1, 2, 3, 5, 10, 30, 60, 90 };
        /// <summary>
        /// Guards only the first creation in EnsureLicenseCreated. _licenseLock serializes every
        /// reload, including the one that the first creation triggers.
        /// </summary>
        private static readonly object _licenseInstanceLock = new object();
        private static readonly object _licenseLock = new object();
        /// <summary>
        /// Public switch checked by all four logging helpers. While it is false, which is its
        /// initial value, they return without writing anything.
        /// </summary>
        public static bool _LOGGING_ALLOWED = false;
        /// <summary>
        /// The shared license object. It is replaced only inside ReloadLicense under _licenseLock,
        /// and is read directly by Instance, CheckIfRestartRequired and HandleCacheBuild.
        /// </summary>
        private static LicenseBase _licenseInstance = null;
        private static bool? _wasLicenseEverValid = null;

        /// <summary>
        /// Becomes true the first time an invalidation is handled, whether the license object
        /// raised it or ReloadLicense found it. Nothing in this class sets it back to false.
        /// </summary>
        public static bool WasLicenseEverInvalidated { get; private set; }

        /// <summary>
        /// Forwarded from the current license object. ReloadLicense also raises it when the loaded
        /// license is invalid or expired.
        /// </summary>
        public static event Action LicenseInvalidated;

        /// <summary>
        /// Raised by ReloadLicense for a valid license that needs no restart, and forwarded from
        /// the license object. ExecuteWhenLicenseValid subscribes to it.
        /// </summary>
        public static event Action LicenseValidated;

        /// <summary>
        /// Raised when the license object reports that a restart is needed, either through its own
        /// event or from CheckIfRestartRequired during a reload.
        /// </summary>
        public static event Action RestartRequired;

        public static ILicenseBase Instance
        {
            get
            {
                // Creates and loads the license on first access, so merely reading this property
                // can raise LicenseValidated, LicenseInvalidated or RestartRequired.
                EnsureLicenseCreated();
                return _licenseInstance;
            }
        }


        public static void ReloadLicense()
        {
            // Reloads without asking a dongle license to start polling its state.
            ReloadLicense(false);
        }

        /// <summary>
        /// Kills a relevant license (file/dongle) instance creates new one
        /// meant to perform reset of cached license values 
        /// </summary>
        public static void ReloadLicense(bool startPollingLicenseState)
        {
            // The whole swap runs under _licenseLock, so concurrent reloads cannot interleave.
            // Subscribers to the events raised below are called while the lock is still held.
            lock (_licenseLock)
            {

                // Product ID, hardware type and device ID source are read again on every reload.
                // The wrapper is initialized with them before the new license object is created
                // and loaded.
                LicenseProductId productId = LicenseProductIdProvider.GetProductId();
                HardwareType hardwareType = HardwareDescriptor.HardwareType;
                DeviceIDSourceEnum deviceIDSource = DeviceIdProvider.DeviceIDSource;
                LogDebug(string.Format("Initializaing wrapper {0} {1} {2}", productId, hardwareType, deviceIDSource));
                LicenseWrapper.Initialize(productId, hardwareType, deviceIDSource);

                // Handlers are removed before Dispose so the discarded object can no longer raise
                // this class's events. The field is null only on the very first reload.
                if (_licenseInstance != null)
                {
                    _licenseInstance.LicenseInvalidated -= _licenseInstance_LicenseInvalidated;
                    _licenseInstance.LicenseValidated -= _licenseInstance_LicenseValidated;
                    _licenseInstance.RestartRequired -= _licenseInstance_RestartRequired;
                    _licenseInstance.Dispose();
                }

                _licenseInstance = CreateLicenseInstance(startPollingLicenseState);
                // Subscribing before Load means any event the new object raises while loading is
                // already forwarded.
                _licenseInstance.LicenseInvalidated += _licenseInstance_LicenseInvalidated;
                _licenseInstance.LicenseValidated += _licenseInstance_LicenseValidated;
                _licenseInstance.RestartRequired += _licenseInstance_RestartRequired;

                _licenseInstance.Load();
                // Invalid and expired are handled alike: both go through the invalidation handler,
                // which also sets WasLicenseEverInvalidated.
                if (!_licenseInstance.Valid() || _licenseInstance.Expired)
                {
                    _licenseInstance_LicenseInvalidated();
                }
                else
                {
                    // If the restart is not required - license is actually validated.
                    // If restart is required, the appropriate event will be fired at the end of this method 
                    if (!CheckIfRestartRequired())
                    {
                        RaiseEvent(LicenseValidated);
                    }
                }
            }

        }

        private static void _licenseInstance_LicenseInvalidated()
        {
            WasLicenseEverInvalidated = true;
            RaiseEvent(LicenseInvalidated);
        }

        private static void _licenseInstance_LicenseValidated()
        {
            RaiseEvent(LicenseValidated);
        }

        /// <summary>
        /// Takes the delegate as a value, so the null test and the call use the same snapshot. With
        /// no subscribers nothing happens.
        /// </summary>
        private static void RaiseEvent(Action eventHandler)
        {
            if (eventHandler != null)
            {
                eventHandler();
            }
        }

        private static void _licenseInstance_RestartRequired()
        {
            CallRestartRequired();
        }

        private static void CallRestartRequired()
        {
            RaiseEvent(RestartRequired);
        }

        /// <summary>
        /// Maps a transfer type to the license features it needs and returns true if any one of
        /// them is available. Device info, APK types and logs always pass, while app upload,
        /// diagnostics and wipe depend only on feature settings. For example, PhoneToPhone is
        /// allowed when either PhoneToPhone or Transfer is licensed. backupFeature is read only for
        /// Backup, Extraction and CoronadoExtraction.
        /// </summary>
        public static bool IsLicenseAvailable(TransferType transferType, Feature backupFeature)
        {
            List<Feature> features = new List<Feature>();

            switch (transferType)
            {
                case TransferType.DeviceInfo:
                case TransferType.ApkDump:
                case TransferType.Apk:
                    return true;
                case TransferType.AppUpload:
                    return Exodus.Core.Properties.Settings.Features.AppUpload.IsEnabled();
                case TransferType.Diagnostics:
                    return Exodus.Core.Properties.Settings.Features.Diagnostics.IsEnabled();
                case TransferType.Backup:
                case TransferType.Extraction:
                case TransferType.CoronadoExtraction:
                    features.Add(backupFeature);
                    break;
                case TransferType.PhoneToPhone:
                    features.Add(Feature.PhoneToPhone);
                    features.Add(Feature.Transfer);
                    break;
                case TransferType.Restore:
                    features.Add(Feature.Restore);
                    break;
                case TransferType.BackupFlashRestore:
                    features.Add(Feature.BackupFlashRestore);
                    break;
                case TransferType.InstallContent:
                    features.Add(Feature.Install);
                    break;
                case TransferType.Maintenance:
                    features.Add(Feature.Maintenance);
                    break;
                case TransferType.Buyback:
                    features.Add(Feature.Buyback);
                    break;
                case TransferType.ExtractSim:
                    features.Add(Feature.ExtractSim);
                    break;
                case TransferType.AdvancedLogical:
                    features.Add(Feature.Advanced_Logical_Acquisition);
                    break;
                case TransferType.FileSystem:
                    features.Add(Feature.FileSystem);
                    features.Add(Feature.Files);
                    break;
                case TransferType.UserFiles:
                    features.Add(Feature.UserFiles);
                    break;
                case TransferType.Advanced:
                    features.Add(Feature.Advanced);
                    break;
                case TransferType.BootLoader:
                    features.Add(Feature.BootLoader);
                    break;
                case TransferType.Flasher:
                    features.Add(Feature.Flasher);
                    break;
                case TransferType.Hardware:
                    features.Add(Feature.Hardware);
                    break;
                case TransferType.Pull:
                    features.Add(Feature.Pull);
                    break;
                case TransferType.Unlock:
                    features.Add(Feature.Unlock);
                    break;
                case TransferType.Logs:
                    return true; // Logs or crash saving is always allowed , without a license.
                case TransferType.Wipe:
                    return Exodus.Core.Properties.Settings.Features.Wipe.IsEnabled();
                default:
                    // Any transfer type not listed here throws rather than being denied, so a new
                    // TransferType value needs its own case.
                    throw new ArithmeticException("Invalid TransferType:" + transferType);
            }

            // Results are combined with OR, so one available feature is enough. Reading Instance
            // here creates the shared license if it does not exist yet.
            bool isAvailable = false;
            foreach (Feature feature in features)
            {
                isAvailable |= Instance.IsFeatureAvailable(feature);

                // For this one application type, a feature also counts as available when the
                // override instance marks it and the license grants the extra feature tested on
                // this line.
                if (Exodus.Core.Properties.Settings.Default.ApplicationType == ApplicationType.ZalvetorChinex)
                {
                    isAvailable |= ChinexOverride.Instance.IsFeature(feature) && Instance.IsFeatureAvailable(Feature.Chinex);
                }
            }

            return isAvailable;

        }

        private static bool CheckIfRestartRequired()
        {
            // Raises RestartRequired and returns true when the current license object says a
            // restart is needed. Returns false when no object exists yet.
            if (_licenseInstance != null && _licenseInstance.CheckIfRestartRequired())
            {
                CallRestartRequired();
                return true;
            }
            return false;
        }


        private static LicenseBase CreateLicenseInstance(bool startPollingLicenseState)
        {
            // The implementation is chosen from the saved LicenseSource setting. Only the dongle
            // license uses startPollingLicenseState, and any other setting value throws
            // ApplicationException.
            LicenseSourceEnum licenseSource = Exodus.Core.Properties.Settings.Default.LicenseSource;
            _log.DebugFormat("Using {0} license", licenseSource);
            LicenseBase license = null;

            switch (licenseSource)
            {
                case LicenseSourceEnum.PC:
                    license = new LicenseFile();
                    break;
                case LicenseSourceEnum.Dongle:
                    license = new LicenseDongle(startPollingLicenseState);
                    break;
                case LicenseSourceEnum.Adapter:
                    license = new LicenseAdapter();
                    break;
                default:
                    throw new ApplicationException("Unknown license source " + Exodus.Core.Properties.Settings.Default.LicenseSource);
            }

            return license;
        }

        public static LicenseStatusInfo GetSoftwareLicenseStatusInfo(IDeviceIdProvider computerIDProvider)
        {
            LogDebug("GetSoftwareLicenseStatusInfo");
            // Uses a fresh file license object, disposed on return, so the shared instance is
            // neither read nor replaced. The result is tagged as coming from the PC source.
            using (LicenseBase license = new LicenseFile())
            {
                LicenseStatusInfo result = GetLicenseStatusInfo(license, computerIDProvider);
                result.LicenseSource = LicenseSourceEnum.PC;
                return result;
            }
        }

        public static LicenseStatusInfo GetDongleLicenseStatusInfo(IDeviceIdProvider dongleIDProvider)
        {
            LogDebug("GetDongleLicenseStatusInfo");
            // Same pattern as the software query, using a dongle object that does not start
            // polling.
            using (LicenseBase license = new LicenseDongle(false))
            {
                LicenseStatusInfo result = GetLicenseStatusInfo(license, dongleIDProvider);
                result.LicenseSource = LicenseSourceEnum.Dongle;
                return result;
            }
        }

        public static LicenseStatusInfo GetAdapterLicenseStatusInfo(IDeviceIdProvider adapterIDProvider)
        {
            LogDebug("GetAdapterLicenseStatusInfo");
            // Same pattern again, using an adapter license object and tagging the result as
            // adapter-sourced.
            using (LicenseBase license = new LicenseAdapter())
            {
                LicenseStatusInfo result = GetLicenseStatusInfo(license, adapterIDProvider);
                result.LicenseSource = LicenseSourceEnum.Adapter;
                return result;
            }
        }

        static private LicenseStatusInfo GetLicenseStatusInfo(LicenseBase licenseImplementation, IDeviceIdProvider deviceIDProvider)
        {
            // The implementation reports its data for the device ID provider passed in, not for
            // DeviceIdProvider.Instance.
            return licenseImplementation.GetLicenseDataInfo(deviceIDProvider);
        }

        public static int GetNumberOfDaysTillLicesneExpires()
        {
            // Returns -1 unless the rounded-up day count equals a notification period not yet
            // used, and also when there is no expiration date. Example: with 4.2 days left,
            // Math.Ceiling gives 5, which matches the entry 5. So 5 is returned and that entry
            // becomes -1, and a later call still at 5 days returns -1.
            int numOfDaysTillLicenseExpires = -1;

            DateTime? expirationDate = Instance.GetExpirationDate();
            if (expirationDate != null)
            {
                // Partial days round up, so an expiry later today gives 1. A date already passed
                // gives zero or less; the only possible match then is a used slot holding -1,
                // which returns -1 anyway.
                int numOfDays = (int)Math.Ceiling(((DateTime)expirationDate - DateTime.Now).TotalDays);
                for (int i = 0; i < _periodsTillExpiration.Length; i++) // notify about expiration in 1, 2, 3, 5, 10, 30, 60, 90 days (only once)
                {
                    if (_periodsTillExpiration[i] == numOfDays)
                    {
                        numOfDaysTillLicenseExpires = numOfDays;
                        _periodsTillExpiration[i] = -1; // will not be used again
                        break;
                    }
                }
            }
            return numOfDaysTillLicenseExpires;
        }
        /// <summary>
        /// Changes license to use PC license file.
        /// </summary>
        public static void ActivateSoftwareLicense()
        {
            LogDebug("ActivateSoftwareLicense");
            // PC hardware uses the device ID stored on the PC, while other hardware takes it from
            // the touch unit. Both cases use the file license.
            if (HardwareDescriptor.IsPc)
            {
                SetLicenseConfiguration(LicenseSourceEnum.PC, DeviceIDSourceEnum.PCStored);
                LogDebug("ActivateSoftwareLicense: Hardware Type is PC");
            }
            else
            {
                SetLicenseConfiguration(LicenseSourceEnum.PC, DeviceIDSourceEnum.TouchUnit);
                LogDebug("ActivateSoftwareLicense: Hardware Type is TouchUnit");
            }

            // The reload runs after the settings are saved, so the new LicenseSource setting
            // decides which license object CreateLicenseInstance builds.
            ReloadLicense();
        }

        /// <summary>
        /// Changes license to use the Adapter license file
        /// </summary>
        public static void ActivateHubLicense()
        {
            LogDebug("ActivateHubLicense");
            SetLicenseConfiguration(LicenseSourceEnum.Adapter, DeviceIDSourceEnum.EthernetAdapter);
            ReloadLicense();
        }

        /// <summary>
        /// Changes license to use dongle license
        /// </summary>
        public static void ActivateDongleLicense()
        {
            LogDebug("ActivateDongleLicense");
            SetLicenseConfiguration(LicenseSourceEnum.Dongle, DeviceIDSourceEnum.Dongle);
            // Passing true lets the new dongle license start polling its state, unlike the other
            // activations.
            ReloadLicense(true);
        }

        /// <summary>
        /// Deactivates the software license
        /// </summary>
        /// <param name="deactivationData">The deactivation data.</param>
        /// <param name="pcIdProvider">The computer ID provider.</param>
        public static void DeactivateSoftwareLicense(LicenseDeactivationData deactivationData,IDeviceIdProvider pcIdProvider)
        {
            // Deactivation runs on a separate file license object. The shared instance is replaced
            // afterwards by the reload inside DeactivateLicense.
            using (LicenseBase license = new LicenseFile())
            {
                LicenseHandler.DeactivateLicense(license, deactivationData, pcIdProvider);
            }
        }

        private static void DeactivateLicense(LicenseBase license, LicenseDeactivationData deactivationData, IDeviceIdProvider deviceIdProvider)
        {
            // The confirmation file name is built from the device ID string and placed in the
            // user's Personal folder. The path is stored on deactivationData before Deactivate
            // runs. Afterwards the shared license is reloaded and the cached device ID provider is
            // reset.
            string confirmationFilename = string.Format("deacConfirm-{0}.dcnf", deviceIdProvider.AsString);
            deactivationData.DeactivationConfirmationFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), confirmationFilename);
            license.Deactivate(deactivationData, deviceIdProvider);
            ReloadLicense();
            DeviceIdProvider.ResetInstance();
        }

        private static void SetLicenseConfiguration(LicenseSourceEnum licenseSourceEnum, DeviceIDSourceEnum deviceIDSourceEnum)
        {
            // The license source is saved first, then the device ID source. Callers reload
            // afterwards.
            SetLicenseSource(licenseSourceEnum);
            SetDeviceIDSource(deviceIDSourceEnum);
        }

        private static void SetLicenseSource(LicenseSourceEnum source)
        {
            Exodus.Core.Properties.Settings.Default.LicenseSource = source;
            // Each setter saves at once, so the stored choice persists even if the later reload
            // throws.
            Exodus.Core.Properties.Settings.Default.Save();
        }

        private static void SetDeviceIDSource(DeviceIDSourceEnum source)
        {
            Exodus.Core.Properties.Settings.Default.DeviceIDSource = source;
            Exodus.Core.Properties.Settings.Default.Save();
            // Resets the cached device ID provider once the new source is saved.
            DeviceIdProvider.ResetInstance();
        }

        public static bool GetSoftwareLicenseFromFile(string filePath, IDeviceIdProvider pcIdProvider)
        {
            using (LicenseBase license = new LicenseFile())
            {
                // Reads a license from a local file through LocalLicenseFetcher and stores it
                // through FileLicenseWriter. Returns whether the writer succeeded.
                return GetLicenseFromFile(filePath, pcIdProvider, license);
            }
        }

        public static bool GetDongleLicenseFromFile(string filePath, IDeviceIdProvider pcIdProvider)
        {
            using (LicenseDongle license = new LicenseDongle(false))
            {
                LogDebug("LicenseHandler.GetDongleLicenseFromFile called");
                // The dongle object is passed to the writer and disposed once GetLicense returns.
                LocalLicenseFetcher fetcher = new LocalLicenseFetcher(filePath);
                DongleLicenseWriter licenseWriter = new DongleLicenseWriter(fetcher, pcIdProvider, LogError, license);
                return GetLicense(licenseWriter);
            }
        }

        private static bool GetLicenseFromFile(string filePath, IDeviceIdProvider deviceIdProvider, LicenseBase licenseInstance)
        {
            LogDebug("LicenseHandler.GetLicenseFromFile called");
            LocalLicenseFetcher fetcher = new LocalLicenseFetcher(filePath);
            FileLicenseWriter licenseWriter = new FileLicenseWriter(fetcher, deviceIdProvider, LogError);
            return GetLicense(licenseWriter);
        }


        static public bool GetLicenseFromAdapter(IDeviceIdProvider deviceIdProvider)
        {
            using (LicenseAdapter license = new LicenseAdapter())
            {
                return GetLicenseFromAdapter(deviceIdProvider, license);
            }
        }

        private static bool GetLicenseFromAdapter(IDeviceIdProvider deviceIdProvider, LicenseBase licenseInstance)
        {
            LogDebug("LicenseHandler.GetLicenseFromAdapter called");
            AdapterLicenseFetcher fetcher = new AdapterLicenseFetcher();
            AdapterLicenseWriter licenseWriter = new AdapterLicenseWriter(fetcher, deviceIdProvider, LogError);
            return GetLicense(licenseWriter);
        }

        private static bool GetLicense(BaseLicenseWriter licenseWriter)
        {
            // Only adds a debug line on success; the result is exactly what the writer's Write
            // returned.
            if (LicenseHandler.FetchAndStore(licenseWriter))
            {
                LicenseHandler.LogDebug("GetLicense for " + licenseWriter.GetType() + " returned true");
                return true;
            }

            return false;
        }

        public static bool GetLicenseFromUSBDrive()
        {
            LogDebug("LicenseHandler.GetLicenseFromUSBDrive called");
            // On success, this one application type also switches to the software license, which
            // saves settings and reloads the shared license.
            if (GetFromUsb())
            {
                LogDebug("GetFromServer returned true");
                if (Exodus.Core.Properties.Settings.Default.ApplicationType == ApplicationType.ZalvetorChinex)
                   ActivateSoftwareLicense();
                return true;
            }

            return false;
        }

        public static bool GetLicenseFromServer()
        {
            LogDebug("LicenseHandler.GetLicenseFromServer called");
            // Same follow-up as the USB path: for this application type, a successful fetch also
            // activates the software license.
            if (GetFromServer())
            {
                LogDebug("GetFromServer returned true");
                if (Exodus.Core.Properties.Settings.Default.ApplicationType == ApplicationType.ZalvetorChinex)
                    ActivateSoftwareLicense();
                return true;
            }

            return false;
        }

        private static bool GetFromUsb()
        {
            // The fetcher is built from this device's ID string, and the writer is given the same
            // provider instance.
            string deviceId = DeviceIdProvider.Instance.AsString;
            UsbLicenseFetcher fetcher = new UsbLicenseFetcher(deviceId);
            FileLicenseWriter licensewriter = new FileLicenseWriter(fetcher, DeviceIdProvider.Instance, LogError);
            
            return FetchAndStore(licensewriter);
        }

        private static bool GetFromServer()
        {
            string uri = Exodus.Core.Properties.Settings.Default.LicenseServerURL;
            return GetFromServer(uri, null);
        }



        /// <summary>
        /// Public so a caller can pass its own server address and an optional date. The
        /// parameterless overload passes the LicenseServerURL setting and no date. The fetcher
        /// receives both the device ID string and its unit hash.
        /// </summary>
        public static bool GetFromServer(string uri, DateTime? date)
        {
            string deviceId = DeviceIdProvider.Instance.AsString;
            string unitHash = DeviceIdProvider.Instance.AsUnitHash;
            WebLicenseFetcher fetcher = new WebLicenseFetcher(uri, deviceId, unitHash, date);
            FileLicenseWriter licensewriter = new FileLicenseWriter(fetcher, DeviceIdProvider.Instance, LogError);
            return FetchAndStore(licensewriter);
        }

        public static string GetDongleLicenseID(string License)
        {
            return LicenseDongle.GetDongleLicenseID(License);
        }


        private static bool FetchAndStore(BaseLicenseWriter licenseWriter)
        {
            // Every fetch path ends here. The writer is handed the fetcher and does both fetch and
            // store, and its bool is returned unchanged.
            return licenseWriter.Write();
        }

        private static void EnsureLicenseCreated()
        {
            // Double-checked creation. The unlocked test skips the lock once a license exists, and
            // the second test under the lock stops two threads from both reloading. Trace.Assert
            // then checks that the field was set.
            if (_licenseInstance == null)
            {
                lock (_licenseInstanceLock)
                {
                    if (_licenseInstance == null)
                    {
                        ReloadLicense();
                    }
                }
            }

            Trace.Assert(_licenseInstance != null, "LicenseFile.Instanse not set!");
        }

        private static void LogDebugFormat(string debugMsg, params object[] args)
        {
            // All four logging helpers return at once unless _LOGGING_ALLOWED is true.
            if (!_LOGGING_ALLOWED)
                return;

            _log.DebugFormat(debugMsg, args);
        }

        private static void LogDebug(string debugMsg)
        {
            if (!_LOGGING_ALLOWED)
                return;
            _log.Debug(debugMsg);

        }

        private static void LogError(string msg)
        {
            if (!_LOGGING_ALLOWED)
                return;
            _log.Error(msg);
        }

        private static void LogError(string msg, Exception ex)
        {
            if (!_LOGGING_ALLOWED)
                return;
            _log.Error(msg, ex);
        }
        /// <summary>
        /// Handles the flow according to the result of the cache build.
        /// </summary>
        /// <param name="cacheBuildSucceeded">If set to true means that the cache build succeeded; otherwise - false</param>
        public static void HandleCacheBuild(bool cacheBuildSucceeded)
        {
            // Uses _licenseInstance directly rather than Instance, so a license must already have
            // been created. On success the license is loaded again and its hash saved; on failure
            // the hash is reset.
            if (cacheBuildSucceeded)
            {
                _licenseInstance.Load();
                _licenseInstance.SaveLicenseHash();
            }
            else
            {
                _licenseInstance.ResetLicenseHash();
            }
        }


        /// <summary>
        /// Assigned only by the static constructor. It is null when the automatic renewal setting
        /// is off or when construction threw.
        /// </summary>
        private static readonly BackgroundLicenseRenewer _automaticLicaneRenewer;
        /// <summary>
        /// Returns automatic license renewer.
        /// License renewer PollForLicense() allows associated background worker to perform polling,
        /// StopLicenseRenewalPolling() permits asssociated background worker to stop polling. 
        /// May return a created instance
        /// </summary>
        /// <returns>Instance of BackgroundLicenseRenewer</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static BackgroundLicenseRenewer GetBackgroundLicenseRenewer()
        {
            LogDebug("GetBackgroundLicenseRenewer()");
            BackgroundLicenseRenewer automaticLicaneRenewer = null;
            // Both catch blocks log and fall through. A failing renewer therefore leaves the field
            // null instead of making the class's static initialization throw.
            try
            {
                automaticLicaneRenewer = Exodus.Core.Properties.Settings.Default.AllowFeature_AutomaticLicenseRenewal ? new BackgroundLicenseRenewer() : null;
                LogDebugFormat("GetBackgroundLicenseRenewer is: {0})", automaticLicaneRenewer == null ? "Disabled" : "Enabled");
            }
            catch (TypeInitializationException ex)
            {
                LogError("Failed to create BackgroundLicenseRenewer.", ex);
            }
            catch (System.Exception ex)
            {
                LogError("Failed to create BackgroundLicenseRenewer.", ex);
            }

            return automaticLicaneRenewer;
        }


        public static void ExecuteWhenLicenseValid(Action action)
        {
	        // Runs action at once if the license is valid. Otherwise it runs on the next
	        // LicenseValidated event, on whatever thread raises that event.
	        ILicenseBase license = LicenseHandler.Instance;
            if (license.Valid())
            {
                action();
                return;

            }
            // The event starts signaled, and WaitOne(0) consumes the signal. So at most one of the
            // event handler and the direct call below runs action, even if both fire.
            var concurrentLocker = new AutoResetEvent(true);
            Action onLicenseValidated = null;

            onLicenseValidated = () =>
            {
                // The handler unsubscribes itself first, so later validations do not run action
                // again.
                LicenseValidated -= onLicenseValidated; //only one validation should be handled.
                if (concurrentLocker.WaitOne(0))
                {
                    action();
                }
            };

            LicenseValidated += onLicenseValidated;

            // Checked again after subscribing, for the case where the license became valid between
            // the first check and the subscription. In that case the event would already have been
            // missed.
            if (license.Valid())
            {
                onLicenseValidated();
            }
        }
    }
}
