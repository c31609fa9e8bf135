/*
 * A button that mirrors the wireless radio state and signal strength of the connected network. It
 * subscribes to the periodic status notifications of WifiManager when the feature is enabled. Each
 * notification goes through UpdateState, which sets the read-only properties the template binds to
 * and collapses the control whenever the radio is not on.
 */
using System.Windows;
using System.Windows.Controls;
using Zalvetor.Connectivity;

namespace Exodus.Controls.Controls
{
    public class WifiIndicator : Button
    {
        #region Dependency properties

        /// <summary>
        /// The keys are private and the setters protected, so only this class and its subclasses
        /// can change the values.
        /// </summary>
        private static readonly DependencyPropertyKey SignalStrengthPercentagePropertyKey = DependencyProperty.RegisterReadOnly("SignalStrengthPercentage", typeof(uint), typeof(WifiIndicator), new FrameworkPropertyMetadata(default(uint), FrameworkPropertyMetadataOptions.None));
        public static readonly DependencyProperty SignalStrengthPercentageProperty = SignalStrengthPercentagePropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey RadioStatusPropertyKey = DependencyProperty.RegisterReadOnly("RadioStatus", typeof(RadioStatuses), typeof(WifiIndicator), new FrameworkPropertyMetadata(RadioStatuses.On, FrameworkPropertyMetadataOptions.None));
        public static readonly DependencyProperty RadioStatusProperty = RadioStatusPropertyKey.DependencyProperty;

        public uint SignalStrengthPercentage
        {
            get { return (uint)GetValue(SignalStrengthPercentageProperty); }
            protected set { SetValue(SignalStrengthPercentagePropertyKey, value); }
        }

        public RadioStatuses RadioStatus
        {
            get { return (RadioStatuses)GetValue(RadioStatusProperty); }
            protected set { SetValue(RadioStatusPropertyKey, value); }
        }

        #endregion

        static WifiIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WifiIndicator), new FrameworkPropertyMetadata(typeof(WifiIndicator)));
        }

        public WifiIndicator()
        {
            SignalStrengthPercentage = 0;

            // When the feature is disabled there is no subscription, and the radio is reported
            // Off, so the indicator stays collapsed.
            if (WifiManager.FeatureEnabled) // Then WiFi is supported on this machine
            {
                RadioStatus = RadioStatuses.On;

                // Subscribes before starting the notifications, so the first periodic status is
                // not missed.
                WifiManager.Instance.WirelessPeriodicStatusNotification += UpdateState;
                WifiManager.Instance.StartPeriodicRadioNotifications();

                // Follows the status only while the control is in a live visual tree.
                Loaded += (s, e) =>
                {
                    WifiManager.Instance.WirelessPeriodicStatusNotification -= UpdateState;
                    WifiManager.Instance.WirelessPeriodicStatusNotification += UpdateState;
                };
                Unloaded += (s, e) => WifiManager.Instance.WirelessPeriodicStatusNotification -= UpdateState;
            }
            else
            { RadioStatus = RadioStatuses.Off; }

            // Updates the Icon initial status
            UpdateState(new WirelessStatusInfo(RadioStatus));
        }

        private void UpdateState(WirelessStatusInfo periodicInfo)
        {
            RadioStatus = periodicInfo.RadioStatus;

            // With no connected network the strength falls back to 0.
            if (periodicInfo.ConnectedNetwork != null)
                SignalStrengthPercentage = (uint)periodicInfo.ConnectedNetwork.SignalStrength;
            else
                SignalStrengthPercentage = 0;

            // Shown only when the radio is On, otherwise collapsed.
            this.Visibility = RadioStatus == RadioStatuses.On ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
