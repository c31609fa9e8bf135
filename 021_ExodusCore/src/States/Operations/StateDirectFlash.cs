using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
    /// <summary>
    /// Flashing of the phone by the transfer engine, used where a model is wiped by flashing it (FlashAsWipe).
    /// </summary>
    public class StateDirectFlash : StateOperationBase
    {
        public static readonly Trigger Done = new Trigger("StateDirectFlash.Done");

        public StateDirectFlash(StateConstructionData stateConstructionData)
            : base(stateConstructionData, true, false)
        {
        }

        protected override void PrepareTransfer()
        {
            Context.TransferSetup.TransferType = TransferType.Flash;
        }

        protected override bool DoTransfer()
        {
            return TransferManager.InvokePhoneMaintenance(Context.TransferSetup, Ui);
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
        }

        protected override Trigger GetExitTrigger()
        {
            return Done;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Source);
        }
    }
}
