using System;

namespace Zalvetor.Exodus.Infrastructure.Threading
{
    /// <summary>
    /// Runs operations one after another; a new operation cancels the one that was active.
    /// </summary>
    public interface IActiveOperationProcessor : IDisposable
    {
        void SetActiveOperation(ProcessorOperation operation);
    }
}
