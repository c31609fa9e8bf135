/*
 * Holds the three child states of StateConnectLinkType and builds them from one data object. The
 * evaluate state takes that data as is, while both connect states get their own construction data
 * carrying the same callback and first-connect flag. The super-state's base enumerates this
 * collection to register each child as a substate, and it asserts that none is null.
 */
namespace Exodus.Core.States.Connect
{
    public class StateConnectLinkTypeStates : StateCollection
    {
        public StateEvaluateLinkType StateEvaluateLinkType;
        public StateConnectAllButBluetooth StateConnectAllButBluetooth;
        public StateConnectBlueToothOnly StateConnectBlueToothOnly;

        public StateConnectLinkTypeStates(StateConnectLinkTypeData stateConstructionData)
        {
            StateEvaluateLinkType = new StateEvaluateLinkType(stateConstructionData);
            
            StateConnectAllButBluetooth =
                new StateConnectAllButBluetooth(new StateConnectAllButBluetoothConstructionData(
                    stateConstructionData,
                    stateConstructionData.GetIsDiagnosticsPhoneReader4Work,
                    stateConstructionData.IsFirstStateConnect));
            
            StateConnectBlueToothOnly =
                new StateConnectBlueToothOnly(new StateConnectBlueToothOnlyConstructionData(
                    stateConstructionData,
                    stateConstructionData.GetIsDiagnosticsPhoneReader4Work,
                    stateConstructionData.IsFirstStateConnect));
        }
    }
}
