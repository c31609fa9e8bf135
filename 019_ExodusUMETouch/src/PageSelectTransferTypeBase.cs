/*
 * Runs the kiosk page where staff pick a transfer type. When the page connects to its state it
 * turns off every port indicator, subscribes to the state's usage-report and error events, and
 * validates the preset parameters. If they are invalid, it shows an error dialog that closes the
 * main window; it then warns when the licence nears expiry. Selecting a type checks licences
 * first, then may ask for a store agent ID before passing the choice to the state. Disconnecting
 * removes the subscriptions and disposes the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.Configuration;
using Exodus.Core.PortIndication;
using Exodus.Core.States;
using Exodus.UMETouch.Dialogs;
using Exodus.UMETouch.Properties;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;
using log4net;

namespace Exodus.UMETouch
{
    public class PageSelectTransferTypeBase : UIPageBase
    {
        private readonly ILog mlog;
        private bool _subscribedToNewerVersion = false;
        
        /// <summary>
        /// Builds the controls only: no state is attached, no licence event is subscribed and no
        /// logger is created.
        /// </summary>
        protected PageSelectTransferTypeBase()
        {
            InitializeComponent();
        }
        
        public PageSelectTransferTypeBase(MainWindow owner, StateSelectTransferType state)
            : base(owner, state)
        {
            InitializeComponent();
            // This subscribes to a static event, so it must be matched by the removal in
            // DisconnectFromState.
            LicenseHandler.LicenseValidated += OnLicenseValidated;
            mlog = LogManager.GetLogger(GetType().ToString());
        }

        /// <summary>
        /// Casts the base page's state, so the page only works when given a
        /// StateSelectTransferType.
        /// </summary>
        private StateSelectTransferType State
        {
            get { return (StateSelectTransferType)_state; }
        }

        /// <summary>
        /// Runs once, before the first instance of this type is created or any of its static
        /// members is used.
        /// </summary>
        static PageSelectTransferTypeBase()
        {
            AutomaticShutdownDialog.Init();
        }

        /// <summary>
        /// The panel is adapted relative to the page, then the updater control relative to the
        /// panel, and then the panel's rounded corners.
        /// </summary>
        protected override void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new[]
            {
                PanelUrs
            }, this);
            
             LowResSupport.AdaptAnchoredLocationsAndSizes(new[]
            {
                UrsUpdaterControl
            }, PanelUrs);

            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[]
            {
                PanelUrs
            });
        }

        /// <summary>
        /// This is an empty hook for subclasses. It is called on every connect and again whenever a
        /// licence is validated.
        /// </summary>
        protected virtual void SetControlsVisibility()
        {
        } 
        
        protected virtual void SetCaption()
        {
        }

        public override void ConnectToState()
        {
            // Every value of IndicatedPort is set to NeedToTurnOff, so no port stays lit when this
            // page opens.
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.NeedToTurnOff, false, ((IndicatedPort[])(Enum.GetValues(typeof(IndicatedPort)))).OfType<IndicatedPort>().ToArray());
            
            base.ConnectToState();

            State.OnUrsTimeLimitHit += State_AskTheUserAboutFulfillingUrsTimeLimit;
            State.OnAutomaticallyUpdatingUrs += State_OnAutomaticallyUpdatingUrs;
            State.OnErrorCantChooseTransferTypeNow += State_OnErrorCantChooseTransferTypeNow;

            // When the updater is on, the panel stays hidden until the state raises
            // OnAutomaticallyUpdatingUrs.
            if (UrsUpdater.Enabled)
            {
                ursUpdaterControl.ConnectToUpdater();
                PanelUrs.Visible = false;
            }

            SetControlsVisibility();
            SetCaption();

            // A validation failure does not stop this method; the licence check below still runs.
            try
            {
                Exodus.Core.Configuration.PredefinedParams.Instance.ValidateParams();
            }
            catch (InvalidPredefinedParamException ex)
            {
                ShowInvalidPredefinedParamsDialog(ex.Message);
            }

            var number = LicenseHandler.GetNumberOfDaysTillLicesneExpires();
            if (number > 0)
            {
                // A warning appears only for a positive count, for example 5 days. Zero or a
                // negative count shows nothing.
                ShowNumberOfDaysTillLicesneExpiresMsg(number, _owner.DialogContainer);
            }
        }

        /// <summary>
        /// show the error message
        /// </summary>
        /// <param name="errorMessage">error message string</param>
        private void ShowInvalidPredefinedParamsDialog(string errorMessage)
        {
            this.GUI(() =>
            {
                var dialog = new MessageBoxDialog
                {
                    Caption = DataSource.GetString(StringId.LBL_ERROR),
                    Message = errorMessage
                };
                
                // Closing the error dialog, however it is dismissed, closes the main window and
                // ends the program.
                dialog.Closed += (d, r) => {
                    MainWindow.Close();
                };
                
                dialog.ShowDialog(_owner.DialogContainer);
            });
        }

        /// <summary>
        /// This undoes each subscription made in ConnectToState. It then disposes the page, so the
        /// page cannot be connected again.
        /// </summary>
        public override void DisconnectFromState()
        {
            _subscribedToNewerVersion = false;

            State.OnUrsTimeLimitHit -= State_AskTheUserAboutFulfillingUrsTimeLimit;
            State.OnAutomaticallyUpdatingUrs -= State_OnAutomaticallyUpdatingUrs;
            State.OnErrorCantChooseTransferTypeNow -= State_OnErrorCantChooseTransferTypeNow;
            
            LicenseHandler.LicenseValidated -= OnLicenseValidated;
            
            if (UrsUpdater.Enabled)
            {
                ursUpdaterControl.DisconnectFromUpdater();
            }

            LicenseHandler.LicenseValidated -= OnLicenseValidated;
            base.DisconnectFromState();
            Dispose();
        }

        private void State_OnAutomaticallyUpdatingUrs()
        {
            PanelUrs.Visible = true;
        }

        /// <summary>
        /// Each time the limit is hit, a new dialog is built. Only a positive answer asks the state
        /// to upload the pending reports.
        /// </summary>
        private void State_AskTheUserAboutFulfillingUrsTimeLimit(uint pendingTransactions, uint daysPassed, bool showDontBugMeOption)
        {
            var ursCommunicationDialog = new UrsCommunicationDialog();
            ursCommunicationDialog.PositiveAnswer += ursCommunicationDialog_PositiveAnswer;
            ursCommunicationDialog.SetTimeLimit(pendingTransactions, daysPassed, showDontBugMeOption);
            ursCommunicationDialog.ShowDialog(_owner.DialogContainer);
        }

        void ursCommunicationDialog_PositiveAnswer()
        {
            State.UserWantsToUpdateUrs();
        }

        /// <summary>
        /// Only the NoLicense code is refused here; any other result goes on to selection.
        /// </summary>
        protected void SetSelectedTransferType(Trigger trigger, TransferType selectedTransferType)
        {
            var tt = State.CanSelectTransferType(selectedTransferType);
            if (tt == StateSelectTransferType.SelectTransferTypeErrorCodes.NoLicense)
            {
                ShowNoLicenseError(selectedTransferType);
                return;
            }

            if (Settings.Default.AllowFeature_StoreAgentId)
            {
                var recentIDs = Settings.Default.StoreAgentIdRecentIDs;
                // A setting that was never saved is null, so the dialog starts with an empty list.
                var agentIDDialog = new StoreAgentIdDialog(recentIDs == null ? new List<string>() : recentIDs.OfType<string>().ToList());
                agentIDDialog.Closed += (s, e) =>
                                    {
                                        // If the dialog is cancelled, no transfer type is selected
                                        // and the settings stay unchanged.
                                        if (agentIDDialog.DialogResult == DialogResult.OK)
                                        {
                                            _log.InfoFormat("Store agent id is '{0}' for transferType '{1}'", agentIDDialog.StoreAgentId, selectedTransferType);
                                            var stringCollection = new StringCollection();
                                            // The saved list comes from the dialog class's static
                                            // RecentIDs, not from this dialog instance.
                                            stringCollection.AddRange(StoreAgentIdDialog.RecentIDs.ToArray());
                                            Settings.Default.StoreAgentIdRecentIDs = stringCollection;
                                            Settings.Default.Save();
                                            // The state receives the entered agent ID only after
                                            // the recent IDs have been saved.
                                            State.SelectTransferType(trigger, selectedTransferType, agentIDDialog.StoreAgentId);
                                        }
                                    };
                agentIDDialog.ShowDialog(MainWindow.DialogContainer);
            }
            else
            {
                State.SelectTransferType(trigger, selectedTransferType);    
            }
        }

        protected void ShowNoLicenseError(TransferType transferType)
        {
            ShowError(Strings.Licence_NoLicenceError);
        }

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The updater control is disposed even when disposing is false.
            ursUpdaterControl.Dispose();
            base.Dispose(disposing);
        }

        private void State_OnErrorCantChooseTransferTypeNow()
        {
            // This error uses the standard Windows Forms message box, not the kiosk's
            // MessageBoxDialog.
            MessageBox.Show(this, Strings.PageSelectTransferType_ErrorCantChooseNow,
                            DataSource.GetString(StringId.LBL_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        
        private void ShowNumberOfDaysTillLicesneExpiresMsg(int numberOfDaysTillLicesneExpires, Control parent)
        {
            // The number of days fills the placeholder in the expiry message format.
            MessageBoxDialog.ShowMessageBox(parent, Strings.License_Caption_ExpirationApproaching, string.Format(Strings.License_Message_ExpirationApproaching, numberOfDaysTillLicesneExpires));
        }

        protected UrsUpdaterControl UrsUpdaterControl { get { return ursUpdaterControl; } }
        protected RoundedPanel PanelUrs { get { return panelUrs; } }

        /// <summary>
        /// The callback when the license was validated
        /// </summary>
        public void OnLicenseValidated()
        {
            // Visibility is recomputed through the same this.GUI wrapper that shows the
            // invalid-parameters dialog.
            this.GUI(SetControlsVisibility);
        }
        
        /// <summary>
        /// Puts the updater control inside a rounded panel with a radius of 20. Layout is suspended
        /// until every resource has been applied.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectTransferTypeBase));
            this.panelUrs = new RoundedPanel();
            this.ursUpdaterControl = new UrsUpdaterControl();
            this.panelUrs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUrs
            // 
            this.panelUrs.Controls.Add(this.ursUpdaterControl);
            resources.ApplyResources(this.panelUrs, "panelUrs");
            this.panelUrs.Name = "panelUrs";
            this.panelUrs.RoundedCornerBackColor = System.Drawing.Color.WhiteSmoke;
            this.panelUrs.RoundedCornerRadius = 20;
            // 
            // ursUpdaterControl
            // 
            resources.ApplyResources(this.ursUpdaterControl, "ursUpdaterControl");
            this.ursUpdaterControl.BackColor = System.Drawing.Color.Transparent;
            this.ursUpdaterControl.Name = "ursUpdaterControl";
            // 
            // PageSelectTransferTypeBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelUrs);
            this.Name = "PageSelectTransferTypeBase";
            resources.ApplyResources(this, "$this");
            this.panelUrs.ResumeLayout(false);
            this.panelUrs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        protected RoundedPanel panelUrs;
        private UrsUpdaterControl ursUpdaterControl;
    }
}
