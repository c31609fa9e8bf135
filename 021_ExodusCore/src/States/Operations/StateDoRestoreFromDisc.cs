/*
 * Restores from disc on top of StateDoRestore, passing false to its constructor. On finalization
 * it ejects the burner media when the data came from the Z-drive location, then runs the base
 * finalization.
 */
using Exodus.Types;
using IMAPI2;

namespace Exodus.Core.States.Operations
{
    public class StateDoRestoreFromDisc : StateDoRestore
    {
        public StateDoRestoreFromDisc(StateConstructionData stateConstructionData)
            : base(stateConstructionData, false)
        {

        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            // The locations are compared by their integer IDs.
            if (Context.TransferSetup.PhoneDataLocation.GetIntID() == LocationType.FromZDrive.GetIntID())
            {
                // An eject failure is swallowed so that the base finalization still runs.
                try
                {
                    MediaBurner.EjectMedia();
                }
                catch (MediaBurnerException)
                {
                }
            }

            base.FinalizeTransferStage(transactionStatus);
        }
    }

}
