/*
 * Downloads a batch of files one at a time and reports per-file and batch-wide progress through
 * events. StartDownload queues the requests, adds their sizes to the batch totals and checks the
 * network, then DownloadNextFile peeks the head of the queue and starts a new downloader for it.
 * The completion handler dequeues the head on an Ok status, writes a checksum file, optionally
 * unzips or deletes the file on a BackgroundWorker, and calls DownloadNextFile again. A non-Ok
 * status clears the queue and ends the batch. Queue access is locked on the queue's SyncRoot, and
 * the totals and index are reset whenever a batch ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;
using log4net;

namespace Exodus.MCDClient
{
    public class MCDFileDownloadManager
    {
        /// <summary>
        /// Public RSA key in .NET XML form, loaded by EncryptValue to encrypt the cookie text; only
        /// a holder of the matching private key can read the result.
        /// </summary>
        private const string xmlEncodedPublicKey = "<RSAKeyValue><Modulus>jky7p2EWB6GVJ5TFyX4cH63p+RKji4oICGgS5200g9eQmBkYMRMfglCsjZUiOoEzPLmjmP7mxGGsAARA9fbgsRSRwfwy0U6jjtYO6BWyMtpULhqpoJN2sZMCz6GCzh5rsyZYlZx+Dl4ImcOFQRFx6O2ZcPtcvwqC4JbpdHiU5Rk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// Sent as the last field of the cookie plaintext built by CreateCookie.
        /// </summary>
        private const string protocolVersion = "1";
        /// <summary>
        /// Pending requests; the file being downloaded stays at the head (it is peeked, not
        /// dequeued) until its completion reports DownloadStatus.Ok.
        /// </summary>
        private readonly Queue<FileDownloadRequest> _downloads;
        private MCDFileDownloader _currentDownloader;
        private readonly IWebClientBuilder _webClientBuilder;
        /// <summary>
        /// Collects every file result of the batch through Combine, including post-processing
        /// failures, and is the argument of OverallDownloadComplete.
        /// </summary>
        private OverallFileDownloadCompleteEventArgs _overallDownloadCompleteResult;
        /// <summary>
        /// Zero-based position of the running file within the batch; -1 means no file has started,
        /// and DownloadNextFile increments it before starting the downloader, so the first file is
        /// index 0.
        /// </summary>
        private int _currentDownloadIndex;
        /// <summary>
        /// Both totals grow with each StartDownload call and fall back to zero only through
        /// ResetTotals when a batch ends.
        /// </summary>
        private int _totalCount;
        private long _totalBytesToReceive;
        private readonly string _appVersion;
        /// <summary>
        /// Rebuilt on every StartDownload and DownloadString call, so each call carries a fresh UTC
        /// tick value.
        /// </summary>
        private string _cookie;

        private static readonly ILog _log;
        
        /// <summary>
        /// All reads and writes of _downloads lock on the queue's own SyncRoot.
        /// </summary>
        private object _downloadsLock
        {
            get
            {
                return ((ICollection) _downloads).SyncRoot;
            }
        }

        public event Action<FileDownloadCompleteEventArgs> FileDownloadComplete;

        public event Action<FileDownloadRequest> FileDownloadStarted;

        public event Action<FileDownloadProgressChangedEventArgs> FileProgressChanged;

        /// <summary>
        /// Raised once per batch end: on an empty queue, on no network, or on a non-Ok file status.
        /// </summary>
        public event Action<OverallFileDownloadCompleteEventArgs> OverallDownloadComplete;

        public event Action<OverallDownloadProgressChangedEventArgs> OverallProgressChanged;

        public event Action<FileDownloadRequest> FileProcessStarted;

        public event Action<FileDownloadRequest> FileProcessComplete;

        static MCDFileDownloadManager()
        {
            _log = LogManager.GetLogger(typeof(MCDFileDownloadManager));
        }

        public FileDownloadRequest CurrentFileDownloadRequest { get; private set; }

        /// <summary>
        /// Replaced by StartDownload and set to null when the batch ends, so it is null between
        /// batches.
        /// </summary>
        public OverallDownloadProgressChangedEventArgs OverallProgressChangedResult
        {
            get;
            private set;
        }

        public FileDownloadProgressChangedEventArgs CurrentProgressChangedResult { get; private set; }
    
        public MCDFileDownloadManager(IWebClientBuilder webClientBuilder, string appVersion)
        {
            _appVersion = appVersion;
            _downloads = new Queue<FileDownloadRequest>();
            _currentDownloadIndex = -1;
            _totalCount = 0;
            _totalBytesToReceive = 0;
            _webClientBuilder = webClientBuilder;
        }

        /// <summary>
        /// One-off string request with its own downloader, disposed before returning; it bypasses
        /// the queue and the events but still overwrites _cookie.
        /// </summary>
        internal DownloadStatus DownloadString(string serial, string url, out string result)
        {
            _cookie = CreateCookie(serial, _appVersion, protocolVersion);

            using (var downloader = new MCDFileDownloader(_webClientBuilder, url, _cookie)) 
            {
                return downloader.DownloadString(out result);
            }
        }
        
        /// <summary>
        /// Each call overwrites the batch result objects. With an empty files array the first
        /// request is null; with the network up, DownloadNextFile then finds an empty queue and
        /// ends the batch at once.
        /// </summary>
        internal void StartDownload(string serial, params FileDownloadRequest[] files)
        {
            _cookie = CreateCookie(serial, _appVersion, protocolVersion);
            
            _overallDownloadCompleteResult = new OverallFileDownloadCompleteEventArgs();
            OverallProgressChangedResult = new OverallDownloadProgressChangedEventArgs();

            lock (_downloadsLock)
            {
                foreach (var fileDownloadRequest in files)
                {
                    _downloads.Enqueue(fileDownloadRequest);
                    _totalBytesToReceive += fileDownloadRequest.FileSize;
                }
            }
            _totalCount += files.Length;

            // The first request serves only to tag a NetworkUnavailable result.
            var fileDownloadRequst = files.FirstOrDefault();

            if (!EnsureConnectivity(fileDownloadRequst))
            {
                return;
            }

            DownloadNextFile();
        }

        /// <summary>
        /// When no network is reported, the whole queue is cleared, including earlier requests. One
        /// NetworkUnavailable result is reported through both completion events, and false stops
        /// StartDownload.
        /// </summary>
        private bool EnsureConnectivity(FileDownloadRequest fileDownloadRequest)
        {
            FileDownloadCompleteEventArgs result = null;

            if (!NetworkHelper.NetworkAvailable())
            {
                result = new FileDownloadCompleteEventArgs(fileDownloadRequest,
                    DownloadStatus.NetworkUnavailable);
            }

            if (result != null)
            {
                lock (_downloadsLock)
                {
                    _downloads.Clear();
                }
                ResetTotals();

                _overallDownloadCompleteResult.Combine(result);
                RaiseFileDownloadComplete(result);
                RaiseOverallDownloadComplete(_overallDownloadCompleteResult);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Acts only while a downloader is running; CleanCurrentDownloader sets the field to null
        /// between files.
        /// </summary>
        internal void CancelDownload() 
        {
            if (_currentDownloader != null)
                _currentDownloader.CancelDownload();
        }

        private void DownloadNextFile()
        {
            FileDownloadRequest nextFileDownloadRequest = null;
            bool isPeeked = false;

            lock (_downloadsLock)
            {
                // Peek rather than Dequeue, so the head stays queued until the completion handler
                // sees an Ok status.
                if (_downloads.Count > 0)
                {
                    nextFileDownloadRequest = _downloads.Peek();
                    isPeeked = true;
                }
            }

            if (isPeeked)
            {
                _currentDownloadIndex++;

                _currentDownloader = new MCDFileDownloader(_webClientBuilder, nextFileDownloadRequest, _cookie);

                // Subscribed for each new downloader and removed again in CleanCurrentDownloader.
                _currentDownloader.ProgressChanged += OnCurrentDownloader_ProgressChanged;
                _currentDownloader.DownloadComplete += OnCurrentDownloader_DownloadComplete;

                RaiseFileDownloadStarted(nextFileDownloadRequest);
                _currentDownloader.StartDownload();
            }
            else
            {
                // Empty queue: the batch has finished, so the totals are reset before
                // OverallDownloadComplete is raised.
                ResetTotals();

                CleanCurrentDownloader();
                RaiseOverallDownloadComplete(_overallDownloadCompleteResult);
            }
        }

        /// <summary>
        /// Clears the counts of the batch that has ended, so the next batch starts from zero.
        /// </summary>
        private void ResetTotals()
        {
            _totalCount = 0;
            _totalBytesToReceive = 0;
            _currentDownloadIndex = -1;
        }

        /// <summary>
        /// Unsubscribing before Dispose stops the old instance from reaching this manager's
        /// handlers. Setting the field to null makes CancelDownload a no-op until the next file
        /// starts.
        /// </summary>
        private void CleanCurrentDownloader()
        {
            if (_currentDownloader != null)
            {
                _currentDownloader.ProgressChanged -= OnCurrentDownloader_ProgressChanged;
                _currentDownloader.DownloadComplete -= OnCurrentDownloader_DownloadComplete;
                _currentDownloader.Dispose();
                _currentDownloader = null;
            }
        }

        private static bool FileProcessRequired(FileDownloadRequest fileDownloadRequest)
        {
            return fileDownloadRequest.DeleteFileAfterDownload || fileDownloadRequest.UncompressFileAfterDownload;
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread. It unzips into the file's own directory first, then
        /// deletes the archive if asked. A failed delete is only logged, while a failed unzip
        /// throws, and RunWorkerCompleted receives that as args.Error.
        /// </summary>
        private void ProcessDownloadedFile(FileDownloadRequest fileDownloadRequest)
        {
            bool unzipped = true;
            if (fileDownloadRequest.UncompressFileAfterDownload)
            {
                unzipped = ZipHelper.Unzip(fileDownloadRequest.TargetPath, Path.GetDirectoryName(fileDownloadRequest.TargetPath));
            }

            if (fileDownloadRequest.DeleteFileAfterDownload)
            {
                try
                {
                    File.Delete(fileDownloadRequest.TargetPath);
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Error deleting file '{0}'. Exception: {1}", fileDownloadRequest.TargetPath, ex);
                }
            }

            if (!unzipped)
            {
                // The checksum file marks the file as present, so it goes and the next sync downloads the file again.
                File.Delete(ChecksumHelper.FormatChecksumFilename(fileDownloadRequest.TargetPath));
                throw new IOException(String.Format("Error unzipping file '{0}'.", fileDownloadRequest.TargetPath));
            }
        }

        /// <summary>
        /// Forwards the file event first, then folds it into the batch figures using the index,
        /// count and byte total of the current batch.
        /// </summary>
        private void OnCurrentDownloader_ProgressChanged(FileDownloadProgressChangedEventArgs e)
        {
            RaiseFileProgressChanged(e);

            OverallProgressChangedResult.UpdateProgress(
                e, 
                _currentDownloadIndex, 
                _totalCount,
                _totalBytesToReceive);

            RaiseOverallProgressChanged(OverallProgressChangedResult);
        }

        /// <summary>
        /// The downloader is cleaned up first so that the next DownloadNextFile call creates a
        /// fresh one.
        /// </summary>
        private void OnCurrentDownloader_DownloadComplete(FileDownloadCompleteEventArgs e)
        {
            CleanCurrentDownloader();
            _overallDownloadCompleteResult.Combine(e);

            RaiseFileDownloadComplete(e);

            if (e.DownloadStatus == DownloadStatus.Ok)
            {
                lock (_downloadsLock)
                {
                    // Removes the head that DownloadNextFile peeked, which is the file that just
                    // completed.
                    _downloads.Dequeue();
                }

                // The chain moves on to the next file only when the result is neither cancelled
                // nor in error.
                if (!e.Cancelled && e.Error == null)
                {
                    // Written before any unzip or delete; ProcessDownloadedFile removes it again
                    // if the unzip fails.
                    ChecksumHelper.CreateChecksumFile(e.FileDownloadRequest.TargetPath);

                    if (FileProcessRequired(e.FileDownloadRequest))
                    {
                        RaiseFileProcessStarted(e.FileDownloadRequest);
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += delegate { ProcessDownloadedFile(e.FileDownloadRequest); };
                        backgroundWorker.RunWorkerCompleted += (sender, args) =>
                        {
                            if (args.Error != null)
                            {
                                // A processing error is recorded as a Failure in the batch result
                                // only; FileDownloadComplete is not raised again, and the next
                                // file still starts.
                                _overallDownloadCompleteResult.Combine(new FileDownloadCompleteEventArgs(e.FileDownloadRequest, DownloadStatus.Failure, false, args.Error));
                            }

                            RaiseFileProcessComplete(e.FileDownloadRequest);

                            DownloadNextFile();
                        };

                        backgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        DownloadNextFile();
                    }
                }
            }
            else 
            {
                // Any non-Ok status abandons the remaining files and ends the batch with the
                // results gathered so far.
                lock (_downloadsLock)
                {
                    _downloads.Clear();
                }

                ResetTotals();

                RaiseOverallDownloadComplete(_overallDownloadCompleteResult);
            }
        }

        #region "Raise Events"

        private void RaiseFileDownloadStarted(FileDownloadRequest file)
        {
            // Set before raising, so handlers can read CurrentFileDownloadRequest.
            CurrentFileDownloadRequest = file;
            RaiseEvent(FileDownloadStarted, file);
        }

        private void RaiseFileDownloadComplete(FileDownloadCompleteEventArgs e)
        {
            RaiseEvent(FileDownloadComplete, e);
        }

        private void RaiseFileProgressChanged(FileDownloadProgressChangedEventArgs e)
        {
            CurrentProgressChangedResult = e;
            RaiseEvent(FileProgressChanged, e);
        }

        private void RaiseOverallDownloadComplete(OverallFileDownloadCompleteEventArgs e)
        {
            // Clears the current-state properties before raising, so handlers of
            // OverallDownloadComplete already see them as null.
            CurrentFileDownloadRequest = null;
            CurrentProgressChangedResult = null;
            OverallProgressChangedResult = null;
            RaiseEvent(OverallDownloadComplete, e);
        }

        private void RaiseOverallProgressChanged(OverallDownloadProgressChangedEventArgs e)
        {
            RaiseEvent(OverallProgressChanged, e);
        }

        private void RaiseFileProcessStarted(FileDownloadRequest e)
        {
            RaiseEvent(FileProcessStarted, e);
        }

        private void RaiseFileProcessComplete(FileDownloadRequest e)
        {
            RaiseEvent(FileProcessComplete, e);
        }

        /// <summary>
        /// Passing the delegate as a parameter means the null check and the call use the same
        /// delegate instance.
        /// </summary>
        private static void RaiseEvent<T>(Action<T> eventHandler, T e)
        {
            if (eventHandler != null)
            {
                eventHandler(e);
            }
        }

        #endregion

        /// <summary>
        /// The plaintext is "serial;ticks;appVersion;protocolVersion". For example, serial "S1"
        /// with app version "2.0" gives "S1;&lt;UTC ticks&gt;;2.0;1" before encryption, and the
        /// tick value makes every cookie different.
        /// </summary>
        private static string CreateCookie(string serial, string appVersion, string protocolVersion)
        {
            string rowCredentials = String.Format("{0};{1};{2};{3}",
                                                  serial,
                                                  DateTime.UtcNow.Ticks,
                                                  appVersion,
                                                  protocolVersion);

            return EncryptValue(rowCredentials);
        }

        /// <summary>
        /// Passing false to Encrypt selects PKCS#1 v1.5 padding, which caps the plaintext at the
        /// modulus length minus 11 bytes. Longer input, or any other exception, is logged, and
        /// String.Empty is returned instead of throwing.
        /// </summary>
        private static string EncryptValue(string formattedCredential)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(formattedCredential);

                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(xmlEncodedPublicKey);
                    byte[] encryptedData = rsa.Encrypt(data, false);
                    return Convert.ToBase64String(encryptedData);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Exception in encryption: " + ex.Message);
            }

            return String.Empty;
        }
    }
}
