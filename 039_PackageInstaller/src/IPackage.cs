/*
 * Installable item holding keyed items and sub-packages, with a link to its root package file.
 */
using System.Collections.Generic;

namespace PackageInstaller
{
    public interface IPackage : IPackagedInstallableItem
    {
        IPackageFile ParentRootPackage { get; }
        IDictionary<string, IPackagedInstallableItem> Items { get; }
        IDictionary<string, IPackage> SubPackages { get; }
    }
}
