/*
 * A UI state with one exit: FireHubReconnected fires the static HubReconnected trigger, which can
 * also serve as the transition key for this state.
 */
using Zalvetor.Exodus.Devices;
using Exodus.Core.Helpers;

namespace Exodus.Core.States.InitializationStates
{
    public class StateHubDisconnectedOnApplicationStartup : StateWithUi
    {
        public static readonly Trigger HubReconnected = new Trigger("StateHubDisconnectedOnApplicationStartup.HubReconnected");

        public StateHubDisconnectedOnApplicationStartup(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public void FireHubReconnected()
        {
            Fire(HubReconnected);
        }
    }
}
