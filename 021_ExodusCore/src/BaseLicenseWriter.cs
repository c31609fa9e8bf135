/*
 * Fetches license bytes, checks them against the current device ID, and writes them to one of
 * three destinations. Write runs a fixed sequence: fetch, validate, then the subclass's
 * InternalWrite. It returns false at the first failure, so nothing is written for null or invalid
 * data. Each subclass supplies only the destination: a LicenseDongle object, the adapter EEPROM
 * through GenesisAltera, or a license file that also receives the device ID provider. The fetcher,
 * device ID provider and error callback are passed in once through the constructor and are shared
 * by the base class and its subclasses.
 */
using System;
using Exodus.Connector;
using Exodus.Core.License.Fetchers;
using Exodus.Types;

namespace Exodus.Core
{
    internal abstract class BaseLicenseWriter
    {
        #region Constructors

        public BaseLicenseWriter(ILicenseFetcher licenseFetcher, IDeviceIdProvider deviceIdProvider, Action<string> logError)
        {
            _licenseFetcher = licenseFetcher;
            _deviceIdProvider = deviceIdProvider;
            LogError = logError;
        }

        #endregion // Constructors

        #region Internal Interface

        /// <summary>
        /// Returns false on a null fetch or on a license that fails the serial check. Otherwise it
        /// returns whatever the destination write reports.
        /// </summary>
        public bool Write()
        {
            byte[] licenseData = _licenseFetcher.Fetch();

            if (!ValidateLicenseData(licenseData))
                return false;

            return InternalWrite(licenseData);
        }

        #endregion // Internal Interface

        #region Protected/Private Implemenation

        private bool ValidateLicenseData(byte[] licenseData)
        {
            if (licenseData == null)
            {
                LogError("No license data for validation");
                return false;
            }

            // The license is handed to LicenseHandler before the serial check, so it is loaded
            // even when IsValidForSerial then returns false.
            var serial = _deviceIdProvider.AsBytes;
            LicenseHandler.Instance.LoadLicense(licenseData, serial);
            bool isValid = LicenseWrapper.Instance.IsValidForSerial(licenseData, serial, _deviceIdProvider.DeviceIDSource);
            if (!isValid)
            {
                LogError("License invalid for serial " + _deviceIdProvider.AsString);
            }
            return isValid;
        }

        /// <summary>
        /// Called only after validation has succeeded, so licenseData is never null here. The
        /// result reports whether the write to the concrete destination worked.
        /// </summary>
        protected abstract bool InternalWrite(byte[] licenseData);

        protected readonly ILicenseFetcher _licenseFetcher;
        protected readonly IDeviceIdProvider _deviceIdProvider;
        protected readonly Action<String> LogError;

        #endregion  // Protected Members
    }

    internal class DongleLicenseWriter : BaseLicenseWriter
    {
        #region Constructors

        public DongleLicenseWriter(ILicenseFetcher licenseFetcher, IDeviceIdProvider deviceIdProvider, Action<string> logError, LicenseDongle licenseDongle)
            : base(licenseFetcher, deviceIdProvider, logError)
        {
            _licenseDongle = licenseDongle;
        }

        #endregion // Constructors

        #region Protected/Private Implemenation

        protected override bool InternalWrite(byte[] licenseData)
        {
            return _licenseDongle.WriteLicenseData(licenseData);
        }

        #endregion // Protected/Private Implemenation

        #region Member Variables

        readonly private LicenseDongle _licenseDongle;
        #endregion // Member Variables
    }

    internal class AdapterLicenseWriter : BaseLicenseWriter
    {
        #region Constructors

        public AdapterLicenseWriter(ILicenseFetcher licenseFetcher, IDeviceIdProvider deviceIdProvider, Action<string> logError)
            : base(licenseFetcher, deviceIdProvider, logError)
        {
        }

        #endregion // Constructors

        #region Protected/Private Implemenation

        protected override bool InternalWrite(byte[] licenseData)
        {
            return GenesisAlteraLib.GenesisAltera.WriteLicenseToEeprom(licenseData);
        }

        #endregion // Protected/Private Implemenation
    }

    internal class FileLicenseWriter : BaseLicenseWriter
    {
        #region Constructors

        public FileLicenseWriter(ILicenseFetcher licenseFetcher, IDeviceIdProvider deviceIdProvider, Action<string> logError)
            : base(licenseFetcher, deviceIdProvider, logError)
        {
        }

        #endregion // Constructors

        #region Protected/Private Implemenation

        protected override bool InternalWrite(byte[] licenseData)
        {
            // The file write receives the same device ID provider that the data was just validated
            // against.
            return LicenseFile.Write(licenseData, _deviceIdProvider);
        }

        #endregion // Protected/Private Implemenation
    }

}
