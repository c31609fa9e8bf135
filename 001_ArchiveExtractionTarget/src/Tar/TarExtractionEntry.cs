/*
 * Collects one tar entry's bytes in a temporary file, then writes the whole entry into the parent
 * target's tar stream when it is disposed. The data is buffered because the tar header holds the
 * entry size, and that size is known only after the last Write call.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Tar;
using Services.Interface;

namespace ArchiveExtractionTarget.Tar {
    public class TarExtractionEntry : IExtractionEntry
    {
        readonly TarExtractionTarget tarTarget;
        readonly EntryMetadata metadata;
        readonly string path;
        readonly string tempPath;
        FileStream tempFile;
        /// <summary>
        /// Running total of bytes written, used as the header size.
        /// </summary>
        long size;

        internal TarExtractionEntry(TarExtractionTarget tarTarget, string path, EntryMetadata metadata)
        {
            this.tarTarget = tarTarget;
            this.path = path;
            this.metadata = metadata;

            tempPath = System.IO.Path.GetTempFileName();

            tempFile = new FileStream(
                /* path: */ tempPath,
                /* mode: */ FileMode.Create,
                /* access: */ FileAccess.ReadWrite,
                /* share: */ FileShare.Read
            );
        }

        public void Write(byte[] data, int offset, int count)
        {
            tempFile.Write(data, offset, count);
            size += count;
        }

        public void Dispose()
        {
            // Setting tempFile to null makes a second Dispose do nothing. The finally block
            // deletes the temp file even if archiving fails.
            if (tempFile != null) {
                try {
                    ArchiveTemp();
                } finally {
                    tempFile.Dispose();
                    File.Delete(tempPath);
                    tempFile = null;
                }
            }
        }

        static DateTime epoch = new DateTime(1970, 1, 1);

        void ArchiveTemp()
        {
            var header = new TarHeader {
                /* Name: */ Name = path.Replace('\\', '/'),
                /* Size: */ Size = size,
                /* ModTime: */ ModTime = metadata.ModificationTime >= epoch ? metadata.ModificationTime : epoch,
                /* TypeFlag: */ TypeFlag = TarHeader.LF_NORMAL,
                /* DevMinor: */ DevMinor = 0,
                /* DevMajor: */ DevMajor = 0,
            };
            var entry = new TarEntry(header);

            tarTarget.Stream.PutNextEntry(entry);
            // Rewind first, because the writes left the position at the end of the data.
            tempFile.Seek(0, SeekOrigin.Begin);
            CopyStream(tempFile, tarTarget.Stream);
            tarTarget.Stream.CloseEntry();
        }

        static void CopyStream(Stream src, Stream dst, int bufferSize = 8192)
        {
            var buffer = new byte[bufferSize];

            int bytesRead;
            do {
                bytesRead = src.Read(buffer, 0, buffer.Length);
                // On the last pass Read returns 0, so zero bytes are written and the loop ends.
                dst.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);

            dst.Flush();
        }
    }
}
