/*
 * Wraps a native AFC connection opened over a service socket and exposes device information and
 * file-system operations on paths. Open must succeed before any other call, because each method
 * passes the stored native pointer straight to the native functions. Each info query fetches a
 * native key-value list, copies it into a string dictionary, closes the native list and then
 * parses the known keys. OpenEntry and CreateEntry return File, Directory or Link objects that
 * keep a reference to this connection and the native handle they were opened with. A failing
 * native call raises FileConnectionException or FileAccessException carrying the error code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MobileDevice.Apple;
using MobileDevice.Util;

namespace MobileDevice.Connections.File
{
    using static MobileDevice.Apple.FileConnection;

    public class FileConnection
    {
        /// <summary>
        /// Native connection pointer; IntPtr.Zero means not open, and Opened depends on that.
        /// </summary>
        IntPtr connection;

        readonly ServiceHandle service;
        /// <summary>
        /// Base for converting timestamps; its Kind is Unspecified, so the resulting times carry no
        /// time zone.
        /// </summary>
        readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public FileConnection(ServiceHandle service)
        {
            this.service = service;
        }

        public void Open()
        {
            if (Opened)
            {
                throw new FileConnectionException("AFC connection is already open");
            }

            // On success the native call writes the new pointer straight into the field, which is
            // what makes Opened true.
            var error = ConnectionOpen(service.Socket, 0, out connection);
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileConnectionException("Can't open AFC connection", error);
            }
        }

        public void Close()
        {
            if (!Opened)
            {
                throw new FileConnectionException("AFC connection is not open");
            }

            var error = ConnectionClose(connection);
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileConnectionException("Can't close AFC connection", error);
            }
            // Resetting the pointer allows Open to be called again. If the native close fails, the
            // pointer is kept and Opened stays true.
            connection = IntPtr.Zero;
        }

        public DeviceInfo GetDeviceInfo()
        {
            IntPtr pdict;
            var error = DeviceInfoOpen(connection, out pdict);
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileAccessException("Can't get device info");
            }

            // The strings are copied out before the native list is closed, so the dictionary stays
            // valid once KeyValueClose runs.
            var dict = KeyValueToDictionary(pdict);
            KeyValueClose(pdict);

            var deviceInfo = new DeviceInfo();

            string value;
            if (dict.TryGetValue("Model", out value))
            {
                deviceInfo.Model = value;
            }

            if (dict.TryGetValue("FSTotalBytes", out value))
            {
                // A missing key leaves the default value, and a value that is not numeric makes
                // long.Parse throw FormatException.
                deviceInfo.TotalBytes = long.Parse(value);
            }

            if (dict.TryGetValue("FSFreeBytes", out value))
            {
                deviceInfo.FreeBytes = long.Parse(value);
            }

            if (dict.TryGetValue("FSBlockSize", out value))
            {
                deviceInfo.BlockSize = int.Parse(value);
            }

            return deviceInfo;
        }

        public EntryInfo GetEntryInfo(string path)
        {
            var info = new EntryInfo
            {
                Path = path
            };

            var error = FileInfoOpen(connection, path.ToUtf8Buffer(), out var pdict);
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileAccessException("Can't get info for: " + path);
            }

            var dict = KeyValueToDictionary(pdict);
            KeyValueClose(pdict);

            string value;
            // Only the three listed file types are mapped; any other value, or a missing key,
            // leaves Type at its default, which OpenEntry then reports as an unknown type.
            if (dict.TryGetValue("st_ifmt", out value))
            {
                switch (value)
                {
                    case "S_IFREG":
                        info.Type = EntryType.File;
                        break;
                    case "S_IFDIR":
                        info.Type = EntryType.Directory;
                        break;
                    case "S_IFLNK":
                        info.Type = EntryType.Link;
                        break;
                }
            }

            if (dict.TryGetValue("st_size", out value))
            {
                info.Size = long.Parse(value);
            }

            if (dict.TryGetValue("st_blocks", out value))
            {
                info.Blocks = long.Parse(value);
            }

            if (dict.TryGetValue("st_birthtime", out value))
            {
                // The value is read as nanoseconds since 1970: 1500000000 / 1000000.0 gives 1500,
                // so the result is 1.5 s after the epoch. Any fraction of a millisecond is
                // truncated.
                info.CreatedTime = unixEpoch.AddMilliseconds((long)(long.Parse(value) / 1000000.0));
            }

            if (dict.TryGetValue("st_mtime", out value))
            {
                info.ModifiedTime = unixEpoch.AddMilliseconds((long)(long.Parse(value) / 1000000.0));
            }

            return info;
        }

        public IFileConnectionEntry OpenEntry(string path, FileAccess access = FileAccess.Read)
        {
            // The entry's type is looked up first, so opening a path that does not exist throws
            // from GetEntryInfo rather than from the open call.
            var info = GetEntryInfo(path);
            if (info.Type == EntryType.File)
            {
                OpenMode mode;
                switch (access)
                {
                    case FileAccess.Read:
                        mode = OpenMode.Read;
                        break;
                    case FileAccess.Write:
                        mode = OpenMode.Write;
                        break;
                    // FileAccess.ReadWrite falls through to here and combines both open flags.
                    default:
                        mode = OpenMode.Read | OpenMode.Write;
                        break;
                }

                var error = FileRefOpen(connection, path.ToUtf8Buffer(), mode, out var handle);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new FileAccessException("Can't open file: " + path, error);
                }
                return new File(this, handle, info);
            }
            else if (info.Type == EntryType.Directory)
            {
                var error = DirectoryOpen(connection, path.ToUtf8Buffer(), out var handle);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new FileAccessException("Can't open directory: " + path, error);
                }
                return new Directory(this, handle, info);
            }
            else if (info.Type == EntryType.Link)
            {
                // Links are returned without opening a native handle.
                return new Link(info);
            }
            throw new FileAccessException("Can't open entry: " + path + " (unknown type)");
        }

        public T CreateEntry<T>(string path) where T : IFileConnectionEntry
        {
            IFileConnectionEntry entry;
            if (typeof(T) == typeof(File))
            {
                // Opening in read/write mode creates the file. Info is fetched only after the open
                // succeeds, so the path exists by then.
                var error = FileRefOpen(connection, path.ToUtf8Buffer(), OpenMode.Read | OpenMode.Write, out var handle);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new FileAccessException("Can't create file: " + path, error);
                }
                entry = new File(this, handle, GetEntryInfo(path));
            }
            else if (typeof(T) == typeof(Directory))
            {
                var error = DirectoryCreate(connection, path.ToUtf8Buffer());
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new FileAccessException("Can't create directory: " + path, error);
                }
                // Creating a directory does not return a handle, so a second call opens it.
                error = DirectoryOpen(connection, path.ToUtf8Buffer(), out var handle);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new FileAccessException("Can't open directory: " + path, error);
                }
                entry = new Directory(this, handle, GetEntryInfo(path));
            }
            else
            {
                throw new NotImplementedException();
            }

            // The cast holds because only File or Directory can reach this point.
            return (T)entry;
        }

        public void RemoveEntry(string path)
        {
            var error = RemovePath(connection, path.ToUtf8Buffer());
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileAccessException("Can't remove entry: " + path, error);
            }
        }

        public void RenameEntry(string from, string to)
        {
            var error = RenamePath(connection, from.ToUtf8Buffer(), to.ToUtf8Buffer());
            if (error != _MD_ERR.MD_ERROR_SUCCESS)
            {
                throw new FileAccessException("Can't remove from: " + from + " to: " + to, error);
            }
        }

        static IDictionary<string, string> KeyValueToDictionary(IntPtr dict)
        {
            var result = new Dictionary<string, string>();
            // Reading stops at the first error or when the native side returns a null key. A
            // duplicate key would make Add throw ArgumentException.
            while (KeyValueRead(dict, out var key, out var value) == _MD_ERR.MD_ERROR_SUCCESS && key != IntPtr.Zero)
            {
                var k = Marshal.PtrToStringAnsi(key);
                var v = Marshal.PtrToStringAnsi(value);
                // Pairs with an empty key or an empty value are dropped, so callers see such keys
                // as absent.
                if (!string.IsNullOrEmpty(k) && !string.IsNullOrEmpty(v))
                {
                    result.Add(k, v);
                }
            }
            return result;
        }

        /// <summary>
        /// Gives other types in the assembly the raw pointer for their own native calls.
        /// </summary>
        internal IntPtr Handle
        {
            get { return connection; }
        }

        public bool Opened
        {
            get { return connection != IntPtr.Zero; }
        }
    }
}
