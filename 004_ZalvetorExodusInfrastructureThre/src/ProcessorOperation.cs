using System;
using System.Threading;

namespace Zalvetor.Exodus.Infrastructure.Threading
{
    /// <summary>
    /// One operation for <see cref="IActiveOperationProcessor"/>: the work, its state and token,
    /// and the callbacks for its result or its failure.
    /// </summary>
    public class ProcessorOperation
    {
        public ProcessorOperation(Func<CancellationToken, object, object> execution, object state,
            Action<object> onSuccess, Action<AggregateException> onError)
        {
            if (execution == null)
            {
                throw new ArgumentNullException("execution");
            }

            Execution = execution;
            State = state;
            OnSuccess = onSuccess;
            OnError = onError;
            CancellationTokenSource = new CancellationTokenSource();
        }

        public Func<CancellationToken, object, object> Execution { get; private set; }

        public object State { get; private set; }

        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public Action<object> OnSuccess { get; private set; }

        public Action<AggregateException> OnError { get; private set; }
    }
}
