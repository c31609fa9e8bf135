/*
 * The diagnostics server's action service: each call sends the results of the last node and gets
 * the next node of actions, or SessionEnd. The client's endpoint comes from the application's
 * configuration (system.serviceModel/client, contract "DiagnosticsService.IDiagnosticsService").
 */
using System;
using System.ServiceModel;

namespace Exodus.DiagnosticsClient.DiagnosticsService
{
    [ServiceContract(Namespace = Contract.Namespace, ConfigurationName = "DiagnosticsService.IDiagnosticsService")]
    public interface IDiagnosticsService
    {
        /// <param name="sessionId">The session the session service opened.</param>
        /// <param name="request">The last node's results; null on the first call of a session.</param>
        [OperationContract]
        ResponseBase GetActions(Guid sessionId, RequestBase request);
    }

    public class DiagnosticsServiceClient : ClientBase<IDiagnosticsService>, IDiagnosticsService
    {
        public DiagnosticsServiceClient()
        {
        }

        public ResponseBase GetActions(Guid sessionId, RequestBase request)
        {
            return Channel.GetActions(sessionId, request);
        }
    }
}
