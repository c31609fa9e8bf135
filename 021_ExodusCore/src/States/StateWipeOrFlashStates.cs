namespace Exodus.Core.States
{
    using Exodus.Core.States.Connect;
    using Exodus.Core.States.Diagnostics;
    using Exodus.Core.States.Operations;

    /// <summary>
    /// The sub-states of the phone wipe: the device, the user's agreement, the connection and the wipe, or the
    /// flash for models wiped by flashing.
    /// </summary>
    public class StateWipeOrFlashStates : StateCollection
    {
        public StateSelectDeviceBase SelectDevice;
        public StateWipeDecisions Decisions;
        public StateConnect Connect;
        public StateDoPhoneWipe DoWipe;
        public StateDirectFlash DirectFlash;
        public StateJoin Join;
    }

    /// <summary>
    /// Data for construction of StateWipeOrFlash.
    /// </summary>
    public class StateWipeOrFlashData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StateWipeOrFlashData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }
}
