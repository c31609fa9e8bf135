/*
 * Re-runs a wrapped executor until a caller-supplied predicate says to stop; CanExecute is
 * delegated unchanged. After each attempt the predicate receives the actions, the latest status
 * and any exception thrown.
 */
using System;
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    public class ExecutorWithRetry : IActionExecutor
    {
        private readonly IActionExecutor _actionExecutor;
        private readonly Func<IList<Tuple<AtomicAction, AtomicActionResult>>, BPNodeResultStatusEnum, Exception, bool> _shouldRetry;

        public ExecutorWithRetry(IActionExecutor actionExecutor, Func<IList<Tuple<AtomicAction, AtomicActionResult>>, BPNodeResultStatusEnum, Exception, bool> shouldRetry)
        {
            _actionExecutor = actionExecutor;
            _shouldRetry = shouldRetry;
        }

        #region IActionExecutor impl

        public bool CanExecute(IList<AtomicAction> actions)
        {
            return _actionExecutor.CanExecute(actions);
        }

        public BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            bool retry = true;

            // Starts at Pass, so a first attempt that throws hands Pass to the predicate. A
            // throwing attempt leaves the previous status in place, and the exception is never
            // rethrown, only given to the predicate.
            BPNodeResultStatusEnum result = BPNodeResultStatusEnum.Pass;

            // There is no attempt limit; only the predicate ends the loop.
            while (retry)
            {
                Exception exeption = null;
                try
                {
                    result = _actionExecutor.Execute(actions);
                }
                catch (Exception e)
                {
                    exeption = e;
                }

                retry = _shouldRetry(actions, result, exeption);
            }

            return result;
        }
        #endregion
    }
}
