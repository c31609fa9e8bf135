/*
 * Holds two plain types for the automatic-actions adapter. The first is a state collection that
 * keeps the base StateModifyDevice join states and adds the wrapped inner state. The second is
 * construction data that carries the data the inner state is built from.
 */
using Zalvetor.Exodus.Infrastructure;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.Properties;

namespace Exodus.Core.States.Diagnostics
{
    public class StateRunAutomaticActions2AdapterStates : StateModifyDeviceStates
    {
        public readonly StateRunAutomaticActions2 RunAutomaticActions;


        /// <summary>
        /// The base collection is handed to the base constructor, so the Done/Failed/Abort join
        /// states that the adapter's transitions target stay reachable.
        /// </summary>
        public StateRunAutomaticActions2AdapterStates(StateModifyDeviceStates baseStates, StateRunAutomaticActions2 runAutomaticActions)
            : base(baseStates)
        {
            RunAutomaticActions = runAutomaticActions;
        }

    }

    public class StateRunAutomaticActions2AdapterCreateData : SuperStateConstructionData
    {
        public readonly StateRunAutomaticActions2Data StateData;

        public StateRunAutomaticActions2AdapterCreateData(SuperStateConstructionData baseCreateData, StateRunAutomaticActions2Data stateData)
            : base(baseCreateData)
        {
            StateData = stateData;
        }

    }

}
