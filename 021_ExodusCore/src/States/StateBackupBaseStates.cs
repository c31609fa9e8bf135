using Exodus.Core.States.Connect;
using Exodus.Core.States.Operations;

namespace Exodus.Core.States
{
    /// <summary>
    /// The sub-states that every backup flow has: the source device, the backup location, the content types,
    /// the IMEI, the connection and the backup itself.
    /// </summary>
    public class StateBackupBaseStates : StateCollection
    {
        public StateSelectDeviceBase SelectSourceDevice;
        public StateSelectPhoneDataLocation SelectLocation;
        public StateSelectContentTypes SelectContentTypes;
        public StateProvideImei ProvideImei;
        public StateConnect Connect;
        public Operations.StateDoBackup DoBackup;
    }
}
