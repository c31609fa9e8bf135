namespace Zalvetor.Exodus.Infrastructure.Synchronization
{
    /// <summary>
    /// The program's UI synchronization context, registered in the container at start.
    /// </summary>
    public interface ISynchronizationContext
    {
    }
}
