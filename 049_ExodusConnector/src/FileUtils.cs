/*
 * File helpers of the engine.
 */
using System;
using System.IO;
using log4net;

namespace Exodus.Connector
{
    public static class FileUtils
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(FileUtils));

        /// <summary>Deletes a file, or a folder with all it holds, read-only entries included; failures are logged.</summary>
        public static void SafeDeleteFileOrFolder(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(path, "*", SearchOption.AllDirectories))
                        File.SetAttributes(entry, FileAttributes.Normal);
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to delete " + path, ex);
            }
        }
    }
}
