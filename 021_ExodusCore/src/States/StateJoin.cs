
/*
 * A state without UI that fires the trigger it was given as soon as it is entered, after the base
 * entry handling.
 */
namespace Exodus.Core.States
{
    public class StateJoin : StateWithoutUi
    {
        private readonly Trigger _joinTrigger;

        public StateJoin(StateConstructionData stateConstructionData, Trigger joinTrigger) : base(stateConstructionData)
        {
            _joinTrigger = joinTrigger;
        }
        public override void OnStateEntry()
        {
            base.OnStateEntry();
            Fire(_joinTrigger);
        }
    }
}
