/*
 * Contracts between the device services and the places they write to (archive targets in
 * ArchiveExtractionTarget, the log extractor of iPhoneDeviceLogsReader).
 */
using System;
using MobileDevice;

namespace Services.Interface
{
    public interface IService : IDisposable
    {
        void Start(Device device);
    }

    public interface IExtractionService : IService
    {
        event EventHandler<ExtractionProgressEventArgs> ExtractionProgressUpdate;

        void Extract(IExtractionTarget target, IExtractionParameters @params, CancellationToken ct);
    }

    /// <summary>
    /// Service-specific choice of what to extract.
    /// </summary>
    public interface IExtractionParameters
    {
    }

    public interface IExtractionTarget : IDisposable
    {
        IExtractionEntry NewEntry(string path, EntryMetadata metadata);
    }

    public interface IExtractionEntry : IDisposable
    {
        void Write(byte[] data, int offset, int count);
    }

    public class EntryMetadata
    {
        public DateTime CreationTime { get; set; }
        public DateTime ModificationTime { get; set; }
        public DateTime LastAccessTime { get; set; }
    }

    public class ExtractionProgressEventArgs : EventArgs
    {
        public ExtractionProgressEventArgs(double progress)
        {
            Progress = progress;
        }

        /// <summary>
        /// Percent, 0 to 100.
        /// </summary>
        public double Progress { get; private set; }
    }
}
