/*
 * Shows the wireless networks reported by WifiManager as touch buttons and drives connect and
 * disconnect for the network the user picks. After Load, WifiManager's periodic status reports
 * arrive in UpdateUiWithPeriodicInfo. That method refreshes the list, ends a pending operation
 * once the reported connection state matches it, and writes the status line. The connect button
 * takes one of three paths: it disconnects, it creates a profile for an open network and connects,
 * or it opens a password dialog whose Closed handler creates the profile and connects. The flags
 * _isTryingToConnect and _isTryingToDisconnect are the state these paths share: the Start methods
 * set them and the periodic handler clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Connectivity;
using Zalvetor.Exodus.UI.Controls;
using log4net;

namespace Exodus.UMETouch.Controls
{
    public partial class WifiManagerCtrl : UserControl
    {
        #region Private fields

        /// <summary>
        /// Prefilled into the password box when the network already has a stored profile.
        /// passwordDialog_Closed treats input equal to this text as "keep the stored profile" and
        /// connects without creating a new one, so a typed password identical to this text would
        /// not be stored.
        /// </summary>
        private const String DUMMY_PASSWORD_TEXT = "========";

        /// <summary>
        /// Singleton through which profiles are created, connections and disconnections are
        /// requested, and periodic status reports are received.
        /// </summary>
        private readonly WifiManager _wifiMgr;

        /// <summary>
        /// At most one of the two flags is set. StartConnect and StartDisconnect each set one and
        /// clear the other, and IsLongRunningOperationComplete clears whichever one a periodic
        /// report shows as finished. While either is set the board is disabled and the status line
        /// keeps the Connecting or Disconnecting text.
        /// </summary>
        private Boolean _isTryingToConnect;
        private Boolean _isTryingToDisconnect;
        /// <summary>
        /// Reset on every connect click; while it is set, the periodic update shows the
        /// incorrect-password message instead of the normal status.
        /// </summary>
        private Boolean _incorrectPasswordEntered;

        #endregion

        #region Ctor

        /// <summary>
        /// InitializeComponent must run first because the rest of the constructor touches controls
        /// it creates. The formatter makes each board button show name and signal strength.
        /// WifiManager is only subscribed to in Load, so constructing the control starts no
        /// notifications.
        /// </summary>
        public WifiManagerCtrl()
        {
            InitializeComponent();
            Load += WifiManagerCtrl_Load;

            tsButtonsBoardWifiNetworks.CustomFormatter = new NetworkInfoFormatter();

            tsButtonsBoardWifiNetworks.ItemSelected += tsButtonsBoard1_ItemSelected;
            AdaptResolutions();

            _wifiMgr = WifiManager.Instance;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// In the designer no WifiManager work is done, and four demo networks with signal values
        /// 20 to 80 fill the board so the layout can be judged. At runtime the handler is attached
        /// before notifications are started, so every report reaches UpdateUiWithPeriodicInfo.
        /// </summary>
        private void WifiManagerCtrl_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                var networkInfo = new List<NetworkInfo>
                                      {
                                          new DemoNetworkInfo("wifi 1", 20),
                                          new DemoNetworkInfo("wifi 2", 40),
                                          new DemoNetworkInfo("wifi 3", 60),
                                          new DemoNetworkInfo("wifi 4", 80),
                                      };

                UpdateNetworksBoard(networkInfo);
            }

            else
            {
                _wifiMgr.WirelessPeriodicStatusNotification += UpdateUiWithPeriodicInfo;
                _wifiMgr.StartPeriodicRadioNotifications();
            }
        }

        /// <summary>
        /// Does nothing without a selection, and the first selected item decides the branch. A
        /// network that is connected, or any network while a connect is pending, is disconnected,
        /// so the same button cancels a pending connect. An open network gets a profile and a
        /// connect. A secured network gets the password prompt, and the rest happens in
        /// passwordDialog_Closed. Exceptions are only logged.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if (tsButtonsBoardWifiNetworks.SelectedItems.Count > 0)
                {
                    _incorrectPasswordEntered = false;
                    var selectedItem = tsButtonsBoardWifiNetworks.SelectedItems[0] as NetworkInfo;
                    if (selectedItem.IsConnected || _isTryingToConnect)
                    {
                        StartDisconnect();
                    }
                    else if (!selectedItem.SecurityEnabled)
                    {
                        // An open network needs no key, so the profile is built with an empty
                        // password; if WifiManager rejects it, no connection is attempted.
                        var profileXml = selectedItem.GetProfileXml(String.Empty);

                        if (!_wifiMgr.TryCreateProfile(profileXml))
                        {
                            ShowInvalidProfileError();
                        }

                        else
                        {
                            StartConnect(selectedItem);
                        }
                    }
                    else
                    {
                        // HasProfile only decides whether the box is prefilled; the entered text
                        // comes back through the dialog's Closed event.
                        ShowPasswordDialog(selectedItem.HasProfile);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error on btnConnect_Click", ex);
            }
        }

        /// <summary>
        /// Shown in the main window's dialog container whenever WifiManager refuses a generated
        /// profile, on both the open-network and the password path.
        /// </summary>
        private void ShowInvalidProfileError()
        {
            var connectionFailurDialog = new MessageBoxDialog
            {
                Caption = Strings.Wifi_FailedToConnectDialogCaption,
                Message = Strings.Wifi_FailedToConnectDialogMessage
            };
            connectionFailurDialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        /// <summary>
        /// Builds the password prompt and routes its result to passwordDialog_Closed through the
        /// Closed event.
        /// </summary>
        private void ShowPasswordDialog(Boolean passwordIsStored)
        {
            var passwordDialog = new UserTextDialog();
            passwordDialog.RoundDialogWidth = 550;
            passwordDialog.Caption = Strings.Wifi_PasswordDialogCaption;
            passwordDialog.Message = Strings.Wifi_PasswordDialogMessage;
            passwordDialog.Mask = 0x100F;
            passwordDialog.AdditionalChars = @"~!@#$%^&*()_+-={}[]|?/><'\.,";
            passwordDialog.DefaultInputText = String.Empty;
            if (passwordIsStored)
            {
                passwordDialog.DefaultInputText = DUMMY_PASSWORD_TEXT;
            }

            var passLengthValidationMessage = Strings.Wifi_IncorrectPasswordLength;
            // Both limits share one message, so a 4-character entry and a 64-character entry
            // produce the same error text.
            passwordDialog.MinLength = 5;
            passwordDialog.MaxLength = 63;
            passwordDialog.MinLengthError = passLengthValidationMessage;
            passwordDialog.MaxLengthError = passLengthValidationMessage;

            passwordDialog.Closed += passwordDialog_Closed;
            passwordDialog.ShowContained(this);
        }

        private String GetPasswordFromProfile(NetworkInfo selectedNetwork)
        {
            var password = String.Empty;

            if (selectedNetwork.HasProfile)
            {
                password = _wifiMgr.GetEncryptedPassPhraseOfExistingProfile(selectedNetwork.Profiles);
            }

            return password;
        }

        /// <summary>
        /// Cancel ends the flow with nothing changed. Otherwise the current board selection is
        /// used. If the input differs from DUMMY_PASSWORD_TEXT, a profile with that key is created
        /// first, and a rejected profile stops the flow before connecting. Input equal to
        /// DUMMY_PASSWORD_TEXT skips profile creation and connects by SSID straight away.
        /// </summary>
        private void passwordDialog_Closed(Control dialog, String input, DialogResult result)
        {
            try
            {
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                if (tsButtonsBoardWifiNetworks.SelectedItems.Count > 0)
                {
                    var profileXml = String.Empty;
                    var selectedItem = tsButtonsBoardWifiNetworks.SelectedItems[0] as NetworkInfo;

                    if (DUMMY_PASSWORD_TEXT != input)
                    {
                        profileXml = selectedItem.GetProfileXml(input);

                        if (!_wifiMgr.TryCreateProfile(profileXml))
                        {
                            ShowInvalidProfileError();
                            return;
                        }
                    }

                    StartConnect(selectedItem);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error on passwordDialog_Closed", ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                Control parent = Parent;
                LightboxDialog dialogContainer = parent as LightboxDialog;

                while (dialogContainer == null && parent != null)
                {
                    parent = parent.Parent;
                    dialogContainer = parent as LightboxDialog;
                }

                if (dialogContainer != null)
                    dialogContainer.Close();
            }
            catch (Exception ex)
            {
                _log.Error("Error on btnClose_Click", ex);
            }
        }

        /// <summary>
        /// Any selection enables the connect button and relabels it for the branch btnConnect_Click
        /// will take. The item must be a NetworkInfo, because SetConnectionButtonTextBySelectedItem
        /// reads it without a null check.
        /// </summary>
        private void tsButtonsBoard1_ItemSelected(object selectedItem)
        {
            btnConnect.Enabled = true;
            SetConnectionButtonTextBySelectedItem(selectedItem as NetworkInfo);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rescales the designer layout for low-resolution screens: the table and its children
        /// relative to this control, and the progress bar relative to its group box.
        /// </summary>
        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableMain }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { btnConnect, groupBoxNetworks, groupBoxStatus }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { progressBarWorking }, groupBoxStatus);
            LowResSupport.AdaptTsButtonBoard(tsButtonsBoardWifiNetworks);
            LowResSupport.AdaptSizes(new Control[] { labelStatus });
        }

        /// <summary>
        /// Marks a connect as pending, shows the progress bar and the Connecting text, then asks
        /// WifiManager to connect by SSID. The operation ends only when a later periodic report
        /// lists a connected network. Precondition: the board has a selection, since
        /// IndicateLongOperationStart reads SelectedItems[0].
        /// </summary>
        private void StartConnect(NetworkInfo selectedNetwork)
        {
            _log.Debug("Trying to connect to " + selectedNetwork.SsidAsString);
            _isTryingToConnect = true;
            _isTryingToDisconnect = false;
            IndicateLongOperationStart();

            SetWirelessStatusText(Strings.Wifi_Connecting);
            _wifiMgr.Connect(selectedNetwork.SsidAsString);
        }

        /// <summary>
        /// Mirror of StartConnect. The disconnect names no network, and it ends when a periodic
        /// report shows no connected network.
        /// </summary>
        private void StartDisconnect()
        {
            _log.Debug("Disconnect started");
            _isTryingToDisconnect = true;
            _isTryingToConnect = false;
            IndicateLongOperationStart();

            SetWirelessStatusText(Strings.Wifi_Disconnecting);
            _wifiMgr.Disconnect();
        }

        /// <summary>
        /// Decides from one periodic report whether the pending operation has finished, and clears
        /// its flag if so. Any connected network completes a connect, whatever its SSID, and a
        /// report with no connected network completes a disconnect. Example: after StartConnect, a
        /// report with ConnectedNetwork null returns false and keeps the flag; the next report with
        /// a network returns true. With neither flag set it returns false.
        /// </summary>
        private Boolean IsLongRunningOperationComplete(NetworkInfo connectedNetwork)
        {
            Boolean isComplete = false;
            _log.DebugFormat("IsLongRunningOperationComplete? _isTryingToConnect:{0}, connectedNetwork: {1}",
                _isTryingToConnect.ToString(),
                (connectedNetwork == null) ? String.Empty : connectedNetwork.SsidAsString);

            if (_isTryingToConnect && null != connectedNetwork)
            {
                _isTryingToConnect = false;
                isComplete = true;
            }
            else if (_isTryingToDisconnect && null == connectedNetwork)
            {
                _isTryingToDisconnect = false;
                isComplete = true;
            }

            _log.DebugFormat("IsLongRunningOperationComplete result: {0}", isComplete);
            return isComplete;
        }

        /// <summary>
        /// log4net hands back the same logger for the same name, so this control logs under the
        /// shared name WifiManager.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger("WifiManager");

        /// <summary>
        /// Runs for each WifiManager status report. With the radio off, only the status text
        /// changes. With it on, the method ends a finished operation, rebuilds the board when
        /// WasNetworksCollectionChanged says so, selects the connected network if nothing is
        /// selected, and then sets the status line.
        /// </summary>
        private void UpdateUiWithPeriodicInfo(WirelessStatusInfo periodicInfo)
        {
            _log.Debug("PeriodicInfo update " + DateTime.Now.ToShortTimeString());
            if (periodicInfo.RadioStatus == RadioStatuses.Radio_On)
            {
                if (IsLongRunningOperationComplete(periodicInfo.ConnectedNetwork))
                {
                    _log.Debug("IndicateLongOperationEnd");
                    IndicateLongOperationEnd();
                }

                if (WasNetworksCollectionChanged(periodicInfo.AvailableNetworks))
                {
                    _log.Debug("UpdateNetworksBoard");
                    UpdateNetworksBoard(periodicInfo.AvailableNetworks);
                }

                // Auto-selection happens only when nothing is selected, so it never overrides the
                // user's choice. The board then jumps to the page that holds the connected
                // network, and an index of -1 leaves the page alone.
                if (tsButtonsBoardWifiNetworks.SelectedItems.Count == 0 && periodicInfo.ConnectedNetwork != null)
                {
                    tsButtonsBoardWifiNetworks.Select(periodicInfo.ConnectedNetwork);
                    var index = tsButtonsBoardWifiNetworks.GetPageIndex(periodicInfo.ConnectedNetwork);
                    if (index > -1)
                    {
                        tsButtonsBoardWifiNetworks.CurrentPage = index;
                    }
                }

                // Status priority: the incorrect-password text comes first. During a connect or
                // disconnect, the text set by the Start method is left untouched. When idle, the
                // radio text is written and then replaced by the connected text if a network is
                // connected.
                if (_incorrectPasswordEntered)
                {
                    SetWirelessStatusText(Strings.Wifi_IncorrectPassword);
                }

                else if (!_isTryingToConnect && !_isTryingToDisconnect)
                {
                    if (periodicInfo.RadioStatus == RadioStatuses.Radio_Off 
                        || periodicInfo.AvailableNetworks.Count == 0)
                    {
                        SetWirelessStatusText(Strings.Wifi_RadioOff_Notification);
                    }
                    else 
                    {
                        SetWirelessStatusText(Strings.Wifi_RadioOn_Notification);
                    }

                    // Written after the radio text so it wins; the badge marks the connected
                    // network's button.
                    if (periodicInfo.ConnectedNetwork != null)
                    {
                        SetWirelessStatusText(Strings.Wifi_ConnectedTo + periodicInfo.ConnectedNetwork.SsidAsString);
                        tsButtonsBoardWifiNetworks.ShowBadge(periodicInfo.ConnectedNetwork);
                    }
                }
            }
            else
            {
                SetWirelessStatusText(Strings.Wifi_RadioOff_Notification);
            }
        }

        /// <summary>
        /// Its result decides whether UpdateUiWithPeriodicInfo replaces the board items, and
        /// networks are compared by SSID. A count that differs from the board's returns true at
        /// once. An empty report skips the loop and returns true, so the board is refilled with the
        /// empty list.
        /// </summary>
        private Boolean WasNetworksCollectionChanged(List<NetworkInfo> updatedNetworksList)
        {
            var found = false;
            
            foreach (var updatedItem in updatedNetworksList)
            {
                found = false;

                if (((ICollection)tsButtonsBoardWifiNetworks.Items).Count != updatedNetworksList.Count)
                {
                    return true;
                }

                foreach (NetworkInfo currItem in tsButtonsBoardWifiNetworks.Items)
                {
                    if (currItem.SsidAsString == updatedItem.SsidAsString)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return true;
                }
            }

            return updatedNetworksList.Count == 0;
        }

        private void IndicateLongOperationEnd()
        {
            ToggleLongOperationControlsState(false);
        }

        /// <summary>
        /// Relabels the button for the current selection before locking the board, so during a
        /// connect it reads Disconnect and can cancel. Requires a selection.
        /// </summary>
        private void IndicateLongOperationStart()
        {
            SetConnectionButtonTextBySelectedItem(tsButtonsBoardWifiNetworks.SelectedItems[0] as NetworkInfo);
            ToggleLongOperationControlsState(true);
        }

        /// <summary>
        /// Replaces the board items while keeping the user's view. The selection and page are read
        /// before Items is assigned and reapplied afterwards, with the selection matched by SSID
        /// rather than object identity. A null list hides the board instead of clearing it.
        /// </summary>
        private void UpdateNetworksBoard(List<NetworkInfo> updatedNetworksList)
        {
            if (null != updatedNetworksList)
            {
                tsButtonsBoardWifiNetworks.Visible = true;

                var selectedItems = tsButtonsBoardWifiNetworks.SelectedItems;
                var currentPage = tsButtonsBoardWifiNetworks.CurrentPage;


                tsButtonsBoardWifiNetworks.Items = updatedNetworksList;
                foreach (var selected in selectedItems)
                {
                    foreach (var newItem in tsButtonsBoardWifiNetworks.Items)
                    {
                        var selectedNetwork = selected as NetworkInfo;
                        var newNetwork = newItem as NetworkInfo;

                        if (newNetwork.SsidAsString == selectedNetwork.SsidAsString)
                            tsButtonsBoardWifiNetworks.Select(newItem);
                    }
                }
                if (tsButtonsBoardWifiNetworks.PagesCount > currentPage)
                {
                    tsButtonsBoardWifiNetworks.CurrentPage = currentPage;
                }
            }
            else
            {
                tsButtonsBoardWifiNetworks.Visible = false;
            }
        }

        /// <summary>
        /// The board is locked while an operation runs, so the selection the operation relies on
        /// can't change. The connect button stays enabled so it can cancel, and it is disabled only
        /// when nothing is selected.
        /// </summary>
        private void ToggleLongOperationControlsState(Boolean isOperationInProgress)
        {
            progressBarWorking.Visible = isOperationInProgress;
            progressBarWorking.Enabled = progressBarWorking.Visible;
            tsButtonsBoardWifiNetworks.Enabled = !isOperationInProgress;

            if (tsButtonsBoardWifiNetworks.SelectedItems.Count == 0)
            {
                btnConnect.Enabled = false;
            }
        }

        /// <summary>
        /// Uses the same test as btnConnect_Click, so the label always names the action a click
        /// would take.
        /// </summary>
        private void SetConnectionButtonTextBySelectedItem(NetworkInfo selectedItem)
        {
            if (selectedItem.IsConnected || _isTryingToConnect)
            {
                btnConnect.Text = Strings.Wifi_BtnDisconnect;
            }
            else
            {
                btnConnect.Text = Strings.Wifi_BtnConnect;
            }
        }

        private void SetWirelessStatusText(String newStatus)
        {
            labelStatus.Text = newStatus;
        }

        #endregion

        /// <summary>
        /// Every board button gets the same image and text built from the localized signal-strength
        /// format, filled with the display name and signal strength. An item of another type shows
        /// its type name instead, so the mismatch is visible on screen.
        /// </summary>
        private class NetworkInfoFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(Object item, out String text, out Image image)
            {
                text = String.Empty;

                var networkInfo = item as NetworkInfo;

                if (null != networkInfo)
                {
                    text = String.Format(Strings.WifiManagerCtrl_SignalStrength_Format, networkInfo.DisplayName,
                                         networkInfo.SignalStrengthAsString);
                }
                else
                {
                    text = item.GetType().ToString() + " is not of type NetworkInfo";
                }

                image = Properties.Resources.btn_filesystem;
            }
        }
    }
}
