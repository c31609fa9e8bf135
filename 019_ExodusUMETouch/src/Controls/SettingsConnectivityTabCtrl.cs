/*
 * Reflects wireless radio status and opens a wireless manager dialog. On Load, outside design mode
 * and only when the Wi-Fi feature is enabled, it subscribes to periodic status events and starts
 * them. Each event shows or hides an off-warning and enables or disables the manager button. The
 * button starts disabled, so it stays disabled until a notification reports the radio On, and it
 * never becomes enabled when the feature is off.
 */
using System;
using Zalvetor.Connectivity;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Dialogs.Lightbox;

namespace Exodus.UMETouch.Controls
{
    public partial class SettingsConnectivityTabCtrl : System.Windows.Forms.UserControl
    {
        #region Constructor

        public SettingsConnectivityTabCtrl()
        {
            InitializeComponent();

            // The wireless setup is done in Load rather than here because DesignMode is not yet
            // reliable inside a constructor.
            this.Load += new EventHandler(SettingsConnectivityTabCtrl_Load);

        }

        #endregion

        #region Data Members

        #endregion

        #region Overridden Functions

        #endregion

        #region Event Handlers

        void SettingsConnectivityTabCtrl_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            if (WifiManager.FeatureEnabled == true)
            {
                // Subscribe to the Wireless manager events.
                WifiManager.Instance.WirelessPeriodicStatusNotification += WirelessPeriodicStatusNotification;
                this.Disposed += (s, a) => WifiManager.Instance.WirelessPeriodicStatusNotification -= WirelessPeriodicStatusNotification;

                // Init the wireless peridic status notifications
                WifiManager.Instance.StartPeriodicRadioNotifications();
            }
        }

        /// <summary>
        /// Wireless status notification callback
        /// </summary>
        /// <param name="periodicInfo"></param>
        private void WirelessPeriodicStatusNotification(WirelessStatusInfo periodicInfo)
        {
            // Every status other than On is treated as off.
            if (periodicInfo.RadioStatus == RadioStatuses.On)
            {
                // Hide the warning label
                labelWirelessLanStatusNotification.Visible = false;

                // Enable the manager button
                btnOpenWirelessManager.Enabled = true;
            }
            else
            {
                // Set the wireless off notification
                labelWirelessLanStatusNotification.Text = Strings.Wifi_RadioOff_Notification;

                // Show the warning label
                labelWirelessLanStatusNotification.Visible = true;

                // Disable the manager button
                btnOpenWirelessManager.Enabled = false;
            }
        }

        private void btnOpenWirelessManager_Click(object sender, EventArgs e)
        {
            WirelessManagerDialog frmWirelessManager = new WirelessManagerDialog();
            // ShowDialog is modal and blocks this handler until the manager dialog closes.
            frmWirelessManager.ShowDialog(App.MainWindow.DialogContainer);
        }

        #endregion

        #region Methods

        #endregion

        #region Helper Functions

        #endregion
    }
}
