using Exodus.Core.States.Connect;
using Exodus.Core.States.Operations;

namespace Exodus.Core.States.Ufed.ExtractTypes.Logical
{
    /// <summary>
    /// The sub-states of the SIM extraction.
    /// </summary>
    public class StateExtractSimStates : StateCollection
    {
        public StateSelectDeviceBase SelectSourceDevice;
        public StateSelectPhoneDataLocation SelectLocation;
        public StateSelectContentTypes SelectContentTypes;
        public StateProvideImei ProvideImei;
        public StateRequireHub RequireHub;
        public StateConnect Connect;
        public StateDoExtractSim DoExtractSim;
    }
}
