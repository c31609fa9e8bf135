/*
 * Base for executors that take exactly one action with a given operation code. CanExecute checks
 * both, so a list of two actions, or one action with another code, is refused; subclasses supply
 * Execute.
 */
using System;
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Base class for executors that executes single action.
    /// </summary>
    public abstract class SingleActionExecutor : IActionExecutor 
    {
        private readonly long _opCode;

        public abstract BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions);

        protected SingleActionExecutor(long opCode)
        {
            _opCode = opCode;
        }

        public bool CanExecute(IList<AtomicAction> actions)
        {
            return actions.Count == 1 && actions[0].Operation.OperationCode == _opCode;
        }
    }
}
