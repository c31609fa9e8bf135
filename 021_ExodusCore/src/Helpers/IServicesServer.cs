/*
 * Describes a session-based server client: StartSession takes session data, GetActions and
 * EndSession return ResponseBase, and SendLogsToServer takes its zipped flag as an int.
 */
using System.ServiceModel;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.Core.Helpers
{
    public interface IServicesServer
    {
        bool InSession { get; }

        void StartSession(SessionData sessionData);

        ResponseBase EndSession();

        ResponseBase GetActions(RequestBase request);

        void SendLogsToServer(string guid, string filePath, int isZipped);
    }
}
