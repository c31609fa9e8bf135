/*
 * Runs the inherited restore for diagnostics, which picks a reader-state call by transfer stage,
 * without restarting autodetect or restoring the faking configuration. Its finalization does not
 * call the base, so the phone data location is never cleared here. It records the restore status,
 * a "phone" target and a process result flagged false, then passes the transfer outcome to the
 * phone manager.
 */
using System;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using Exodus.Core.States.Operations;

namespace Exodus.Core.States.Diagnostics
{
    
    public class StateDoRestore : Operations.StateDoRestore
    {
        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;
        private readonly Func<AtomicActionResult> _getActionResult;

        public StateDoRestore(StateConstructionData stateConstructionData, bool showSource, IDiagnosticsPhoneManager diagnosticsPhoneManager, Func<AtomicActionResult> getActionResult)
            : base(stateConstructionData, showSource)
        {
            _diagnosticsPhoneManager = diagnosticsPhoneManager;
            _getActionResult = getActionResult;
            RestartAutodetect = false;
        }

        protected override void RestoreFakingConfiguration()
        {
            // In diag mode we don't redirect to our device
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            var actionResult = _getActionResult();

            DiagnosticsHelper.SetFlashingSingleResult(actionResult, DiagnosticsContract.BackupFlashRestore.Out.RestoreStatus, transactionStatus ? "true" : "false");
            DiagnosticsHelper.SetFlashingSingleResult(actionResult, DiagnosticsContract.BackupFlashRestore.Out.RestoreTarget, "phone");
            DiagnosticsHelper.AddBRProcessResult(actionResult, false);

            // A failed restore leaves PhoneConnectionSucceeded false on the shared phone manager.
            _diagnosticsPhoneManager.PhoneConnectionSucceeded = transactionStatus;
        }
    }
}
