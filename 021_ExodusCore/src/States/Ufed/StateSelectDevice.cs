/*
 * UFED device selection that plugs the UFED link, memory and family states into the base flow and
 * starts SIM transfers at model selection.
 */
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.States.Ufed.SelectDevice;
using Exodus.Types;
using System;

namespace Exodus.Core.States.Ufed
{
    public class StateSelectDevice : StateSelectDeviceBase
    {
        public StateSelectDevice(StateSelectDeviceCreationData creationData) : base(creationData) { }

        protected override Core.States.StateSelectMemory CreateStateSelectMemory(StateSelectMemory.StateSelectMemoryCreationData creationData, Side side)
        {
            return new Ufed.StateSelectMemory(creationData, side);
        }

        protected override Core.States.StateSelectLink CreateStateSelectLink(StateConstructionData stateConstructionData, Side side)
        {

            return new Ufed.StateSelectLink(stateConstructionData, side);
        }

        protected override StateSelectFamilyBase CreateStateSelectFamily(StateSelectFamilyCreationData stateCreationData)
        {
            return new Ufed.SelectDevice.StateSelectFamily(stateCreationData);
        }

        protected override Func<IState> GetInitialState(StateSelectDeviceStates states)
        {
            Func<IState> retFunc;

            // The delegate runs when the initial state is requested, so the transfer type is read
            // at that moment and not when this method is called.
            retFunc = () =>
            {
                var connectedDevice = Context.TransferSetup;
                var currentTransferType = connectedDevice.TransferType;
                if (currentTransferType == TransferType.FS_SIM || currentTransferType == TransferType.SIM)
                {
                    // For SIM and FS_SIM transfers the family is fixed by looking up the family
                    // with this name and storing it on the side, so family selection is skipped.
                    const string simFamilyName = "SIM reader";

                    var simFamily = DataSource.GetFamily(simFamilyName);

                    var sideSetup = connectedDevice.GetSide(_side);
                    sideSetup.Family = simFamily;

                    return states.SelectModel;
                }
                else
                {
                    // Other transfer types take the base's initial state, built and invoked at
                    // that moment.
                    return base.GetInitialState(states)();
                }
            };

            return retFunc;
        }
    }
}
