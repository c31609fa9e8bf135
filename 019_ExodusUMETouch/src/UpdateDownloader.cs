/*
 * Downloads the update package named by an UpdateManifest into a temporary file, checks its hash
 * and only then moves it over the previous download. Start checks the network, stops automatic
 * shutdown and the forced-update detector, forces sleep suppression and begins an asynchronous
 * request. OnResponse runs on the thread that completes that request: it streams the body to disk,
 * raises DownloadProgress per chunk, and ends by raising DownloadFinished or DownloadFailed. Its
 * finally block, like Abort, restarts the forced-update detector.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.Update.Contracts;
using static Exodus.Core.Configuration.SharedAppData;
using Exodus.MCDClient;
using log4net;

namespace Exodus.UMETouch
{
/// <summary>
/// Thrown inside OnResponse when IsHashValid fails; subscribers receive it through DownloadFailed.
/// </summary>
public class UpdateDownloaderInvalidHashException : Exception
{
    public UpdateDownloaderInvalidHashException()
        : base()
    {
    }
}

/// <summary>
/// Class handling download of the update package and validation of its hash.
/// </summary>
public class UpdateDownloader
{
    /// <summary>
    /// By definition downloads take a lot of time, and should be done on a separate thread.
    /// </summary>
    public delegate void DownloadFinishedHandler(TimeSpan downloadDuration);

    /// <summary>
    /// General handler for error AND abort handling.
    /// </summary>
    public delegate void ErrorHandler(Exception exception);

    /// <summary>
    /// position is the number of bytes written to the temporary file so far; length is the response
    /// ContentLength, which may be -1 when the response gives no length.
    /// </summary>
    public delegate void DownloadProgressHandler(long position, long length);

    public event ErrorHandler DownloadFailed;
    public event DownloadProgressHandler DownloadProgress;
    public event DownloadFinishedHandler DownloadFinished;

    protected static ILog mLog = LogManager.GetLogger(typeof(UpdateDownloader));

    private readonly UpdateManifest updateMf;


    /// <summary>
    /// Kept so that Abort and the error path in OnResponse can cancel the pending request.
    /// </summary>
    private WebRequest request;
    private TimeSpan downloadDuration;
    private DateTime startDownloadTime;
    private DateTime endDownloadTime;

    public UpdateDownloader(UpdateManifest updateMf)
    {
        mLog.Debug("UpdateDownloader created");
        this.updateMf = updateMf;
        // The start time is taken at construction, so the reported duration also covers any time
        // before Start.
        startDownloadTime = DateTime.Now;
    }

    public string DownloadPath
    {
        get
        {
            string filePath = Path.Combine(ProgramPaths.PathUpdateDownloadFolder, "update.cpkg");
            mLog.Debug("DownloadPath.get value=" + filePath);
            return filePath;
        }
    }

    public string DownloadTempPath
    {
        get
        {
            var s = DownloadPath + ".tmp";
            mLog.Debug("DownloadTempPath.get value=" + s);
            return s;
        }
    }
    
    public void Start()
    {
        // With no network, the failure is reported synchronously on the caller's thread before any
        // shutdown or sleep state is changed.
        if (!NetworkHelper.NetworkAvailable())
        {
            mLog.Debug("Network is unavailable");
            if (DownloadFailed != null)
            {
                DownloadFailed(new WebException("Network is unavailable"));
            }
            return;
        }
        
        // A null manifest is only logged; no event is raised.
        if (updateMf != null)
        {
            AutomaticShutdownManager.Stop();
            ScreenSaverSuppressor.ForceSleepSuppression = true;
            ForcedUpdateTimeEventDetectorRegistrar.Instance.Stop();
            string urlForSetup = updateMf.updateSetupUri;
            request = WebRequestHelper.ConstructUpdateRequest(urlForSetup);
            mLog.Debug("Download upgrade begin address=" + request);
            request.BeginGetResponse(OnResponse, this);
        }
        else
        {
            mLog.Error("updateMf is null. UpdateDownloader wasn't started!");
        }
    }

    /// <summary>
    /// Aborting a pending request makes EndGetResponse in OnResponse throw, which is then reported
    /// through DownloadFailed.
    /// </summary>
    public void Abort()
    {
        mLog.Debug("Aborted");
        if (request != null)
        {
            request.Abort();
        }
        // The detector is restarted here as well as in OnResponse's finally block.
        ForcedUpdateTimeEventDetectorRegistrar.Instance.Start();
    }
    
    private void OnResponse(IAsyncResult asyncRes)
    {
        try
        {
            mLog.Debug("WebRequest begin to receive data");
            
            // Download the file within the local applicationdata folder
            WebResponse webResp = request.EndGetResponse(asyncRes);
            using (var inputStream = webResp.GetResponseStream())
            {
                long length = webResp.ContentLength;
                try
                {
                    // FileMode.Create truncates any leftover temporary file, and FileShare.None
                    // keeps others from opening it while it is written.
                    using (var output = File.Open(DownloadTempPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // Example: a 25,600-byte body read in full 10 KB chunks gives progress
                        // calls at 10240, 20480 and 25600.
                        byte[] buf = new byte[10 * 1024];
                        int numBytesRead;

                        // try-catch-throw used to cleanup after itself
                        while ((numBytesRead = inputStream.Read(buf, 0, buf.Length)) != 0)
                        {
                            output.Write(buf, 0, numBytesRead);
                            
                            if (this.DownloadProgress != null)
                            {
                                this.DownloadProgress(output.Length, length);
                            }
                        }
                    }

                    // Runs after the using block has closed the output file, so IsHashValid can
                    // reopen it for reading.
                    if (!IsHashValid())
                    {
                        throw new UpdateDownloaderInvalidHashException();
                    }
                    
                    // The previous download is removed only after the hash matched, so a failed
                    // download leaves it in place.
                    File.Delete(DownloadPath);
                    File.Move(DownloadTempPath, DownloadPath);
                }
                catch
                {
                    // Any failure while writing, checking or moving removes the temporary file and
                    // rethrows to the outer catch.
                    File.Delete(DownloadTempPath);
                    throw;
                }
                
                // Sits outside the inner try, so an exception from a DownloadFinished handler does
                // not delete the moved file; it reaches DownloadFailed instead.
                NotifyDownloadFinished();
            }
        }
        catch (Exception e)
        {
            mLog.Error("Download failed " + e.ToString());
            if (this.DownloadFailed != null)
            {
                this.DownloadFailed(e);
            }
            
            // In order to avoid blocking time only if aborted
            AutomaticShutdownManager.Start();
            request.Abort();
        }
        finally
        {
            // In order to avoid blocking time only if downlaoding fails or aborted
            ScreenSaverSuppressor.ForceSleepSuppression = false;
            // Runs on success as well as on failure, so sleep suppression is cleared and the
            // detector restarted however the download ends.
            ForcedUpdateTimeEventDetectorRegistrar.Instance.Start();
        }
    }

    public void NotifyDownloadFinished()
    {
        // Duration is measured from construction to this call.
        endDownloadTime = DateTime.Now;
        downloadDuration = endDownloadTime - startDownloadTime;
        if (DownloadFinished != null)
        {
            this.DownloadFinished(downloadDuration);
        }
    }
    
    public bool IsHashValid()
    {
        mLog.Debug("Enter IsHashValid");

        // The manifest hash is expected as "algorithm:base64digest"; any other number of
        // colon-separated parts fails the check.
        string[] hashNameBytes = updateMf.updateSetupHash.Split(new[] { ':' });
        if (hashNameBytes.Length != 2)
        {
            return false;
        }
        string hashName = hashNameBytes[0];
        byte[] expectedHashBytes;

        try
        {
            expectedHashBytes = Convert.FromBase64String(hashNameBytes[1]);
        }
        catch (FormatException)
        {
            return false;
        }

        // HashAlgorithm.Create returns null for an unknown algorithm name, which makes the check
        // fail.
        using (HashAlgorithm hashAlgorithm =HashAlgorithm.Create(hashName))
        {
            if (hashAlgorithm == null)
            {
                return false;
            }

            try
            {
                using (var download = File.OpenRead(DownloadTempPath))
                {
                    byte[] downloadHashBytes = hashAlgorithm.ComputeHash(download);

                    // A digest of a different length cannot match, so it fails before the byte
                    // comparison.
                    if (downloadHashBytes.Length != expectedHashBytes.Length)
                    {
                        return false;
                    }

                    // Compares byte by byte and returns on the first mismatch.
                    for (int i = 0; i < downloadHashBytes.Length; i++)
                    {
                        if (downloadHashBytes[i] != expectedHashBytes[i])
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            catch (IOException e)
            {
                // Read errors count as an invalid hash, so OnResponse throws
                // UpdateDownloaderInvalidHashException.
                mLog.Error("IsHashValid Failed " + e.ToString());
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                mLog.Error("IsHashValid Failed " + e.ToString());
                return false;
            }
        }
    }
}
}
