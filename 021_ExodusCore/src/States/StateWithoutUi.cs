/*
 * Base for states that never show UI; RequiresUI is sealed, so subclasses cannot override it.
 */
namespace Exodus.Core.States
{
    public abstract class StateWithoutUi : StateBase
    {
        protected StateWithoutUi(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public sealed override bool RequiresUI
        {
            get { return false; }
        }
    }
}
