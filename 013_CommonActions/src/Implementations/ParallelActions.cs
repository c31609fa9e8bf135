/*
 * Runs all child actions at once on thread-pool threads and waits for every one before returning.
 * Each child has a reset event, which its Runner sets in a finally block. Results are combined
 * with AND under a lock, so a single false makes the whole run false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public class ParallelActions : CompositeAction
    {
        public ParallelActions(string name, IEnumerable<IBuildAction> actions) : base(name, actions)
        {
        }

        protected override bool RunImplementation()
        {
            // Starts as true, so an empty action list reports success.
            var result = true;
            var resultLock = new object();
            Action<bool> applyResult = res =>
            {
                lock (resultLock)
                {
                    result &= res;
                }
            };

            var manualResetEvents = new List<ManualResetEvent>();

            foreach (var action in _actions)
            {
                var manualResetEvent = new ManualResetEvent(false);
                manualResetEvents.Add(manualResetEvent);

                // A local copy gives each closure its own child rather than the shared loop
                // variable.
                var actionVar = action;
                var parallelAction = new Action(() => applyResult(actionVar.Run()));

                ThreadPool.QueueUserWorkItem(new Runner(parallelAction, manualResetEvent).Run);
            }

            // Waiting starts only after every child is queued, so the children overlap. Each event
            // is disposed only after its worker has set it.
            foreach (var manualResetEvent in manualResetEvents)
            {
                manualResetEvent.WaitOne();
                manualResetEvent.Dispose();
            }

            lock (resultLock)
            {
                return result;
            }
        }

        private class Runner
        {
            private readonly Action action;
            private readonly ManualResetEvent manualResetEvent;

            public Runner(Action action, ManualResetEvent manualResetEvent)
            {
                this.action = action;
                this.manualResetEvent = manualResetEvent;
            }

            public void Run(Object state)
            {
                try
                {
                    action();
                }
                finally
                {
                    // Set in finally, so the waiting thread is released even when the child
                    // throws.
                    manualResetEvent.Set();
                }
            }
        }
    }
}
