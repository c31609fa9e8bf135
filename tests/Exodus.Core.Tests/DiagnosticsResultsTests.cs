using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using Xunit;

namespace Exodus.Core.Tests
{
    public class DiagnosticsResultsTests
    {
        /// <summary>The backup results as the diagnostics backup writes them (StateDoBackup.FinalizeTransferStage): one slot each.</summary>
        [Fact]
        public void BackupResults_FillEachSlotOfTheContract()
        {
            var result = new AtomicActionResult { OperationResult = new OperationResult { Parameters = new Dictionary<int, ParameterResult>() } };

            DiagnosticsHelper.AddBRSelectionResult(result, EMemoryContentMask.DCIM | EMemoryContentMask.Firmwares);
            DiagnosticsHelper.AddBRProcessResult(result, true);

            var parameters = result.OperationResult.Parameters;
            Assert.Equal(Enumerable.Range(7508, 12), parameters.Keys.OrderBy(k => k));
            Assert.Equal("true", parameters[7511].Value);
            Assert.Equal("false", parameters[7513].Value);
        }
    }
}
