/*
 * Reports whether a content id is known as a firmware or PRL file, as a "True" or "False"
 * parameter. Unlike ExecutorWithContent, it checks only dictionary keys and does not verify the
 * file. It always returns Pass once the id has been read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    public class IsContentPresentExecutor : SingleActionExecutor
    {
        private readonly Func<Dictionary<string, ContentPackFirmwareFile>> _getFirmwares;
        private readonly Func<Dictionary<string, ContentPackPRLFile>> _getPrls;
        public IsContentPresentExecutor(Func<Dictionary<string, ContentPackFirmwareFile>> getFirmwares, Func<Dictionary<string, ContentPackPRLFile>> getPrls)
            : base(DiagnosticsContract.IsContentPresent.Id)
        {
            _getFirmwares = getFirmwares;
            _getPrls = getPrls;
        }

        public override BPNodeResultStatusEnum Execute(IList<Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            // Single throws InvalidOperationException when the ContentId parameter is absent;
            // nothing is caught here.
            string contentId
                = actions[0].Item1.Operation.Parameters.Single(p => p.Key == DiagnosticsContract.IsContentPresent.In.ContentId).Value;
            ContentPackHelper.LoadMaintenanceFiles();
            // The key match is ordinal and case-sensitive. Because of the short-circuit, the PRL
            // dictionary is not fetched when a firmware entry already matches.
            bool result
                = (from f in _getFirmwares() where string.Equals(f.Key, contentId) select f).Any()
                  || (from f in _getPrls() where string.Equals(f.Key, contentId) select f).Any();
            actions[0].Item2.Status = AtomicActionResultStatus.Success;
            actions[0].Item2.OperationResult.Parameters.Add(DiagnosticsContract.IsContentPresent.Out.IsContentItemPresent,
                new ParameterResult {ResultStatus = ResultStatusEnum.Success, Value = result.ToString()});
            return BPNodeResultStatusEnum.Pass;
        }
    }
}
