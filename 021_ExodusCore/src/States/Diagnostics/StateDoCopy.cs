/*
 * Replaces the inherited copy finalization without calling it, so the phone data location is not
 * cleared here. Instead it writes the restore status and an "external" restore target into the
 * callback's action result and adds the restore-to-disk results. It then turns the former source
 * side into the target and leaves an empty source.
 */
using System;

using Exodus.Core.States.Operations;
using Exodus.Types;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDoCopy : Operations.StateDoCopy
    {
        public readonly Func<AtomicActionResult> _getActionResult;

        public StateDoCopy(StateConstructionData stateConstructionData, Func<AtomicActionResult> getActionResult)
            : base(stateConstructionData)
        {
            _getActionResult = getActionResult;
        }

        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            TransferSetup setup = Context.TransferSetup;
            setup.RestoreStageType = RestoreStageType.None;

            var ar = _getActionResult();

            string isSuccess_AsString = transactionStatus ? "true" : "false";

            DiagnosticsHelper.SetFlashingSingleResult(ar, DiagnosticsContract.BackupFlashRestore.Out.RestoreStatus, isSuccess_AsString);
            DiagnosticsHelper.SetFlashingSingleResult(ar, DiagnosticsContract.BackupFlashRestore.Out.RestoreTarget, "external");

            DiagnosticsHelper.AddRestoreToDiskResults(ar, transactionStatus);

            // Later readers of the transfer setup see the copied-from side only as Target, and
            // Source becomes a new, empty side.
            setup.Target = setup.Source;
            setup.Source = new TransferSideSetup(); 
            
        }
    }
}
