namespace Exodus.Core.States.Ume.SelectDevice
{
    /// <summary>
    /// Family selection of the retail flows.
    /// </summary>
    public class StateSelectFamily : StateSelectFamilyBase
    {
        public StateSelectFamily(StateSelectFamilyCreationData creationData)
            : base(creationData)
        {
        }
    }
}
