/*
 * A CommonExecutor limited to a single operation code that clears the shared phone-connection flag
 * before delegating to the base Execute.
 */
using System;
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    public class ExtendedCommonExecutor: CommonExecutor
    {
        private readonly long _opCode;
        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;
        public ExtendedCommonExecutor(IDiagnosticsPhoneManager diagnosticsPhoneManager, long opCode) : base(diagnosticsPhoneManager)
        {
            _diagnosticsPhoneManager = diagnosticsPhoneManager;
            _opCode = opCode;
        }

        public override bool CanExecute(IList<AtomicAction> actions)
        {
            // Accepts exactly one action, and only one carrying the configured operation code.
            return actions.Count == 1 && actions[0].Operation.OperationCode == _opCode;
        }

        public override BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            // Cleared first, so FinalizeDiagnosticsPhone skips finalization unless the run sets
            // the flag back to true.
            _diagnosticsPhoneManager.PhoneConnectionSucceeded = false;
            return base.Execute(actions);
        }
    }
}
