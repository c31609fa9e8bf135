/*
 * Single entry point that runs a request and returns its status.
 */
namespace PackageInstaller
{
    public interface IInstaller
    {
        IInstallationRequestStatus Install(IInstallationRequest request);
    }
}
