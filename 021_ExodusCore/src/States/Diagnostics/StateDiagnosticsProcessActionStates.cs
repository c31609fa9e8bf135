/*
 * Holds the child states of the diagnostics action super state; InitializeStates fills these
 * fields and ConfigureStates wires the transitions between them.
 */
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Connect;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDiagnosticsProcessActionStates:StateCollection
    {
        public StateAnalyzeAction Analyze;
        public StateDisconnectDiagPhone DisconnectDiagPhone;
        public StateBackupModifyRestoreDevice ModifyPhone;
        public StateConnect Connect;
        public StateRunAutomaticActions2 RunAutomaticActions;
        public StateJoin Done;
        public StateJoin Failed;
        public StateJoin Abort;
    }
}
