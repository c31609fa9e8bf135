/*
 * Shows which licence source is in force, with its status, expiry and features, and runs the
 * actions that load, activate, switch or deactivate a licence. Controls are built and status is
 * loaded only on the supported hardware types in the Forensics application type.
 * RefreshLicenseData then reads the live status from LicenseHandler, picks the role of the shared
 * third button and selects the radio button for the active source, whose CheckedChanged handler
 * fills in the details. The _deactivateOrSaveAction field, set by the refresh methods, decides
 * what the shared button does when clicked. Loading a file or deactivating sets
 * App.IsRestartPending and ends in a dialog that restarts the application when it closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.Types;
using Exodus.Types.License;
using Exodus.UMETouch.Controls.License.SWDeactivation;
using Exodus.UMETouch.Properties;
using Exodus.UMETouch.Settings2.Model;
using log4net;
using Microsoft.Practices.Unity;
using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;

namespace Exodus.UMETouch.Controls.License
{
    public partial class MultiLicenseForm : UserControl
    {
        #region Fields
        /// <summary>
        /// Role of the shared third button; OnDeactivateOrSaveClick maps each value to one handler,
        /// and None makes a click do nothing.
        /// </summary>
        public enum DeactivateOrSaveAction
        {
            None = 0,
            Continue = 1,
            Save = 2,
            Deactivate = 3,
            Close = 4
        }

        private readonly ILog mLog = LogManager.GetLogger(typeof(MultiLicenseForm));
        /// <summary>
        /// Starts as None (zero) and is set by SetSaveButtonVisiblity, RefreshDongleStatus and
        /// RefreshSoftwareStatus, so the last refresh to run decides what a click does.
        /// </summary>
        private DeactivateOrSaveAction _deactivateOrSaveAction;
        /// <summary>
        /// Set by the hosting code and run by Close; while it is null, the Continue and Close roles
        /// only activate or do nothing.
        /// </summary>
        public Action ExpiredCloseAction;
        /// <summary>
        /// Created only in InitForm on supported hardware; it supplies the per-source status infos
        /// that the refresh methods show.
        /// </summary>
        private LicenseModelController mLicenseModel;
        /// <summary>
        /// Overwritten from the model's current status each time SetButtonsText or
        /// CurrentModelChanged runs.
        /// </summary>
        private LicenseStatusInfo mLicenseStatusInfo;
        /// <summary>
        /// Read from LicenseHandler on each refresh and after a deactivation;
        /// SetSaveButtonVisiblity bases the button role on it.
        /// </summary>
        private LicenseStatusInfo mCurrentLicenseStatusInfo;
        /// <summary>
        /// Dashed PC ID cached by RefreshLicenseData and Deactivate; RefreshSoftwareStatus shows it
        /// and CopyLabel_LinkClicked copies it.
        /// </summary>
        private string computerID;
        private bool IsNoLicenseMode; // license control has no other form on which we should count
        #endregion


        #region Ctor

        public MultiLicenseForm()
        {
            InitForm();
        }

        /// <summary>
        /// Puts the panel in no-licence mode, where the shared button acts as Save, Continue or
        /// Close instead of Deactivate.
        /// </summary>
        public MultiLicenseForm(bool pIsNoLicenseMode)
        {
            IsNoLicenseMode = true;
            InitForm();
        }

        /// <summary>
        /// Groups the raw PC ID into threes; each insert index counts the dashes already added, so
        /// "ABCDEFGHIJKLMNOPQRSTU" becomes "ABC-DEF-GHI-JKL-MNO-PQR-STU". The raw ID needs at least
        /// 18 characters, or the last Insert throws ArgumentOutOfRangeException.
        /// </summary>
        private string FormattedPCIDString()
        {
            var PCIDString = DeviceIdProvider.GetPcIdProvider().AsString;
            PCIDString = PCIDString.Insert(3, "-");
            PCIDString = PCIDString.Insert(7, "-");
            PCIDString = PCIDString.Insert(11, "-");
            PCIDString = PCIDString.Insert(15, "-");
            PCIDString = PCIDString.Insert(19, "-");
            PCIDString = PCIDString.Insert(23, "-");
            return PCIDString;
        }

        /// <summary>
        /// On any other hardware or application type the controls are never created and no licence
        /// state is loaded, so the panel stays empty.
        /// </summary>
        private void InitForm()
        {
            if (HardwareDescriptor.HardwareType == HardwareType.SIMbankA96 || HardwareDescriptor.HardwareType == HardwareType.SIMbankM96 || HardwareDescriptor.HardwareType == HardwareType.SIMbankM96E)
            {
                if (Properties.Settings.Default.ApplicationType == ApplicationType.Forensics)
                {
                    InitializeComponent();
                    // The designer host constructs the control too; the model and the
                    // LicenseHandler calls are skipped there.
                    if ((this.DesignMode == false))
                    {
                        mLicenseModel = new LicenseModelController();
                        // The model calls back into the restart dialog when it needs a restart.
                        mLicenseModel.RestartAction = ShowRestartDialog;

                        RefreshLicenseData();

                        // LicenseHandler is a singleton, and message boxes have a close behavior
                        // so we register to get all restart requests
                        LicenseHandler.RestartRequired += LicenseHandler_RestartRequired;
                    }
                }
            }
        }

        /// <summary>
        /// The computer ID must be cached before GetCurrentLicenseStatus, because the software
        /// refresh shows it. The button role must be set first, because the refresh methods may
        /// then change the role, text and enabled state.
        /// </summary>
        public void RefreshLicenseData()
        {
            computerID = FormattedPCIDString();
            mCurrentLicenseStatusInfo = LicenseHandler.Instance.GetLicenseStatusInfo();

            SetSaveButtonVisiblity();

            SetLicenseData(mCurrentLicenseStatusInfo);
            GetCurrentLicenseStatus(mCurrentLicenseStatusInfo);
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged, which shows "Loading..." and refreshes that
        /// source; if the button is already checked no event fires, so the refresh is called
        /// directly.
        /// </summary>
        private void GetCurrentLicenseStatus(LicenseStatusInfo licenseStatusInfo)
        {
            switch (licenseStatusInfo.LicenseSource)
            {
                case LicenseSourceEnum.SW:
                    if (!radioButton_SW.Checked)
                        radioButton_SW.Checked = true;
                    else
                        RefreshSoftwareStatus(); //otherwise the status won't refresh
                    break;

                case LicenseSourceEnum.Dongle:
                    if (!radioButton_Dongle.Checked)
                        radioButton_Dongle.Checked = true;
                    else
                        RefreshDongleStatus();
                    break;

                case LicenseSourceEnum.Adapter:
                    if (!radioButton_Adapter.Checked)
                        radioButton_Adapter.Checked = true;
                    else
                        RefreshAdapterStatus();
                    break;
            }
            // Marks the active source with "(Active)" after the details are shown.
            this.SetButtonsText();
        }

        /// <summary>
        /// In no-licence mode the button is shown as Continue for an expired licence or Save
        /// otherwise; elsewhere it is Deactivate.
        /// </summary>
        private void SetSaveButtonVisiblity()
        {
            //otherwise it's launched on mainwindow.
            if (IsNoLicenseMode)
            {
                if (mCurrentLicenseStatusInfo.Status == LicenseStatus.Expired)
                {
                    // The role for this case is not set here; RefreshDongleStatus sets Continue
                    // and RefreshSoftwareStatus sets Close.
                    button_DeactivateOrSave.Text = Strings.ButtonContinue_Text;
                    if (mCurrentLicenseStatusInfo.IsDemo)
                    {
                        labelStatus.Text = Strings.LicenseControl_Caption_ExpiredContinue;
                    }
                    else
                    {
                        labelStatus.Text = Strings.LicenseControl_Message_ExpiredContinue;
                    }
                    labelStatus.Visible = true;
                }
                else
                {
                    button_DeactivateOrSave.Text = GetStringFromResource("Save");
                    labelStatus.Text = GetStringFromResource("SaveStatus");
                    _deactivateOrSaveAction = DeactivateOrSaveAction.Save;
                }
                button_DeactivateOrSave.Visible = true;
            }
            else
            {
                button_DeactivateOrSave.Text = GetStringFromResource("Deactivate");
                _deactivateOrSaveAction = DeactivateOrSaveAction.Deactivate;
            }
        }

        /// <summary>
        /// Dispatches a click on the shared button by the role last stored in
        /// _deactivateOrSaveAction.
        /// </summary>
        private void OnDeactivateOrSaveClick(object sender, EventArgs e)
        {
            switch (_deactivateOrSaveAction)
            {
                case DeactivateOrSaveAction.Continue:
                    Continue();
                    break;
                case DeactivateOrSaveAction.Save:
                    Save();
                    break;
                case DeactivateOrSaveAction.Deactivate:
                    Deactivate();
                    break;
                case DeactivateOrSaveAction.Close:
                    Close();
                    break;
                case DeactivateOrSaveAction.None:
                default:
                    break;
            }
        }

        private void Close()
        {
            if (ExpiredCloseAction != null)
            {
                ExpiredCloseAction();
            }
        }

        /// <summary>
        /// Activates the selected source's licence, then hands control back to the host through
        /// ExpiredCloseAction.
        /// </summary>
        private void Continue()
        {
            ActivateLicense();
            Close();
        }

        private void Save()
        {
            ActivateLicense();
        }

        /// <summary>
        /// Nothing in the panel changes unless the selector returns OK; a cancel or failure only
        /// closes the selector and shows its error dialog, if it has one.
        /// </summary>
        private void Deactivate()
        {
            // By logic all software deactivations send the computer ID after deactivation.
            var sWDeactivation = new SWDeactivationSelector();
            sWDeactivation.ShowDialog();

            if (sWDeactivation.DialogResult != DialogResult.OK)
            {
                sWDeactivation.Close();

                if (sWDeactivation.ErrorDialog != null)
                {
                    sWDeactivation.ErrorDialog.ShowDialog(App.MainWindow.DialogContainer);
                }
                return;
            }

            // Reads the PC ID again so the label and the copy link show the ID in force after
            // deactivation.
            computerID = FormattedPCIDString();
            IDLabel.Text = GetStringFromResource("ComputerID") + " : " + computerID;

            var DeactivationReportForm = new DeactivationReportForm();
            // The report form is given the path that the selector wrote the deactivation output
            // to.
            DeactivationReportForm.CopyPath = sWDeactivation.DeactivationPath;
            DeactivationReportForm.ShowDialog();

            mCurrentLicenseStatusInfo = LicenseHandler.Instance.GetLicenseStatusInfo(); //this will return as deactivated as deactivateDual library ensures that's the result.
            SetLicenseData(mCurrentLicenseStatusInfo);

            // The overload with a mode sets App.IsRestartPending before showing the dialog, which
            // keeps the assert in ShowRestartDialog from firing.
            LicenseHandler_RestartRequired("LicenseDeactivated");
        }

        #endregion

        #region Loading

        private void LoadingStatus()
        {
            // Blanks the detail labels and shows "Loading..."; Application.DoEvents pumps pending
            // messages so this text paints before the synchronous refresh that follows.
            LicenseCtrlLabel.GUI(() =>
            {
                LicenseCtrlLabel.Text = GetStringFromResource("Loading") + "...";
                LicenseStatusLabel.Text = "";
                IncludeFeaturesLabel.Text = "";
                IDLabel.Text = "";
                Application.DoEvents();
            });
        }

        #endregion
        /// <summary>
        /// checkBox_Dongle.CheckedChanged - Dongle checkBox Checked Changed event hendeling.
        /// </summary>
        private void radioButton_Dongle_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the button being unchecked; this return makes only the
            // newly selected source refresh.
            if (!radioButton_Dongle.Checked)
                return;

            LoadingStatus();
            RefreshDongleStatus();
        }

        /// <summary>
        /// Refresh the status of the Dongle license.
        /// </summary>
        private void RefreshDongleStatus()
        {
            bool InButtonDeactivateOrSaveEnable = button_DeactivateOrSave.Enabled;
            // A null status info means no dongle is present; the else branch then shows "not
            // connected" and disables the file and shared buttons.
            var lsi = mLicenseModel.DongleLicenseStatusInfo;
            if (lsi != null)
            {
                this.SetLicenseData(lsi);
                button_FromFile.Enabled = true;
                this.CopyLabel.Visible = true;

                string did = DeviceIdProvider.GetDongleIdProvider().AsString;
                IDLabel.Text = GetStringFromResource("DongleSerial") + " : " + did + "    " + GetStringFromResource("DongleID") + " : " + LicenseHandler.GetDongleLicenseID(did);

                // The shared button is enabled only in no-licence mode with a granted dongle
                // licence.
                InButtonDeactivateOrSaveEnable =
                    IsNoLicenseMode && // license control has no other form on which we should count  
                    lsi.Status == LicenseStatus.Granted;
                // A granted dongle licence while another source is active turns the button into
                // Save, which switches the licence to the dongle. Outside no-licence mode the
                // button stays disabled, so the hint below stays hidden.
                if (mLicenseModel.DongleLicenseStatusInfo.Status == LicenseStatus.Granted && mLicenseModel.CurrentLicenseStatusInfo.LicenseSource != LicenseSourceEnum.Dongle)
                {
                    this.labelStatus.Text = this.GetStringFromResource("SaveStatus");
                    this.button_DeactivateOrSave.Text = Strings.ButtonSave_Text;
                    _deactivateOrSaveAction = DeactivateOrSaveAction.Save;
                }
                else if (lsi.Status == LicenseStatus.Expired && IsNoLicenseMode)
                {
                    // An expired demo licence leaves the button disabled; an expired full licence
                    // enables Continue.
                    InButtonDeactivateOrSaveEnable = !lsi.IsDemo;
                    this.button_DeactivateOrSave.Text = Strings.ButtonContinue_Text;
                    this.labelStatus.Text = Strings.LicenseControl_Message_ExpiredContinue;
                    _deactivateOrSaveAction = DeactivateOrSaveAction.Continue;
                }
            }
            else
            {
                IDLabel.Text = "";
                // must be AFTER SetLicenseData as this may be overriden by that function
                this.LicenseStatusLabel.Text = GetStringFromResource("DongleNotConnected");
                this.button_FromFile.Enabled = false;
                InButtonDeactivateOrSaveEnable = false;
                this.CopyLabel.Visible = false;
            }

            this.button_DeactivateOrSave.Enabled = InButtonDeactivateOrSaveEnable;
            // The hint is shown only when the role is Save and the button can be pressed. For
            // example, a granted dongle while software is active, outside no-licence mode, gives
            // Save with the button disabled, so the hint is hidden.
            if (this._deactivateOrSaveAction == DeactivateOrSaveAction.Save)
                this.labelStatus.Visible = this.button_DeactivateOrSave.Enabled;
            else
                this.labelStatus.Visible = false;

            this.LicenseCtrlLabel.Text = GetStringFromResource("DongleLicence");
        }

        /// <summary>
        /// checkBox_SW.CheckedChanged - SW checkBox Checked Changed event hendeling.
        /// </summary>
        private void radioButton_SW_CheckedChanged(object sender, EventArgs e)
        {
            // As with the dongle, the handler ignores the event for the button being unchecked.
            if (!radioButton_SW.Checked)
                return;

            LoadingStatus();
            RefreshSoftwareStatus();
        }

        /// <summary>
        /// Refresh the status of the Software license.
        /// </summary>
        private void RefreshSoftwareStatus()
        {
            // Starts disabled; only the branches below that allow an action enable it again.
            button_DeactivateOrSave.Enabled = false;
            this.CopyLabel.Visible = true;

            var lsi = mLicenseModel.SoftwareLicenseStatusInfo;

            this.SetLicenseData(lsi);

            // Uses the ID cached by RefreshLicenseData or Deactivate.
            IDLabel.Text = GetStringFromResource("ComputerID") + " : " + computerID;

            LicenseCtrlLabel.Text = GetStringFromResource("SoftwareLicence");
           
            //button can be visible if it's activation process
            if (IsNoLicenseMode)
            {
                // In no-licence mode the role is left as SetSaveButtonVisiblity set it (Save for a
                // licence that has not expired), and only the enabled state and the hint change
                // here.
                if (lsi.Status == LicenseStatus.Granted)
                {
                    this.button_DeactivateOrSave.Enabled = true;
                    labelStatus.Text = GetStringFromResource("SaveStatus");
                    labelStatus.Visible = true;
                }
                else if (lsi.Status == LicenseStatus.Expired)
                {
                    // An expired demo licence cannot be closed out of; an expired full licence
                    // enables the button as Close.
                    this.button_DeactivateOrSave.Enabled = !lsi.IsDemo;
                    labelStatus.Visible = true;
                    _deactivateOrSaveAction = DeactivateOrSaveAction.Close;
                }
            }
            else
            {
                // The hint is hidden first and shown again only for a granted licence.
                labelStatus.Visible = false;
                if (lsi.Status == LicenseStatus.Granted)
                {
                    // if we are interface license and the status is granted allow to deactivate.
                    this.button_DeactivateOrSave.Enabled = Properties.Settings.Default.ApplicationType == ApplicationType.Forensics;

                    labelStatus.Visible = true;
                    labelStatus.Text = GetStringFromResource("SaveStatus");
                }
                else if (lsi.Status != LicenseStatus.Granted)
                {
                    this.button_DeactivateOrSave.Enabled = false;
                }
            }
            this.button_FromFile.Enabled = true;
        }

        /// <summary>
        /// checkBox_Adapter.CheckedChanged - Adapter checkBox Checked Changed event hendeling.
        /// </summary>
        private void radioButton_Adapter_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioButton_Adapter.Checked) return;

            LoadingStatus();
            RefreshAdapterStatus();
        }

        /// <summary>
        /// Refresh the status of the Adapter license.
        /// </summary>
        private void RefreshAdapterStatus()
        {
            // Resolves the helper from the Unity container on each refresh; the adapter ID is
            // shown only while the device reports as connected.
            var alteraHelper = Unity.Instance.Resolve<IAlteraHelper>();
            bool isAlteraConnected = alteraHelper.IsPcBoxAlteraConnected();
            if (isAlteraConnected)
            {
                IDLabel.Text = GetStringFromResource("AdapterID") + " : " + DeviceIdProvider.GetDongleIdProvider().AsString;
            }
            else
            {
                // Without a connected device, only the caption is shown, with no ID.
                IDLabel.Text = GetStringFromResource("AdapterID");
            }
            LicenseCtrlLabel.Text = GetStringFromResource("UFEDAdapterLicence");
        }


        /// <summary>
        /// This hendeling process is called by the handler after check the validation of the SelectedLicense.
        /// </summary>
        private void CurrentModelChanged()
        {
            mLicenseStatusInfo = mLicenseModel.CurrentLicenseStatusInfo;

            IncludeFeaturesLabel.Text = mLicenseModel.LicenseFeaturesText;

            this.SetButtonsText();

            //button visible in check mode or connector mode.
            if (mLicenseStatusInfo.Status == LicenseStatus.Granted)
            {
                button_DeactivateOrSave.Visible = true;
            }
            else
            {
                button_DeactivateOrSave.Visible = false;
            }
        }

        /// <summary>
        /// Both granted and expired licences count as present, so the file and web buttons read
        /// "Update"; otherwise they read "Activate" and the radio texts are left as they were. For
        /// example, a granted software licence gives "Software (Active)" next to the plain dongle
        /// and adapter texts.
        /// </summary>
        private void SetButtonsText()
        {
            mLicenseStatusInfo = mLicenseModel.CurrentLicenseStatusInfo;

            //License is valid, change labels accordingly
            if (mLicenseStatusInfo.Status == LicenseStatus.Granted
                || mLicenseStatusInfo.Status == LicenseStatus.Expired)
            {
                button_FromFile.Text = GetStringFromResource("UpdateFromFile");
                button_FromWeb.Text = GetStringFromResource("UpdateFromWeb");

                switch (mLicenseStatusInfo.LicenseSource)
                {
                    case LicenseSourceEnum.Dongle:
                        radioButton_Dongle.Text = GetStringFromResource("Dongle") + " (" + GetStringFromResource("Active") + ")";
                        radioButton_Adapter.Text = GetStringFromResource("UfedDeviceAdapter");
                        radioButton_SW.Text = GetStringFromResource("Software");
                        break;
                    case LicenseSourceEnum.SW:
                        radioButton_Dongle.Text = GetStringFromResource("Dongle");
                        radioButton_Adapter.Text = GetStringFromResource("UfedDeviceAdapter");
                        radioButton_SW.Text = GetStringFromResource("Software") + " (" + GetStringFromResource("Active") + ")";
                        break;
                    case LicenseSourceEnum.Adapter:
                        radioButton_Dongle.Text = GetStringFromResource("Dongle");
                        radioButton_Adapter.Text = GetStringFromResource("UfedDeviceAdapter") + " (" + GetStringFromResource("Active") + ")";
                        radioButton_SW.Text = GetStringFromResource("Software");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                button_FromFile.Text = GetStringFromResource("ActivateFromFile");
                button_FromWeb.Text = GetStringFromResource("ActivateFromWeb");
            }
        }

        /// <summary>
        /// button_FromFile.Click event hendling.
        /// This process getting the selected license path and activate in on the "DataLiceseProvide master" hendler.
        /// </summary>
        private void button_FromFile_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            IDeviceIdProvider didProvider = null;

            try
            {
                openFileDialog.Title = GetStringFromResource("ChooseLisenceFile");

                if (radioButton_Dongle.Checked)
                {
                    openFileDialog.Filter = GetStringFromResource("LicenseFiles") + " (*.lpkg;*.dat)|*.lpkg;*.dat";
                    didProvider = DeviceIdProvider.GetDongleIdProvider();
                }
                else if (radioButton_SW.Checked)
                {
                    openFileDialog.Filter = GetStringFromResource("LicenseFiles") + " (*.dat)|*.dat";
                    didProvider = DeviceIdProvider.GetPcIdProvider();
                }
                else if (radioButton_Adapter.Checked)
                {
                    openFileDialog.Filter = GetStringFromResource("LicenseFiles") + " (*.dat)|*.dat";
                    didProvider = DeviceIdProvider.GetHubIdProvider();
                }

                // Cancelling the dialog leaves every state unchanged.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string licensePath = openFileDialog.FileName;

                bool result = false;

                // The checks repeat the radio-button order used above, so the licence is read for
                // the same source that the ID provider was chosen for.
                if (radioButton_Dongle.Checked)
                {
                    result = LicenseHandler.GetDongleLicenseFromFile(licensePath, didProvider);
                    if (result)
                    {
                        //when called from license menu
                        LicenseHandler.ActivateDongleLicense();
                    }
                }
                else if (radioButton_SW.Checked)
                {
                    result = LicenseHandler.GetSoftwareLicenseFromFile(licensePath, didProvider);
                    if (result)
                    {
                        //when called from license menu
                        LicenseHandler.ActivateSoftwareLicense();
                    }
                }
                else if (radioButton_Adapter.Checked)
                {
                    // For the adapter the chosen file path is not used; the licence is read
                    // through the hub ID provider, and it is then activated as a software licence.
                    result = LicenseHandler.GetLicenseFromAdapter(didProvider);
                    if (result)
                    {
                        //when called from license menu
                        LicenseHandler.ActivateSoftwareLicense();
                    }
                }
                // A failed read, or no source selected, shows the invalid-licence message and
                // skips the restart flag and the model reload.
                if (!result)
                {
                    var messageBoxDialog = new MessageBoxDialog
                    {
                        Caption = Strings.LicenceCtrl_StatusInvalid,
                        Message = Strings.LicenseControl_InvalidLicenseMessage,
                        Dock = DockStyle.Fill,
                    };

                    messageBoxDialog.ShowDialog(App.MainWindow.DialogContainer);
                    return;
                }
                // Reached only after a licence was read and activated.
                App.IsRestartPending = true;
            }
            catch (Exception exc)
            {
                // Any exception is only logged; the user sees no message and the model is not
                // reloaded.
                mLog.Error(@"Button from file , MultiLicenseForm", exc);
                return;
            }

            // Runs only on success, since both failure paths return first.
            mLicenseModel.SetLicenseDataToModel();

            CurrentModelChanged();
        }

        /// <summary>
        /// Handler for LicenseHandler.RestartRequired, which is subscribed in InitForm.
        /// </summary>
        private void LicenseHandler_RestartRequired()
        {
            App.IsRestartPending = true;
            ShowRestartDialog("LicenseActivated");
        }

        /// <summary>
        /// Sets the flag first, because ShowRestartDialog asserts that it is set.
        /// </summary>
        private void LicenseHandler_RestartRequired(string activatedMode)
        {
            App.IsRestartPending = true;
            ShowRestartDialog(activatedMode);
        }

        /// <summary>
        /// Used as the model's RestartAction; unlike the handlers above, it does not set
        /// App.IsRestartPending, so that flag must already be true or the assert fires.
        /// </summary>
        private void ShowRestartDialog()
        {
            ShowRestartDialog("LicenseActivated");
        }

        private void ShowRestartDialog(string restartMode)
        {
            // Trace.Assert reports the failure to the trace listeners, and the method then carries
            // on.
            Trace.Assert(App.IsRestartPending, "RestartPending is false, but ShowRestartDialog is called");

            App.IsRestartPending = true;

            this.GUI(() =>
            {
                string caption = null;
                string message = null;
                try
                {
                    // "LicenseActivated" picks a message by the current source, with its own
                    // wording when the source is software. Any other mode leaves the caption and
                    // message null, and the dialog is still shown.
                    switch (restartMode)
                    {
                        case "LicenseActivated":
                            caption = Strings.LicenceCtrl_RestartRequired;
                            if (mLicenseModel.CurrentLicenseStatusInfo.LicenseSource == LicenseSourceEnum.SW)
                                message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired_RemoveDongle;
                            else
                                message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired;
                            break;
                        case "LicenseDeactivated":
                            caption = Strings.LicenceCtrl_DeactivatedRestartRequired;
                            message = Strings.LicenseControl_LicenseDeactivatedSuccessfully_RestartRequired;
                            break;
                        default:
                            break;
                    }

                    var messageBoxDialog = new MessageBoxDialog
                    {
                        Caption = caption,
                        Message = message,
                        Dock = DockStyle.Fill,
                    };

                    // Closing the dialog with any result restarts the application, so the restart
                    // cannot be declined here.
                    messageBoxDialog.Closed += (LightboxDialog sender, DialogResult ligthboxDialog) =>
                    {
                        App.RestartTheApplication();
                    };

                    messageBoxDialog.ShowDialog(App.MainWindow.DialogContainer);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, so no restart happens if building or
                    // showing the dialog fails.
                    mLog.Error("Error on ShowRestartDialog", ex);
                }
            });
        }

        /// <summary>
        /// The dongle ID is copied raw, and the computer ID with its dashes; with the adapter
        /// selected, nothing is copied.
        /// </summary>
        private void CopyLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (radioButton_Dongle.Checked)
            {
                Clipboard.SetText(DeviceIdProvider.GetDongleIdProvider().AsString);
            }
            else if (radioButton_SW.Checked)
            {
                Clipboard.SetText(computerID);
            }
        }

        /// <summary>
        /// Looks up the key in this control's resources for the current UI culture; ResourceManager
        /// returns null for a missing key, which string concatenation turns into empty text.
        /// </summary>
        private string GetStringFromResource(string pResourceKey)
        {
            return resources.GetString(pResourceKey, System.Globalization.CultureInfo.CurrentUICulture);
        }

        private void SetLicenseData(LicenseStatusInfo pLsi)
        {
            // A granted licence must carry an expiration date, since reading ExpirationDate.Value
            // on an empty nullable throws InvalidOperationException.
            if (pLsi.Status == Exodus.Types.LicenseStatus.Granted)
            {
                //licence valid
                if (pLsi.IsDemo)
                    this.LicenseStatusLabel.Text = GetStringFromResource("DemoLicenceGranted") + ", " + GetStringFromResource("ExpirationDate") + ": " + pLsi.ExpirationDate.Value.ToShortDateString();
                else
                    this.LicenseStatusLabel.Text = GetStringFromResource("LicenceGranted") + ", " + GetStringFromResource("ExpirationDate") + ": " + pLsi.ExpirationDate.Value.ToShortDateString();

                this.IncludeFeaturesLabel.Text = GetStringFromResource("LicenseIncludes") + " : ";
                this.IncludeFeaturesLabel.Text += GetFeaturesString(pLsi);

                this.LicenseStatusLabel.Visible = true;
                this.IncludeFeaturesLabel.Visible = true;
                this.IncludeFeaturesLabel.Visible = true;

            }
            else if (pLsi.Status == Exodus.Types.LicenseStatus.Expired)
            {
                //licence expired
                if (pLsi.IsDemo)
                {
                    this.LicenseStatusLabel.Text = GetStringFromResource("DemoLicenseExpired") + ".";
                }
                else
                {
                    this.LicenseStatusLabel.Text = GetStringFromResource("LicenseExpired") + ".";
                }

                this.IncludeFeaturesLabel.Text = GetStringFromResource("LicenseIncludes") + " : ";
                this.IncludeFeaturesLabel.Text += GetFeaturesString(pLsi);

                this.LicenseStatusLabel.Visible = true;
                this.IncludeFeaturesLabel.Visible = true;
                this.IncludeFeaturesLabel.Visible = true;

            }
            else if (pLsi.Status == Exodus.Types.LicenseStatus.Invalid)
            {
                //invalid license
                this.LicenseStatusLabel.Text = GetStringFromResource("InvalidLicense") + ".";
                this.LicenseStatusLabel.Visible = true;
                this.IncludeFeaturesLabel.Visible = false;
            }
            else if (pLsi.Status == Exodus.Types.LicenseStatus.Missing)
            {
                //license missing
                LicenseStatusLabel.Text = GetStringFromResource("LicenseMissing") + ".";
                this.LicenseStatusLabel.Visible = true;
                this.IncludeFeaturesLabel.Visible = false;
            }
        }

        /// <summary>
        /// Appends each feature with a trailing comma, then replaces the last comma with a full
        /// stop. For example, features A and B give "A,B," and then "A,B."; no features give an
        /// empty string, because LastIndexOf returns -1.
        /// </summary>
        private string GetFeaturesString(LicenseStatusInfo pLicenseInfo)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < pLicenseInfo.Features.Length; i++)
            {
                sb.Append(pLicenseInfo.Features[i].ToString() + ",");
            }
            int pos = sb.ToString().LastIndexOf(',');
            if (pos > 0)
            {
                sb = sb.Remove(pos, 1);
                sb.Append(".");
            }

            return sb.ToString();
        }


        /// <summary>
        /// This process will be called after the "save" option is called "this is not called on iterface only for activation".
        /// </summary>
        internal void ActivateLicense()
        {
            // With the adapter or no source selected, nothing is activated.
            if (radioButton_Dongle.Checked)
            {
                LicenseHandler.ActivateDongleLicense();
            }
            else if (radioButton_SW.Checked)
            {
                LicenseHandler.ActivateSoftwareLicense();
            }
        }

        /// <summary>
        /// Disposes the designer components container; the controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Reads the localized strings that GetStringFromResource returns, from the resources of
        /// this control type.
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(MultiLicenseForm));
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel MainLayoutTable;
        private DoubleBufferedGroupBox groupBox_LicenseType;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLayoutPanel_RB;
        /// <summary>
        /// The three radio buttons sit in one group, so checking one unchecks the others, and each
        /// raises its CheckedChanged handler.
        /// </summary>
        private RadioButton radioButton_Dongle;
        private RadioButton radioButton_Adapter;
        private RadioButton radioButton_SW;
        private DoubleBufferedGroupBox groupBox_LicenseData;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel DataLayoutPanel;
        private Label LicenseCtrlLabel;
        private Label LicenseStatusLabel;
        private Label IncludeFeaturesLabel;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLayoutPanel1;
        private LinkLabel CopyLabel;
        private Label IDLabel;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLayoutPanel_Buttons;
        private ExodusButton button_FromWeb;
        /// <summary>
        /// Shared button whose text, visibility and click action are set by the refresh methods
        /// through _deactivateOrSaveAction.
        /// </summary>
        private ExodusButton button_DeactivateOrSave;
        private ExodusButton button_FromFile;
        /// <summary>
        /// Hint line under the buttons; its text and visibility follow the shared button's role.
        /// </summary>
        private Label labelStatus;

        /// <summary>
        /// Component designer variable
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Create all components
        /// </summary>
        private void InitializeComponent()
        {
            this.MainLayoutTable = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.groupBox_LicenseType = new Exodus.UMETouch.DoubleBufferedGroupBox();
            this.tableLayoutPanel_RB = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.radioButton_Dongle = new System.Windows.Forms.RadioButton();
            this.radioButton_SW = new System.Windows.Forms.RadioButton();
            this.radioButton_Adapter = new System.Windows.Forms.RadioButton();
            this.groupBox_LicenseData = new Exodus.UMETouch.DoubleBufferedGroupBox();
            this.DataLayoutPanel = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.LicenseCtrlLabel = new System.Windows.Forms.Label();
            this.LicenseStatusLabel = new System.Windows.Forms.Label();
            this.IncludeFeaturesLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.CopyLabel = new System.Windows.Forms.LinkLabel();
            this.IDLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel_Buttons = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.button_FromFile = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.button_FromWeb = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.button_DeactivateOrSave = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelStatus = new System.Windows.Forms.Label();
            this.MainLayoutTable.SuspendLayout();
            this.groupBox_LicenseType.SuspendLayout();
            this.tableLayoutPanel_RB.SuspendLayout();
            this.groupBox_LicenseData.SuspendLayout();
            this.DataLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainLayoutTable
            // 
            this.MainLayoutTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.MainLayoutTable.ColumnCount = 1;
            this.MainLayoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MainLayoutTable.Controls.Add(this.groupBox_LicenseType, 0, 0);
            this.MainLayoutTable.Controls.Add(this.groupBox_LicenseData, 0, 1);
            this.MainLayoutTable.Controls.Add(this.tableLayoutPanel_Buttons, 0, 2);
            this.MainLayoutTable.Controls.Add(this.labelStatus, 0, 3);
            this.MainLayoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainLayoutTable.Location = new System.Drawing.Point(0, 0);
            this.MainLayoutTable.Margin = new System.Windows.Forms.Padding(4);
            this.MainLayoutTable.Name = "MainLayoutTable";
            this.MainLayoutTable.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.MainLayoutTable.RowCount = 4;
            this.MainLayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 74F));
            this.MainLayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MainLayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.MainLayoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.MainLayoutTable.Size = new System.Drawing.Size(1195, 507);
            this.MainLayoutTable.TabIndex = 0;
            // 
            // groupBox_LicenseType
            // 
            this.groupBox_LicenseType.Controls.Add(this.tableLayoutPanel_RB);
            this.groupBox_LicenseType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_LicenseType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.groupBox_LicenseType.Location = new System.Drawing.Point(11, 10);
            this.groupBox_LicenseType.Margin = new System.Windows.Forms.Padding(11, 4, 11, 4);
            this.groupBox_LicenseType.Name = "groupBox_LicenseType";
            this.groupBox_LicenseType.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_LicenseType.Size = new System.Drawing.Size(1173, 66);
            this.groupBox_LicenseType.TabIndex = 0;
            this.groupBox_LicenseType.TabStop = false;
            this.groupBox_LicenseType.Text = "Select License Type";
            // 
            // tableLayoutPanel_RB
            // 
            this.tableLayoutPanel_RB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_RB.ColumnCount = 3;
            this.tableLayoutPanel_RB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_RB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_RB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_RB.Controls.Add(this.radioButton_Dongle, 0, 0);
            this.tableLayoutPanel_RB.Controls.Add(this.radioButton_SW, 2, 0);
            this.tableLayoutPanel_RB.Controls.Add(this.radioButton_Adapter, 1, 0);
            this.tableLayoutPanel_RB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_RB.Location = new System.Drawing.Point(4, 27);
            this.tableLayoutPanel_RB.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel_RB.Name = "tableLayoutPanel_RB";
            this.tableLayoutPanel_RB.RowCount = 1;
            this.tableLayoutPanel_RB.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_RB.Size = new System.Drawing.Size(1165, 35);
            this.tableLayoutPanel_RB.TabIndex = 0;
            // 
            // radioButton_Dongle
            // 
            this.radioButton_Dongle.AutoSize = true;
            this.radioButton_Dongle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioButton_Dongle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.radioButton_Dongle.Location = new System.Drawing.Point(4, 4);
            this.radioButton_Dongle.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_Dongle.Name = "radioButton_Dongle";
            this.radioButton_Dongle.Size = new System.Drawing.Size(380, 27);
            this.radioButton_Dongle.TabIndex = 0;
            this.radioButton_Dongle.TabStop = true;
            this.radioButton_Dongle.Text = "Dongle";
            this.radioButton_Dongle.UseVisualStyleBackColor = true;
            this.radioButton_Dongle.CheckedChanged += new System.EventHandler(this.radioButton_Dongle_CheckedChanged);
            // 
            // radioButton_SW
            // 
            this.radioButton_SW.AutoSize = true;
            this.radioButton_SW.Dock = System.Windows.Forms.DockStyle.Right;
            this.radioButton_SW.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.radioButton_SW.Location = new System.Drawing.Point(1065, 4);
            this.radioButton_SW.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_SW.Name = "radioButton_SW";
            this.radioButton_SW.Size = new System.Drawing.Size(96, 27);
            this.radioButton_SW.TabIndex = 2;
            this.radioButton_SW.TabStop = true;
            this.radioButton_SW.Text = "Software";
            this.radioButton_SW.UseVisualStyleBackColor = true;
            this.radioButton_SW.CheckedChanged += new System.EventHandler(this.radioButton_SW_CheckedChanged);
            // 
            // radioButton_Adapter
            // 
            this.radioButton_Adapter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.radioButton_Adapter.AutoSize = true;
            this.radioButton_Adapter.Enabled = false;
            this.radioButton_Adapter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.radioButton_Adapter.Location = new System.Drawing.Point(484, 4);
            this.radioButton_Adapter.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_Adapter.Name = "radioButton_Adapter";
            this.radioButton_Adapter.Size = new System.Drawing.Size(196, 24);
            this.radioButton_Adapter.TabIndex = 1;
            this.radioButton_Adapter.TabStop = true;
            this.radioButton_Adapter.Text = "UFED Device Adapter";
            this.radioButton_Adapter.UseVisualStyleBackColor = true;
            this.radioButton_Adapter.CheckedChanged += new System.EventHandler(this.radioButton_Adapter_CheckedChanged);
            // 
            // groupBox_LicenseData
            // 
            this.groupBox_LicenseData.Controls.Add(this.DataLayoutPanel);
            this.groupBox_LicenseData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_LicenseData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.groupBox_LicenseData.Location = new System.Drawing.Point(11, 84);
            this.groupBox_LicenseData.Margin = new System.Windows.Forms.Padding(11, 4, 11, 4);
            this.groupBox_LicenseData.Name = "groupBox_LicenseData";
            this.groupBox_LicenseData.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_LicenseData.Size = new System.Drawing.Size(1173, 296);
            this.groupBox_LicenseData.TabIndex = 1;
            this.groupBox_LicenseData.TabStop = false;
            this.groupBox_LicenseData.Text = "License Details";
            // 
            // DataLayoutPanel
            // 
            this.DataLayoutPanel.AutoSize = true;
            this.DataLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DataLayoutPanel.ColumnCount = 1;
            this.DataLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.DataLayoutPanel.Controls.Add(this.LicenseCtrlLabel, 0, 0);
            this.DataLayoutPanel.Controls.Add(this.LicenseStatusLabel, 0, 1);
            this.DataLayoutPanel.Controls.Add(this.IncludeFeaturesLabel, 0, 2);
            this.DataLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 3);
            this.DataLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataLayoutPanel.Location = new System.Drawing.Point(4, 27);
            this.DataLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.DataLayoutPanel.Name = "DataLayoutPanel";
            this.DataLayoutPanel.RowCount = 5;
            this.DataLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DataLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DataLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DataLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DataLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.DataLayoutPanel.Size = new System.Drawing.Size(1165, 265);
            this.DataLayoutPanel.TabIndex = 2;
            // 
            // LicenseCtrlLabel
            // 
            this.LicenseCtrlLabel.AutoSize = true;
            this.LicenseCtrlLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LicenseCtrlLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.LicenseCtrlLabel.Location = new System.Drawing.Point(4, 0);
            this.LicenseCtrlLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LicenseCtrlLabel.MinimumSize = new System.Drawing.Size(0, 37);
            this.LicenseCtrlLabel.Name = "LicenseCtrlLabel";
            this.LicenseCtrlLabel.Size = new System.Drawing.Size(1157, 37);
            this.LicenseCtrlLabel.TabIndex = 0;
            this.LicenseCtrlLabel.Text = "UFED License Header Example";
            this.LicenseCtrlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LicenseStatusLabel
            // 
            this.LicenseStatusLabel.AutoSize = true;
            this.LicenseStatusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LicenseStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.LicenseStatusLabel.Location = new System.Drawing.Point(4, 37);
            this.LicenseStatusLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LicenseStatusLabel.MinimumSize = new System.Drawing.Size(0, 37);
            this.LicenseStatusLabel.Name = "LicenseStatusLabel";
            this.LicenseStatusLabel.Size = new System.Drawing.Size(1157, 37);
            this.LicenseStatusLabel.TabIndex = 1;
            this.LicenseStatusLabel.Text = "Your license will expire Example";
            this.LicenseStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IncludeFeaturesLabel
            // 
            this.IncludeFeaturesLabel.AutoSize = true;
            this.IncludeFeaturesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IncludeFeaturesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.IncludeFeaturesLabel.Location = new System.Drawing.Point(4, 74);
            this.IncludeFeaturesLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.IncludeFeaturesLabel.MinimumSize = new System.Drawing.Size(0, 37);
            this.IncludeFeaturesLabel.Name = "IncludeFeaturesLabel";
            this.IncludeFeaturesLabel.Size = new System.Drawing.Size(1157, 37);
            this.IncludeFeaturesLabel.TabIndex = 2;
            this.IncludeFeaturesLabel.Text = "Your license includes : Example";
            this.IncludeFeaturesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanel1.Controls.Add(this.CopyLabel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.IDLabel, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 111);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1165, 37);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // CopyLabel
            // 
            this.CopyLabel.AutoSize = true;
            this.CopyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CopyLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.CopyLabel.Location = new System.Drawing.Point(1062, 0);
            this.CopyLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.CopyLabel.Name = "CopyLabel";
            this.CopyLabel.Size = new System.Drawing.Size(99, 37);
            this.CopyLabel.TabIndex = 0;
            this.CopyLabel.TabStop = true;
            this.CopyLabel.Text = "Copy";
            this.CopyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.CopyLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CopyLabel_LinkClicked);
            // 
            // IDLabel
            // 
            this.IDLabel.AutoSize = true;
            this.IDLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IDLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.IDLabel.Location = new System.Drawing.Point(4, 0);
            this.IDLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.IDLabel.MinimumSize = new System.Drawing.Size(0, 37);
            this.IDLabel.Name = "IDLabel";
            this.IDLabel.Size = new System.Drawing.Size(1050, 37);
            this.IDLabel.TabIndex = 1;
            this.IDLabel.Text = "ID : Example XXX-XX-XXX";
            this.IDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel_Buttons
            // 
            this.tableLayoutPanel_Buttons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_Buttons.ColumnCount = 3;
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_FromFile, 0, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_FromWeb, 1, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button_DeactivateOrSave, 2, 0);
            this.tableLayoutPanel_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel_Buttons.Location = new System.Drawing.Point(13, 388);
            this.tableLayoutPanel_Buttons.Margin = new System.Windows.Forms.Padding(13, 4, 13, 4);
            this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
            this.tableLayoutPanel_Buttons.RowCount = 1;
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 78F));
            this.tableLayoutPanel_Buttons.Size = new System.Drawing.Size(1169, 78);
            this.tableLayoutPanel_Buttons.TabIndex = 0;
            // 
            // button_FromFile
            // 
            this.button_FromFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button_FromFile.Font = new System.Drawing.Font("Tahoma", 14F);
            this.button_FromFile.Location = new System.Drawing.Point(20, 21);
            this.button_FromFile.Margin = new System.Windows.Forms.Padding(20, 4, 20, 4);
            this.button_FromFile.Name = "button_FromFile";
            this.button_FromFile.Padding = new System.Windows.Forms.Padding(13, 0, 20, 0);
            this.button_FromFile.Size = new System.Drawing.Size(349, 53);
            this.button_FromFile.TabIndex = 0;
            this.button_FromFile.Text = "Activate from file";
            this.button_FromFile.Click += new System.EventHandler(this.button_FromFile_Click);
            // 
            // button_FromWeb
            // 
            this.button_FromWeb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button_FromWeb.Enabled = false;
            this.button_FromWeb.Font = new System.Drawing.Font("Tahoma", 14F);
            this.button_FromWeb.Location = new System.Drawing.Point(409, 21);
            this.button_FromWeb.Margin = new System.Windows.Forms.Padding(20, 4, 20, 4);
            this.button_FromWeb.Name = "button_FromWeb";
            this.button_FromWeb.Padding = new System.Windows.Forms.Padding(13, 0, 20, 0);
            this.button_FromWeb.Size = new System.Drawing.Size(349, 53);
            this.button_FromWeb.TabIndex = 0;
            this.button_FromWeb.Text = "Activate from web";
            // 
            // button_DeactivateOrSave
            // 
            this.button_DeactivateOrSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button_DeactivateOrSave.Click += new System.EventHandler(this.OnDeactivateOrSaveClick);
            this.button_DeactivateOrSave.Font = new System.Drawing.Font("Tahoma", 14F);
            this.button_DeactivateOrSave.Location = new System.Drawing.Point(798, 21);
            this.button_DeactivateOrSave.Margin = new System.Windows.Forms.Padding(20, 4, 20, 4);
            this.button_DeactivateOrSave.Name = "button_DeactivateOrSave";
            this.button_DeactivateOrSave.Padding = new System.Windows.Forms.Padding(13, 0, 20, 0);
            this.button_DeactivateOrSave.Size = new System.Drawing.Size(351, 53);
            this.button_DeactivateOrSave.TabIndex = 0;
            this.button_DeactivateOrSave.Text = "Deactivate";
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelStatus.Location = new System.Drawing.Point(4, 470);
            this.labelStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(374, 37);
            this.labelStatus.TabIndex = 2;
            this.labelStatus.Text = "Click Save to change the license type";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MultiLicenseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.MainLayoutTable);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(450, 200);
            this.Name = "MultiLicenseForm";
            this.Size = new System.Drawing.Size(896, 412);
            this.MainLayoutTable.ResumeLayout(false);
            this.MainLayoutTable.PerformLayout();
            this.groupBox_LicenseType.ResumeLayout(false);
            this.tableLayoutPanel_RB.ResumeLayout(false);
            this.tableLayoutPanel_RB.PerformLayout();
            this.groupBox_LicenseData.ResumeLayout(false);
            this.groupBox_LicenseData.PerformLayout();
            this.DataLayoutPanel.ResumeLayout(false);
            this.DataLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
