namespace Exodus.Core.States.Ufed.StateSupporters
{
    using Exodus.Core.States.Select_Device.StateLogic;

    /// <summary>
    /// The memory-selection logic of the extraction flows.
    /// </summary>
    public interface IUfedMemoryStateLogic : IMemoryStateLogic
    {
    }
}
