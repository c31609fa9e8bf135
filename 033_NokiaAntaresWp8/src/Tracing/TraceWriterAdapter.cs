/*
 * Makes a DiagnosticLogTextWriter usable as an ITraceWriter by forwarding each member unchanged to
 * the wrapped writer.
 */
using System.Diagnostics;
using Nokia.Antares.Tracing;
using Nokia.Murzim.Diagnostics;

namespace Nokia.Antares.Wp8.Tracing
{
    /// <summary>
    /// Adapter that implements ITraceWriter interface. Delegates functionality to <see cref="DiagnosticLogTextWriter"/>
    /// </summary>
    internal class TraceWriterAdapter : ITraceWriter
    {
        private DiagnosticLogTextWriter textWriter;

        public TraceWriterAdapter(DiagnosticLogTextWriter writer)
        {
            this.textWriter = writer;
        }

        #region Implementation of ITraceWriter

        public string LogFilePath
        {
            get { return this.textWriter.LogFilePath; }
        }

        public void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            this.textWriter.TraceData(eventCache, source, eventType, id, data);
        }

        /// <summary>
        /// Moves logging for every holder of the wrapped writer, not just for this adapter.
        /// </summary>
        public void ChangeLogFolder(string newPath)
        {
            this.textWriter.ChangeLogFolder(newPath);
        }

        /// <summary>
        /// Closes the wrapped writer itself, which EnableWp8DetailedTracingCommand also gives to
        /// the Marvin trace manager and stores in its listener table.
        /// </summary>
        public void Close()
        {
            this.textWriter.Close();
        }

        #endregion
    }
}
