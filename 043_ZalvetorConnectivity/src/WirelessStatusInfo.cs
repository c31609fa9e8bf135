using System.Collections.Generic;

namespace Zalvetor.Connectivity
{
    /// <summary>
    /// One poll's snapshot: the radio state, the visible networks (one per SSID, null when they
    /// could not be listed) and the connected network, or null.
    /// </summary>
    public class WirelessStatusInfo
    {
        public WirelessStatusInfo(RadioStatuses radioStatus)
            : this(radioStatus, null, null)
        {
        }

        public WirelessStatusInfo(RadioStatuses radioStatus, List<NetworkInfo> availableNetworks, NetworkInfo connectedNetwork)
        {
            RadioStatus = radioStatus;
            AvailableNetworks = availableNetworks;
            ConnectedNetwork = connectedNetwork;
        }

        public RadioStatuses RadioStatus { get; private set; }

        public List<NetworkInfo> AvailableNetworks { get; private set; }

        public NetworkInfo ConnectedNetwork { get; private set; }
    }
}
