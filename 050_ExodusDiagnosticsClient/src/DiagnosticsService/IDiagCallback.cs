/*
 * What the phone driver calls back into the diagnostics session while it runs actions: logs it
 * collected from the phone go to the server through the session.
 */
namespace Exodus.DiagnosticsClient.DiagnosticsService
{
    public interface IDiagCallback
    {
        void SendLogs(string guid, string filePath, int isZipped);
    }
}
