/*
 * Walks a device file tree over an AFC connection and copies every file that the filters let
 * through into an extraction target, under LocalRoot. Paths given to the filters are built from the
 * root "/" as parent + "/" + name, so top-level entries read "//name".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvetor.Logger;
using MobileDevice;
using MobileDevice.Connections.File;
using Services.Interface;

namespace Services.Util.FileSystem
{
    public class Extractor
    {
        private const string ROOT = "/";

        private readonly FileConnection connection;

        public Extractor(FileConnection connection)
        {
            this.connection = connection;
            LocalRoot = string.Empty;
        }

        public static IEnumerable<Filter> DefaultFilter
        {
            get { return new[] { new Filter("*", Filter.Type.Include) }; }
        }

        public event EventHandler<ExtractionProgressEventArgs> ExtractionProgressUpdate;

        public ILogger Logger { get; set; }

        /// <summary>
        /// Folder in the target that the device tree goes into.
        /// </summary>
        public string LocalRoot { get; set; }

        public void ExtractRoot(IExtractionTarget target, CancellationToken ct, IEnumerable<Filter> filters)
        {
            var filterList = filters.ToList();
            var top = List(ROOT);
            for (int i = 0; i < top.Count; i++)
            {
                Extract(target, ct, filterList, top[i]);
                OnProgress((double)(i + 1) / top.Count * 100);
            }
        }

        private void Extract(IExtractionTarget target, CancellationToken ct, IList<Filter> filters, string path)
        {
            ct.ThrowIfCancellationRequested();

            if (filters.Any(f => f.FilterOut(path)))
            {
                return;
            }

            EntryInfo info;
            try
            {
                info = connection.GetEntryInfo(path);
            }
            catch (FileAccessException e)
            {
                Log(LogLevel.Warning, "Skipping {0}: {1}", path, e.Message);
                return;
            }

            if (info.Type == EntryType.Directory)
            {
                foreach (var child in List(path))
                {
                    Extract(target, ct, filters, child);
                }
            }
            else if (info.Type == EntryType.File)
            {
                ExtractFile(target, ct, path, info);
            }
        }

        private void ExtractFile(IExtractionTarget target, CancellationToken ct, string path, EntryInfo info)
        {
            var metadata = new EntryMetadata
            {
                CreationTime = info.CreatedTime,
                ModificationTime = info.ModifiedTime,
                LastAccessTime = info.ModifiedTime,
            };

            try
            {
                using (var file = (MobileDevice.Connections.File.File)connection.OpenEntry(path, FileAccess.Read))
                using (var entry = target.NewEntry(Path.Combine(LocalRoot, path.TrimStart('/')), metadata))
                {
                    var buffer = new byte[0x10000];
                    int read;
                    while ((read = file.Read(buffer)) > 0)
                    {
                        ct.ThrowIfCancellationRequested();
                        entry.Write(buffer, 0, read);
                    }
                }
            }
            catch (FileAccessException e)
            {
                Log(LogLevel.Warning, "Failed to read {0}: {1}", path, e.Message);
            }
        }

        private IList<string> List(string directory)
        {
            try
            {
                using (var dir = (MobileDevice.Connections.File.Directory)connection.OpenEntry(directory, FileAccess.Read))
                {
                    return dir.List().Select(name => directory + "/" + name).ToList();
                }
            }
            catch (FileAccessException e)
            {
                Log(LogLevel.Warning, "Can't list {0}: {1}", directory, e.Message);
                return new List<string>();
            }
        }

        private void OnProgress(double progress)
        {
            var handler = ExtractionProgressUpdate;
            if (handler != null)
            {
                handler(this, new ExtractionProgressEventArgs(progress));
            }
        }

        private void Log(LogLevel level, string message, params object[] args)
        {
            if (Logger != null)
            {
                Logger.Write(level, message, args);
            }
        }
    }
}
