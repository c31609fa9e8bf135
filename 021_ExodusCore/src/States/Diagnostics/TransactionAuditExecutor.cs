/*
 * Completes the transaction-audit atomic action without any device work. It marks the action's
 * result as Success and adds one Ok parameter under the TransactionServer id, whose value is the
 * configured statistics server name. The base constructor registers the executor under the
 * TransactionAudit action id.
 */
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Configuration;
using Exodus.Core.Properties;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.States.Diagnostics
{
    public  class TransactionAuditExecutor: SingleActionExecutor
    {
        private readonly Properties.Settings _settings;

        public TransactionAuditExecutor(Properties.Settings settings)
            : base((long)AtomicActionId.TransactionAudit)
        {
            _settings = settings;
        }

        public override BPNodeResultStatusEnum Execute(IList<System.Tuple<AtomicAction, AtomicActionResult>> actions)
        {
            // Single() throws InvalidOperationException when the list is empty or holds more than
            // one action, so exactly one pair is expected.
            var transactionAuditAction = actions.Single();

            transactionAuditAction.Item2.Status = AtomicActionResultStatus.Success;
            // The server name is read from settings on each call, so a setting changed after
            // construction is still reported.
            transactionAuditAction.Item2.OperationResult.Parameters.Add((int) AtomicActionParameterId.TransactionServer,
                                                                        new ParameterResult
                                                                            {
                                                                                ResultStatus = ResultStatusEnum.Ok,
                                                                                Value = _settings.StatisticsServerName
                                                                            });
               
            // The node result is always Succeeded; no path here reports failure.
            return BPNodeResultStatusEnum.Succeeded;
        }
    }
}
