/*
 * Tracks the connected Wi-Fi network. The first read of Value subscribes to WifiManager's periodic
 * status notification and starts it; each notification then replaces Value with the reported
 * network, or null when none is connected. Dispose detaches the handler.
 */
using Zalvetor.Connectivity;
using Exodus.Types;
using Exodus.UMETouch.Properties;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class ConnectedWifiNetwork : ExodusSettings2.SettingsValue<NetworkInfo>
    {
        public override bool Visible
        {
            get
            {
                return WifiManager.FeatureEnabled && !UfedWithHub;
            }
        }

        private WifiManager mWifiManager;

        public override NetworkInfo Value
        {
            get
            {
                // Subscription happens on first read rather than at construction; after Dispose
                // clears the field, a later read subscribes again.
                if (mWifiManager == null)
                {
                    mWifiManager = WifiManager.Instance;
                    mWifiManager.WirelessPeriodicStatusNotification += mWifiManager_WirelessPeriodicStatusNotification;
                    mWifiManager.StartPeriodicRadioNotifications();
                }

                return base.Value;
            }

            set
            {
                base.Value = value;
            }
        }

        void mWifiManager_WirelessPeriodicStatusNotification(WirelessStatusInfo obj)
        {
            Value = obj.ConnectedNetwork == null ? null : obj.ConnectedNetwork;
        }

        public override void Dispose()
        {
            base.Dispose();

            if (mWifiManager != null)
            {
                mWifiManager.WirelessPeriodicStatusNotification -= mWifiManager_WirelessPeriodicStatusNotification;
                mWifiManager = null;
            }
        }
    }
}
