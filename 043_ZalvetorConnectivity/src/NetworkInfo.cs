/*
 * A visible wireless network as the settings screens show it: its SSID, signal, security, the
 * stored profile that belongs to it (its name is in Profiles, empty when none) and whether the
 * interface is connected to it. GetProfileXml builds the WLAN profile that WifiManager.TryCreateProfile
 * stores for it: named after the SSID, so Connect(SsidAsString) uses it, with the network's own
 * authentication and cipher and the given key.
 */
using System;
using System.Security;
using System.Text;
using NativeWifi;

namespace Zalvetor.Connectivity
{
    public class NetworkInfo
    {
        private readonly Wlan.WlanAvailableNetwork _network;

        public NetworkInfo(Wlan.WlanAvailableNetwork network)
        {
            _network = network;
        }

        public string SsidAsString
        {
            get
            {
                var ssid = _network.dot11Ssid;
                return ssid.SSID == null ? string.Empty : Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
            }
        }

        public string DisplayName
        {
            get { return SsidAsString; }
        }

        public bool IsConnected
        {
            get { return (_network.flags & Wlan.WlanAvailableNetworkFlags.Connected) != 0; }
        }

        public bool HasProfile
        {
            get { return (_network.flags & Wlan.WlanAvailableNetworkFlags.HasProfile) != 0; }
        }

        public string Profiles
        {
            get { return _network.profileName ?? string.Empty; }
        }

        public bool SecurityEnabled
        {
            get { return _network.securityEnabled; }
        }

        /// <summary>Signal quality in percent (0 to 100).</summary>
        public int SignalStrength
        {
            get { return (int)_network.wlanSignalQuality; }
        }

        public string SignalStrengthAsString
        {
            get { return SignalStrength + "%"; }
        }

        public string GetProfileXml(string key)
        {
            string authentication, encryption;
            switch (_network.dot11DefaultAuthAlgorithm)
            {
                case Wlan.Dot11AuthAlgorithm.RSNA_PSK:
                    authentication = "WPA2PSK";
                    break;
                case Wlan.Dot11AuthAlgorithm.WPA_PSK:
                    authentication = "WPAPSK";
                    break;
                case Wlan.Dot11AuthAlgorithm.IEEE80211_SharedKey:
                    authentication = "shared";
                    break;
                default:
                    authentication = "open";
                    break;
            }

            switch (_network.dot11DefaultCipherAlgorithm)
            {
                case Wlan.Dot11CipherAlgorithm.CCMP:
                    encryption = "AES";
                    break;
                case Wlan.Dot11CipherAlgorithm.TKIP:
                    encryption = "TKIP";
                    break;
                case Wlan.Dot11CipherAlgorithm.WEP:
                case Wlan.Dot11CipherAlgorithm.WEP40:
                case Wlan.Dot11CipherAlgorithm.WEP104:
                    encryption = "WEP";
                    break;
                default:
                    encryption = "none";
                    break;
            }

            var ssid = SecurityElement.Escape(SsidAsString);
            var sharedKey = SecurityEnabled
                ? string.Format("<sharedKey><keyType>{0}</keyType><protected>false</protected><keyMaterial>{1}</keyMaterial></sharedKey>",
                    encryption == "WEP" ? "networkKey" : "passPhrase", SecurityElement.Escape(key))
                : string.Empty;

            return string.Format(
                "<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">" +
                "<name>{0}</name><SSIDConfig><SSID><name>{0}</name></SSID></SSIDConfig>" +
                "<connectionType>ESS</connectionType><connectionMode>manual</connectionMode>" +
                "<MSM><security><authEncryption><authentication>{1}</authentication><encryption>{2}</encryption>" +
                "<useOneX>false</useOneX></authEncryption>{3}</security></MSM></WLANProfile>",
                ssid, authentication, encryption, sharedKey);
        }
    }

    /// <summary>
    /// A made-up network with the given SSID and signal, which the designer shows in place of real
    /// ones.
    /// </summary>
    public class DemoNetworkInfo : NetworkInfo
    {
        public DemoNetworkInfo(string ssid, int signalStrength)
            : base(new Wlan.WlanAvailableNetwork { dot11Ssid = Wlan.Dot11Ssid.FromString(ssid), wlanSignalQuality = (uint)signalStrength })
        {
        }
    }
}
