/*
 * Extends the base construction data with the hooks a super-state needs: callbacks run when any
 * child state is entered or exited, and a provider for the shared Stateless state machine. The
 * copy constructor forwards all three from another instance, so derived data such as
 * StateConnectLinkTypeData keeps them.
 */
using System;
using Stateless;

namespace Exodus.Core.States
{
    public class SuperStateConstructionData : StateBase.StateConstructionData
    {
        private readonly Action<IState> onEntry;
        private readonly Action<IState> onExit;
        /// <summary>
        /// Held as a provider rather than a machine, so the machine is fetched each time it is
        /// needed.
        /// </summary>
        private readonly Func<StateMachine<IState, Trigger>> stateMachineProvider;

        public SuperStateConstructionData(StateBase.StateConstructionData stateConstructionData,
                                          Action<IState> onEntry,
                                          Action<IState> onExit,
                                          Func<StateMachine<IState, Trigger>> stateMachineProvider)
            : base(stateConstructionData)
        {
            this.onEntry = onEntry;
            this.onExit = onExit;
            this.stateMachineProvider = stateMachineProvider;
        }

        public SuperStateConstructionData(SuperStateConstructionData constructionData)
            : this(constructionData, constructionData.OnEntry, constructionData.onExit,
                   constructionData.StateMachineProvider)
        {
        }

        public Action<IState> OnEntry
        {
            get { return onEntry; }
        }

        public Action<IState> OnExit
        {
            get { return onExit; }
        }

        public Func<StateMachine<IState, Trigger>> StateMachineProvider
        {
            get { return stateMachineProvider; }
        }
    }
}
