/*
 * Package version provider for the psp: the base class picks the token containing "phone support"
 * from the update version string, and this class wraps the rest in a PspVersion.
 */
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public class UpdateVersionProviderPsp : UpdateVersionProviderPackage
    {
        public static readonly string Identifier = "phone support";

        public UpdateVersionProviderPsp(string updateVersionString)
            : base(updateVersionString, Identifier)
        {
        }

        protected override PackageVersion CreateVersion(string versionString)
        {
            return new PspVersion(versionString);
        }
    }
}
