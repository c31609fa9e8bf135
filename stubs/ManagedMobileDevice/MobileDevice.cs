/*
 * Stand-in for the handset maker's managed device library (Com.Apple.iPCU.ManagedMobileDevice).
 * No device is ever attached: the device manager raises no DeviceChanged event, so no MobileDevice
 * is handed out; the members below are the ones the configuration reader calls.
 */
using System;
using System.Collections.Generic;

namespace Com.Apple.iPCU.ManagedMobileDevice
{
    public enum Error
    {
        None = 0,
        Success = 0,
        NotConnected,
        PasswordLocked,
    }

    public enum DeviceAction
    {
        Attached,
        Detached,
    }

    public enum PHBDeviceColorVariation
    {
        Unknown,
        Black,
        White,
    }

    public class DeviceChangedEventArgs : EventArgs
    {
        public DeviceAction Action { get; internal set; }
        public MobileDevice Device { get; internal set; }
    }

    public class MobileDeviceManager
    {
        static readonly MobileDeviceManager defaultManager = new MobileDeviceManager();

        public static MobileDeviceManager DefaultDeviceManager
        {
            get { return defaultManager; }
        }

        /// <summary>
        /// Raised on attach and detach; with no device support here, never.
        /// </summary>
        public static event EventHandler<DeviceChangedEventArgs> DeviceChanged;
    }

    public class MobileDevice
    {
        public const string ServiceNameAFC = "com.apple.afc";
        public const string ServiceNameInstallation = "com.apple.mobile.installation_proxy";
        public const string ServiceNameSyslogRelay = "com.apple.syslog_relay";

        public static NLog.Logger Log { get; set; }

        internal MobileDevice()
        {
        }

        static Exception NoDevice()
        {
            return new InvalidOperationException("No device attached");
        }

        public Error Connect() { throw NoDevice(); }
        public Error Disconnect() { throw NoDevice(); }
        public Error StartSession() { throw NoDevice(); }
        public Error StopSession() { throw NoDevice(); }
        public Error Pair() { throw NoDevice(); }
        public bool IsPaired { get { throw NoDevice(); } }

        public string Name { get { throw NoDevice(); } }
        public string DeviceClass { get { throw NoDevice(); } }
        public string Identifier { get { throw NoDevice(); } }
        public string PhoneNumber { get { throw NoDevice(); } }
        public string ProductVersion { get { throw NoDevice(); } }
        public string BuildVersion { get { throw NoDevice(); } }
        public ulong ECID { get { throw NoDevice(); } }
        public string IMEI { get { throw NoDevice(); } }
        public string MEID { get { throw NoDevice(); } }
        public string WiFiMACAddress { get { throw NoDevice(); } }
        public string BluetoothMACAddress { get { throw NoDevice(); } }
        public string SerialNumber { get { throw NoDevice(); } }
        public long TotalCapacity { get { throw NoDevice(); } }
        public PHBDeviceColorVariation DeviceColor { get { throw NoDevice(); } }

        public IDictionary<object, object> InstalledApplications { get { throw NoDevice(); } }
        public object InstalledProvisioningProfiles { get { throw NoDevice(); } }
        public IDictionary<object, object> InstalledConfigurationProfiles { get { throw NoDevice(); } }

        public int StartService(string serviceName) { throw NoDevice(); }
        public Error StopService(int service) { throw NoDevice(); }
        public Error CheckDeviceCapabilities(int service, object capabilities) { throw NoDevice(); }
        public Error TransferApplication(int service, string applicationPath) { throw NoDevice(); }
        public Error InstallApplication(int service, string applicationName) { throw NoDevice(); }
        public Error UninstallApplication(int service, string applicationIdentifier) { throw NoDevice(); }
        public Error InstallConfigurationProfile(byte[] profile) { throw NoDevice(); }
        public Error UninstallConfigurationProfile(byte[] profile) { throw NoDevice(); }
        public Error InstallProvisioningProfile(MobileInstallProfile profile) { throw NoDevice(); }
        public Error UninstallProvisioningProfile(Guid uuid) { throw NoDevice(); }
    }
}
