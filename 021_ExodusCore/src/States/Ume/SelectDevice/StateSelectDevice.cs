namespace Exodus.Core.States.Ume.SelectDevice
{
    /// <summary>
    /// Device selection of the retail flows.
    /// </summary>
    public class StateSelectDevice : StateSelectDeviceBase
    {
        public StateSelectDevice(StateSelectDeviceCreationData creationData)
            : base(creationData)
        {
        }

        protected override StateSelectFamilyBase CreateStateSelectFamily(StateSelectFamilyCreationData stateCreationData)
        {
            return new StateSelectFamily(stateCreationData);
        }
    }
}
