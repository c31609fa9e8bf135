/*
 * Chooses one process-wide IDeviceIdProvider from the configured or detected ID source, and hosts
 * helpers the providers share. The provider is built lazily under a lock, snapshotted once as the
 * initial ID, published to DeviceIdProviderStore and saved to application data. A hardware type
 * change clears the cached provider, so the next Instance read rebuilds it. The file also defines
 * the touch-serial and PC challenge providers.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text;
using Exodus.Types;
using log4net;
using System.Security.Cryptography;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System.Diagnostics;
using Exodus.Core.Properties;
using System.Reflection;

namespace Exodus.Core
{
    public class DeviceIdProvider
    {
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Volatile, so the unlocked first check in Instance sees a reference fully published by
        /// another thread; null means the provider must be built.
        /// </summary>
        private static volatile IDeviceIdProvider _instance = null;
        private static readonly object sync = new object();
        static DeviceIdProvider()
        {
            // Subscribed once per process, the first time the class is touched.
            HardwareDescriptor.HardwareTypeChangedEvent += HardwareDescriptor_HardwareTypeChangedEvent;
        }

        /// <summary>
        /// Set only when the first provider is built. ResetInstance leaves it alone, so it keeps
        /// the first ID for the life of the process.
        /// </summary>
        private static ImmutableID _initialID = null;

        public static DeviceIDSourceEnum DeviceIDSource
        {
            get
            {
                var source = Settings.Default.DeviceIDSource;
                // Detection runs only when the setting is Default, and a connected dongle takes
                // precedence over the hardware type.
                if (source == DeviceIDSourceEnum.Default)
                {
                    if (IsUfedDongleConnected())
                    {
                        source = DeviceIDSourceEnum.Dongle;
                    }
                    else
                    {
                        source = PlatformEnumsUtilities.ConvertHardwareTypeToDeviceIDSource(HardwareDescriptor.HardwareType);
                    }
                }

                return source;
            }
        }

        public static IDeviceIdProvider Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                lock(sync)
                {
                    // Checked again because another thread may have built the provider while this
                    // one waited for the lock.
                    if(_instance != null)
                    {
                        return _instance;
                    }

                    DeviceIDSourceEnum source = DeviceIDSource;
                    _log.DebugFormat("Initializing device ID {0}", source);

                    switch(source)
                    {
                        // Both touch sources share one provider, which reports TouchTurnSerial.
                        // Likewise PcId and PcIdV2 both give a provider reporting PcId.
                        case DeviceIDSourceEnum.TouchTurnSerial:
                        case DeviceIDSourceEnum.TouchInfoSerial:
                            {
                                _instance = new TouchUnitSerialIdProvider();
                                break;
                            }
                        case DeviceIDSourceEnum.PcId:
                        case DeviceIDSourceEnum.PcIdV2:
                            {
                                _instance = new PcIdProvider();
                                break;
                            }
                        case DeviceIDSourceEnum.Hub:
                            {
                                _instance = new HubIdProvider();
                                break;
                            }
                        case DeviceIDSourceEnum.Dongle:
                            {
                                _instance = new DongleIdProvider();
                                break;
                            }
                        default:
                            {
                                // Throwing leaves _instance null, so the next read tries again.
                                throw new ApplicationException("Unknown device ID source " + source);
                            }
                    }

                    if(_initialID == null)
                    {
                        // The snapshot reads every property of the new provider at once, which
                        // triggers its serial read on this thread.
                        _initialID = new ImmutableID(_instance);
                    }
                    _log.Info("!!! Instance 1.2");

                    Exodus.Connector.DeviceIdProviderStore.Implementation = _instance;

                    SaveDeviceIdToApplicationData(_instance);

                    return _instance;
                }                
            }
        }

        private static void SaveDeviceIdToApplicationData(IDeviceIdProvider instance)
        {
            try
            {
                var stringID = instance.AsString;
                // Skips an empty value or "0", which is what HubIdProvider reports for an invalid
                // serial.
                if (string.IsNullOrEmpty(stringID) || stringID.Equals(((uint)0).ToString()))
                {
                    _log.WarnFormat("Empty device ID ({0}) - won't save to application data", stringID);
                    return;
                }

                // HubIdProvider reads this value back when the hub hardware returns serial 0.
                Exodus.Core.Helpers.ApplicationDataHandler.DeviceID = stringID;
            }
            catch (Exception ex)
            {
                _log.Error("Failed to save DeviceID to Application Data", ex);
            }
        }

        /// <summary>
        /// Manually detection if Ufed Dongle is connected when server is down (and the app will
        /// not be able to try and detect until the connection is restored)
        /// </summary>
        public static bool IsUfedDongleConnected()
        {
            try
            {
                // Only Dongle applications check for a dongle; any exception is treated as not
                // connected.
                if (Settings.Default.ApplicationType != ApplicationType.Dongle)
                    return false;
                var dongleLicenseFetcher = new Exodus.Core.License.Fetchers.DongleLicenseFetcher();
                return dongleLicenseFetcher.IsConnected();
            }
            catch (Exception ex)
            {
                _log.Debug("Error on checking for dongle", ex);
                return false;
            }
        }

        public static IDeviceIdProvider GetPcIdProvider()
        {
            // Reuses the instance only when it reports PcId, which includes the PcIdV2 setting.
            // Otherwise each call builds a new provider with a new challenge. The dongle and hub
            // variants below also start a background serial read for each new provider.
            if (Instance != null && Instance.DeviceIDSource == DeviceIDSourceEnum.PcId)
            {
                return Instance;
            }
            else
            {
                return new PcIdProvider();
            }
        }

        public static IDeviceIdProvider GetDongleIdProvider()
        {
            if (Instance != null && Instance.DeviceIDSource == DeviceIDSourceEnum.Dongle)
            {
                return Instance;
            }
            else
            {
                return new DongleIdProvider();
            }
        }

        public static IDeviceIdProvider GetHubIdProvider()
        {
            if (Instance != null && Instance.DeviceIDSource == DeviceIDSourceEnum.Hub)
            {
                return Instance;
            }
            else
	        {
                return new HubIdProvider();
            }
        }

        private static ImmutableID InitialID
        {
            get
            {
                if(_initialID == null)
                {
                    // Reading Instance builds the provider, which sets _initialID.
                    IDeviceIdProvider initializeInstance = Instance;
                }
                return _initialID;
            }
        }

        public static bool IsInitialID
        {
            get
            {
                // Becomes false after a reset rebuilds a provider whose string differs from the
                // first snapshot.
                return InitialID.AsString == Instance.AsString;
            }
        }

        /// <summary>
        /// Emits the value's bytes least significant first, without leading zeros. "258" gives 258
        /// &amp; 255 = 2, then 258 &gt;&gt; 8 = 1, giving [2, 1]; "0" gives an empty array.
        /// </summary>
        public static byte[] IntStringToBytes(string intString)
        {
            var result = new List<byte>();
            long intValue = long.Parse(intString);

            while(intValue != 0)
            {
                var longValue = intValue & 255L;  // Save only bottom 8 bits
                intValue = intValue >> 8;  // Make space for the next 8 bits
                result.Add((byte)longValue);
            }

            return result.ToArray();
        }

        /// <summary>
        /// The buffer is copied to the start of the new array, so the zeros go after it: [2, 1]
        /// padded to 6 gives [2, 1, 0, 0, 0, 0]. A long enough buffer is returned as the same
        /// array.
        /// </summary>
        public static byte[] PadBytesLeft(byte[] buffer, int minBytesCount)
        {
            if(buffer.Length >= minBytesCount)
            {
                return buffer;
            }
            byte[] tmpPad = new byte[minBytesCount];
            Array.Copy(buffer, tmpPad, buffer.Length);
            return tmpPad;
        }

        /// <summary>
        /// MD5 of the UTF-8 serial wrapped in a fixed prefix and suffix gives 16 bytes, which
        /// become 32 lowercase hex characters; only the last 4 are returned.
        /// </summary>
        public static string CalcHash(string serial)
        {
            var items = Encoding.UTF8.GetBytes("<HASH_PREFIX>" + serial + "<HASH_SUFFIX>");

            var m = new MD5CryptoServiceProvider();
            items = m.ComputeHash(items);

            var sb = new StringBuilder();
            foreach (var x in items)
            {
                sb.Append(x.ToString("x2").ToLower());
            }
            
            return sb.ToString().Substring(sb.ToString().Length - 4);
        }

        private static void HardwareDescriptor_HardwareTypeChangedEvent()
        {
            // Taking the lock keeps the reset from interleaving with a build in progress inside
            // Instance.
            lock(sync)
            {
                ResetInstance();
            }
        }

        public static void ResetInstance()
        {            
            _instance = null;
        }
    }

    /// <summary>
    /// Reads the serial from DataSource on every access; nothing is cached.
    /// </summary>
    class TouchUnitSerialIdProvider : IDeviceIdProvider
    {
        private readonly ILog mlog;

        public TouchUnitSerialIdProvider()
        {
            mlog = LogManager.GetLogger(this.GetType());
        }

        #region IDeviceIdProvider

        public string AsString
        {
            get
            {
                Trace.WriteLine("****");                
                long unitID = Exodus.Connector.DataSource.GetSerialNumber();
                // Math.Abs keeps the text free of a minus sign.
                unitID = Math.Abs(unitID);
                string res = unitID.ToString();
                Trace.WriteLine("####");
                mlog.InfoFormat("unitID AsString: {0}", res);
                return res;
            }
        }

        public byte[] AsBytes
        {
            get
            {
                // Serial 258 becomes [2, 1], is padded to [2, 1, 0, 0, 0, 0], then reversed to [0,
                // 0, 0, 0, 1, 2]: six bytes, most significant first.
                var bytes = DeviceIdProvider.IntStringToBytes(AsString);
                bytes = DeviceIdProvider.PadBytesLeft(bytes, 6);
                Array.Reverse(bytes);
                return bytes;
            }
        }

        public string AsUnitHash
        {
            get
            {
                string res = DeviceIdProvider.CalcHash(AsString);
                mlog.InfoFormat("unitID AsUnitHash: {0}", res);
                return res;
            }
        }

        public bool IsInWhiteList
        {
            get
            {
                // uint.Parse throws when the serial exceeds uint.MaxValue.
                uint unitID = uint.Parse(AsString);
                mlog.InfoFormat("unitID: {0}", unitID);
                bool res = TouchUnitSerialNumberWhiteList.Contains(unitID);
                return res;
            }
        }

        public DeviceIDSourceEnum DeviceIDSource
        {
            get
            {
                return DeviceIDSourceEnum.TouchTurnSerial;
            }
        }

        #endregion
    }

    /// <summary>
    /// The challenge is created once per provider, so AsString and AsBytes stay consistent for that
    /// provider.
    /// </summary>
    class PcIdProvider : IDeviceIdProvider
    {
        private readonly Helpers.PcIdUtils.Challenge _challenge;

        public PcIdProvider()
        {
            _challenge = Helpers.PcIdUtils.Challenge.Create();
        }

        #region IDeviceIdProvider

        public string AsString { get { return _challenge.AsString; } }

        public byte[] AsBytes { get { return _challenge.AsBytes; } }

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
                return PcComputerIdWhiteList.Contains(AsBytes);
            }
        }

        public DeviceIDSourceEnum DeviceIDSource
        {
            get
            {
                return DeviceIDSourceEnum.PcId;
            }
        }

        #endregion

        /// <summary>
        /// Each byte uses "X" without zero padding: {0x0A, 0x1F} gives "A1F".
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            var strBuilder = new StringBuilder(bytes.Length);
            foreach(var value in bytes)
            {
                strBuilder.Append(value.ToString("X"));
            }
            return strBuilder.ToString();
        }
    }
}
