/*
 * Reads the installed psp version from RegistrySettings and wraps its string form in a PspVersion.
 */
using Zalvetor.Exodus.Utilities;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public class InstalledVersionProviderPsp : IVersionProviderPackage
    {
        public PackageVersion GetPackageVersion()
        {
            var version = RegistrySettings.PspVersion;
            return new PspVersion(version.ToString());
        }
    }
}
