using System;
using Zalvetor.Exodus.Utilities;

namespace Exodus.Core.States.Operations {
    /// <summary>
    /// Interface definition for operation state
    /// </summary>
    public interface IStateOperationBase : IState {
        string TransferSummaryMessage { get; }
        bool Success { get; }
        Exception Exception { get; }
    }
}
