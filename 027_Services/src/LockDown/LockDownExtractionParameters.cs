using System.Collections.Generic;
using Services.Interface;

namespace Services.LockDown
{
    public class LockDownExtractionParameters : IExtractionParameters
    {
        public LockDownExtractionParameters(IEnumerable<string> values, IEnumerable<string> domains)
        {
            Values = new List<string>(values);
            Domains = new List<string>(domains);
        }

        /// <summary>
        /// Keys read from the global domain.
        /// </summary>
        public IList<string> Values { get; private set; }

        /// <summary>
        /// Domains read whole.
        /// </summary>
        public IList<string> Domains { get; private set; }

        public static readonly string[] KnownValues =
        {
            "DeviceName", "DeviceClass", "ProductType", "ProductVersion", "BuildVersion", "HardwareModel",
            "ModelNumber", "RegionInfo", "SerialNumber", "UniqueDeviceID", "InternationalMobileEquipmentIdentity",
            "MobileEquipmentIdentifier", "PhoneNumber", "WiFiAddress", "BluetoothAddress", "BasebandVersion",
            "FirmwareVersion", "CPUArchitecture", "ActivationState", "TimeZone",
        };

        public static readonly string[] KnownDomains =
        {
            "com.apple.disk_usage", "com.apple.mobile.battery", "com.apple.mobile.iTunes",
            "com.apple.mobile.internal", "com.apple.mobile.wireless_lockdown", "com.apple.international",
            "com.apple.mobile.data_sync", "com.apple.mobile.software_behavior", "com.apple.mobile.restriction",
            "com.apple.mobile.user_preferences", "com.apple.mobile.backup", "com.apple.mobile.debug",
        };
    }
}
