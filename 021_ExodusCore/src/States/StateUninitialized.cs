
/*
 * A state without UI that adds nothing to its base class.
 */
namespace Exodus.Core.States
{
    public class StateUninitialized : StateWithoutUi
    {
        public StateUninitialized(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }
    }
}
