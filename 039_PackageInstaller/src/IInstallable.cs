/*
 * Contract for an installable item that reports corruption and install status.
 */
using Utils;

namespace PackageInstaller
{
    public interface IInstallable
    {
        bool IsCorrupted { get;  }
        bool Install(IInstallationRequestStatus installationRequestStatus);
        InstallStatus InstallStatus { get; }
    }
}
