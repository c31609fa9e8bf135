/*
 * Restore step of a transfer. Content-pack refresh is locked while the state is active, the
 * transfer goes through one of two reader-state entry points depending on the current stage, and
 * the state always exits with RestoreCompleted, whatever the outcome.
 */
using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Core.Helpers;
using Exodus.Types;



namespace Exodus.Core.States.Operations
{
    public class StateDoRestore : StateOperationBase
    {
        public static readonly Trigger RestoreCompleted = new Trigger("StateDoRestore.RestoreCompleted");

        public StateDoRestore(StateConstructionData stateConstructionData, bool showSource)
            : base(stateConstructionData, showSource, true) { }

        #region StateOperationBase Members

        protected override void PrepareTransfer()
        {
        }

        public override void OnStateEntry()
        {
            // The lock is taken before the base entry logic and released in OnStateExit before the
            // base exit logic, so the two calls pair up around the state's lifetime.
            ContentPackHelper.LockRefresh();
            base.OnStateEntry();
        }

        public override void OnStateExit()
        {
            ContentPackHelper.UnlockRefresh();
            base.OnStateExit();
        }

        protected override bool DoTransfer()
        {
            TransferSetup setup = Context.TransferSetup;

            // Any stage other than the filesystem restore stage goes through the general
            // reader-state call.
            if (setup.TransferStage != TransferStage.Restore_Stage_Filesystem)
            {
                return TransferManager.InvokeReaderState(setup, Ui);
            }
            else
            {
                return TransferManager.InvokeReaderState_RestorePhase(setup, Ui);
            }
        }


        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            TransferSetup setup = Context.TransferSetup;

            //if restore was the last stage and we just done bringing data to target
            //then we don't need phone data on PC and we need to clear it to save disk space
            if (transactionStatus && setup.TransferStage == TransferStage.Restore_Stage_Filesystem)
            {
                // A failed filesystem-stage restore keeps the PC copy of the phone data.
                ClearPhoneDataLocation();
            }
        }

        protected override Trigger GetExitTrigger()
        {
            return RestoreCompleted;
        }


        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Phone);
        }

        #endregion
    }
}
