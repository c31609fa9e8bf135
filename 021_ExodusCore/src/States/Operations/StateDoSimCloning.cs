/*
 * An operation state that runs SIM cloning through the transfer manager. It passes the transfer
 * setup, the UI and whether the URS updater is enabled, and returns the manager's result.
 * Preparation and finalization do nothing, exit goes through SimCloningCompleted, and no phone is
 * added to the recently used list.
 */
using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
	public class StateDoSimCloning : StateOperationBase
	{
		#region Constructors

		#region Desgined Constructors

		public StateDoSimCloning(StateConstructionData stateConstructionData)
			: base(stateConstructionData, true, false)
		{
		}

		#endregion	
		#endregion	// Constructor(s)


		#region Designer Members

		public static readonly Trigger SimCloningCompleted = new Trigger("StateDoSimCloning.SimCloningCompleted");

		#endregion


		protected override void PrepareTransfer()
		{
		}

	    protected override bool DoTransfer()
		{
			return TransferManager.InvokeSimCloning
				(Context.TransferSetup, Ui, UrsUpdater.Enabled);
		}

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
        }

        protected override Trigger GetExitTrigger()
        {
            return SimCloningCompleted;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            //Doesn't support saving RUP list don't call the base function
        }

    }
}
