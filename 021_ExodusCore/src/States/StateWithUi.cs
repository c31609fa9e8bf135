
/*
 * Adds a RequiresUI flag to states: it becomes true on each entry and is cleared just before a
 * trigger is fired through SetNotRequiresUiAndFire.
 */
namespace Exodus.Core.States
{
    public abstract class StateWithUi : StateBase
    {
        bool _requiresUi;

        protected StateWithUi(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public sealed override bool RequiresUI
        {
            get { return _requiresUi; }
        }

        private void SetRequiresUi(bool value)
        {
            _requiresUi = value;
        }

        protected void SetNotRequiresUiAndFire(Trigger trigger)
        {
            SetRequiresUi(false);
            Fire(trigger);
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            // Set after base entry, so StateEntry handlers still see the previous value, which is
            // false on first entry.
            SetRequiresUi(true);
        }
    }
}
