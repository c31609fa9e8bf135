using System;
using System.Globalization;
using Exodus.Core.Update.Impl.VersionProviders;

namespace Exodus.Core.Update.Contracts
{
    /// <summary>
    /// Version number of a package installed beside the application (phone support, utilities package).
    /// A version string that holds no number gives version 0, the lowest.
    /// </summary>
    public abstract class PackageVersion : IComparable<PackageVersion>
    {
        protected PackageVersion(string version)
        {
            int parsed;
            Version = int.TryParse((version ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
        }

        public int Version { get; private set; }

        /// <summary>
        /// The name under which the update manifest's version string lists the package.
        /// </summary>
        protected abstract string Identifier { get; }

        public string GetFriendlyName()
        {
            return Version.ToString(CultureInfo.InvariantCulture);
        }

        public int CompareTo(PackageVersion other)
        {
            return other == null ? 1 : Version.CompareTo(other.Version);
        }

        public override string ToString()
        {
            return Identifier + " " + GetFriendlyName();
        }
    }

    public class PspVersion : PackageVersion
    {
        public PspVersion(string version) : base(version)
        {
        }

        protected override string Identifier
        {
            get { return UpdateVersionProviderPsp.Identifier; }
        }
    }

    public class DiagPackageVersion : PackageVersion
    {
        public DiagPackageVersion(string version) : base(version)
        {
        }

        protected override string Identifier
        {
            get { return UpdateVersionProviderDiagPackage.Identifier; }
        }
    }
}
