/*
 * The diagnostics server's logs service: takes a log file the phone driver collected during an
 * action. The client's endpoint comes from the application's configuration (contract
 * "DiagnosticsLogsService.IDiagnosticsLogsService").
 */
using System;
using System.ServiceModel;

namespace Exodus.DiagnosticsClient.DiagnosticsLogsService
{
    [ServiceContract(Namespace = "urn:exodus:diagnostics:logs", ConfigurationName = "DiagnosticsLogsService.IDiagnosticsLogsService")]
    public interface IDiagnosticsLogsService
    {
        /// <param name="guid">The id the phone driver gave the logs.</param>
        /// <param name="isZipped">1 when the content is a zip archive.</param>
        [OperationContract]
        void UploadLogs(Guid sessionId, string guid, string fileName, byte[] content, int isZipped);
    }

    public class DiagnosticsLogsServiceClient : ClientBase<IDiagnosticsLogsService>, IDiagnosticsLogsService
    {
        public DiagnosticsLogsServiceClient()
        {
        }

        public void UploadLogs(Guid sessionId, string guid, string fileName, byte[] content, int isZipped)
        {
            Channel.UploadLogs(sessionId, guid, fileName, content, isZipped);
        }
    }
}
