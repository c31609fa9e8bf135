/*
 * Connects a license settings model to the licence screen. Init stores the model, sets which
 * buttons are visible, draws the current state once and then subscribes to the model's Changed
 * event; the Disposed handler removes that subscription again. Each change is drawn on the UI
 * thread through GUI: a pending restart shows the restart prompt, a non-empty error shows a
 * message box, and otherwise the labels and buttons are set from the status. The buttons call back
 * into the model or raise LicenseGranted, and callers use ShowPcBoxMessages and HidePcBoxMessages
 * to switch the installed-serials panels.
 */
using System;
using System.Text;
using System.Diagnostics;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.PortIndication;
using Exodus.Types;
using Exodus.UMETouch.Settings2.Model;
using log4net;

namespace Exodus.UMETouch.Dialogs.Lightbox
{

    public partial class LicenseCtrl : System.Windows.Forms.UserControl
    {
        private ILog mlog;
        /// <summary>
        /// Assigned by Init and read by every handler, so Init must run before any button or model
        /// event is handled.
        /// </summary>
        private LicenseSettings _model;

        /// <summary>
        /// Raised only by the Continue button; with no subscribers the click only sets
        /// UsedContinueButton.
        /// </summary>
        public event EventHandler LicenseGranted;

        // Handles the "Continue" button click, to prevent exiting the application
        // by clicking the 'X' button
        public bool UsedContinueButton { get; set; }
        /// <summary>
        /// Null means no override. A value is ANDed into the wireless and Continue button
        /// visibility and sets the Exit button visibility directly.
        /// </summary>
        public bool? ShowNoLicenseButtons { get; private set; }

        public LicenseCtrl()
        {
            InitializeComponent();
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode()) return;
        }

        public void Init(LicenseSettings model)
        {
            Init(model, null);
        }
        /// <summary>
        /// The wireless button needs the WifiManager feature and, when a value is given, that value
        /// too; for example, feature enabled with false gives a hidden button.
        /// </summary>
        public void Init(LicenseSettings model, bool? showNoLicenseButtons)
        {
            ShowNoLicenseButtons = showNoLicenseButtons;
            btnOpenWirelessManagerDialog.Visible = Zalvetor.Connectivity.WifiManager.FeatureEnabled;
            if ( showNoLicenseButtons != null )
            {
                btnOpenWirelessManagerDialog.Visible &= ShowNoLicenseButtons.Value;
            }
            _model = model;
            mGetLicenseFromServerBtn.Visible = _model.BtnUpdateFromWebEnabled;
            mGetLicenseFromServerBtn.Name = "mGetLicenseFromServerBtn";
            // Draws the current state before subscribing, so the screen is filled even if the
            // model never raises Changed.
            OnModelChanged(model);
            _model.Changed += OnModelChanged;
            // Unhooking on dispose keeps the model from calling into a disposed control.
            Disposed += OnDispose;

            mlog = LogManager.GetLogger(typeof(LicenseCtrl));
        }

        /// <summary>
        /// Parameterless overload that matches the Changed event signature and forwards the stored
        /// model.
        /// </summary>
        private void OnModelChanged()
        {
            OnModelChanged(_model);
        }

        private void OnDispose(object sender, EventArgs e)
        {
            try
            {
                _model.Changed -= OnModelChanged;
            }
            catch (Exception ex)
            {
                mlog.Error("Error at OnDispose: ", ex);
            }
        }


        private void OnModelChanged(LicenseSettings model)
        {
            this.GUI(() =>
            {
                // A pending restart takes priority and returns before the try block, so its
                // finally does not run and the server button keeps its current Enabled state.
                if (model.RestartPending)
                {
                    ShowRestartDialog();
                    return;
                }
                try
                {
                    if (!String.IsNullOrEmpty(_model.ErrorMsg))
                    {
                        MessageBoxDialog mbox = MessageBoxDialog.ShowMessageBox(
                            App.MainWindow.DialogContainer,
                            Strings.License_Caption_Error,
                            _model.ErrorMsg);
                        mbox.Closed += messageBox_Closed;
                    }
                    else
                    {
                        labelInvalidLicenseMessage.Visible = false;
                        SetControlsVisibilityByLicenseStatus(_model.Value);
                    }


                }
                catch (Exception e)
                {
                    mlog.Error("Error during License Setting change", e);

                }
                finally
                {
                    // Re-enables the server button that its click handler disabled, whether the
                    // update succeeded, failed or showed an error.
                    mGetLicenseFromServerBtn.Enabled = true;
                }
            }
            );
        }

