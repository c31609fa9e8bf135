/*
 * An open file on the device (AFC file reference): read, write, close.
 */
using System;
using MobileDevice.Apple;

namespace MobileDevice.Connections.File
{
    public class File : IFileConnectionEntry, IDisposable
    {
        private readonly FileConnection fileConnection;
        private readonly EntryInfo info;
        private long handle;

        internal File(FileConnection fileConnection, long handle, EntryInfo info)
        {
            this.fileConnection = fileConnection;
            this.handle = handle;
            this.info = info;
        }

        public EntryType Type
        {
            get { return EntryType.File; }
        }

        public string Path
        {
            get { return info.Path; }
        }

        public long Size
        {
            get { return info.Size; }
        }

        /// <summary>
        /// Fills the buffer from the current position; returns the bytes read (fewer at the end of the file).
        /// </summary>
        public int Read(byte[] buffer)
        {
            var total = 0;
            while (total < buffer.Length)
            {
                var chunk = new byte[buffer.Length - total];
                var length = (uint)chunk.Length;
                var error = MobileDevice.Apple.FileConnection.FileRefRead(fileConnection.Handle, handle, chunk, ref length);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new FileAccessException("Can't read file: " + Path, error);
                }
                if (length == 0)
                {
                    break;
                }
                Array.Copy(chunk, 0, buffer, total, (int)length);
                total += (int)length;
            }
            return total;
        }

        public void Write(byte[] data)
        {
            var error = MobileDevice.Apple.FileConnection.FileRefWrite(fileConnection.Handle, handle, data, (uint)data.Length);
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileAccessException("Can't write file: " + Path, error);
            }
            info.Size += data.Length;
        }

        public void Close()
        {
            if (handle != 0)
            {
                MobileDevice.Apple.FileConnection.FileRefClose(fileConnection.Handle, handle);
                handle = 0;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
