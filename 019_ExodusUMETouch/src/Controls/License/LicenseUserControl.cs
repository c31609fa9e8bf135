/*
 * Binds a license settings model to the license screen. Init stores the model, sets which buttons
 * show and subscribes to the model's Changed event, so every change reruns OnModelChanged on the
 * UI thread. That handler has three outcomes: a restart dialog when a restart is pending, an error
 * box when the model carries an error message, or else a refresh of the status text, expiry date
 * and the continue, exit and date labels. The USB and web buttons only ask the model to fetch a
 * license, and the screen then updates through Changed. Init must run before any handler that
 * reads _model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using Exodus.UMETouch.Settings2.Model;
using Exodus.UMETouch.Dialogs.Lightbox;
using Exodus.Core;
using Exodus.Types;
using Exodus.UMETouch.Dialogs;

using Zalvetor.UFEDPermissionManager;
using Zalvetor.Exodus.UI.Controls;

using Strings = Exodus.UMETouch.Properties.Strings;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Activation;
using System.Diagnostics;
using Exodus.Core.PortIndication;
using System.Text;
using Zalvetor.Connectivity;
using System.ServiceModel;
using Zalvetor.Exodus.Devices;

namespace Exodus.UMETouch.Controls.License
{
    public partial class LicenseUserControl : System.Windows.Controls.UserControl
    {
        log4net.ILog mlog;

        /// <summary>
        /// Raised only by the continue button, after UsedContinueButton has been set to true.
        /// </summary>
        public event EventHandler LicenseGranted;

        public bool UsedContinueButton { get; set; }

        /// <summary>
        /// Null keeps the default layout. True forces the continue button visible and hides the
        /// wireless button. False hides the exit button for a license that is not usable.
        /// </summary>
        public bool? ShowNoLicenseButtons { get; private set; }

        public LicenseUserControl()
        {
            InitializeComponent();
        }

        Exodus.UMETouch.Settings2.Model.LicenseSettings _model;

        public void Init(Exodus.UMETouch.Settings2.Model.LicenseSettings model)
        {
            Init(model, null);
        }

        /// <summary>
        /// Runs OnModelChanged once for the current state before subscribing to Changed, so the
        /// screen is filled even if the model never changes.
        /// </summary>
        public void Init(Exodus.UMETouch.Settings2.Model.LicenseSettings model, bool? showNoLicenseButtons)
        {
            ShowNoLicenseButtons = showNoLicenseButtons;

            // The wireless button is hidden when the feature is off or when showNoLicenseButtons
            // is true, and nothing in this class shows it again.
            if (!WifiManager.FeatureEnabled)
            {
                btnOpenWirelessManagerDialog.Visibility = Visibility.Hidden;
            }

            if (showNoLicenseButtons != null)
            {
                if (ShowNoLicenseButtons.Value)
                {
                    btnOpenWirelessManagerDialog.Visibility = Visibility.Hidden;
                }
            }
            _model = model;

            if (_model.BtnUpdateFromWebEnabled)
            {
                mGetLicenseFromServerBtn.Visibility = Visibility.Visible;
            }
            else
            {
                mGetLicenseFromServerBtn.Visibility = Visibility.Hidden;
            }

            OnModelChanged(model);
            // The handler reads the _model field rather than the parameter, so it always acts on
            // the model stored last.
            _model.Changed += () => OnModelChanged(_model);

            mlog = log4net.LogManager.GetLogger(typeof(Exodus.UMETouch.Controls.License.LicenseUserControl));
        }

        private void OnModelChanged(LicenseSettings model)
        {
            // Dispatcher.Invoke moves the update to the UI thread, so Changed can be raised from
            // any thread, and it waits until the update has finished.
            Dispatcher.Invoke(new Action(() =>
                {
                    // Order matters here. A pending restart hides any error message, and an error
                    // message skips the status refresh, so the labels keep their earlier values.
                    if (model.RestartPending == true)
                    {
                        ShowRestartDialog();
                    }
                    else if (!string.IsNullOrEmpty(_model.ErrorMsg))
                    {
                        MessageBoxDialog messageBox = MessageBoxDialog.ShowMessageBox(App.MainWindow.DialogContainer, Strings.License_Caption_Error, _model.ErrorMsg);
                        // Closing the error box sets the unit port indicator back to disconnected.
                        messageBox.Closed += messageBox_Closed;
                    }
                    else
                    {
                        labelInvalidLicenseMessage.Visibility = Visibility.Hidden;

                        SetControlsVisibilityByLicenseStatus(_model.Value);

                        SetTillFromText();
                    }

                }));
        }

        void messageBox_Closed(LightboxDialog dialog, DialogResult result)
        {
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.PortDisconnected, PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.Unit);
        }

        /// <summary>
        /// Shows FromTB for an invalid license, TillTB for a usable one, and neither for an expired
        /// or missing one. Any other status leaves both labels as they were.
        /// </summary>
        void SetTillFromText()
        {
            if (_model.Value.LicenseStatusInfo.Status == LicenseStatus.LicenseInvalid)
            {
                TillTB.Visibility = Visibility.Hidden;
                FromTB.Visibility = Visibility.Visible;
            }
            else if (_model.Value.LicenseStatusInfo.Status == LicenseStatus.License_Usable)
            {
                TillTB.Visibility = Visibility.Visible;
                FromTB.Visibility = Visibility.Hidden;
            }
            else if (_model.Value.LicenseStatusInfo.Status == LicenseStatus.License_Expired || _model.Value.LicenseStatusInfo.Status == LicenseStatus.LicenseNotFound)
            {
                TillTB.Visibility = Visibility.Hidden;
                FromTB.Visibility = Visibility.Hidden;
            }
        }

        void ShowRestartDialog()
        {
            // Precondition: only OnModelChanged calls this, and only when RestartPending is true.
            Trace.Assert(_model.RestartPending, "RestartPending is false, but ShowRestartDialog is called");

            App.IsRestartPending = true;

            MessageBoxDialog messageBox = new MessageBoxDialog()
            {
                Caption = Strings.LicenceCtrl_RestartRequired,
                Message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired,
                Dock = DockStyle.Fill
            };

            // After the user closes the box, the application is asked to restart. A wait box with
            // button clicks ignored then stays up, so it cannot be dismissed.
            messageBox.Closed += (sender, ligthboxDialog) =>
            {
                App.RestartTheApplication();

                MessageBoxDialog messageBox_tmp = new MessageBoxDialog()
                {
                    IgnoreButtonClick = true,
                    Caption = Strings.PageRestartTheApplication_RestartingNow,
                    Message = Strings.PageRestartTheApplication_PleaseWaitRestarting,
                    Dock = DockStyle.Fill
                };

                messageBox_tmp.ShowDialog(App.MainWindow.DialogContainer);
            };
            messageBox.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void mGetLicenseFromUsbBtn_Click(object sender, EventArgs e)
        {
            _model.GetFromUsb();
        }

        private void mGetLicenseFromServerBtn_Click(object sender, EventArgs e)
        {
            _model.GetFromWeb();
        }

        private void mContinueButton_Click(object sender, EventArgs e)
        {
            UsedContinueButton = true;
            if (LicenseGranted != null)
            { LicenseGranted(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Nothing here hides labelInvalidLicenseMessage, so OnModelChanged hides it before each
        /// call and this method shows it again for a license that is not usable.
        /// </summary>
        void SetControlsVisibilityByLicenseStatus(Exodus.UMETouch.Settings2.Model.LicenseStatusInfoText statusInfo)
        {
            ShowContinueButton(statusInfo);

            ShowExpirationLabels(statusInfo.LicenseStatusInfo.ExpirationDate);

            mStatusLabel.Text = statusInfo.StatusText;

            if (statusInfo.LicenseStatusInfo.Status != LicenseStatus.License_Usable)
            {
                labelInvalidLicenseMessage.Visibility = Visibility.Visible;  
                // With a license that is not usable, the exit button is hidden when
                // ShowNoLicenseButtons is false, shown when it is null, and left unchanged when it
                // is true.
                if (ShowNoLicenseButtons != null)
                {
                    if (!ShowNoLicenseButtons.Value)
                    {
                        btnExit.Visibility = Visibility.Hidden;  
                    }
                }
                else
                {
                    btnExit.Visibility = Visibility.Visible;                            
                }  

            }

        }

        void ShowExpirationLabels(DateTime? date)
        {
            // The method returns early in the designer or when the model turns the date off. A
            // null date leaves the label unchanged, and the XAML starts it hidden.
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                return;
            }

            if (!_model.ShowExpirationDate)
            {
                return;
            }

            if (date != null)
            {
                mExpirationDateLabel.Text = date.Value.ToLongDateString();
                mExpirationDateLabel.Visibility = Visibility.Visible;                
            }
        }
        void ShowContinueButton(Exodus.UMETouch.Settings2.Model.LicenseStatusInfoText statusInfo)
        {
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                return;
            }

            // The button is kept only for an invalid license that is not a demo. For example,
            // Expired gives true and hides it, while Invalid with IsDemo false gives false and
            // leaves it unchanged.
            bool bCanHide = statusInfo.LicenseStatusInfo.Status != LicenseStatus.LicenseInvalid
                            || statusInfo.LicenseStatusInfo.IsDemo;
            
            if (bCanHide)
            {
                mContinueButton.Visibility = Visibility.Hidden;
            }

            // A true ShowNoLicenseButtons overrides the check above. Otherwise nothing here shows
            // the button again once it has been hidden.
            if (ShowNoLicenseButtons != null)
            {
                if (ShowNoLicenseButtons.Value)
                {
                    mContinueButton.Visibility = Visibility.Visible;
                }
            }
        }


        private void btnExit_Click(object sender, EventArgs e)
        {
            App.MainWindow.Close();
        }


        private void btnOpenWirelessManagerDialog_Click(object sender, EventArgs e)
        {
            var dialog = new WirelessManagerDialog();
            dialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        /// <summary>
        /// Fills and shows the installed-serials panel and the hint message. HidePcBoxMessages
        /// hides both again.
        /// </summary>
        public void ShowPcBoxMessages()
        {
            mInstalledLicensesLabel.Text = GetFormattedInstalledSerialsString();
            mMessageLabel.Text = Strings.LicenseControl_ConnectCorrectOrRetreive;
            panelInstalledLicenses.Visibility = Visibility.Visible;
            mMessageLabel.Visibility = Visibility.Visible;
        }

        private string GetFormattedInstalledSerialsString()
        {

            string ret = Strings.LicenceCtrl_NoValidSerials;
            string[] serials = LicenseHandler.Instance.GetListOfValidSerials();
            // The value 13 per serial only sets the starting capacity, and the builder grows as
            // needed.
            StringBuilder sb = new StringBuilder(serials.Length * 13);
            foreach (var serial in serials)
            {
                sb.AppendFormat("{0}, ", serial);
            }
            // Each serial adds ", ", so the last two characters are trimmed. For example, A1 and
            // B2 give "A1, B2, " and then "A1, B2". With no serials the length stays 0 and the
            // no-valid-serials text is returned.
            if (sb.Length > 2)
            {
                sb.Remove(sb.Length - 2, 2);
                ret = sb.ToString();
            }
            return ret;
        }

        public void HidePcBoxMessages()
        {
            panelInstalledLicenses.Visibility = Visibility.Hidden;
            mMessageLabel.Visibility = Visibility.Hidden;
        }
    }
}