        /// <summary>
        /// Runs when the error box closes, whatever the result. It sets the physical bottom port
        /// indicator to Invalid_Serial and passes the current port-swap state.
        /// </summary>
        void messageBox_Closed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            var indcator = PortIndicatorFactory.GetDefaultPortIndicator();

            //Assuming that the supplied serial is invalid and that's why we got here
            indcator.SetPortIndicationStatus(PortIndicationStatus.Invalid_Serial, PnpManager.Instance.IsPortsAreSwapped,
                new IndicatedPort[] {IndicatedPort.Physical_Bottom});
            indcator = null;
        }

        /// <summary>
        /// Precondition: RestartPending must be true. The restart runs after the prompt closes, for
        /// any result, and the follow-up wait box sets IgnoreButtonClick so its buttons do not
        /// respond while the application restarts.
        /// </summary>
        private void ShowRestartDialog()
        {
            Trace.Assert(_model.RestartPending, "RestartPending is false, but ShowRestartDialog is called");
            App.IsRestartPending = true;
            var restartApp = new MessageBoxDialog()
            {
                Caption = Strings.LicenceCtrl_RestartRequired,
                Message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired,
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            restartApp.Closed += (LightboxDialog sender, System.Windows.Forms.DialogResult ligthboxDialog) =>
            {
                App.RestartTheApplication();
                var waitingForRestart = new MessageBoxDialog()
                {
                    IgnoreButtonClick = true,
                    Caption = Strings.PageRestartTheApplication_RestartingNow,
                    Message = Strings.PageRestartTheApplication_PleaseWaitRestarting,
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
                waitingForRestart.ShowDialog(App.MainWindow.DialogContainer);
            };
            restartApp.ShowDialog(App.MainWindow.DialogContainer);
        }


        /// <summary>
        /// Layout is adapted once, when the control is first created, after the base class has
        /// finished creating it.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            AdaptResolutions();
        }

        /// <summary>
        /// Scales from the outside in: first the panel relative to this control, then the table
        /// relative to the panel, then the rows relative to the table, so each step uses the bounds
        /// its parent has already adapted.
        /// </summary>
        private void AdaptResolutions()
        {
            if (!Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                LowResSupport.AdaptAnchoredLocationsAndSizes(
                    new[] { panelLicense }, this);

                LowResSupport.AdaptAnchoredLocationsAndSizes(
                    new[] { tableLicenseInfo }, panelLicense);

                LowResSupport.AdaptAnchoredLocationsAndSizes(
                    new System.Windows.Forms.Control[] { panelLicenseStatus, panelExpirationDate, panelInvalidLicenseMessage, panelInstalledLicenses, panelButtons, panelMessage },
                    tableLicenseInfo);
            }
        }

        private void mGetLicenseFromUsbBtn_Click(object sender, EventArgs e)
        {
            _model.GetFromUsb();
        }


        /// <summary>
        /// Disabling the button stops repeated requests until the next model change re-enables it.
        /// If GetFromWeb throws, the error is logged and the button stays disabled until a model
        /// change arrives.
        /// </summary>
        private void mGetLicenseFromServerBtn_Click(object sender, EventArgs e)
        {
            try
            {
                mGetLicenseFromServerBtn.Enabled = false;
                _model.GetFromWeb();
            }
            catch (Exception ex)
            {
                mlog.Error("Error at when trying to get license from server", ex);
            }
        }

        private void mContinueButton_Click(object sender, EventArgs e)
        {
            // Set before the event is raised, so handlers can tell Continue apart from closing
            // with the X button.
            UsedContinueButton = true;
            if (LicenseGranted != null)
            {
                LicenseGranted(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// A status other than Ok shows the invalid-licence panel and decides Exit's visibility. An
        /// Ok status leaves both as they were, so nothing here hides them again.
        /// </summary>
        private void SetControlsVisibilityByLicenseStatus(LicenseStatusInfoText statusInfo)
        {
            ShowContinueButton(statusInfo);

            // The serial title differs between PC hardware and the touch unit; the value is always
            // the device id string.
            mSerialTitleLabel.Text = HardwareDescriptor.IsPc ? Strings.LicenseCtrl_SerialTitlePhoneConnector : Strings.LicenseCtrl_SerialTitleTouch;
            mSerialLabel.Text = DeviceIdProvider.Instance.AsString;
            ShowExpirationLabels(statusInfo.LicenseStatusInfo.ExpirationDate);

            mStatusLabel.Text = statusInfo.StatusText;

            if (statusInfo.LicenseStatusInfo.Status != LicenseStatus.Ok)
            {
                panelInvalidLicenseMessage.Visible = true;

                if ( ShowNoLicenseButtons != null )
                {
                    btnExit.Visible = ShowNoLicenseButtons.Value;
                }
                else
                {
                    btnExit.Visible = true;
                }
            }
        }

        /// <summary>
        /// Shows the date only when the model allows it and a date exists. The panel is never
        /// hidden here, so an earlier date stays on screen if a later status has none.
        /// </summary>
        private void ShowExpirationLabels(DateTime? date)
        {
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                return;
            }

            if (_model.ShowExpirationDate == false) return;
            if (date != null)
            {
                mExpirationDateLabel.Text = date.Value.ToLongDateString();
                panelExpirationDate.Visible = true;
            }
        }

        private void ShowContinueButton(LicenseStatusInfoText statusInfo)
        {
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
            {
                return;
            }

            // Visible only for a full, non-demo licence; for example, a Full demo licence hides
            // Continue, and ShowNoLicenseButtons set to false hides it in every case.
            mContinueButton.Visible = (statusInfo.LicenseStatusInfo.Status == LicenseStatus.Full &&
                                       !statusInfo.LicenseStatusInfo.IsDemo);

            if (ShowNoLicenseButtons != null)
            {
                mContinueButton.Visible &= ShowNoLicenseButtons.Value;
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            App.MainWindow.Close();
        }
        private void btnOpenWirelessManagerDialog_Click(object sender, EventArgs e)
        {
            var wirelessManagerDialog = new WirelessManagerDialog();
            wirelessManagerDialog.ShowDialog(App.MainWindow.DialogContainer);
        }
        
        /// <summary>
        /// Fills the installed-serials label and the message text, then shows both panels;
        /// HidePcBoxMessages reverses only the visibility.
        /// </summary>
        public void ShowPcBoxMessages()
        {
            mInstalledLicensesLabel.Text = GetFormattedInstalledSerialsString();
            mMessageLabel.Text = Strings.LicenseControl_ConnectCorrectOrRetreive;
            panelInstalledLicenses.Show();
            panelMessage.Show();
        }


        /// <summary>
        /// Joins the valid serials with ", " and trims the trailing separator; for example, A and B
        /// give "A, B, " and then "A, B". An empty list leaves the builder at length 0, so the
        /// no-valid-serials text is returned.
        /// </summary>
        private string GetFormattedInstalledSerialsString()
        {
            string lines = Strings.LicenceCtrl_NoValidSerials;
            string[] serials = LicenseHandler.Instance.GetListOfValidSerials();
            //13 characters, with the address and the comma
            StringBuilder serialsSb = new StringBuilder(serials.Length*13);
            foreach (var serial in serials)
            {
                serialsSb.AppendFormat("{0}, ", serial);
            }
            // remove the last comma and blank
            if (serialsSb.Length > 2)
            {
                serialsSb.Remove(serialsSb.Length - 2, 2);
                lines = serialsSb.ToString();
            }
            return lines;

        }

        public void HidePcBoxMessages()
        {
            panelInstalledLicenses.Hide();
            panelMessage.Hide();
        }
    }
}
