/*
 * Finds one package's version in a comma-separated update version string by the header text its
 * token contains, strips the header, and lets a subclass wrap the rest in its PackageVersion type;
 * the result is cached after the first call.
 */
using System.Linq;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public abstract class UpdateVersionProviderPackage : IVersionProviderPackage
    {
        private readonly string _header;
        private readonly string _updateVersionString;

        private PackageVersion _packageVersion;

        public UpdateVersionProviderPackage(string updateVersionString, string header)
        {
            _updateVersionString = updateVersionString;
            _header = header;
        }

        public PackageVersion GetPackageVersion()
        {
            if(_packageVersion == null)
            {
                var versionTokens = _updateVersionString.Split(new[]{','});
                // Contains is case-sensitive and the first matching token wins; for example
                // "2.3.1,phone support5" with header "phone support" yields "phone support5", then
                // "5" after Replace.
                var packageVersionString = versionTokens.Where(x => x.Contains(_header)).FirstOrDefault();
                
                // if the package does not exist in the update manifest, creating the lowest version
                var version = string.IsNullOrEmpty(packageVersionString)? "0" : packageVersionString.Replace(_header, "");

                _packageVersion = CreateVersion(version);
            }
            return _packageVersion;
        }

        protected abstract PackageVersion CreateVersion(string versionString);
    }
}
