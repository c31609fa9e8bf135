using System;
using System.Threading;
using Exodus.Core.License.Fetchers;

namespace Exodus.Core
{
    /// <summary>
    /// The licence kept in the memory of the HASP dongle. When polling, it reloads the licence
    /// every few seconds and raises LicenseValidated/LicenseInvalidated when the state changes
    /// (dongle plugged in or pulled out).
    /// </summary>
    internal class LicenseDongle : LicenseBase
    {
        private const int PollingIntervalMilliseconds = 5000;
        private const int DongleIdLength = 13;

        private readonly DongleLicenseFetcher _fetcher = new DongleLicenseFetcher();
        private readonly Timer _pollingTimer;
        private bool? _wasValid;

        public LicenseDongle(bool startPollingLicenseState)
        {
            LogDebug("LicenseDongle() created, polling: {0}", startPollingLicenseState);
            if (startPollingLicenseState)
            {
                _pollingTimer = new Timer(_ => PollLicenseState(), null, PollingIntervalMilliseconds, PollingIntervalMilliseconds);
            }
        }

        protected override byte[] GetLicenseData()
        {
            try
            {
                var dongleIds = _fetcher.GetDongleIds();
                return dongleIds.Count > 0 ? _fetcher.Fetch(dongleIds[0]) : null;
            }
            catch (Exception ex)
            {
                LogError("No license read from the dongle: {0}", ex.GetType().Name);
                return null;
            }
        }

        public bool WriteLicenseData(byte[] licenseData)
        {
            try
            {
                var dongleIds = _fetcher.GetDongleIds();
                return dongleIds.Count > 0 && _fetcher.WriteDataToDongle(dongleIds[0], licenseData);
            }
            catch (Exception ex)
            {
                LogError("No license written to the dongle: {0}", ex.GetType().Name);
                return false;
            }
        }

        /// <summary>
        /// The ID that a dongle licence is bound to, in hex, for the dongle with the given serial.
        /// </summary>
        public static string GetDongleLicenseID(string dongleSerial)
        {
            long serial;
            if (!long.TryParse(dongleSerial, out serial))
            {
                return string.Empty;
            }
            byte[] bytes = BitConverter.GetBytes(serial);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return BitConverter.ToString(ByteUtilities.Pad(bytes, DongleIdLength)).Replace("-", string.Empty);
        }

        private void PollLicenseState()
        {
            try
            {
                Load();
                bool isValid = Valid() && !Expired;
                bool changed = _wasValid.HasValue && _wasValid.Value != isValid;
                _wasValid = isValid;
                if (changed)
                {
                    if (isValid)
                    {
                        OnLicenseValidated();
                    }
                    else
                    {
                        OnLicenseInvalidated();
                    }
                }
            }
            catch (Exception ex)
            {
                LogError("Dongle license polling failed: {0}", ex.Message);
            }
        }

        protected override byte[] InnerDeactivate(LicenseDeactivationData deactivationData, IDeviceIdProvider deviceIdProvider)
        {
            throw new NotSupportedException("Deactivation is not supported for a dongle license");
        }

        public override void Dispose()
        {
            if (_pollingTimer != null)
            {
                _pollingTimer.Dispose();
            }
        }
    }
}
