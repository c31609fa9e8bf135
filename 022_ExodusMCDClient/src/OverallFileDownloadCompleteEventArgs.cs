/*
 * Combines the per-file completion results of a batch of downloads into one outcome. Each file
 * result goes through Combine, which stores it, sets the cancelled flag if any file was cancelled,
 * and raises the overall status to the highest DownloadStatus value seen. Three shared preset
 * instances describe outcomes that have no per-file results.
 */
using Exodus.Types;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Exodus.MCDClient
{
    public class OverallFileDownloadCompleteEventArgs
    {
        private List<FileDownloadCompleteEventArgs> _completeFilesEventArgs;

        public ReadOnlyCollection<FileDownloadCompleteEventArgs> CompleteFilesEventArgs
        {
            // Each read wraps the live list, so results added later by Combine also appear in a
            // collection returned earlier.
            get { return new ReadOnlyCollection<FileDownloadCompleteEventArgs>(_completeFilesEventArgs); }
        }

        public DownloadStatus OverallStatus { get; private set; }

        public bool AnyCancelled { get; set; }

        public OverallFileDownloadCompleteEventArgs()
        {
            _completeFilesEventArgs = new List<FileDownloadCompleteEventArgs>();
            AnyCancelled = false;
            OverallStatus = DownloadStatus.Success;
        }

        public void Combine(FileDownloadCompleteEventArgs e)
        {
            _completeFilesEventArgs.Add(e);

            AnyCancelled = AnyCancelled || e.Cancelled;

            // The status starts at Success and only moves to higher enum values, so later results
            // with lower values never lower it.
            if (e.DownloadStatus > OverallStatus)
            { OverallStatus = e.DownloadStatus; }
        }

        /// <summary>
        /// Shared static instances created with no file results; every caller gets the same object.
        /// </summary>
        public static readonly OverallFileDownloadCompleteEventArgs ContentAlreadySynced = new OverallFileDownloadCompleteEventArgs { AnyCancelled = false, OverallStatus = DownloadStatus.AlreadySynced };
        public static readonly OverallFileDownloadCompleteEventArgs ContentSyncCancelled = new OverallFileDownloadCompleteEventArgs { AnyCancelled = true, OverallStatus = DownloadStatus.Failure };
        public static readonly OverallFileDownloadCompleteEventArgs ContentSyncSuccess = new OverallFileDownloadCompleteEventArgs { AnyCancelled = false, OverallStatus = DownloadStatus.Success };
    }
}
