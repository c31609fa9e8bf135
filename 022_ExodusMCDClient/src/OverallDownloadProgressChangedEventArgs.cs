/*
 * Builds batch-wide progress from per-file progress events. The manager calls UpdateProgress on
 * every file event. A new index value marks the start of the next file, and the previous file's
 * declared size is then added to the completed-bytes base. Bytes received, speed and remaining
 * time build on that base and the current file's figures.
 */
using System;
using System.Collections.Generic;

namespace Exodus.MCDClient
{
    public class OverallDownloadProgressChangedEventArgs
    {
        /// <summary>
        /// Starts at -1 so that the first call, with index 0, is seen as a new file.
        /// </summary>
        private int _currentIndex = -1;
        private long _completeBytesReceived;

        public long BytesReceived { get; private set; }

        public int ProgressPercentage { get; private set; }

        public long TotalBytesToReceive { get; private set; }

        public List<FileDownloadRequest> FileDownloadRequests { get; private set; }

        public double BytesPerSecond { get; private set; }

        public TimeSpan TimeRemaining { get; private set; }
     
        internal OverallDownloadProgressChangedEventArgs()
        {
            BytesReceived = 0;
            ProgressPercentage = 0;
            TotalBytesToReceive = 0;
            FileDownloadRequests = new List<FileDownloadRequest>();
            _completeBytesReceived = 0;
        }

        internal void UpdateProgress(FileDownloadProgressChangedEventArgs e, int currentIndex, int totalCount, long totalBytesToReceive)
        {
            // Each finished file counts as 100 points plus the current file's percent. For
            // example, index 1 of 4 at 50% gives 100*(100+50)/400 = 37 after integer division.
            ProgressPercentage = totalCount == 0 ? 0 : 100 * (currentIndex * 100 + e.ProgressPercentage) / (totalCount * 100);
            
            if (_currentIndex != currentIndex)
            {
                _currentIndex = currentIndex;
                // Here the property takes the current file's total, while the TimeRemaining
                // estimate uses the batch total passed in.
                TotalBytesToReceive = e.TotalBytesToReceive;

                if (e.FileDownloadRequest != null)
                {
                    if (FileDownloadRequests.Count > 0)
                    {
                        // Adds the previous file's declared FileSize, not the bytes actually
                        // received for it.
                        _completeBytesReceived += FileDownloadRequests[FileDownloadRequests.Count - 1].FileSize;
                    }
                    FileDownloadRequests.Add(e.FileDownloadRequest);
                }
            }
            
            BytesReceived = _completeBytesReceived + e.BytesReceived;

            // An event with zero speed and zero percent keeps the previous speed instead of
            // resetting it to zero.
            if (e.BytesPerSecond != 0 || e.ProgressPercentage != 0)
            {
                BytesPerSecond = e.BytesPerSecond;
            }

            try
            {
                if (totalBytesToReceive >= e.BytesReceived && BytesPerSecond > 0)
                {
                    // Remaining seconds are the batch bytes still due divided by the last known
                    // speed.
                    TimeRemaining = TimeSpan.FromSeconds(Math.Abs((totalBytesToReceive - BytesReceived) / BytesPerSecond));
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
