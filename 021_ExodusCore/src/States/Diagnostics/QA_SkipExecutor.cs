using System;
using System.Collections.Generic;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// During automation runs, short-circuits one operation instead of running the wrapped
    /// executor. For every other case it delegates, and CanExecute is always delegated.
    /// </summary>
    public class QA_SkipExecutor : IActionExecutor
    {
        private readonly IActionExecutor _executor;
        private readonly bool _shouldSkip;
        private readonly long _opCode;
        private readonly int _resCode;

        public QA_SkipExecutor(IActionExecutor executor, bool shouldSkip, long opCode, int resCode)
        {
            _executor = executor;
            _shouldSkip = shouldSkip;
            _opCode = opCode;
            _resCode = resCode;
        }

        public bool CanExecute(IList<AtomicAction> actions)
        {
            return _executor.CanExecute(actions);
        }

        public BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            bool isRightOp = actions.Count == 1 && actions[0].Item1.Operation.OperationCode == _opCode;
            // Skipping needs all three conditions: a single action with the configured opcode,
            // skipping enabled, and an automation run in progress.
            if ( !isRightOp || !_shouldSkip || !AutomationTestsHelper.IsAutomationRunning())
            {
                return _executor.Execute(actions);
            }

            // Adds a Success parameter with no Value under the configured result key. The action
            // result's own Status is left unchanged.
            actions[0].Item2.OperationResult.Parameters.Add(_resCode 
                    ,new ParameterResult{ResultStatus = ResultStatusEnum.Success});

            return BPNodeResultStatusEnum.Pass;
        }
    }
}
