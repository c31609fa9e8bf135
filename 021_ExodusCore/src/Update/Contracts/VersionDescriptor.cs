using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Update.API;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// The application version and the versions of its packages, read once from their providers.
    /// </summary>
    public class VersionDescriptor
    {
        private readonly List<PackageVersion> _packageVersions;

        public VersionDescriptor(IVersionProviderApp appVersionProvider, IEnumerable<IVersionProviderPackage> packageVersionProviders)
        {
            AppVersion = appVersionProvider.GetAppVersion();
            _packageVersions = packageVersionProviders.Select(provider => provider.GetPackageVersion()).ToList();
        }

        public Version AppVersion { get; private set; }

        public string Version
        {
            get { return AppVersion == null ? string.Empty : AppVersion.ToString(); }
        }

        /// <summary>
        /// The installed version of the package of type T; null when no provider gave one.
        /// </summary>
        public T GetPackageVersion<T>() where T : PackageVersion
        {
            return _packageVersions.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// In the form of the update manifest's version string: "5.1.0.0,phone support 12,utilities package 3".
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", new[] { Version }.Concat(_packageVersions.Where(v => v != null).Select(v => v.ToString())));
        }
    }
}
