namespace Zalvetor.Exodus.Infrastructure.Synchronization
{
    public sealed class SyncContext : ISynchronizationContext
    {
        public static readonly SyncContext Instance = new SyncContext();

        private SyncContext()
        {
        }
    }
}
