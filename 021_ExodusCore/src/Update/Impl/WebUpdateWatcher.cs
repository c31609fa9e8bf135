/*
 * Downloads every watched update manifest, then reads each local copy in list order and reports
 * the first one that passes all of its validators as an available update. A query holds a monitor
 * lock for its whole run and resets a manual-reset event, which is set again in finally. A second
 * caller that finds the lock taken starts no query and blocks on the event until the running one
 * finishes. The outcome is stored as a single UpdateCheckResult that the status properties read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;
using log4net;
using System.IO;
using Exodus.Core.Helpers;

namespace Exodus.Core.Update.Impl
{
    public class WebUpdateWatcher : IWebUpdateWatcher, IUpdateWatcher
    {
        private readonly ILog _log = LogManager.GetLogger("WebUpdateWatcher");

        /// <summary>
        /// This lock only decides who runs the query; callers that lose the race wait on the signal
        /// below instead.
        /// </summary>
        private readonly object _queryServerForUpdateDataLock;
        private readonly ManualResetEvent _queryServerForUpdateDataFinishedSignal;

        private readonly IEnumerable<UpdateFileMetaData> _filesToWatch;

        private readonly FileDownloader _downloader;

        private UpdateCheckResult _updateCheckResult;

        public WebUpdateWatcher(IEnumerable<UpdateFileMetaData> filesToWatch, FileDownloader downloader)
        {
            _downloader = downloader;
            _filesToWatch = filesToWatch;

            _queryServerForUpdateDataLock = new object();
            // Starts set, meaning no query is running, so QueryingNewVersion is false before the
            // first query.
            _queryServerForUpdateDataFinishedSignal = new ManualResetEvent(true);
        }

        public bool IsEnabled { get { return true; } }
        public bool ForcedUpdateEnabled { get { return Properties.Settings.Default.AllowFeature_ForcedUpdate; } }
        public bool LimitForcedUpdateToTimeWindow { get { return Properties.Settings.Default.UseUpdateTimeWindow; } }

        /// <summary>
        /// Until a query stores a result, the status reads as LatestVersion.
        /// </summary>
        private UpdateCheckResult UpdateCheckResult { get { return _updateCheckResult ?? new UpdateCheckResult(UpdateStatus.LatestVersion); } }

        public UpdateManifest PendingUpdateData
        {
            get
            {
                return UpdateCheckResult.Manifest;
            }
        }

        public UpdateStatus LastCheckStatus
        {
            get
            {
                return UpdateCheckResult.Status;
            }
        }

        public bool NewerVersionAvailable
        {
            get
            {
                // Reads the field directly so the LatestVersion default never counts as an
                // available update.
                return _updateCheckResult != null && _updateCheckResult.Status == UpdateStatus.UpdateAvailable;
            }
        }

        public bool NewerPackageVersionAvailable<T>() where T:PackageVersion
        {
            if (NewerVersionAvailable)
            {
                PackageVersion version = null;

                // Only DiagPackageVersion and PspVersion are recognised; any other T leaves
                // version null and the method returns false. A package whose Version is zero also
                // counts as not available.
                if (typeof(T) == typeof(DiagPackageVersion))
                {
                    version = _updateCheckResult.Manifest.DiagPackageVersion;
                }

                if (typeof(T) == typeof(PspVersion))
                {
                     version = _updateCheckResult.Manifest.PspVersion;
                }

                return version != null && version.Version != 0;
            }
            return false;
        }

        public bool QueryingNewVersion
        {
            get
            {
                // A zero timeout only tests the event: it is unset exactly while a query is
                // between Reset and Set.
                return !_queryServerForUpdateDataFinishedSignal.WaitOne(millisecondsTimeout: 0);
            }
        }

        public DateTime LastRefreshTime
        {
            get
            {
                DateTime fileLastWriteTime;
                // Returns the write time of the first watched file that exists locally, in list
                // order, not the newest of them. A write time whose file-time value is zero, or no
                // existing file, gives DateTime.MinValue.
                foreach (var file in _filesToWatch)
                {
                    if (File.Exists(file.LocalUri.LocalPath))
                    {
                        fileLastWriteTime = File.GetLastWriteTime(file.LocalUri.LocalPath);
                        return fileLastWriteTime.ToFileTime() != 0 ? fileLastWriteTime : DateTime.MinValue;
                    }
                }
                return DateTime.MinValue;
            }
        }

        public void QueryServerForUpdateData()
        {
            // TryEnter with a zero timeout never blocks; the else branch handles the case where
            // another thread already holds the lock.
            if(Monitor.TryEnter(_queryServerForUpdateDataLock, millisecondsTimeout: 0))
            {
                try
                {
                    // Reset inside the lock marks the query as running; finally sets it again on
                    // every exit path, including the early returns, so waiters are released.
                    _queryServerForUpdateDataFinishedSignal.Reset();
                    _log.Debug("WebUpdateWatcher: Starting to query server for new version...");
                    // Fails only when every download failed. If at least one succeeded, all local
                    // files are still read, including those whose download failed this time.
                    if (!TryDownloadServerManifests())
                    {
                        _updateCheckResult = new UpdateCheckResult(UpdateStatus.UpgradeInformationRequestFailed);
                        return;
                    }

                    var noUpgradeInformation = false;
                    if (_filesToWatch != null)
                    {
                        foreach (UpdateFileMetaData updateFile in _filesToWatch)
                        {
                            if (updateFile == null)
                            {
                                continue;
                            }

                            UpdateManifest candidateManifest;
                            if (!ManifestSerializer<Contracts.UpdateManifest>.TryDeserialize(updateFile.LocalUri, out candidateManifest))
                            {
                                // A local file that cannot be read or parsed records
                                // NoUpgradeInformation but does not stop the loop; a later valid
                                // manifest still overrides it with UpdateAvailable.
                                noUpgradeInformation = true;
                                _updateCheckResult = new UpdateCheckResult(UpdateStatus.NoUpgradeInformation);
                                continue;
                            }

                            // All stops at the first failing validator; a null entry in the list
                            // makes the manifest invalid.
                            var isValidManifest = updateFile.ValidationChecks.All(check => check != null && check.IsValid(candidateManifest));
                            if (isValidManifest)
                            {
                                if (ForcedUpdateEnabled)
                                {
                                    // When forced updates are allowed, finding an update also
                                    // turns on screen saver and sleep suppression.
                                    ActivateSuppression_MustBeRefactoredAndRemovedFromThisClass();
                                }

                                _updateCheckResult = new UpdateCheckResult(UpdateStatus.UpdateAvailable, candidateManifest);
                                return;
                            }
                        }
                    }

                    // If no manifest passed and none failed to load, the result is LatestVersion;
                    // otherwise the NoUpgradeInformation result from the loop stays.
                    if(!noUpgradeInformation)
                    {
                        _updateCheckResult = new UpdateCheckResult(UpdateStatus.LatestVersion);
                    }
                }
                finally
                {
                    _queryServerForUpdateDataFinishedSignal.Set();
                    Monitor.Exit(_queryServerForUpdateDataLock);
                    _log.Debug("WebUpdateWatcher: Finished querying server for new version.");
                }
            }
            else
            {
                _log.Debug("WebUpdateWatcher: Server is already being queried for new version. Waiting for queryServerForUpdateDataFinishedSignal to be released...");
                // Blocks without a timeout until the running query sets the signal; this caller
                // then returns without querying and relies on that query's result.
                _queryServerForUpdateDataFinishedSignal.WaitOne();
            }
        }

        private void ActivateSuppression_MustBeRefactoredAndRemovedFromThisClass()
        {
            ScreenSaverSuppressor.ForceScreenSaverSuppression = true;
            ScreenSaverSuppressor.ForceSleepSuppression = true;
        }

        private bool TryDownloadServerManifests()
        {
            // Counts successful downloads; for example, with three files where only the psp
            // download works, the count is 1 and the method returns true.
            var downloadsSucceeded = 0u;
            foreach (var step in _filesToWatch)
            {
                var success = _downloader.TryDownload(step.ServerUrl, step.LocalUri);
                if (success)
                {
                    downloadsSucceeded++;
                }
            }

            return downloadsSucceeded != 0u;
        }

        // ReSharper disable once UnusedMember.Local
        private bool IsUserAdministrator()
        {
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                if (user == null)
                {
                    return false;
                }

                var principal = new WindowsPrincipal(user);
                var isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                _log.Debug("IsUserAdministrator=" + isAdmin);
                return isAdmin;
            }
            catch (UnauthorizedAccessException)
            {
                _log.Debug("IsUserAdministrator=false");
                return false;
            }
        }
    }
}
