/*
 * Supplies the device ID from a dongle serial, held in a static field that every instance shares.
 * The serial is fetched through DongleLicenseFetcher under a lock when needed, and the default
 * constructor preloads it on a thread-pool thread. AsBytes turns the numeric serial into a
 * big-endian long padded to 13 bytes. AsUnitHash comes from CalcHash, and the dongle is never
 * whitelisted.
 */
using Exodus.Core.Properties;
using Exodus.Types;
using log4net;
using Microsoft.Win32;
using System;
using System.Reflection;
using Exodus.Core.License.Fetchers;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core
{
    class DongleIdProvider : IDeviceIdProvider
    {
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Events

        public static event Action ValidSerialDetected;
        public static event Action InvalidSerialDetected;

        #endregion

        const string InvalidSerial = "";
        const int NumIDBytes = 13;

        static string _serial = "";
        static readonly object _serialLock = new object();

        public DongleIdProvider()
        {
            // Avoid bus hanging when calling GetSerialNumber
            // Will also preload _serial
            System.Threading.ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    GetSerialNumber();
                }
                catch (Exception ex)
                {
                    _log.Error("Error on DongleIdProvider thread", ex);
                }
            });
        }

        public DongleIdProvider(string serial)
        {
            // The field is static, so this serial replaces the one every instance returns.
            _serial = serial;
        }

        #region IDeviceIdProvider

        public string AsString
        {
            get
            {
                return GetSerialNumber();
            }
        }

        public byte[] AsBytes
        {
            get
            {
                string serial = GetSerialNumber();

                if (serial == null)
                {
                    return null;
                }

                long lvalue = 0;
                // A non-numeric serial yields null rather than bytes.
                if (!long.TryParse(serial, out lvalue))
                {
                    _log.ErrorFormat("Dongle serial {0} is not numeric", serial);
                    return null;
                }

                // Generate bytes from it
                byte[] bytes = BitConverter.GetBytes(lvalue);
                if (bytes.Length > NumIDBytes)
                {
                    _log.ErrorFormat("Dongle serial {0} is oversized", serial);
                    return null;
                }

                // The reverse puts the most significant byte first: serial 258 becomes 00 00 00 00
                // 00 00 01 02 before padding to 13 bytes.
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytes);
                }

                return ByteUtilities.Pad(bytes, NumIDBytes);
            }
        }

        public string AsUnitHash
        {
            get
            {
                return DeviceIdProvider.CalcHash(AsString);
            }
        }

        public bool IsInWhiteList
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns false when the HKLM key cannot be opened or the value is absent.
        /// </summary>
        private static bool TryGetRegValue(string keyPath, string valueName, out object regValue)
        {
            regValue = null;

            RegistryKey regKey;
            if (!TryCreateKey(keyPath, RegistryKeyPermissionCheck.ReadSubTree, out regKey))
            {
                return false;
            }

            regValue = regKey.GetValue(valueName);
            if (regValue == null)
            {
                // Value not there
                return false;
            }

            return true;
        }

        private static bool TryCreateKey(string keyPath, RegistryKeyPermissionCheck permissionCheck, out RegistryKey regKey)
        {
            regKey = null;

            try
            {
                // CreateSubKey creates the key if it is missing; failures such as denied access
                // are logged and give false.
                regKey = Registry.LocalMachine.CreateSubKey(keyPath, permissionCheck);
                return true;
            }
            catch (Exception ex)
            {
                _log.Debug(string.Format("Failed to create key {0} with {1} permissions: {2}", keyPath, permissionCheck, ex));
            }

            return false;
        }

        private static string GetSerialNumber()
        {
            // Fast path without the lock for an already cached serial.
            if(_serial != null)
            {
                return _serial;
            }

            lock (_serialLock)
            {
                try
                {
                    var dongleLicenseFetcher = new DongleLicenseFetcher();
                    // Takes the first dongle ID. With no dongle, null is returned and _serial is
                    // left unchanged; other exceptions propagate to the caller.
                    _serial = dongleLicenseFetcher.GetDongleIds()[0];
                }
                catch (NoDongleConnectedException)
                {
                    return null;
                }
            }

            return _serial;
        }

        public DeviceIDSourceEnum DeviceIDSource
        {
            get
            {
                return DeviceIDSourceEnum.Dongle;
            }
        }
    }
}
