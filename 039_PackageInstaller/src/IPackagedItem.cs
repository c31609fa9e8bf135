/*
 * Disposable packaged item with a settable parent, inner path, name, and extraction to a file.
 */
using System;
using System.IO;

namespace PackageInstaller
{
    public interface IPackagedItem : IDisposable
    {
        IPackage Parent { get; set; }
        string InnerPath { get; }
        string Name { get; }
        FileInfo Extract();
        bool IsExtracted(out FileInfo extractedItem);
    }
}
