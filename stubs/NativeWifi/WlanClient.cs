// Stand-in for NativeWifi.WlanClient, the wlanapi.dll client of the NativeWifi wrapper. There is no
// Wi-Fi stack here: the client reports one wireless interface whose radio is off, so it sees no
// network and a connect fails as wlanapi fails it (ERROR_NDIS_DOT11_POWER_STATE_INVALID). Profiles
// are kept, by the name inside their XML, for as long as the process runs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace NativeWifi
{
    public class WlanClient
    {
        private const int ErrorPowerStateInvalid = unchecked((int)0x80342002);
        private const int ErrorNotFound = 1168;

        private static WlanClient _instance;

        public static WlanClient Instance
        {
            get { return _instance ?? (_instance = new WlanClient()); }
        }

        private WlanClient()
        {
            Interfaces = new[] { new WlanInterface() };
        }

        public WlanInterface[] Interfaces { get; private set; }

        public class WlanInterface
        {
            private readonly Dictionary<string, string> _profiles = new Dictionary<string, string>();

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                return new Wlan.WlanAvailableNetwork[0];
            }

            public string GetProfileXml(string profileName)
            {
                string xml;
                if (!_profiles.TryGetValue(profileName, out xml))
                {
                    throw new Win32Exception(ErrorNotFound);
                }
                return xml;
            }

            public void SetProfile(Wlan.WlanProfileFlags flags, string profileXml, bool overwrite)
            {
                var document = new XmlDocument();
                document.LoadXml(profileXml);
                var name = document.DocumentElement["name"];
                if (name == null || (!overwrite && _profiles.ContainsKey(name.InnerText)))
                {
                    throw new Win32Exception(ErrorNotFound);
                }
                _profiles[name.InnerText] = profileXml;
            }

            public void DeleteProfile(string profileName)
            {
                if (!_profiles.Remove(profileName))
                {
                    throw new Win32Exception(ErrorNotFound);
                }
            }

            public void Connect(Wlan.WlanConnectionMode connectionMode, Wlan.Dot11BssType bssType, string profile)
            {
                throw new Win32Exception(ErrorPowerStateInvalid);
            }

            public void Disconnect()
            {
            }
        }
    }
}
