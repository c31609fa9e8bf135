/*
 * Server side of the request exchange: takes requests, queues statuses, holds a request folder
 * path.
 */
namespace PackageInstaller
{
    public interface IServerInstallHelper
    {
        IInstallationRequest DequeInstallationRequest();

        void EnqueInstallationRequestStatus(IInstallationRequestStatus requestStatus);
        string RequestFolderPath { get; set; }
    }
}
