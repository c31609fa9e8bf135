// Stand-in for the reports (URS) server that the engine uploads transaction records to: a server
// name must be configured; the records it accepts are appended to a local file in the folder
// named by the GENESIS_URS_FOLDER environment variable (default: the temporary folder).
using System;
using System.IO;

namespace GenesisEngine
{
    public static class ReportsServer
    {
        /// <summary>Checks that the server can be reached; returns the error text, or null.</summary>
        public static string Ping(string serverName)
        {
            return string.IsNullOrEmpty(serverName) ? "No reports server is configured." : null;
        }

        /// <summary>Hands the records over; returns the error text, or null once they are accepted.</summary>
        public static string Upload(string serverName, string records)
        {
            string error = Ping(serverName);
            if (error != null)
                return error;
            string folder = Environment.GetEnvironmentVariable("GENESIS_URS_FOLDER") ?? Path.GetTempPath();
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "ReportsServer.xml"), records);
            return null;
        }
    }
}
