using System;
using System.IO;
using System.Reflection;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Version and build date of the running application.
    /// </summary>
    public static class AssemblyHelpers
    {
        private const int PeHeaderOffsetPosition = 60;
        private const int LinkerTimestampOffset = 8;

        /// <summary>
        /// The version of the entry assembly (this assembly's when there is none, as under a test runner).
        /// </summary>
        public static Version GetAppVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(AssemblyHelpers).Assembly;
            return assembly.GetName().Version;
        }

        public static string GetAppVersionString()
        {
            return GetAppVersion().ToString();
        }

        /// <summary>
        /// The build time that the linker wrote into the PE header of the file (local time).
        /// </summary>
        public static DateTime GetLinkerTimestamp(string filePath)
        {
            var buffer = new byte[2048];
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Read(buffer, 0, buffer.Length);
            }
            int peHeaderOffset = BitConverter.ToInt32(buffer, PeHeaderOffsetPosition);
            int secondsSince1970 = BitConverter.ToInt32(buffer, peHeaderOffset + LinkerTimestampOffset);
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970).ToLocalTime();
        }
    }
}
