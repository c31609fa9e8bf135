/*
 * Package version provider for the utilities package: the base class finds the token containing
 * "utilities package" in the update version string, and this class turns the remaining text into a
 * DiagPackageVersion.
 */
using log4net;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public class UpdateVersionProviderDiagPackage : UpdateVersionProviderPackage
    {
        public static readonly string Identifier = "utilities package";

        public UpdateVersionProviderDiagPackage(string updateVersionString)
            : base(updateVersionString, Identifier)
        {
        }

        protected override PackageVersion CreateVersion(string versionString)
        {
            return new DiagPackageVersion(versionString);
        }
    }
}
