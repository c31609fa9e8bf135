/*
 * A package backed by a file on disk, exposed through FileInfo.
 */
using System.IO;

namespace PackageInstaller
{
    public interface IPackageFile : IPackage
    {
        FileInfo FileInfo { get; }
    }
}
