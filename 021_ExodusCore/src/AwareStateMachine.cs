using Exodus.Core.States;
using Exodus.Core.States.Ufed;

namespace Exodus.Core
{
    /// <summary>
    /// The extraction state machine whose home page detects the connected phone and starts its extraction
    /// (settings: EnableAutodetectOnSelectTransferTypeState).
    /// </summary>
    public class AwareStateMachine : UfedTouchStateMachine
    {
        public AwareStateMachine(StateMachineCreationData creationData)
            : base(creationData)
        {
        }

        protected override StateSelectTransferType CreateStateSelectExtractType(SuperStateConstructionData superStateContext)
        {
            return new StateSelectExtractTypeAware(superStateContext);
        }
    }
}
