/*
 * Turns the progress event raised by a .NET web download into a snapshot that also carries the
 * FileDownloadRequest passed as user state, the average transfer rate since the download began,
 * and an estimate of the time left.
 */
using System;
using System.Net;

namespace Exodus.MCDClient
{
    /* This class wraps the DownloadProgressChangedEventArgs in a more comprehensive object that also
     * measure download-speed and estimate download completion date and time, as well as provide the
     * given FileDownloadRequest that this event was raised for.
     */
    public class FileDownloadProgressChangedEventArgs
    {
        public long BytesReceived { get; private set; }
        public long TotalBytesToReceive { get; private set; }
        public int ProgressPercentage { get; private set; }
        public FileDownloadRequest FileDownloadRequest { get; private set; }
        public TimeSpan TimeRemaining { get; private set; }
        public double BytesPerSecond { get; private set; }

        public FileDownloadProgressChangedEventArgs(DownloadProgressChangedEventArgs e, DateTime startDate)
        {
            BytesReceived = e.BytesReceived;
            TotalBytesToReceive = e.TotalBytesToReceive;
            ProgressPercentage = e.ProgressPercentage;
            // Null when the download was started with a user state that is not a
            // FileDownloadRequest.
            FileDownloadRequest = e.UserState as FileDownloadRequest;

            // Estimate the download speed and time-remaining for download completion.
            var totalTime = DateTime.UtcNow - startDate;
            // The rate is averaged from startDate, which must be UTC because it is subtracted from
            // UtcNow. Under one second both estimates stay zero. Example: 2,000,000 bytes after 4
            // s gives 500,000 B/s, and with 5,000,000 in total the remaining 3,000,000 bytes give
            // 6 s.
            if (totalTime.TotalSeconds >= 1)
            {
                BytesPerSecond = (e.BytesReceived / totalTime.TotalSeconds);
                if (BytesPerSecond > 0 && e.TotalBytesToReceive >= 0)
                    TimeRemaining = TimeSpan.FromSeconds((e.TotalBytesToReceive - e.BytesReceived) / BytesPerSecond);
            }
        }
    }
}
