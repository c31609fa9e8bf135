/*
 * Decides which route a batch of diagnostic actions takes before it is processed, by firing one of
 * four triggers on state entry. It pulls the batch from a supplied delegate and fires Skip for a
 * lone action with no operation. It fires PassThrough when every operation code is in the
 * no-connection list, and otherwise CarteBlanche. The exception is a batch holding a single
 * backup, reset or wipe operation, which gets PlayItSafe. A reset or wipe goes back to
 * CarteBlanche when its backup-and-restore parameter parses as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Core.Helpers;

namespace Exodus.Core.States.Diagnostics
{
    public class StateAnalyzeAction : StateWithoutUi
    {
        public static readonly Trigger Skip = new Trigger("StateAnalyzeAction.Skip");
        public static readonly Trigger PlayItSafe = new Trigger("StateAnalyzeAction.PlayItSafe");
        public static readonly Trigger CarteBlanche = new Trigger("StateAnalyzeAction.CarteBlanche");
        public static readonly Trigger PassThrough = new Trigger("StateAnalyzeAction.PassThrough");

        private static readonly long[] OpCodesForBackupRestore = { DiagnosticsContract.BackupFlashRestore.Id, DiagnosticsContract.FactoryReset.Id, DiagnosticsContract.Wipe.Id };
        private static readonly long[] OpCodesNotRequiringConnection = { DiagnosticsContract.DiagnosticsInfo.Id, DiagnosticsContract.IsContentPresent.Id, DiagnosticsContract.TransactionAuditInfo.Id };
        /// <summary>
        /// Pairs each operation code whose backup step can be turned off with the key of the
        /// parameter that controls it; BackupFlashRestore has no entry here, so it always stays
        /// PlayItSafe.
        /// </summary>
        private static readonly Tuple<long, int>[] OpCodesWithSkippableBackupRestore = new[] { new Tuple<long, int>(DiagnosticsContract.FactoryReset.Id, DiagnosticsContract.FactoryReset.In.Backup_and_Restore), new Tuple<long, int>(DiagnosticsContract.Wipe.Id, DiagnosticsContract.Wipe.In.Backup_and_Restore) };

        private readonly Func<IList<Tuple<AtomicAction, AtomicActionResult>>> _getActionsBatch;

        public StateAnalyzeAction(StateConstructionData stateConstructionData,
            Func<IList<Tuple<AtomicAction, AtomicActionResult>>> getActionsBatch)
            : base(stateConstructionData)
        {
            _getActionsBatch = getActionsBatch;
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            var actionBatch = _getActionsBatch();

            if (actionBatch.Count == 1 && actionBatch[0].Item1.Operation == null)
            {
                Fire(Skip);
                return;
            }

            var passThrough =
                actionBatch.Where(p => OpCodesNotRequiringConnection.Contains(p.Item1.Operation.OperationCode));

            // An empty batch also lands here: no element matches, and a count of zero equals a
            // count of zero.
            if (passThrough.Count() == actionBatch.Count)
            {
                Fire(PassThrough);
                return;
            }

            Trigger trigger = CarteBlanche;

            // Only single-action batches can be moved to PlayItSafe; larger batches that are not
            // pass-through keep CarteBlanche.
            if (actionBatch.Count == 1)
            {
                var operation = actionBatch[0].Item1.Operation;
                if (OpCodesForBackupRestore.Contains(operation.OperationCode))
                {
                    trigger = PlayItSafe;

                    if (SkipBackupRestore(operation))
                    {
                        trigger = CarteBlanche;
                    }
                }
            }

            Fire(trigger);
        }

        /// <summary>
        /// This method check if we have backup or restore operation and if content whuold be backed up
        /// or restored from backup. If the parameter ( Samsung \ OSX backup, restore content) doesn't exsist in the
        /// operation return false.
        /// </summary>
        /// <param name="operation"> This is operation to be checked</param>
        /// <returns> True if can be skipped, false </returns>
        private static bool SkipBackupRestore(OperationInfo operation)
        {
            if (operation.Parameters == null )
            {
                return false;    
            }

            var backupAndRestoreParameter = OpCodesWithSkippableBackupRestore.FirstOrDefault(d => d.Item1 == operation.OperationCode);

            if (backupAndRestoreParameter == null )
            {
                return false;    
            }

            // A null or empty value for that key falls through to the check below and means the
            // step is not skippable.
            string value = operation.Parameters.FirstOrDefault(p => p.Key == backupAndRestoreParameter.Item2).Value;

            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            bool result;

            // Skippable only when the text parses as false: "False" gives true (CarteBlanche),
            // while "True" or an unparsable value gives false (PlayItSafe).
            return bool.TryParse(value, out result) && result == false;
        }
    }
}
