/*
 * Super-state that picks and runs the source connect step by link type. On entry its base fires
 * Initialize into StateEvaluateLinkType, which fires Cable or BlueTooth to enter the matching
 * connect state. From there the two connect states can switch to each other. Its triggers alias
 * the ones defined on the child states, so this one class names every transition it wires.
 */
using System;

namespace Exodus.Core.States.Connect
{
    public class StateConnectLinkType : SuperStateStalessImplementation<StateConnectLinkTypeStates, StateConnectLinkTypeData>
    {
        #region Triggers

        public static readonly Trigger EvaluatedCable = StateEvaluateLinkType.Cable;
        public static readonly Trigger EvaluatedBlueTooth = StateEvaluateLinkType.BlueTooth;
        public static readonly Trigger SwitchToAllButBluetooth = StateConnectBlueToothOnly.SwitchToAllButBluetooth;
        public static readonly Trigger SwitchToBlueToothOnly = StateConnectAllButBluetooth.SwitchToBlueToothOnly;

        /// <summary>
        /// Fired by the child states on cancel or skip; no transition for it is configured in this
        /// class.
        /// </summary>
        public static readonly Trigger Skip = new Trigger("StateConnectLinkType.Skip");

        #endregion

        public StateConnectLinkType(StateConnectLinkTypeData stateConnectLinkTypeData)
            : base(stateConnectLinkTypeData)
        {
        }

        protected override StateConnectLinkTypeStates InitializeStates(StateConnectLinkTypeData stateConstructionData)
        {
            return new StateConnectLinkTypeStates(stateConstructionData);
        }

        protected override Func<IState> GetInitialState(StateConnectLinkTypeStates states)
        {
            // Returned as a lambda because the base wires it into a dynamic Initialize transition
            // that is evaluated only when that trigger fires.
            return () => states.StateEvaluateLinkType;
        }

        protected override void ConfigureStates(StateConnectLinkTypeStates states)
        {
            SM.Configure(states.StateEvaluateLinkType).Permit(EvaluatedCable, states.StateConnectAllButBluetooth);
            SM.Configure(states.StateEvaluateLinkType).Permit(EvaluatedBlueTooth, states.StateConnectBlueToothOnly);

            SM.Configure(states.StateConnectAllButBluetooth).Permit(SwitchToBlueToothOnly, states.StateConnectBlueToothOnly);
            SM.Configure(states.StateConnectBlueToothOnly).Permit(SwitchToAllButBluetooth, states.StateConnectAllButBluetooth);
        }
    }
}
