/*
 * Writes one zip entry straight into the parent target's deflating stream: the constructor starts
 * the entry and Write appends to it.
 */
using ICSharpCode.SharpZipLib.Zip;
using Services.Interface;

namespace ArchiveExtractionTarget.Zip {
    public class ZipExtractionEntry : IExtractionEntry {
		readonly ZipExtractionTarget zipTarget;

		internal ZipExtractionEntry(ZipExtractionTarget zipTarget, string path) {
			this.zipTarget = zipTarget;

            var entry = new ZipEntry(ZipEntry.CleanName(path)) {
                /* CompressionMethod: */ CompressionMethod = CompressionMethod.Deflated,
            };

            // Nothing is buffered, so an entry's data must be fully written before the next entry
            // is created.
            zipTarget.Stream.PutNextEntry(entry);
		}

		public void Write(byte[] data, int offset, int count) {
			((System.IO.Stream) zipTarget.Stream).Write(data, offset, count);
		}

		public void Dispose() {

		}
	}
}
