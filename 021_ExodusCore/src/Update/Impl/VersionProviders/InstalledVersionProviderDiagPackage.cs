/*
 * Reads the installed diagnostics package version from RegistrySettings and wraps its string form
 * in a DiagPackageVersion.
 */
using Zalvetor.Exodus.Utilities;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public class InstalledVersionProviderDiagPackage : IVersionProviderPackage
    {
        public PackageVersion GetPackageVersion()
        {
            var version = RegistrySettings.DiagPackVersion;
            return new DiagPackageVersion(version.ToString());
        }
    }
}
