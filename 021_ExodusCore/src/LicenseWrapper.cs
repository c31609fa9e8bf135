using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core;
using Exodus.Types;

namespace Exodus.Connector
{
    /// <summary>
    /// Reads and checks licence data: its version, its ECDSA signature (V4Licensing), its product
    /// and the device ID it is bound to; then its features and expiration date.
    /// </summary>
    internal class LicenseWrapper
    {
        public const int LicenseLengthV5 = 128;

        private static LicenseWrapper _instance = new LicenseWrapper(LicenseProductId.DBG, default(DeviceIDSourceEnum));

        private readonly LicenseProductId _productId;
        private readonly DeviceIDSourceEnum _deviceIDSource;
        private LicenseContent _loaded = LicenseContent.Missing;

        private LicenseWrapper(LicenseProductId productId, DeviceIDSourceEnum deviceIDSource)
        {
            _productId = productId;
            _deviceIDSource = deviceIDSource;
        }

        public static LicenseWrapper Instance { get { return _instance; } }

        /// <summary>
        /// Starts over with no licence loaded, for the given product and device ID source.
        /// </summary>
        public static void Initialize(LicenseProductId productId, HardwareType hardwareType, DeviceIDSourceEnum deviceIDSource)
        {
            _instance = new LicenseWrapper(productId, deviceIDSource);
        }

        public static int GetLicenseDataVersion(byte[] licenseData)
        {
            return (licenseData == null || licenseData.Length == 0) ? 0 : licenseData[V4LicensingConsts.VERSION_OFFSET];
        }

        public string ValidationErrorMessage { get { return _loaded.ErrorMessage; } }

        public int LicenseFileVersion { get { return _loaded.IsValid ? _loaded.Version : 0; } }

        public bool Expired { get { return _loaded.IsExpired; } }

        public void LoadLicense(byte[] licenseData, byte[] serial)
        {
            _loaded = LicenseContent.Read(licenseData, serial, _productId, _deviceIDSource);
        }

        public bool Valid()
        {
            return _loaded.IsValid;
        }

        public DateTime? GetExpirationDate()
        {
            return _loaded.IsValid ? _loaded.ExpirationDate : null;
        }

        public bool IsFeatureAvailable(Feature feature)
        {
            return _loaded.IsValid && !_loaded.IsExpired && _loaded.Features.Contains(feature);
        }

        public Feature[] GetAvailableFeatures()
        {
            return (_loaded.IsValid && !_loaded.IsExpired) ? _loaded.Features.ToArray() : new Feature[0];
        }

        public bool IsValidForSerial(byte[] licenseData, byte[] serial, DeviceIDSourceEnum deviceIDSource)
        {
            return LicenseContent.Read(licenseData, serial, _productId, deviceIDSource).IsValid;
        }

        public LicenseStatusInfo GetLicenseStatusInfo()
        {
            return _loaded.ToStatusInfo();
        }

        public LicenseStatusInfo GetDataStatusInfo(byte[] licenseData, byte[] serial, DeviceIDSourceEnum deviceIDSource)
        {
            return LicenseContent.Read(licenseData, serial, _productId, deviceIDSource).ToStatusInfo();
        }

        private class LicenseContent
        {
            public static readonly LicenseContent Missing = new LicenseContent { Status = LicenseStatus.Missing, ErrorMessage = "No license data" };

            public LicenseStatus Status { get; private set; }
            public string ErrorMessage { get; private set; }
            public int Version { get; private set; }
            public DateTime? ExpirationDate { get; private set; }
            public bool IsDemo { get; private set; }
            public List<Feature> Features { get; private set; }

            public bool IsValid { get { return Status == LicenseStatus.Granted; } }

            public bool IsExpired { get { return IsValid && ExpirationDate.HasValue && ExpirationDate.Value < DateTime.Now; } }

            private static LicenseContent Invalid(string errorMessage)
            {
                return new LicenseContent { Status = LicenseStatus.Invalid, ErrorMessage = errorMessage };
            }

            public static LicenseContent Read(byte[] data, byte[] serial, LicenseProductId productId, DeviceIDSourceEnum deviceIDSource)
            {
                if (data == null || data.Length == 0)
                {
                    return Missing;
                }
                if (data.Length != LicenseLengthV5)
                {
                    return Invalid("Wrong license length " + data.Length);
                }
                try
                {
                    if (!V4Licensing.VerifyLicenseVersion(data))
                    {
                        return Invalid("License version " + data[0] + " is not supported");
                    }
                    if (!V4Licensing.VerifySignature(data))
                    {
                        return Invalid("License signature is not valid");
                    }
                }
                catch (Exception ex)
                {
                    return Invalid("License signature cannot be verified: " + ex.Message);
                }
                if (data[V4LicensingConsts.PRODUCT_ID_OFFSET] != (byte)productId)
                {
                    return Invalid("License is for product " + data[V4LicensingConsts.PRODUCT_ID_OFFSET] + ", not " + productId);
                }
                if (data[V4LicensingConsts.DEVICE_ID_SOURCE_OFFSET] != (byte)deviceIDSource)
                {
                    return Invalid("License is for another device ID source than " + deviceIDSource);
                }
                if (serial == null || serial.Length > V4LicensingConsts.DEVICE_ID_LENGTH
                    || !LicenseRegistryUtilities.GetComputerIDFromLicense(data).SequenceEqual(ByteUtilities.Pad(serial, V4LicensingConsts.DEVICE_ID_LENGTH)))
                {
                    return Invalid("License is for another device");
                }

                return new LicenseContent
                {
                    Status = LicenseStatus.Granted,
                    ErrorMessage = string.Empty,
                    Version = data[V4LicensingConsts.VERSION_OFFSET],
                    Features = ReadFeatures(data),
                    ExpirationDate = ReadExpirationDate(data),
                    IsDemo = data[V4LicensingConsts.DEMO_OFFSET] != 0
                };
            }

            private static List<Feature> ReadFeatures(byte[] data)
            {
                var features = new List<Feature>();
                for (int bit = 0; bit < V4LicensingConsts.FEATURES_LENGTH * 8; bit++)
                {
                    if ((data[V4LicensingConsts.FEATURES_OFFSET + bit / 8] & (1 << (bit % 8))) != 0 && Enum.IsDefined(typeof(Feature), Enum.ToObject(typeof(Feature), bit)))
                    {
                        features.Add((Feature)bit);
                    }
                }
                return features;
            }

            private static DateTime? ReadExpirationDate(byte[] data)
            {
                int offset = V4LicensingConsts.EXPIRATION_OFFSET;
                int year = (data[offset] << 8) | data[offset + 1];
                if (year == 0)
                {
                    return null; // no expiration
                }
                return new DateTime(year, data[offset + 2], data[offset + 3]).AddDays(1);
            }

            public LicenseStatusInfo ToStatusInfo()
            {
                var status = IsExpired ? LicenseStatus.Expired : Status;
                return new LicenseStatusInfo(status, IsValid ? ExpirationDate : null, IsDemo)
                {
                    Features = (IsValid && !IsExpired) ? Features.ToArray() : new Feature[0]
                };
            }
        }
    }
}
