/*
 * Answers the optional-module start-up state's questions with dialogs: licence acceptance,
 * confirmation of a decline, an unassigned unit-to-store link, and the result of recovering custom
 * report fields. The two licence handlers return a bool to the state, so they block by pumping
 * Windows messages until their dialog closes. The other handlers get a continuation Action from
 * the state and call it once the user is done. Handlers are attached in ConnectToState, and
 * DisconnectFromState removes the two licence handlers.
 */
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Core.States.InitializationStates;
using Exodus.Types;
using Exodus.UMETouch.Controls;
using Exodus.UMETouch.GenesisUI;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.InitializationStates
{
    public class PageInitOptionalModules : UIPageBase
    {
        /// <summary>
        /// The logger is named after the runtime type of the page, so derived pages log under their
        /// own name.
        /// </summary>
        private readonly ILog mlog;
        private IContainer components;

        /// <summary>
        /// Casts the base page's state back to the type the constructor received, so the cast holds
        /// for pages built through that constructor.
        /// </summary>
        private StateInitOptionalModules State
        {
            get
            {
                return (StateInitOptionalModules)this._state;
            }
        }

        public PageInitOptionalModules(MainWindow owner, StateInitOptionalModules state)
          : base(owner, state)
        {
            this.InitializeComponent();
            this.mlog = LogManager.GetLogger(this.GetType().ToString());
        }

        public override void ConnectToState()
        {
            base.ConnectToState();
            // The event is a Func<bool>, so the state calls it and uses the returned answer; the
            // handler must not return until the user has chosen.
            this.State.UserApprovedEULA += new Func<bool>(this.State_AskUserToApproveEULA);
            this.State.UserConfirmedDecline += new Func<bool>(this.State_EULAConfirmDecline);
            // The state passes a continuation that the page must invoke when the store-assignment
            // question is settled.
            this.State.UnitToStoreAssociationNotSet += (new Action<Action>(this.ShowUnitNotAssignedDialog));
            // Recovered only logs and resumes at once; RecoveryFailed shows a message box and resumes when
            // it closes; any other status returns without invoking Callback, so the state is not
            // resumed from here.
            this.State.ReportCustomFieldsUserNotification += (new Action<StateInitOptionalModules.RecoveryStatus, Action>((recoveryStatus, Callback) =>
            {
                switch (recoveryStatus)
                {
                    case StateInitOptionalModules.RecoveryStatus.Recovered:
                        this.mlog.InfoFormat("{0}: {1}", Strings.PageValidateCustomFieldInReport_Caption, Strings.PageValidateCustomFieldInReport_MsgForensicIniRecovered);
                        Callback();
                        return;
                    case StateInitOptionalModules.RecoveryStatus.RecoveryFailed:
                        this.ShowDialog(Strings.PageValidateCustomFieldInReport_Caption, Strings.PageValidateCustomFieldInReport_MsgForensicIniRecoveryFailed, Callback);
                        return;
                    default:
                        return;
                }
            }));
        }

        public override void DisconnectFromState()
        {
            this.State.UserApprovedEULA -= new Func<bool>(this.State_AskUserToApproveEULA);
            this.State.UserConfirmedDecline -= new Func<bool>(this.State_EULAConfirmDecline);
            base.DisconnectFromState();
        }

        /// <summary>
        /// Yes starts the shop-matching flow, No records the checkbox value and resumes at once,
        /// and any other result does neither.
        /// </summary>
        private void ShowUnitNotAssignedDialog(Action Callback)
        {
            YesNoDialog yesNoDialog = new YesNoDialog(true);
            yesNoDialog.Caption = Strings.UnitToShopMatchingDialog_LocalDataNotSetCaption;
            yesNoDialog.Message = Strings.UnitToShopMatchingDialog_LocalDataNotSetMessage;
            yesNoDialog.MessageTextAlignment = ContentAlignment.TopCenter;
            yesNoDialog.Closed += (lightboxDialog, result) =>
            {
                if (result == DialogResult.Yes)
                    this.StartUnitToShopMatchingFlow(Callback);
                // Only a No answer stores DontBugMeChecked in the shared UnitToShopMatchingHelper
                // flag before resuming.
                if (result != DialogResult.No)
                    return;
                UnitToShopMatchingHelper.DontBugMeOptionSet = ((YesNoDialog)lightboxDialog).DontBugMeChecked;
                Callback();
            };
            yesNoDialog.ShowDialog(this._owner.DialogContainer);
            yesNoDialog.BringToFront();
        }

        /// <summary>
        /// The continuation is attached to both the updated and the cancelled event, so the state
        /// resumes whichever way matching ends; the using block disposes the control when
        /// ShowEnterShopCodeDialog returns.
        /// </summary>
        private void StartUnitToShopMatchingFlow(Action Callback)
        {
            using (UnitToShopMatchingCtrl shopMatchingCtrl = new UnitToShopMatchingCtrl())
            {
                shopMatchingCtrl.UnitToShopMatchingUpdated += Callback;
                shopMatchingCtrl.UnitToShopMatchingProcessCancelled += Callback;
                shopMatchingCtrl.ShowEnterShopCodeDialog();
            }
        }

        /// <summary>
        /// The callback runs on every close, whatever the result.
        /// </summary>
        private void ShowDialog(string caption, string message, Action Callback)
        {
            MessageBoxDialog messageBoxDialog = new MessageBoxDialog();
            messageBoxDialog.Caption = caption;
            messageBoxDialog.Message = message;
            messageBoxDialog.Closed += (d, dResult) => Callback();
            messageBoxDialog.ShowDialog(this.MainWindow.DialogContainer);
        }

        /// <summary>
        /// The lightbox does not block, so the method spins Application.DoEvents until the Closed
        /// handler sets isDone; other UI events can run inside this loop.
        /// </summary>
        private bool State_AskUserToApproveEULA()
        {
            bool isDone = false;
            bool userApproved = false;
            YesNoDialog dialog = new YesNoDialog();
            dialog.Caption = Strings.ITunesLicenseAgreementTitle;
            dialog.Message = Strings.iTunesLicenseAgreement;
            dialog.ButtonYesText = Strings.LicenseAgreement_BtnAccept;
            dialog.ButtonNoText = Strings.LicenseAgreement_BtnDecline;
            dialog.HideCancelButton = true;
            dialog.Closed += (d, r) =>
            {
                // Only Yes counts as acceptance; any other result returns false.
                userApproved = (dialog.DialogResult == DialogResult.Yes);
                isDone = true;
            };
            dialog.ShowDialog(this.MainWindow.DialogContainer);
            while (!isDone)
                Application.DoEvents();
            return userApproved;
        }

        /// <summary>
        /// Same blocking pattern as the licence prompt; here Yes means the user confirms the
        /// decline.
        /// </summary>
        private bool State_EULAConfirmDecline()
        {
            bool isDone = false;
            bool userConfirmed = false;
            YesNoDialog dialog = new YesNoDialog();
            dialog.Caption = Strings.ITunesLicenseAgreementTitle;
            dialog.Message = Strings.ICUWarningMessage;
            dialog.HideCancelButton = true;
            dialog.Closed += (d, r) =>
            {
                userConfirmed = (dialog.DialogResult == DialogResult.Yes);
                isDone = true;
            };
            dialog.ShowDialog(this.MainWindow.DialogContainer);
            while (!isDone)
                Application.DoEvents();
            return userConfirmed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.None;
        }
    }
}
