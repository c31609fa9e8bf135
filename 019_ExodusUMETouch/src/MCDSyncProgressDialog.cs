/*
 * Shows one download-progress lightbox at a time for a content-pack sync, driven by events from
 * ContentPackHelper and its McdFileDownloadManager. The constructor fills the labels and bars from
 * the manager's latest results. ShowDialog takes the static instance lock, subscribes the
 * handlers, shows the dialog and starts the sync; Dispose unsubscribes them and releases the lock.
 * Progress events are throttled before they update the labels, and the sync-complete event either
 * closes the dialog with a CloseReason or, on failure, offers a retry through MCDErrorDialog. Hide
 * closes the dialog without cancelling the sync, while Cancel also asks ContentPackHelper to stop
 * it.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.MCDClient;

namespace Exodus.UMETouch
{
    internal partial class MCDSyncProgressDialog : LightboxDialog
    {
        /// <summary>
        /// Passed to ClosedEvent listeners so they can tell a hide, where the sync keeps running,
        /// from a cancel or a finished sync.
        /// </summary>
        public enum CloseReason
        {
            UserCancel,
            UserHide,
            ProgressComplete,
            AlreadySynced
        }

        private const string PercentageSign = "%";
        private const string RateString = "{0} {1}/s";
        /// <summary>
        /// Starts signalled so the first ShowDialog can take it; it is taken in ShowDialog and set
        /// again only in Dispose, so across all instances a second dialog cannot show until the
        /// previous one is disposed.
        /// </summary>
        private static readonly AutoResetEvent _instanceLock = new AutoResetEvent(true);
        private bool _ownsInstanceLock;

        private static readonly string DownloadingFileString;
        private static readonly string ProcessingFileString;
        /// <summary>
        /// Stepped through by GetMaximumSizeUnitString, one entry per factor of 1024; the last
        /// entry caps the scaling.
        /// </summary>
        private static readonly string[] SizeUnits = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB" };
        private Control _parent;
        /// <summary>
        /// Combined with |= on each ShowDialog and reused as-is when a failed sync is retried.
        /// </summary>
        private ContentCategoryType _contentCategories;
        private readonly bool _showErrors;

        /// <summary>
        /// Throttle timestamps for the ETA and rate labels; MinValue lets the first event of each
        /// kind update at once.
        /// </summary>
        private DateTime _lastETAUpdate = DateTime.MinValue;
        private DateTime _lastRateUpdate = DateTime.MinValue;

        public event Action<CloseReason> ClosedEvent;

        static MCDSyncProgressDialog()
        {
            DownloadingFileString = Strings.MCD_DownloadingFileFormat;
            ProcessingFileString = Strings.MCD_ProcessingFileFormat;
        }

        public MCDSyncProgressDialog(bool showErrors)
        {
            this.SuspendDrawing();

            InitializeComponent();
            _showErrors = showErrors;

            // Fills the view from the manager's current request and latest results, so a dialog
            // opened while a sync is already running, for example after Hide, starts from the
            // current position; a null result shows 0%.
            UpdateCurrentDownloadingFile(ContentPackHelper.McdFileDownloadManager.CurrentFileDownloadRequest);

            UpdateProgress(
                progressBarCurrent,
                ContentPackHelper.McdFileDownloadManager.CurrentProgressChangedResult != null ?
                ContentPackHelper.McdFileDownloadManager.CurrentProgressChangedResult.ProgressPercentage :
                0);

            UpdateProgress(
                progressBarOverall,
                ContentPackHelper.McdFileDownloadManager.OverallProgressChangedResult != null ?
                ContentPackHelper.McdFileDownloadManager.OverallProgressChangedResult.ProgressPercentage :
                0);

            this.ResumeDrawing();
        }

        private void UpdateCurrentDownloadingFile(FileDownloadRequest e)
        {
            UpdateCurrentFileText(DownloadingFileString, e);
        }

        private void UpdateCurrentProcessingFile(FileDownloadRequest e)
        {
            UpdateCurrentFileText(ProcessingFileString, e);
        }

        private void UpdateCurrentFileText(string format, FileDownloadRequest e)
        {
            // A null request leaves the previous text in place; only the file name part of
            // TargetPath is put into the format.
            if (e != null)
            {
                this.GUI(() => lblCurrentFile.Text = string.Format(format, Path.GetFileName(e.TargetPath)));
            }
        }

        private void OnMCDFileDownloadManager_FileProgressChanged(FileDownloadProgressChangedEventArgs e)
        {
            // The rate label and the current-file bar refresh at most every 0.5 s, and events that
            // arrive in between are dropped, so the values shown can lag by up to half a second.
            if (DateTime.UtcNow >= _lastRateUpdate.AddSeconds(0.5))
            {
                _lastRateUpdate = DateTime.UtcNow;
                this.GUI(() => lblRateValue.Text = GetMaximumSizeUnitString(e.BytesPerSecond));
                UpdateProgress(progressBarCurrent, e.ProgressPercentage);
            }
        }

        private void OnMCDFileDownloadManager_OverallProgressChanged(OverallDownloadProgressChangedEventArgs e)
        {
            // The ETA refreshes at most once per second and is skipped when TimeRemaining is
            // TimeSpan.MaxValue; each component is printed as two digits, e.g. 1 h 5 min 9 s gives
            // 01:05:09.
            if (DateTime.UtcNow >= _lastETAUpdate.AddSeconds(1) && e.TimeRemaining != TimeSpan.MaxValue)
            {
                _lastETAUpdate = DateTime.UtcNow;
                this.GUI(() => lblETAValue.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)e.TimeRemaining.TotalHours, e.TimeRemaining.Minutes, e.TimeRemaining.Seconds));
            }

            // The overall bar is not throttled and follows every event.
            UpdateProgress(progressBarOverall, e.ProgressPercentage);
        }

        private void OnSyncComplete(OverallFileDownloadCompleteEventArgs e)
        {
            this.GUI(() =>
            {
                switch (e.OverallStatus)
                {
                    case DownloadStatus.Success:
                        CloseDialog(CloseReason.ProgressComplete);
                        break;
                    case DownloadStatus.AlreadyDownloaded:
                        CloseDialog(CloseReason.AlreadySynced);
                        break;
                    // Any status other than Success or AlreadyDownloaded is handled as a failure.
                    default:
                        if (_showErrors)
                        {
                            var errorDialog = new MCDErrorDialog(e.OverallStatus);
                            // Declared before it is assigned so the lambda can unsubscribe itself
                            // and run only once for this error dialog. Retry restarts the sync
                            // with the same categories while this dialog stays open and
                            // subscribed, so the next completion arrives here again; declining
                            // closes with UserCancel.
                            Action<bool> handler = null;
                            handler = retry =>
                            {
                                errorDialog.ClosedEvent -= handler;
                                if (retry)
                                {
                                    ContentPackHelper.StartContentPackSync(_contentCategories);
                                }
                                else
                                {
                                    CloseDialog(CloseReason.UserCancel);
                                }
                            };
                            errorDialog.ClosedEvent += handler;
                            errorDialog.ShowDialog(_parent);
                        }
                        else
                        {
                            // Without error display, a failure closes as a user cancel.
                            CloseDialog(CloseReason.UserCancel);
                        }
                        break;
                }
            });
        }

        private void UpdateProgress(PercentProgressBar progressBar, int progressPercentage)
        {
            this.GUI(() =>
            {
                this.SuspendLayout();
                // Values above Maximum are clamped, e.g. 105 on a bar with Maximum 100 shows 100.
                progressBar.Value = progressPercentage < progressBar.Maximum ? progressPercentage : progressBar.Maximum;
                this.ResumeLayout();
            });
        }

        public void ShowDialog(Control parent, ContentCategoryType contentCategories)
        {
            // While another dialog still holds the lock, this call returns without showing
            // anything or starting a sync.
            if (!_instanceLock.WaitOne(0))
            {
                return;
            }
            _ownsInstanceLock = true;

            // Handlers are attached before the dialog is shown and the sync is started, so early
            // progress and completion events reach this dialog.
            ContentPackHelper.McdFileDownloadManager.FileDownloadStarted += UpdateCurrentDownloadingFile;
            ContentPackHelper.McdFileDownloadManager.FileProgressChanged += OnMCDFileDownloadManager_FileProgressChanged;
            ContentPackHelper.McdFileDownloadManager.OverallProgressChanged += OnMCDFileDownloadManager_OverallProgressChanged;
            ContentPackHelper.McdFileDownloadManager.FileProcessStarted += OnMCDFileDownloadManager_FileProcessStarted;
            ContentPackHelper.McdFileDownloadManager.FileProcessComplete += OnMCDFileDownloadManager_FileProcessComplete;
            ContentPackHelper.MCDSyncCompleted += OnSyncComplete;

            base.ShowDialog(parent);

            this._parent = parent;
            _contentCategories |= contentCategories;

            Application.DoEvents();
            ContentPackHelper.StartContentPackSync(_contentCategories);
        }

        private void OnMCDFileDownloadManager_FileProcessStarted(FileDownloadRequest e)
        {
            UpdateCurrentProcessingFile(e);
            // While a file is being processed the current bar runs as a marquee until
            // FileProcessComplete switches it back to blocks.
            this.GUI(() => progressBarCurrent.Style = ProgressBarStyle.Marquee);
        }

        private void OnMCDFileDownloadManager_FileProcessComplete(FileDownloadRequest e)
        {
            this.GUI(() => progressBarCurrent.Style = ProgressBarStyle.Blocks);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing from ContentPackHelper's static events stops them from reaching a
            // disposed dialog.
            ContentPackHelper.McdFileDownloadManager.FileDownloadStarted -= UpdateCurrentDownloadingFile;
            ContentPackHelper.McdFileDownloadManager.FileProgressChanged -= OnMCDFileDownloadManager_FileProgressChanged;
            ContentPackHelper.McdFileDownloadManager.OverallProgressChanged -= OnMCDFileDownloadManager_OverallProgressChanged;
            ContentPackHelper.McdFileDownloadManager.FileProcessStarted -= OnMCDFileDownloadManager_FileProcessStarted;
            ContentPackHelper.McdFileDownloadManager.FileProcessComplete -= OnMCDFileDownloadManager_FileProcessComplete;
            ContentPackHelper.MCDSyncCompleted -= OnSyncComplete;

            base.Dispose(disposing);
            // The lock is released last, so the next dialog can only show once this one has been
            // torn down.
            if (_ownsInstanceLock)
            {
                _ownsInstanceLock = false;
                _instanceLock.Set();
            }
        }

        private void OnButtonHide_Click(Object sender, EventArgs e)
        {
            CloseDialog(CloseReason.UserHide);
        }

        private void OnButtonCancel_Click(Object sender, EventArgs e)
        {
            // ClosedEvent listeners receive UserCancel before the sync is asked to stop.
            CloseDialog(CloseReason.UserCancel);
            ContentPackHelper.CancelContentPackSync();
        }

        private void CloseDialog(CloseReason closeReason)
        {
            // Copying the delegate first keeps a listener removed after the null check from
            // causing a call on null.
            var handler = ClosedEvent;
            if (handler != null)
            {
                handler(closeReason);
            }

            Close();
        }

        private string GetMaximumSizeUnitString(double value)
        {
            int k;
            // Divides by 1024 until the value is below 1024 or no units remain, e.g. 1,536,000 B/s
            // becomes 1500, then 1.46 with k = 2, giving "1.46 MB/s".
            for (k = 0; value >= 1024 && k + 1 < SizeUnits.Length; k++)
                value /= 1024;

            return String.Format(RateString, value.ToString("F2"), SizeUnits[k]);
        }
    }
}
