/*
 * An operation state that runs a phone wipe through TransferManager.InvokePhoneMaintenance with
 * the current transfer setup and UI, returning its result as the transfer outcome. Preparation and
 * finalization do nothing, PhoneWipeCompleted is the exit trigger, and only the source side's
 * phone is saved to the recently used list.
 */
using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
    public class StateDoPhoneWipe : StateOperationBase
    {
        public static readonly Trigger PhoneWipeCompleted = new Trigger("StateDoPhoneWipe.PhoneWipeCompleted");
      
        public StateDoPhoneWipe(StateConstructionData stateConstructionData)
            : base(stateConstructionData, true, false)
        {
        }

        protected override void PrepareTransfer()
        {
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
            return PhoneWipeCompleted;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Source);
        }
    }
}
