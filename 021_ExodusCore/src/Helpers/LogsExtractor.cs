/*
 * Copies the application's log files (from the logs folder that the logging configuration writes
 * to) into a target folder, for the support and settings pages that save logs to a drive. The
 * wireless manager's log is copied only when asked for.
 */
using System.IO;
using Exodus.Core.Configuration;

namespace Exodus.Core.Helpers
{
    public static class LogsExtractor
    {
        private const string WifiLogFileName = "wifi_manager.log";

        public static void ExtractTo(string targetPath, bool includeWifiLogs)
        {
            Directory.CreateDirectory(targetPath);
            var logsFolder = new DirectoryInfo(SharedAppData.ProgramPaths.PathAppLogsFolder);
            if (!logsFolder.Exists)
            {
                return;
            }

            foreach (var file in logsFolder.GetFiles())
            {
                if (!includeWifiLogs && file.Name.StartsWith(WifiLogFileName))
                {
                    continue;
                }

                // Open for shared reading: log4net keeps the current log file open.
                using (var source = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var target = File.Create(Path.Combine(targetPath, file.Name)))
                {
                    source.CopyTo(target);
                }
            }
        }
    }
}
