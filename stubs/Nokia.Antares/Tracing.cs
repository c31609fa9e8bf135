// Stand-in for the phone maker's Antares tracing: the trace listeners per log folder and file prefix.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Nokia.Antares.Tracing
{
    /// <summary>Log folder and file prefix of a trace log.</summary>
    public struct AntaresTraceLogInfo
    {
        public string FilePrefix { get; set; }

        public string LogPath { get; set; }
    }

    /// <summary>The trace listeners that the host keeps open.</summary>
    public class AntaresTraceManager
    {
        public AntaresTraceManager()
        {
            this.TraceListeners = new Dictionary<AntaresTraceLogInfo, DiagnosticLogTextWriter>();
        }

        public IDictionary<AntaresTraceLogInfo, DiagnosticLogTextWriter> TraceListeners { get; private set; }
    }

    /// <summary>A trace listener writing to "prefix_yyyyMMdd_HHmmss.log" in a log folder.</summary>
    public class DiagnosticLogTextWriter : TextWriterTraceListener
    {
        private readonly string filePrefix;

        public DiagnosticLogTextWriter(string logPath, string filePrefix)
        {
            this.filePrefix = filePrefix;
            this.Open(logPath);
        }

        public string LogFilePath { get; private set; }

        public void ChangeLogFolder(string newPath)
        {
            this.Close();
            this.Open(newPath);
        }

        private void Open(string logPath)
        {
            Directory.CreateDirectory(logPath);
            this.LogFilePath = Path.Combine(logPath, this.filePrefix + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".log");
            this.Writer = new StreamWriter(this.LogFilePath, true) { AutoFlush = true };
        }
    }
}
