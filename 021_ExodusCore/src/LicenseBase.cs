/*
 * Shared license behavior that delegates queries and loading to the LicenseWrapper singleton,
 * while subclasses supply only the raw license bytes and the deactivation step. Load reads the
 * subclass data and the device serial and passes them to LoadLicense. LoadLicense also removes a
 * registry-based license workaround when the format version is 5 or later. An MD5 hash of the
 * license data is saved to, and compared with, a value under the current user's application key,
 * and a difference raises RestartRequired. Deactivate runs the subclass step and writes the
 * returned bytes to the confirmation file path.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.SensitiveDataLogger;
using Exodus.Types;
using Microsoft.Win32;


namespace Exodus.Core
{
    abstract class LicenseBase : ILicenseBase, IDisposable
    {
        protected const string LicenseHashRegistryValueName = "LicenseHash";

        public event Action LicenseInvalidated;
        public event Action LicenseValidated;
        public event Action RestartRequired;

        public virtual int LicenseFileVersion
        {
            get { return LicenseWrapper.Instance.LicenseFileVersion; }
        }

        public virtual bool Expired
        {
            get { return LicenseWrapper.Instance.Expired; }
        }

        public virtual DateTime? GetExpirationDate()
        {
            return LicenseWrapper.Instance.GetExpirationDate();
        }

        public virtual bool Valid()
        {
            return LicenseWrapper.Instance.Valid();
        }

        protected bool IsValidForSerial(byte[] licenseData, byte[] forThisSerial, DeviceIDSourceEnum deviceIDSource)
        {
            return LicenseWrapper.Instance.IsValidForSerial(licenseData, forThisSerial, deviceIDSource);
        }

        public virtual LicenseStatusInfo GetLicenseStatusInfo()
        {
            var result = LicenseWrapper.Instance.GetLicenseStatusInfo();
            // The wrapper's status is given the configured license source before it is returned.
            RefineLicenseStatusInfo(result);
            return result;
        }

        public virtual LicenseStatusInfo GetLicenseDataInfo(IDeviceIdProvider deviceIDProvider)
        {
            // Unlike GetLicenseStatusInfo, this reads fresh data and checks it against the given
            // device ID instead of describing the loaded license.
            var licenseData = GetLicenseData();
            var result = LicenseWrapper.Instance.GetDataStatusInfo(licenseData, deviceIDProvider.AsBytes, deviceIDProvider.DeviceIDSource);
            return result;
        }

        private static void RefineLicenseStatusInfo(LicenseStatusInfo result)
        {
            result.LicenseSource = Properties.Settings.Default.LicenseSource;
        }

        public virtual string[] GetListOfValidSerials()
        {
            return new string[] { };
        }

        public virtual bool IsFeatureAvailable(Feature feature)
        {
            var available = LicenseWrapper.Instance.IsFeatureAvailable(feature);

            if (!available)
            {
                _logger.LogDebug("Feature {0} disabled by license", feature);
            }

            return available;
        }

        public Feature[] GetAvailableFeatures()
        {
            return LicenseWrapper.Instance.GetAvailableFeatures();
        }

        public void LoadLicense(byte[] licenseData, byte[] serial)
        {
            // The version is read from the raw data before loading, so the workaround is removed
            // even if the load then fails validation.
            var loadedFileVersion = GetLicenseDataVersion(licenseData);
            if (loadedFileVersion >= 5)
            {
                LogDebug("EnsureRegistryHackRemoved");
                EnsureRegistryHackRemoved();
            }
            LicenseWrapper.Instance.LoadLicense(licenseData, serial);
            if (Valid())
            {
                LogDebug("Loaded valid license");
            }
            else
            {
                LogDebug("License validation failed: {0}", LicenseWrapper.Instance.ValidationErrorMessage);
                // On an invalid license, the version check after loading is skipped.
                return;
            }
            int actualFileVersion = LicenseFileVersion;
            LogDebug("LicenseFile successfully loaded (ver. {0})", actualFileVersion);
            // The version is checked again on the accepted license, so either the incoming data or
            // the loaded license can trigger removal. When both qualify, the same deletion simply
            // runs twice.
            if (actualFileVersion >= 5)
            {
                LogDebug("EnsureRegistryHackRemoved");
                EnsureRegistryHackRemoved();
            }
        }

        public void Load()
        {
            var licenseData = GetLicenseData();
            var serial = DeviceIdProvider.Instance.AsBytes;
            LoadLicense(licenseData, serial);
        }

        protected abstract byte[] GetLicenseData();

        protected bool ShouldIgnoreLicenseCheck
        {
            get { return RegistrySettings.ShouldIgnoreLicenseCheck; }
        }

        protected int GetLicenseDataVersion(byte[] licenseData)
        {
            return LicenseWrapper.GetLicenseDataVersion(licenseData);
        }

        private byte[] GetLicenseHash()
        {
            byte[] licenseData = GetLicenseData();

            var result = GetLicenseHash(licenseData);
            return result;
        }

        public byte[] GetLicenseHash(byte[] licenseData)
        {
            byte[] result;
            if (licenseData == null)
            {
                // With no data but a valid loaded license, a one-byte {0} hash is returned so that
                // a value can still be saved and compared.
                if (Valid())
                {
                    // The "FirstTimeInstallation" hack
                    LogDebug("GetLicenseHash received data null, but license is valid. This mean the 'FirstTimeInstallation' hack exists. Returning dummy hash = 0");
                    result = new byte[]
                    {
                        0
                    };
                    return result;
                }
                LogError("GetLicenseHash called but no license data");
                return null;
            }
            
            // MD5 gives a 16-byte hash, and identical license bytes always give an identical hash,
            // which is what LicenseHashChanged relies on.
            result = new MD5CryptoServiceProvider().ComputeHash(licenseData);
            return result;
        }

        protected static void LogDebug(string debugMsg, params object[] agrs)
        {
            _logger.LogDebug(debugMsg, agrs);
        }

        protected static void LogError(string msg, params object[] agrs)
        {
            _logger.LogError(msg, agrs);
        }

        private static void EnsureRegistryHackRemoved()
        {
            RegistrySettings.DeleteLicenseHack();
        }

        public void Deactivate(LicenseDeactivationData deactivationData, IDeviceIdProvider deviceIdProvider)
        {
            var deactivationConfirmationBytes = InnerDeactivate(deactivationData, deviceIdProvider);
            WriteDeactivationConfirmationFile(deactivationConfirmationBytes, deactivationData);
        }

        private void WriteDeactivationConfirmationFile(byte[] deactivationConfirmationBytes, LicenseDeactivationData deactivationData)
        {
            // FileMode.Create overwrites any existing file at that path.
            using (var stream = new FileStream(deactivationData.DeactivationConfirmationFilePath, FileMode.Create))
            {
                stream.Write(deactivationConfirmationBytes, 0, deactivationConfirmationBytes.Length);
                stream.Close();
            }
        }

        protected abstract byte[] InnerDeactivate(LicenseDeactivationData deactivationData, IDeviceIdProvider deviceIdProvider);

        public abstract void Dispose();

        private static void RaiseEvent(Action eventHandler)
        {
            if (eventHandler != null) eventHandler();
        }

        protected void OnLicenseInvalidated()
        {
            RaiseEvent(LicenseInvalidated);
        }

        protected void OnLicenseValidated()
        {
            RaiseEvent(LicenseValidated);
        }

        internal bool CheckIfRestartRequired() 
        {
            // Reading LicenseHashChanged fetches the license data and recomputes its hash on every
            // call.
            var shouldRaiseEvent = LicenseHashChanged;
            if (shouldRaiseEvent) 
            {
                RaiseEvent(RestartRequired);
            }
            return shouldRaiseEvent;
        }

        public void SaveLicenseHash()
        {
            var licenseHash = GetLicenseHash();

            // A null hash, meaning no data and no valid license, is skipped by SetRegistryValue,
            // which leaves any older stored hash in place.
            Core.Helpers.RegistryHelper.SetRegistryValue(Registry.CurrentUser, Core.Helpers.RegistryHelper.ExodusRegistryKeyName, LicenseHashRegistryValueName, licenseHash);
        }

        public void ResetLicenseHash()
        {
            Core.Helpers.RegistryHelper.DeleteRegistryValue(Registry.CurrentUser, Core.Helpers.RegistryHelper.ExodusRegistryKeyName, LicenseHashRegistryValueName);
        }

        public bool LicenseHashChanged
        {
            get
            {
                var regKeyName = Core.Helpers.RegistryHelper.ExodusRegistryKeyName;

                object licenseHashValue = null;
                var licenseHash = GetLicenseHash();
                // Reports a change when no hash is stored or the stored bytes differ. For example,
                // after ResetLicenseHash deletes the value, this stays true until SaveLicenseHash
                // runs again.
                return
                    (
                    !Core.Helpers.RegistryHelper.TryGetRegValue(Registry.CurrentUser, regKeyName, LicenseHashRegistryValueName, out licenseHashValue)
                    || !global::Utilities.DorveTo.EqualityUtilities.AreEquals(licenseHash, (byte[])licenseHashValue)
                    );
                
            }
        }

        #region Member Variables

        /// <summary>
        /// Shared by all instances and by the static LogDebug and LogError helpers.
        /// </summary>
        protected static readonly ISensitiveDataLogger _logger = SensitiveDataLogger.Create();

        #endregion // Member Variables
    }
}
