using NativeWifi;
using Xunit;

namespace Zalvetor.Connectivity.Tests
{
    public class WifiManagerTests
    {
        private static NetworkInfo SecuredNetwork(string ssid)
        {
            return new NetworkInfo(new Wlan.WlanAvailableNetwork
            {
                dot11Ssid = Wlan.Dot11Ssid.FromString(ssid),
                securityEnabled = true,
                dot11DefaultAuthAlgorithm = Wlan.Dot11AuthAlgorithm.RSNA_PSK,
                dot11DefaultCipherAlgorithm = Wlan.Dot11CipherAlgorithm.CCMP
            });
        }

        [Fact]
        public void PollReportsTheWirelessInterfaceAndItsNetworks()
        {
            WirelessStatusInfo status = null;
            WifiManager.Instance.WirelessPeriodicStatusNotification += info => status = info;

            WifiManager.Instance.StartPeriodicRadioNotifications();

            // The one interface there is has its radio off: it is found, but sees no network.
            Assert.Equal(RadioStatuses.On, status.RadioStatus);
            Assert.Empty(status.AvailableNetworks);
            Assert.Null(status.ConnectedNetwork);
        }

        [Fact]
        public void CreatedProfileHoldsTheKeyUntilAFailedConnectDeletesIt()
        {
            var network = SecuredNetwork("Kiosk & Co");
            Assert.True(WifiManager.Instance.TryCreateProfile(network.GetProfileXml("secret<1>")));
            Assert.Equal("secret<1>", WifiManager.Instance.GetEncryptedPassPhraseOfExistingProfile(network.SsidAsString));

            WifiManager.Instance.Connect(network.SsidAsString);

            Assert.Equal(string.Empty, WifiManager.Instance.GetEncryptedPassPhraseOfExistingProfile(network.SsidAsString));
        }

        [Fact]
        public void ConnectToAnUnknownNetworkAndABadProfileFailQuietly()
        {
            WifiManager.Instance.Connect("unknown network");

            Assert.False(WifiManager.Instance.TryCreateProfile("<WLANProfile"));
            Assert.Equal(string.Empty, WifiManager.Instance.GetEncryptedPassPhraseOfExistingProfile("unknown network"));
        }
    }
}
