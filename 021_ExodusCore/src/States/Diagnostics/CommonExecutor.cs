/*
 * Sends a whole list of actions to the diagnostics phone manager in one call, whether it holds one
 * action or a batch. The service's results are matched to the caller's result objects by
 * CorrelationId, and OperationResult, Status and LogicalFailure are copied over; caller results
 * with no match stay as they were. The return value is the manager's communication status, not a
 * value derived from individual results.
 */
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;
using System.Linq;
using System;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Get the list and send for execution. Suitable for single and batch mode.
    /// </summary>
    public class CommonExecutor : IActionExecutor
    {
        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;

        public CommonExecutor(IDiagnosticsPhoneManager diagnosticsPhoneManager)
        {
            _diagnosticsPhoneManager = diagnosticsPhoneManager;
        }

        #region Implementation of IActionExecutor

        public virtual bool CanExecute(IList<AtomicAction> actions)
        {
            // Accepts any list, including an empty one.
            return true;
        }

        public virtual BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            var resultActions = new List<AtomicActionResult>();
            var communicationResult = _diagnosticsPhoneManager.Execute(actions.Select(t => t.Item1).ToList(), resultActions);
            var innerActionResult = actions.Select(t => t.Item2);
            // ToDictionary throws if the service returns two results with the same CorrelationId.
            var resultActionByCorrelationId = resultActions.ToDictionary(r => r.CorrelationId);

            foreach (AtomicActionResult actionResult in innerActionResult)
            {
                Guid correlationId = actionResult.CorrelationId;

                if (resultActionByCorrelationId.ContainsKey(correlationId))
                {
                    AtomicActionResult fromService = resultActionByCorrelationId[correlationId];
                    actionResult.OperationResult = fromService.OperationResult;
                    actionResult.Status = fromService.Status;
                    actionResult.LogicalFailure = fromService.LogicalFailure;
                }
            }

            return communicationResult;
        }

        #endregion
    }
}
