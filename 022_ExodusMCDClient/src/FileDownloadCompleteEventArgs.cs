/*
 * Carries the outcome of a file download: its request, a DownloadStatus, a cancelled flag and an
 * error. The AsyncCompletedEventArgs constructor derives the status as follows: cancellation
 * counts as Failure, an error is classified by DetermineDownloadStatus and logged, and anything
 * else is Success. DetermineDownloadStatus checks network availability before it looks at the
 * exception, so when the network is down every case reports NetworkUnavailable.
 */
using System;
using System.ComponentModel;
using System.Net;
using log4net;

namespace Exodus.MCDClient
{
    public class FileDownloadCompleteEventArgs
    {
        public bool Cancelled { get; private set; }
        public Exception Error { get; private set; }
        public FileDownloadRequest FileDownloadRequest { get; private set; }
        public DownloadStatus DownloadStatus { get; private set; }
        private static ILog _log = LogManager.GetLogger(typeof (FileDownloadCompleteEventArgs));

        /// <summary>
        /// The request is taken from UserState with an as cast, so it becomes null when UserState
        /// holds anything else.
        /// </summary>
        public FileDownloadCompleteEventArgs(AsyncCompletedEventArgs e)
            : this(e.UserState as FileDownloadRequest, GetDownloadStatus(e), e.Cancelled, e.Error)
        {
        }

        public FileDownloadCompleteEventArgs(FileDownloadRequest fileDownloadRequest, DownloadStatus downloadStatus)
            : this(fileDownloadRequest, downloadStatus, false, null)
        {
        }

        public FileDownloadCompleteEventArgs(FileDownloadRequest fileDownloadRequest, DownloadStatus downloadStatus, bool cancelled, Exception error)
        {
            FileDownloadRequest = fileDownloadRequest;
            DownloadStatus = downloadStatus;
            Cancelled = cancelled;
            Error = error;
        }

        private static DownloadStatus GetDownloadStatus(AsyncCompletedEventArgs e)
        {
            // Cancellation is checked before the error, so a cancelled download counts as Failure
            // whether or not an error is present.
            if (e.Cancelled)
                return DownloadStatus.Failure;

            if (e.Error != null)
            {
                try
                {
                    // The finally block logs the error after the status has been computed, and it
                    // still logs if classification throws.
                    return DetermineDownloadStatus(e.Error);
                }
                finally
                {
                    var downloadRequest = e.UserState as FileDownloadRequest;
                    _log.ErrorFormat("Error downloading file from '{0}' to '{1}'.\nException:\n{2}", downloadRequest.Url, downloadRequest.TargetPath, e.Error);
                }
            }
            return DownloadStatus.Success;
        }

        public static DownloadStatus DetermineDownloadStatus(Exception exception)
        {
            // This check comes first, so even a null exception maps to NetworkUnavailable when
            // there is no network.
            if (!NetworkAvailable())
            {
                return DownloadStatus.NetworkUnavailable;
            }
            if (exception == null)
                return DownloadStatus.Success;

            if (exception is WebException)
            {
                var webException = exception as WebException;
                // DNS, proxy DNS, timeout and connect failures mean the server could not be
                // reached.
                if (webException.Status == WebExceptionStatus.NameResolutionFailure
                    || webException.Status == WebExceptionStatus.ProxyNameResolutionFailure
                    || webException.Status == WebExceptionStatus.Timeout
                    || webException.Status == WebExceptionStatus.ConnectFailure)
                    return DownloadStatus.ServerUnavailable;

                // An HTTP 401 response is mapped to SerialNotRegistered.
                if (webException.Response is HttpWebResponse
                    && (webException.Response as HttpWebResponse).StatusCode == HttpStatusCode.Unauthorized)
                    return DownloadStatus.SerialNotRegistered;
            }
            // Every other case ends here, including WebExceptions with other statuses or HTTP
            // codes and all non-web exceptions.
            return DownloadStatus.Failure;
        }

        /// <summary>
        /// Check network availability.
        /// </summary>
        private static bool NetworkAvailable()
        {
            var available = NetworkHelper.NetworkAvailable();
            if (!available)
            {
                // This is logged on each call that finds the network down.
                _log.Error(@"Network is unavailable");
            }
            return available;
        }
    }
}
