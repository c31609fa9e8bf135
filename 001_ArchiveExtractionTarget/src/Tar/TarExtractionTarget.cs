/*
 * Writes a tar archive to a file and gives each entry a path prefixed by RootPath. Each entry
 * buffers its own data and writes to the shared tar stream only when disposed. Entries therefore
 * appear in the archive in the order they are disposed, and all of them must be disposed before
 * the target.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Tar;
using Services.Interface;

namespace ArchiveExtractionTarget.Tar {
    public class TarExtractionTarget : IArchiveExtractionTarget
    {
        readonly FileStream fileStream;
        readonly TarOutputStream tarStream;

        public TarExtractionTarget(string path)
        {
            fileStream = new FileStream(
                /* path: */ path,
                /* mode: */ FileMode.Create,
                /* access: */ FileAccess.Write,
                /* share: */ FileShare.Read
            );
            tarStream = new TarOutputStream(fileStream);

            RootPath = string.Empty;
        }

        public IExtractionEntry NewEntry(string path, EntryMetadata metadata)
        {
            // With the default empty RootPath, Path.Combine returns path unchanged.
            return new TarExtractionEntry(this, Path.Combine(RootPath, path), metadata);
        }

        public void Dispose()
        {
            // Workaround for SharpZipLib not being able to cancel if the parent stream is closed.
            // https://github.com/icsharpcode/SharpZipLib/blob/c63e1e6d51c94aa093f558fe36cbc117b0988b38/src/ICSharpCode.SharpZipLib/Tar/TarOutputStream.cs#L109-L114
            try {
                tarStream.Dispose();
            }
            catch (TarException) {
                // Only a TarException is caught here; the file stream is then closed directly so
                // its handle is released.
                fileStream.Dispose();
            }
        }

        internal TarOutputStream Stream {
            get { return tarStream; }
        }

        public string RootPath { get; set; }
    }
}
