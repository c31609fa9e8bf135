/*
 * Wraps a StateRunAutomaticActions2 as the only inner state of a StateModifyDevice super state, so
 * that its outcome lands on the base join states. InitializeStates builds the base
 * Done/Failed/Abort states first and adds the wrapped state. ConfigureStates then routes its
 * triggers, and GetInitialState makes it the entry point.
 */
using System;
using Zalvetor.Exodus.Infrastructure;

namespace Exodus.Core.States.Diagnostics
{
    public class StateRunAutomaticActions2Adapter : StateModifyDevice
    {
        public StateRunAutomaticActions2Adapter(StateRunAutomaticActions2AdapterCreateData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        protected override StateModifyDeviceStates InitializeStates(SuperStateConstructionData stateConstructionData)
        {
            // The cast requires the construction data to be
            // StateRunAutomaticActions2AdapterCreateData; any other type throws
            // InvalidCastException before any state is built.
            var constructionData = (StateRunAutomaticActions2AdapterCreateData)stateConstructionData;
            StateModifyDeviceStates baseStates = base.InitializeStates(stateConstructionData);
            return new StateRunAutomaticActions2AdapterStates(baseStates, new StateRunAutomaticActions2(constructionData.StateData));
        }

        protected override void ConfigureStates(StateModifyDeviceStates states)
        {
            var myStates = (StateRunAutomaticActions2AdapterStates)states;

            // Both Failed and Abort of the inner state go to the Failed join state; the base Abort
            // join state is not a target here.
            SM.Configure(myStates.RunAutomaticActions)
                .Permit(StateRunAutomaticActions2.Done, myStates.Done)
                .Permit(StateRunAutomaticActions2.Failed, myStates.Failed)
                .Permit(StateRunAutomaticActions2.Abort, myStates.Failed);
        }


        protected override Func<IState> GetInitialState(StateModifyDeviceStates states)
        {
            var myStates = (StateRunAutomaticActions2AdapterStates)states;
            return () => myStates.RunAutomaticActions;
        }
    }
}
