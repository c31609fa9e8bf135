using System.IO;
using Exodus.Core.Configuration;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Values kept in the common application data folder between runs: the last device ID
    /// (hub serial) that the licence was read with.
    /// </summary>
    public static class ApplicationDataHandler
    {
        private const string DeviceIdFileName = "DeviceID.txt";

        /// <summary>The stored device ID; null when none is stored.</summary>
        public static string DeviceID
        {
            get
            {
                string path = DeviceIdPath;
                return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            }
            set
            {
                string path = DeviceIdPath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, value);
            }
        }

        private static string DeviceIdPath
        {
            get { return Path.Combine(SharedAppData.ProgramPaths.PathCommonPersistentFolder, DeviceIdFileName); }
        }
    }
}
