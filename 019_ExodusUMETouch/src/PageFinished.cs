/*
 * Shows the end-of-transfer summary as a lightbox dialog when the state reports completion. When
 * the summary closes, it opens a disc-burning dialog if settings and the transfer type permit it
 * and a report file exists. Either way the flow ends with the state being told the summary is
 * closed. ConnectToState and DisconnectFromState add and remove the same three state
 * subscriptions, so the page reacts only while it is connected. The summary dialog is kept in a
 * field so that a later automatic usage-report update can mark it as updating.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.UMETouch.Dialogs.Lightbox;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using MethodInvoker = Zalvetor.Exodus.Utilities.MethodInvoker;

namespace Exodus.UMETouch
{
    public partial class PageFinished : UIPageBase
    {
        /// <summary>
        /// Null until the first completion event has run; kept so State_OnAutomaticallyUpdatingUrs
        /// can reach the summary dialog.
        /// </summary>
        TransferSummaryDialog _transferSummaryDialog;

        public PageFinished(MainWindow owner, StateFinished state) 
            : base(owner, state)
        {
            InitializeComponent();
        }

        private StateFinished State { get { return (StateFinished)_state; } }

        public override void ConnectToState()
        {
			base.ConnectToState();

            _owner.Caption = FormatStandardCaption(Strings.PageFinished_Caption, Side.Output);

            State.OnTransferCompleted += new Action<StateFinished.TransferResultDescriptor, TransferSetup>(State_OnTransferCompleted);
            State.OnUrsTransactionsLimitHit += new UrsUpdater.UrsTransactionsLimitHitDelegate(State_OnUrsTransactionsLimitHit);
            State.OnAutomaticallyUpdatingUrs += new MethodInvoker(State_OnAutomaticallyUpdatingUrs);
        }

        public override void DisconnectFromState()
        {
			base.DisconnectFromState();

            // Removing a newly created delegate still detaches the handler, because delegates to
            // the same target and method compare equal.
            State.OnTransferCompleted -= new Action<StateFinished.TransferResultDescriptor, TransferSetup>(State_OnTransferCompleted);
            State.OnUrsTransactionsLimitHit -= new UrsUpdater.UrsTransactionsLimitHitDelegate(State_OnUrsTransactionsLimitHit);
            State.OnAutomaticallyUpdatingUrs -= new MethodInvoker(State_OnAutomaticallyUpdatingUrs);
        }

        private void State_OnTransferCompleted(StateFinished.TransferResultDescriptor transferResultDescriptor, TransferSetup transferSetup)
        {
            // During shutdown no dialog is shown, so TransferSummaryClosed is never reached from
            // this event.
            if (ApplicationState.Instance.AboutToClose)
            {
                _log.Debug("Application closing - won't show summary page");
                return;
            }

            // Chooses the text in this order: no exception gives the descriptor's own message, a
            // USB write failure gives a fixed string, and any other exception's message is
            // formatted into the generic error text.
            string transferResultMessage =
                transferResultDescriptor.Exception == null ? transferResultDescriptor.Message :
                transferResultDescriptor.Exception is Core.States.Operations.UsbWriteFailedException ? Strings.PageTransfer_TransferFailed_UsbWriteError :
                String.Format(Strings.PageTransfer_TransferFailedDueToUnexpectedError,
                              ExceptionHelper.GetMessage(transferResultDescriptor.Exception));

            _transferSummaryDialog =
                new TransferSummaryDialog(transferSetup, transferResultMessage, State.Context.ContentMemoryLinkMappingController.IsRetailTB);

            _transferSummaryDialog.Closed += TransferSummaryDialog_Closed;

            // Only the touch application type calls Restore on the main window before the modal
            // summary is shown.
            if (Properties.Settings.Default.ApplicationType == ApplicationType.UmeTouch)
            {
                App.MainWindow.Restore();
            }

            _transferSummaryDialog.ShowDialog(_owner.DialogContainer);
        }

        void TransferSummaryDialog_Closed(Zalvetor.Exodus.UI.Controls.LightboxDialog sender, System.Windows.Forms.DialogResult result)
        {
            string pathOfTransferData = null;
            // The burn dialog's Closed handler is BurningDialog_Closed, so both branches end with
            // one call to TransferSummaryClosed.
            if (IsBurnTransactionDataAllowed(State.Context.TransferSetup, ref pathOfTransferData))
            {
                BurnTransactionData(pathOfTransferData);
            }
            else
            {
                BurningDialog_Closed(sender, result);
            }
        }

        /// <summary>
        /// Returns true only when burning is enabled, the transfer type is one of the five listed,
        /// and the report file exists. The out path is set only after the first two checks pass, so
        /// otherwise it stays null. The existence check uses the report file name, while the
        /// returned path is the full transaction target.
        /// </summary>
        private bool IsBurnTransactionDataAllowed(TransferSetup transferSetup, ref string path)
        {
            if (!Properties.Settings.Default.BurnExtractedData)
            {
                return false;
            }

            if (transferSetup.TransferType != TransferType.File2Device &&
                transferSetup.TransferType != TransferType.Agrippa &&
                transferSetup.TransferType != TransferType.PhysicalCaptureValidate &&
                transferSetup.TransferType != TransferType.PhysicalCapturePackage &&
                transferSetup.TransferType != TransferType.LogicalCapturePackage)
            {
                return false;
            }

            path = transferSetup.GetTransactionTargetFullPath();
            string transactionPath = transferSetup.GetTransactionTargetReportFileName();
            return System.IO.File.Exists(transactionPath);
        }

        void State_OnUrsTransactionsLimitHit(uint pendingTransactions, bool allowDontBugMe)
        {
            UrsCommunicationDialog dialog = new UrsCommunicationDialog();
            // The dismissal call is tied to Closed rather than to a negative answer.
            dialog.PositiveAnswer += delegate
                                         {
                                             State.UserWantsToUpdateUrs();
                                         };
            dialog.Closed += delegate
                                 {
                                     State.UserDismissedUrsDialog();
                                 };
            dialog.SetTransactionLimit(pendingTransactions, allowDontBugMe);
            dialog.ShowDialog(_owner.DialogContainer);
        }

        void State_OnAutomaticallyUpdatingUrs()
        {
            // Guards against the event arriving before State_OnTransferCompleted has created the
            // dialog.
            if (_transferSummaryDialog != null)
            {
                _transferSummaryDialog.UrsIsUpdating();
            }
        }

        private void BurnTransactionData(string path)
        {
            BurnExtractedData dialog = new BurnExtractedData(State, path);
            dialog.Closed += BurningDialog_Closed;
            dialog.ShowDialog(_owner.DialogContainer);
        }

        private void BurningDialog_Closed (LightboxDialog sender, DialogResult result)
        {
            // The page container is refreshed before control returns to the state.
            _owner.PageContainer.Refresh();
            State.TransferSummaryClosed();
        }
    }
}
