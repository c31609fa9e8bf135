/*
 * Client side of a request exchange: queues installation requests, takes back their statuses,
 * holds a request folder path, and lists root package files on drives or in a directory.
 */
using System.IO;
using System.Collections.Generic;
using Utils;
using log4net;

using System.IO.Pipes;

namespace PackageInstaller
{
    public interface IClientInstallHelper
    {
 
        void EnqueInstallationRequest(IInstallationRequest request);
        IInstallationRequestStatus DequeInstallationRequestStatus();
        string RequestFolderPath { get; set; }
        IEnumerable<IPackageFile> RootPackages(DriveInfo[] drives);

        IEnumerable<IPackageFile> RootPackages(DirectoryInfo directory);
    }
}
