/*
 * An operation state that runs phone maintenance through the transfer manager, passing the current
 * transfer setup and the UI. DoTransfer returns the manager's result. Preparation and finalization
 * do nothing, exit goes through PhoneMaintenanceCompleted, and the target-side phone is saved to
 * the recently used list.
 */
using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
	public class StateDoPhoneMaintenance : StateOperationBase
	{
		#region Constructors

		#region Desgined Constructors

		public StateDoPhoneMaintenance(StateConstructionData stateConstructionData)
			: base(stateConstructionData, false, true)
		{
		}

		#endregion	
		#endregion	// Constructor(s)


 		#region Designer Members

		public static readonly Trigger PhoneMaintenanceCompleted = new Trigger("StateDoPhoneMaintenance.PhoneMaintenanceCompleted");

		#endregion


		protected override void PrepareTransfer()
		{
		}

	    protected override bool DoTransfer()
		{
			return TransferManager.InvokePhoneMaintenance
				(Context.TransferSetup, Ui);
		}

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
        }

        protected override Trigger GetExitTrigger()
        {
            return PhoneMaintenanceCompleted;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Target);
        }

    }
}
