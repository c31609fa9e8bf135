/*
 * Runs the inherited backup transfer for diagnostics and, after calling the base finalization,
 * writes the outcome into the action result returned by the supplied callback. It records the
 * transfer setup's ContentToTransfer, the backup status as the text "true" or "false", and a
 * process result. Autodetect is not restarted, and the faking configuration is left as it is.
 */
using System;
using Exodus.Connector;
using Exodus.Types;

using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Core.Helpers;

namespace Exodus.Core.States.Diagnostics
{   
    public class StateDoBackup : Operations.StateDoBackup
    {
        private readonly Func<AtomicActionResult> _getActionResult;

        public StateDoBackup(StateConstructionData stateConstructionData, bool showTarget, Func<AtomicActionResult> getActionResult)
            : base(stateConstructionData, showTarget)
        {
            _getActionResult = getActionResult;
            RestartAutodetect = false;
        }

        protected override void RestoreFakingConfiguration()
        {
            // In diag mode we don't redirect to our device
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            base.FinalizeTransferStage(transactionStatus);

            var ar = _getActionResult();
            DiagnosticsHelper.AddBRSelectionResult(ar, this.Context.TransferSetup.ContentToTransfer);

            string isSuccess_AsString = "true";
            if (!transactionStatus)
            {
                isSuccess_AsString = "false";
            }

            DiagnosticsHelper.SetFlashingSingleResult(ar, DiagnosticsContract.BackupFlashRestore.Out.BackupStatus, isSuccess_AsString);

            // Backup passes true here, while the diagnostics restore state passes false.
            DiagnosticsHelper.AddBRProcessResult(ar, true);
        }

       
    }
}
