/*
 * Base for super-states whose children live in a Stateless state machine. The constructor builds
 * the child collection, registers each child as a substate of this state with the shared entry and
 * exit callbacks, lets the subclass add its transitions, and maps Initialize to the initial child.
 * Because these abstract methods run from the base constructor, they run before any subclass
 * constructor body. Entering the super-state fires Initialize unless back was pressed.
 */
using System;
using Stateless;
using System.Diagnostics;

namespace Exodus.Core.States
{
    public abstract class SuperStateStalessImplementation<TStates, TCreationData> : StateWithoutUi
        where TStates : StateCollection
        where TCreationData : SuperStateConstructionData 
    {
        private readonly Func<StateMachine<IState, Trigger>> _stateMachineProvider;

        protected StateMachine<IState, Trigger> SM
        {
            // Calls the provider on each access instead of caching the machine.
            get { return _stateMachineProvider(); }
        }

        protected SuperStateStalessImplementation(TCreationData stateConstructionData)
            : base(stateConstructionData)
        {
            _stateMachineProvider = stateConstructionData.StateMachineProvider;
            InitializeStateMachine(stateConstructionData);
        }

        private void InitializeStateMachine(TCreationData stateConstructionData)
        {
            var states = InitializeStates(stateConstructionData);
            var stateMachine = SM;

            foreach (var state in states)
            {
                Trace.Assert(state != null, string.Format("Null state detected in {0}", states.GetType()));

                IState closureState = state;
                stateMachine.Configure(closureState)
                    .SubstateOf(this)
                    .OnEntry(() => stateConstructionData.OnEntry(closureState))
                    .OnExit(() => stateConstructionData.OnExit(closureState));
            }

            ConfigureStates(states);
            SetInitialState(GetInitialState(states));
        }

        protected abstract TStates InitializeStates(TCreationData stateConstructionData);
        protected abstract Func<IState> GetInitialState(TStates states);
        protected abstract void ConfigureStates(TStates states);

        private void SetInitialState(Func<IState> stateSelector)
        {
            // PermitDynamic runs the selector when Initialize fires, not at configuration time.
            SM.Configure(this).PermitDynamic(StateMachineTriggers.Initialize, stateSelector);
        }

        public virtual IState InitialState
        {
            get { return null; }
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // Skipped on back navigation, so this entry selects no initial child.
            if (!Context.BackPressed)
            {
                Fire(StateMachineTriggers.Initialize);
            }
        }
    }
}
