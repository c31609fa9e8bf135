using Exodus.Core.States.Ufed.ExtractTypes.Logical;
using Exodus.Core.States.Ume;

namespace Exodus.Core
{
    /// <summary>
    /// The extraction state machine of the new flow: the logical extractions start at the choice of the data
    /// location instead of the device selection.
    /// </summary>
    public class UfedNewFlowStateMachine : UfedTouchStateMachine
    {
        public UfedNewFlowStateMachine(StateMachineCreationData creationData)
            : base(creationData)
        {
        }

        protected override StateExtractPhoneData CreateStateExtractPhoneData(StateBackupData stateBackupData)
        {
            return new StateExtractPhoneDataNewFlow(stateBackupData);
        }

        protected override StateExtractSim CreateStateExtractSim(StateExtractSimData stateExtractSimData)
        {
            return new StateExtractSimNewFlow(stateExtractSimData);
        }
    }
}
