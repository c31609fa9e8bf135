/*
 * Writes a zip archive to a file, with entries that stream their data directly into one shared zip
 * stream. Disposing the target finishes the archive and closes the file.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Services.Interface;

namespace ArchiveExtractionTarget.Zip {
    public class ZipExtractionTarget : IArchiveExtractionTarget {
        readonly ZipOutputStream zipStream;

        public ZipExtractionTarget(string path) {
            // IsStreamOwner makes disposing zipStream also close the FileStream, which is not kept
            // in a field of its own.
            zipStream = new ZipOutputStream(new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read)) {
                /* IsStreamOwner: */ IsStreamOwner = true,
            };

            RootPath = string.Empty;
        }

        public IExtractionEntry NewEntry(string path, EntryMetadata metadata) {
			return new ZipExtractionEntry(this, Path.Combine(RootPath, path));
		}

		public void Dispose() {
            zipStream.Dispose();
        }

        internal ZipOutputStream Stream {
            get { return zipStream; }
        }

		public string RootPath { get; set; }
	}
}
