/*
 * Runs submitted operations strictly one after another on a single long-running consumer task.
 * SetActiveOperation cancels the previous operation's token and queues the new one. The consumer
 * starts each operation on its own task, attaches the success and error callbacks, and waits for
 * it to finish before taking the next. Dispose cancels the current operation and stops the
 * consumer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Zalvetor.Exodus.Infrastructure.Log;
using log4net;

namespace Zalvetor.Exodus.Infrastructure.Threading
{
    public class ActiveOperationProcessor : IActiveOperationProcessor, IDisposable
    {
        readonly ILog _log;
        readonly object _syncToken;
        readonly BlockingCollection<ProcessorOperation> _processor;
        readonly CancellationTokenSource _processorCancellationToken;
        /// <summary>
        /// Belongs to the most recently submitted operation and is the one cancelled when the next
        /// operation arrives or on dispose.
        /// </summary>
        CancellationTokenSource _currentCancellationTokenSource;

        /// <summary>
        /// Stays 0 until the first Dispose call sets it to 1.
        /// </summary>
        int _isDisposed;

        public ActiveOperationProcessor(ILogsManager logsManager)
        {
            if (logsManager == null)
            {
                throw new ArgumentNullException("logsManager");
            }

            _log = logsManager.GetLogger(GetType().Name);
            _syncToken = new object();
            _processor = new BlockingCollection<ProcessorOperation>();
            _processorCancellationToken = new CancellationTokenSource();
            // Gives the first SetActiveOperation call a source to cancel, so that call needs no
            // null check.
            _currentCancellationTokenSource = new CancellationTokenSource();

            // Only the processor is a long runing task, each processor operation is spawning new one.
            Task.Factory.StartNew(ProcessOperations, TaskCreationOptions.LongRunning);
        }

        void ProcessOperations()
        {
            // Blocks until an operation is queued. Cancelling the processor token makes the
            // enumeration throw OperationCanceledException, which ends this task.
            foreach (var operation in _processor.GetConsumingEnumerable(_processorCancellationToken.Token))
            {
                var capturedOperation = operation;

                _log.Debug(() => string.Format("ProcessorOperation {0} started.",
                    capturedOperation.Execution.Method.Name));

                // The task is started with the operation's own token, so an operation superseded
                // while still queued never runs. Wait then reports it as cancelled.
                var operationTask = Task.Factory.StartNew(state =>
                    capturedOperation.Execution(capturedOperation.CancellationTokenSource.Token, operation.State),
                    operation.State, capturedOperation.CancellationTokenSource.Token);

                // Runs only when Execution completes normally and receives its result.
                if (capturedOperation.OnSuccess != null)
                {
                    operationTask.ContinueWith(
                        antecendent => capturedOperation.OnSuccess(antecendent.Result),
                        TaskContinuationOptions.PreferFairness |
                        TaskContinuationOptions.NotOnFaulted |
                        TaskContinuationOptions.NotOnCanceled);
                }

                // Runs only when Execution faults and receives the flattened exception.
                if (capturedOperation.OnError != null)
                {
                    operationTask.ContinueWith(
                        antecendent => capturedOperation.OnError(antecendent.Exception.Flatten()),
                        TaskContinuationOptions.PreferFairness |
                        TaskContinuationOptions.NotOnRanToCompletion |
                        TaskContinuationOptions.NotOnCanceled);
                }

                try
                {
                    // Waiting here blocks the loop, so the next queued operation cannot start
                    // until this one ends.
                    operationTask.Wait();

                    _log.Debug(() => string.Format("ProcessorOperation {0} completed successfully.",
                        capturedOperation.Execution.Method.Name));
                }
                catch (AggregateException exception)
                {
                    exception.Flatten().Handle((e) =>
                    {
                        if (e is OperationCanceledException)
                        {
                            _log.Debug(() => string.Format("ProcessorOperation {0} cancelled.",
                                capturedOperation.Execution.Method.Name));
                            return true;
                        }

                        _log.Error(() => string.Format("ProcessorOperation {0} failed.",
                            capturedOperation.Execution.Method.Name), e);

                        // The failure is logged and marked as handled, so the loop goes on to
                        // the next operation.
                        return true;
                    });
                }
            }
        }

        public void SetActiveOperation(ProcessorOperation operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // The lock keeps a concurrent Dispose or submission from cancelling a stale source or
            // losing the swap.
            lock (_syncToken)
            {
                // Cancel the current operation if available.
                _currentCancellationTokenSource.Cancel();
                _currentCancellationTokenSource = operation.CancellationTokenSource;
            }

            // Queued after the swap, so the new operation's token is already the one a later call
            // will cancel.
            _processor.Add(operation);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first caller sees 0, so the cancellation runs once even if Dispose is
            // called again or concurrently.
            var isDisposed = Interlocked.CompareExchange(ref _isDisposed, 1, 0);

            if (isDisposed == 0)
            {
                if (disposing)
                {
                    lock (_syncToken)
                    {
                        _currentCancellationTokenSource.Cancel();
                    }

                    _processorCancellationToken.Cancel();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
