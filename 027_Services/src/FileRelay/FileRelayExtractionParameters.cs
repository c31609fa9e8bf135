using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Services.Interface;

namespace Services.FileRelay
{
    public class FileRelayExtractionParameters : IExtractionParameters
    {
        public FileRelayExtractionParameters()
        {
            Sources = new List<string>();
        }

        public FileRelayExtractionParameters(IEnumerable<string> sources)
        {
            Sources = new List<string>(sources);
        }
        
        public IList<string> Sources { get; private set; }

        // as only static strings
        // ReSharper disable InconsistentNaming

        public class Source
        {
            public static readonly string Accounts = "Accounts";
            public static readonly string AddressBook = "AddressBook";
            public static readonly string AppSupport = "AppSupport";
            public static readonly string AppleSupport = "AppleSupport";
            public static readonly string AppleTv = "AppleTV";
            public static readonly string Baseband = "Baseband";
            public static readonly string Bluetooth = "Bluetooth";
            public static readonly string Caches = "Caches";
            public static readonly string CoreLocation = "CoreLocation";
            public static readonly string CrashReporter = "CrashReporter";
            public static readonly string Cltm = "CLTM";
            public static readonly string DataAccess = "DataAccess";
            public static readonly string DataMigrator = "DataMigrator";
            public static readonly string Demod = "demod";
            public static readonly string DeviceOMatic = "Device-O-Matic";
            public static readonly string EmbeddedSocial = "EmbeddedSocial";
            public static readonly string FindMyiPhone = "FindMyiPhone";
            public static readonly string GameKitLogs = "GameKitLogs";
            public static readonly string HfsMeta = "HFSMeta";
            public static readonly string IoregUsbDevice = "IORegUSBDevice";
            public static readonly string itunesstored = "itunesstored";
            public static readonly string Keyboard = "Keyboard";
            public static readonly string Lockdown = "Lockdown";
            public static readonly string MapsLogs = "MapsLogs";
            public static readonly string MobileAsset = "MobileAsset";
            public static readonly string MobileBackup = "MobileBackup";
            public static readonly string MobileCal = "MobileCal";
            public static readonly string MobileDelete = "MobileDelete";
            public static readonly string MobileInstallation = "MobileInstallation";
            public static readonly string MobileMusicPlayer = "MobileMusicPlayer";
            public static readonly string MobileNotes = "MobileNotes";
            public static readonly string NandDebugInfo = "NANDDebugInfo";
            public static readonly string Network = "Network";
            public static readonly string Photos = "Photos";
            public static readonly string SafeHarbor = "SafeHarbor";
            public static readonly string SystemConfiguration = "SystemConfiguration";
            public static readonly string Tmp = "tmp";
            public static readonly string Ubiquity = "Ubiquity";
            public static readonly string UserDatabases = "UserDatabases";
            public static readonly string Varfs = "VARFS";
            public static readonly string Voicemail = "Voicemail";
            public static readonly string Vpn = "VPN";
            public static readonly string Wifi = "WiFi";
            public static readonly string WirelessAutomation = "WirelessAutomation";

            public static IEnumerable<string> GetAll(params string[] except)
            {
                var type = typeof (Source);

                var fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);

                return from field in fields
                             let value = (string) field.GetValue(null)
                             where !except.Contains(value)
                             select value;
            }
        }
    }
}
