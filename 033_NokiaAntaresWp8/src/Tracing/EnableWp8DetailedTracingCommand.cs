/*
 * Turns on detailed diagnostic logging to files in a given folder with a given prefix, and points
 * both the Murzim and Marvin trace managers at one shared DiagnosticLogTextWriter. The writer is
 * kept in the AntaresTraceManager listener table, keyed by folder and prefix. Running the command
 * again with an equal pair reuses that writer and opens no new one.
 */
using System.Diagnostics;
using Nokia.Antares.Command;
using Nokia.Antares.Tracing;
using Nokia.Murzim.Diagnostics;
using Nokia.Marvin.Utilities;

namespace Nokia.Antares.Wp8.Tracing
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class EnableWp8DetailedTracingCommand : Command.Command
    {
        [Dependency]
        internal AntaresTraceManager AntaresTraceManager;
        
        private string logPath;

        private string filePrefix;

        public EnableWp8DetailedTracingCommand(string logPath, string filePrefix)
        {
            this.logPath = logPath;
            this.filePrefix = filePrefix;
        }

        protected override void ExecuteCore()
        {
            var traceLogInfo = new AntaresTraceLogInfo() { FilePrefix = this.filePrefix, LogPath = this.logPath };
            DiagnosticLogTextWriter listener;
            
            if (!this.AntaresTraceManager.TraceListeners.ContainsKey(traceLogInfo))
            {
                listener = new DiagnosticLogTextWriter(this.logPath, this.filePrefix);
                // Each entry records the date and time, the process id and the thread id, and the
                // filter lets every event level through.
                listener.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ProcessId | TraceOptions.ThreadId;
                listener.Filter = new EventTypeFilter(SourceLevels.All);
                this.AntaresTraceManager.TraceListeners.Add(traceLogInfo, listener);
            }
            else
            {
                listener = this.AntaresTraceManager.TraceListeners[traceLogInfo];
            }

            // Murzim takes an ITraceWriter, so the writer is wrapped here; Marvin takes the writer
            // itself below.
            var adapter = new TraceWriterAdapter(listener);
            Nokia.Murzim.Diagnostics.TraceManager.Instance.RegisterDiagnosticTraceWriter(adapter);
            Nokia.Murzim.Diagnostics.TraceManager.Instance.EnableDiagnosticLogs();

            Nokia.Marvin.Utilities.TraceManager.TracingEnabled = true;
            Nokia.Marvin.Utilities.TraceManager.Instance.Listener = listener;
        }
    }
}
