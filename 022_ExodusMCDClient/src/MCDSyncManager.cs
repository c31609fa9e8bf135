/*
 * Keeps a local copy of server content in step with the server and hands callers the parsed
 * category data once it is ready. A sync first checks that the content folder and its checksum
 * match the server; when they don't, it downloads the content zip and merges it in. It then parses
 * the categories XML, finds the listed files that are missing or have wrong checksums, and
 * downloads them. Steps are chained through download-manager events, so one sync spans several
 * callbacks and ends in FinilizeSync, which releases the locks and raises SyncCompleted. A daily
 * timer can start syncs inside a randomized time window, and those scheduled syncs retry on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Exodus.Types;
using log4net;

namespace Exodus.MCDClient
{
    public class MCDSyncManager
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(MCDSyncManager));

        private SystemTimer _timerContentRefreshWakeup;
        private SystemTimer _timerContentRefresh;

        /// <summary>
        /// Bounds scheduled retries: with the pre-increment check in FinilizeSync, a failing
        /// scheduled sync is retried at most four times.
        /// </summary>
        private const int _maxRetryCount = 5;

        //Url and Path fields
        private readonly MCDPaths _mcdPaths;
        private readonly MCDContentPaths _mcdContentPaths;
        private readonly MCDUrls _mcdUrls;

        private readonly MCDFileDownloadManager _mcdFileDownloadManager;
        /// <summary>
        /// Parsed categories XML. It is null until a parse succeeds, and a later parse that throws
        /// leaves the previous value in place.
        /// </summary>
        private ContentPackInfoByCategory _contentPackInfoByCategory;

        /// <summary>
        /// Signaled except while ReadCategoriesXml is parsing. Readers block on it, and the
        /// existence checks probe it with a zero timeout.
        /// </summary>
        private ManualResetEvent _syncXmlLock;
        //Contains all locks for each category
        private readonly Dictionary<ContentCategoryType, ManualResetEvent> _locksByContentCategory;

        /// <summary>
        /// Auto-reset and created signaled, so only one StartSync at a time can take it;
        /// FinilizeSync sets it again.
        /// </summary>
        private readonly AutoResetEvent _syncConcurrentLock;

        /// <summary>
        /// Volatile, so threads that read it without a lock see the latest write.
        /// </summary>
        private volatile bool _syncInProgress;
        public bool SyncInProgress { get { return _syncInProgress; } }

        /// <summary>
        /// Invoked for every server request, so the serial is read each time rather than stored
        /// once.
        /// </summary>
        private readonly Func<string> _serial;

        public event Action SyncStarted;
        public event Action<OverallFileDownloadCompleteEventArgs> SyncCompleted;

        /// <summary>
        /// Set only by the scheduled timer handler. FinilizeSync reads it to decide whether a
        /// failed sync gets a retry, and clears it when retrying ends.
        /// </summary>
        private bool _retryOnFailure = false;
        private int _retryCount = 0;

        /// <summary>
        /// Result of the last checksum check. When no files need downloading, it chooses between
        /// reporting ContentAlreadySynced and ContentSyncSuccess.
        /// </summary>
        private bool _isContentXmlSynced = false;

        private bool _featureEnabled;
        public MCDSyncManager(Func<string> serial, string mcdServerBaseUrl, string mcdFolderPath, MCDFileDownloadManager mcdFileDownloadManager, bool featureEnabled)
        {
            _featureEnabled = featureEnabled;

            _serial = serial;
            _mcdUrls = new MCDUrls(mcdServerBaseUrl);
            _mcdPaths = new MCDPaths(mcdFolderPath);
            _mcdContentPaths = new MCDContentPaths(_mcdPaths);
            _mcdFileDownloadManager = mcdFileDownloadManager;

            // Creates one ManualResetEvent for every defined enum value, including All. Each
            // starts signaled, so readers don't block before a sync has locked anything.
            _locksByContentCategory = new Dictionary<ContentCategoryType, ManualResetEvent>();
            foreach (ContentCategoryType contentCategory in Enum.GetValues(typeof(ContentCategoryType)))
            {
                _locksByContentCategory.Add(contentCategory, new ManualResetEvent(true));
            }
            _syncXmlLock = new ManualResetEvent(true);
            _syncConcurrentLock = new AutoResetEvent(true);
            _syncInProgress = false;

            // The serial delegate is invoked here, so it must already return a value at
            // construction time.
            _log.InfoFormat("MCDSyncManager created. serial='{0}', mcdServerBaseUrl='{1}', mcdFolderPath='{2}'", serial(), mcdServerBaseUrl, mcdFolderPath);
        }

        /// <summary>
        /// Returns without doing anything if another sync holds the concurrency lock. Otherwise it
        /// marks a sync in progress and checks the local content checksum. If the checksum matches,
        /// it reads the XML and starts file downloads at once. If not, SyncContentXml has already
        /// started the zip download or finalized on error, and the sync continues from the zip's
        /// completion handler.
        /// </summary>
        public void StartSync(ContentCategoryType contentCategories) //Try to start a new sync, if one is not already in progress
        {
            // WaitOne(0) tries the auto-reset event without blocking; taking it leaves it reset
            // until FinilizeSync sets it.
            if (_syncConcurrentLock.WaitOne(0))
            {
                _log.Info("Starting MCD sync");

                if (SyncStarted != null)
                    SyncStarted();

                _syncInProgress = true;

                // Example: a flags value of Audio|Video expands to the separate values Audio and
                // Video.
                ContentCategoryType[] expandedContentCategories = GetFlaggedContentCategoryTypes(contentCategories).ToArray();

                _isContentXmlSynced = SyncContentXml(expandedContentCategories);

                if (_isContentXmlSynced)
                {
                    LoadCategoriesXml(expandedContentCategories);
                }
            }
        }

        public bool ContentPackInfoByCategoryInitialized()
        {
            return _contentPackInfoByCategory != null;
        }

        /// <summary>
        /// Acts only while a sync is flagged in progress. Finalizing here releases all locks and
        /// raises SyncCompleted with ContentSyncCancelled.
        /// </summary>
        public void CancelSync()
        {
            if (_syncInProgress)
            {
                _log.Info("Sync progress was canceled");

                //Stopping the current sync
                _mcdFileDownloadManager.CancelDownload();
                FinilizeSync(OverallFileDownloadCompleteEventArgs.ContentSyncCancelled);
            }
        }

        public ContentPackInfoByCategory GetContentPackInfoByCategory(ContentCategoryType waitForCategories)
        {
            return GetContentPackInfoByCategory(waitForCategories, false);
        }

        /// <summary>
        /// Waits until no XML parse is running. If a sync is in progress or nothing has been parsed
        /// yet, it then waits on each requested category's lock, unless forceReadLocalMCD is set.
        /// When forceReadLocalMCD is set, nothing is parsed and the local categories XML exists, it
        /// parses that file directly. It returns null if nothing has been parsed.
        /// </summary>
        public ContentPackInfoByCategory GetContentPackInfoByCategory(ContentCategoryType waitForCategories, bool forceReadLocalMCD)
        {
            _log.InfoFormat("MCDSyncManager.GetContentPackInfoByCategory(waitForCategories='{0}', forceReadLocalMCD='{1}') - enter", waitForCategories, forceReadLocalMCD);

            // Waiting on a ManualResetEvent does not reset it, so any number of readers can pass
            // at once.
            _syncXmlLock.WaitOne();

            if (SyncInProgress || _contentPackInfoByCategory == null)
            {
                ContentCategoryType[] expandedWaitForCategories = GetFlaggedContentCategoryTypes(waitForCategories).ToArray();

                if (!forceReadLocalMCD)
                {
                    foreach (ContentCategoryType expandedWaitForCategory in expandedWaitForCategories)
                    {
                        _log.InfoFormat("MCDSyncManager.GetContentPackInfoByCategory - waiting for category='{0}' lock", expandedWaitForCategory);
                        // These events stay reset from ReadCategoriesXml until FinilizeSync or the
                        // forced read below sets them, so a caller can block through an entire
                        // file download phase.
                        _locksByContentCategory[expandedWaitForCategory].WaitOne();
                    }
                }

                if (forceReadLocalMCD && (_contentPackInfoByCategory == null) && File.Exists(_mcdPaths.CategoriesXmlPath))
                {
                    ReadCategoriesXml(expandedWaitForCategories);
                    // ReadCategoriesXml leaves the category locks reset, and outside a sync
                    // nothing else would set them, so they are released here.
                    if (!SyncInProgress)
                        UnlockAllCategories();
                }
            }

            _log.InfoFormat("MCDSyncManager.GetContentPackInfoByCategory(waitForCategories='{0}', forceReadLocalMCD='{1}') - exit", waitForCategories, forceReadLocalMCD);

            return _contentPackInfoByCategory;
        }

        /// <summary>
        /// Returns true only when the content folder already existed, the checksum file exists and
        /// the local checksum equals the server's. Otherwise it either finalizes the sync, when
        /// folder creation fails, or starts an asynchronous content zip download and returns false;
        /// in that case the sync continues in OnContentZipDownloadComplete.
        /// </summary>
        private bool SyncContentXml(ContentCategoryType[] contentCategories)
        {
            bool anyMcdExists = true;
            try
            {
                if (!Directory.Exists(_mcdPaths.ContentPath))
                {
                    Directory.CreateDirectory(_mcdPaths.ContentPath);
                    anyMcdExists = false;
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Error creating MCD content directory '{0}'.\nException:\n{1}", _mcdPaths.ContentPath, e);
                FinilizeSync(OverallFileDownloadCompleteEventArgs.ContentSyncCancelled);
                return false;
            }

            if (anyMcdExists)
            {
                if (File.Exists(_mcdPaths.ContentChecksumFilePath))
                {
                    // The out value overwrites anyMcdExists. A failed server checksum fetch leaves
                    // a null server checksum, which compares unequal and so also leads to a full
                    // zip download.
                    IsContentXmlSynced(out anyMcdExists);
                }
                else
                {
                    anyMcdExists = false;
                }
            }

            if (!anyMcdExists)
            {
                // Declared null first so the lambda can refer to itself. It unsubscribes on its
                // first call, so later downloads through the same manager don't re-enter this
                // path.
                Action<OverallFileDownloadCompleteEventArgs> onContentZipDownloadComplete = null;
                onContentZipDownloadComplete = e =>
                {
                    _mcdFileDownloadManager.OverallDownloadComplete -= onContentZipDownloadComplete;
                    OnContentZipDownloadComplete(e, contentCategories);
                };

                _mcdFileDownloadManager.OverallDownloadComplete += onContentZipDownloadComplete;
                // A single request for the content zip, with a file size of zero and neither the
                // uncompress nor the delete flag set.
                _mcdFileDownloadManager.StartDownload(_serial(),
                                                      new FileDownloadRequest[] {
                                                new FileDownloadRequest(_mcdUrls.GenerateContentZipUrl(), _mcdPaths.ContentZipPath, 0L, false, false)
                                            });
            }

            return anyMcdExists;
        }

        /// <summary>
        /// Compares the stored content checksum with the server's and returns the status of the
        /// fetch. result is false whenever the local checksum is null or empty or the two strings
        /// differ; for example, a local "abc" against a failed fetch that leaves null gives false.
        /// </summary>
        public DownloadStatus IsContentXmlSynced(out bool result)
        {
            _log.Info("IsContentXmlSynced() - enter");

            string existingContentCheckSum = ChecksumHelper.ReadChecksumFile(_mcdPaths.ContentChecksumFilePath);

            _log.Info("IsContentXmlSynced() - Downloading latest content checksum from MCD server...");
            string serverContentCheckSum = null;
            DownloadStatus downloadStatus = _mcdFileDownloadManager.DownloadString(_serial(), _mcdUrls.BaseContentChecksumUrl, out serverContentCheckSum);

            result = !string.IsNullOrEmpty(existingContentCheckSum) && (serverContentCheckSum == existingContentCheckSum);

            _log.InfoFormat("IsContentXmlSynced() - Content checksum: Local: {0}, Server: {1}", existingContentCheckSum, serverContentCheckSum);
            _log.InfoFormat("IsContentXmlSynced() - exit. downloadStatus='{0}'. result='{1}'", downloadStatus, result);

            return downloadStatus;
        }

        /// <summary>
        /// On success it unzips into a new folder under the content path and merges that folder
        /// into the content path. It then records the zip's checksum as the new local checksum,
        /// removes the zip and temp folders, and reads the XML to schedule file downloads. Any
        /// unzip or file error ends the sync as cancelled. On download failure it still parses any
        /// existing categories XML, so callers keep the old data, then finalizes with the
        /// download's own event args.
        /// </summary>
        private void OnContentZipDownloadComplete(OverallFileDownloadCompleteEventArgs e, ContentCategoryType[] contentCategories)
        {
            if (e.OverallStatus == DownloadStatus.Succeeded)
            {
                _log.Info("Content.zip was downloaded successfuly.");
            
                bool syncSucceeded = true;
                // Tick-count name for the extraction folder. It sits inside ContentPath itself,
                // which is why MoveMergeDir skips the source folder when pruning at the root.
                var tempDir = Path.Combine(_mcdPaths.ContentPath, DateTime.UtcNow.Ticks.ToString());
                try
                {
                    if (ZipHelper.Unzip(_mcdPaths.ContentZipPath, tempDir))
                    {
                        _log.Info("Content.zip was unzipped");
                        MoveMergeDir(tempDir, _mcdPaths.ContentPath);

                        _log.Info("Calculating Content.zip.checksum");
                        // The checksum is computed from the zip, not from the extracted files, and
                        // must be taken before the zip folder is deleted below. Later syncs
                        // compare it with the server's content checksum.
                        string contentZipChecksumPath = ChecksumHelper.CreateChecksumFile(_mcdPaths.ContentZipPath);

                        if (File.Exists(_mcdPaths.ContentChecksumFilePath))
                            File.Delete(_mcdPaths.ContentChecksumFilePath);

                        File.Move(contentZipChecksumPath, _mcdPaths.ContentChecksumFilePath);

                        Directory.Delete(_mcdPaths.ContentZipDirectory, true);
                        Directory.Delete(tempDir, true);
                    }
                    else
                    {
                        _log.ErrorFormat("Error unzipping content.zip from path '{0}'", _mcdPaths.ContentZipPath);
                        syncSucceeded = false;
                    }
                }
                catch (Exception exception)
                {
                    syncSucceeded = false;
                    _log.Error("OnContentZipDownloadComplete error: " + exception);
                }

                if (syncSucceeded)
                {
                    LoadCategoriesXml(contentCategories);
                }
                else
                {
                    FinilizeSync(OverallFileDownloadCompleteEventArgs.ContentSyncCancelled);
                }

            }
            else
            {
                // The error of the first completed file, if there is one, is used only in the log
                // message.
                Exception error = e.CompleteFilesEventArgs.Count > 0
                                      ? e.CompleteFilesEventArgs.First().Error
                                      : null;
                _log.ErrorFormat("Error downloading content.zip. Status='{0}'. Exception: {1}", e.OverallStatus, error);
                if (File.Exists(_mcdPaths.CategoriesXmlPath))
                {
                    ReadCategoriesXml(contentCategories);
                }
                FinilizeSync(e);
            }
        }

        /// <summary>
        /// Starts the merge at depth zero. Depth decides which target folders get pruned and where
        /// content.xml is compared.
        /// </summary>
        private static void MoveMergeDir(string sourceDir, string targetDir)
        {
            MoveMergeDir(sourceDir, targetDir, 0);
        }

        /// <summary>
        /// Moves every file of sourceDir into targetDir, replacing files with the same name, then
        /// handles subfolders. At depths zero and one, target subfolders with no source subfolder
        /// of the same name (case-insensitive) are deleted. New subfolders are moved whole, and
        /// existing ones are merged recursively one level deeper.
        /// </summary>
        private static void MoveMergeDir(string sourceDir, string targetDir, int level)
        {
            var sourcefiles = Directory.GetFiles(sourceDir);
            // Example: merging tmp/Audio/PackA into Content/Audio/PackA reaches depth two. If the
            // two content.xml texts differ, Content/Audio/PackA is emptied and everything from
            // tmp/Audio/PackA is moved in fresh, so no old files survive.
            if (level == 2)
            {
                var tempContentXmlPath = Path.Combine(sourceDir, "content.xml");
                var savedContentXmlPath = Path.Combine(targetDir, "content.xml");
                // When the target lacks content.xml, it is wiped even if the source has none
                // either. When only the source lacks it, the target is kept and merged.
                if (!File.Exists(savedContentXmlPath))
                {
                    //New category, delete everything to prevent stale files.
                    Directory.Delete(targetDir, true);
                    Directory.CreateDirectory(targetDir);
                }
                else if (File.Exists(tempContentXmlPath))
                {
                    var newContentXml = File.ReadAllText(tempContentXmlPath);
                    var oldContentXml = File.ReadAllText(savedContentXmlPath);
                    if (!String.Equals(newContentXml, oldContentXml))
                    {
                        //Module updated, delete everything to prevent stale files.
                        Directory.Delete(targetDir, true);
                        Directory.CreateDirectory(targetDir);
                    }
                }
            }
            
            // sourcefiles was listed before any wipe, so a wipe clears only the target side.
            foreach (var tempsourcepath in sourcefiles)
            {
                var savedsourcepath = Path.Combine(targetDir, Path.GetFileName(tempsourcepath));
                if (File.Exists(savedsourcepath))
                    File.Delete(savedsourcepath);

                File.Move(tempsourcepath, savedsourcepath);
            }

            var sourceDirs = Directory.GetDirectories(sourceDir);
            if (level < 2)
            {
                // Runs before any subfolder is moved, so folders about to arrive aren't in the
                // target yet. Excluding sourceDir keeps the extraction folder, which lies inside
                // the root target, from being deleted mid-merge.
                var unusedDirs =
                    from dir in Directory.GetDirectories(targetDir)
                    where dir != sourceDir
                    where sourceDirs.Any(d =>
                        String.Equals(Path.GetFileName(d), Path.GetFileName(dir), StringComparison.InvariantCultureIgnoreCase)) == false
                    select dir;

                foreach (var dir in unusedDirs)
                {
                    Directory.Delete(dir, true);
                }
            }

            foreach (var tempsourcedir in sourceDirs)
            {
                var savedsourcedir = Path.Combine(targetDir, Path.GetFileName(tempsourcedir));

                if (!Directory.Exists(savedsourcedir))
                {
                    Directory.Move(tempsourcedir, savedsourcedir);
                }
                else
                {
                    MoveMergeDir(tempsourcedir, savedsourcedir, level + 1);
                }
            }
        }

        /// <summary>
        /// False both when no categories XML is on disk and while one is being parsed; the
        /// zero-timeout wait only probes the event and doesn't reset it.
        /// </summary>
        public bool AnyContentExists()
        {
            return _syncXmlLock.WaitOne(0) && File.Exists(_mcdPaths.CategoriesXmlPath);
        }

        /// <summary>
        /// True only when the category folder holds at least one subfolder, and false while the XML
        /// is being parsed.
        /// </summary>
        public bool ContentCategoryExists(ContentCategoryType contentCategoryType)
        {
            string path = _mcdContentPaths[contentCategoryType];
            return _syncXmlLock.WaitOne(0) && Directory.Exists(path) && Directory.GetDirectories(path).Length > 0;
        }

        /// <summary>
        /// Resets each given category's event so GetContentPackInfoByCategory callers block on it
        /// until UnlockAllCategories sets them.
        /// </summary>
        private void LockContentCategories(IEnumerable<ContentCategoryType> contentCategories)
        {
            _log.Info("MCDSyncManager.LockContentCategories - enter");
            foreach (ContentCategoryType contentCategory in contentCategories)
            {
                _locksByContentCategory[contentCategory].Reset();
            }
            _log.Info("MCDSyncManager.LockContentCategories - exit");
        }

        /// <summary>
        /// Holds the XML lock only for the parse itself, but leaves the category locks reset
        /// afterwards. A parse error is logged and swallowed, which keeps any previously parsed
        /// data.
        /// </summary>
        private void ReadCategoriesXml(IEnumerable<ContentCategoryType> contentCategories)
        {
            _log.Info("MCDSyncManager.ReadCategoriesXml - enter");

            _syncXmlLock.Reset(); //Lock

            LockContentCategories(contentCategories);

            try
            {
                _contentPackInfoByCategory = ContentPackInfoByCategory.Create(_mcdPaths.CategoriesXmlPath, _featureEnabled);
            }
            catch (Exception e)
            {
                _log.Error("Error parsing content xml into ContentPackInfoByCategory.\nException:\n" + e);
            }
            finally
            {
                _syncXmlLock.Set(); //Unlock
            }

            _log.Info("MCDSyncManager.ReadCategoriesXml - exit");
        }

        /// <summary>
        /// Parses the XML and turns it into download requests for the given categories. If there
        /// are requests, it subscribes to the manager's events so OnOverallMCDDownloadComplete
        /// finalizes later; otherwise it finalizes at once. A null result after the parse means no
        /// data was ever parsed, and the sync ends as cancelled.
        /// </summary>
        private void LoadCategoriesXml(ContentCategoryType[] contentCategories)
        {
            ReadCategoriesXml(contentCategories);

            if (_contentPackInfoByCategory == null)
            {
                FinilizeSync(OverallFileDownloadCompleteEventArgs.ContentSyncCancelled);
                return;
            }

            FileDownloadRequest[] filesToDownload = GetFileDownloadRequests(contentCategories);

            if (filesToDownload.Length > 0)
            {
                _mcdFileDownloadManager.FileDownloadComplete += OnMCDFileDownloadComplete;
                _mcdFileDownloadManager.OverallDownloadComplete += OnOverallMCDDownloadComplete;
                _mcdFileDownloadManager.StartDownload(_serial(), filesToDownload);
            }
            else
            {
                _log.Info("Nothing to sync");
                // _isContentXmlSynced is false when this follows a fresh zip download, so that
                // case reports success rather than already synced.
                FinilizeSync(_isContentXmlSynced ? OverallFileDownloadCompleteEventArgs.ContentAlreadySynced
                    : OverallFileDownloadCompleteEventArgs.ContentSyncSuccess);
            }
        }

        /// <summary>
        /// A file counts as available when its checksum file exists and, unless the category flags
        /// include Firmware or Prl, the file itself also exists; the checksum value is not
        /// compared. Example: a Video path with a checksum file but no file returns false, while a
        /// Firmware path in the same state returns true.
        /// </summary>
        public bool IsContentAvailable(ContentCategoryType contentCategoryType, string fileFullPath)
        {
            //Examine Checksum file
            string checkSumFilePath = ChecksumHelper.FormatChecksumFilename(fileFullPath);
            if (!File.Exists(checkSumFilePath))
            {
                return false;
            }

            //Only FW and PRL are expected to have a Checksum file but no content file, others must have both
            if (((contentCategoryType & ContentCategoryType.Firmware) != ContentCategoryType.Firmware) && ((contentCategoryType & ContentCategoryType.Prl) != ContentCategoryType.Prl) && !File.Exists(fileFullPath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Yields each defined enum value other than All whose bits are all set in the argument, so
        /// a combined value defined in the enum is also included when every one of its bits is
        /// requested.
        /// </summary>
        private static IEnumerable<ContentCategoryType> GetFlaggedContentCategoryTypes(ContentCategoryType contentCategories)
        {
            //Split up all content categories for which sync was requested, into individual category types
            return Enum.GetValues(typeof(ContentCategoryType))
                .Cast<ContentCategoryType>()
                .Where(category => category != ContentCategoryType.All && 
                (contentCategories & category) == category);
        }

        /// <summary>
        /// Handles each category that has an entry in the parsed data, looked up by the category's
        /// name, and flattens the content sections of all its packs. It keeps the files whose
        /// target path stays inside the category folder and whose local copy fails the checksum
        /// comparison. A file with no URL of its own gets one generated from its FileID.
        /// </summary>
        private FileDownloadRequest[] GetFileDownloadRequests(IEnumerable<ContentCategoryType> contentPackCategories)
        {
            var fileDownloadRequests = new List<FileDownloadRequest>();

            foreach (ContentCategoryType contentPackCategory in contentPackCategories)
            {
                IList<ContentPackInfo> contentPackInfos;

                if (_contentPackInfoByCategory.TryGetValue(contentPackCategory.ToString(), out contentPackInfos))
                {
                    string categoryBasePath = _mcdContentPaths[contentPackCategory];
                    bool uncompressFileAfterDownload = false;
                    bool deleteFileAfterDownload = false;
                    bool verifyFileExists = true;

                    var contentSectionsQuery =
                        from info in contentPackInfos
                        from section in info.manifest.ContentSections
                        select section;

                    // Default target path is categoryBase/Name/Source. GetAllContentFiles replaces
                    // this delegate for Firmware and Prl, and changes the three flags for
                    // Firmware, which is why they are passed by ref.
                    Func<ContentPackManifest.ContentFileElement, string> getContentFileTargetPath = m => Path.Combine(Path.Combine(categoryBasePath, m.Name), m.Source);

                    var filesForDownloadQuery =
                        GetAllContentFiles(contentPackCategory, contentSectionsQuery, categoryBasePath, ref getContentFileTargetPath, ref uncompressFileAfterDownload, ref deleteFileAfterDownload, ref verifyFileExists);

                    // Null means the category has no file list to download, for example
                    // ContentPack.
                    if (filesForDownloadQuery != null)
                    {
                        // The query is lazy: the path and checksum checks run when AddRange
                        // enumerates it, and run again when Count() enumerates it for the log
                        // line.
                        var missingFiles =
                            from m in filesForDownloadQuery
                            where IsPathInsideFolder(getContentFileTargetPath(m), categoryBasePath)
                            where !ChecksumHelper.CompareFileWithChecksum(getContentFileTargetPath(m), m.Checksum, false, verifyFileExists)
                            select new FileDownloadRequest(
                                string.IsNullOrWhiteSpace(m.URL) ? _mcdUrls.GenerateContentFileUrl(m.FileID) : m.URL,
                                getContentFileTargetPath(m),
                                m.FileSize,
                                uncompressFileAfterDownload,
                                deleteFileAfterDownload);

                        fileDownloadRequests.AddRange(missingFiles);

                        _log.InfoFormat("Adding {0} MCD download requests.", missingFiles.Count());
                    }
                }
            }

            _log.InfoFormat("Now total download requests count = {0}", fileDownloadRequests.Count);

            return fileDownloadRequests.ToArray();
        }

        /// <summary>
        /// Resolves both paths to full form and requires a separator after the folder. With folder
        /// C:\Content, C:\Content\x is accepted while C:\Content2\x is rejected, and Content\..\x
        /// is rejected because ".." is resolved first. A path that makes GetFullPath throw also
        /// gives false.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            try
            {
                string fullFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                if (fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Invalid content file path '{0}'. Exception: {1}", path, e);
                return false;
            }

            _log.ErrorFormat("Content file path '{0}' is outside of folder '{1}', skipping.", path, folder);
            return false;
        }

        /// <summary>
        /// Picks the files to check for one category: Byte-delivered applications, media files of
        /// type Audio, Coupon or Video, firmware files, or PRL files. For Firmware and Prl, the
        /// target name is the file's Filename without its directory part. Firmware also requests
        /// uncompress and delete after download and turns off verifyFileExists for the checksum
        /// comparison. Any other category returns null.
        /// </summary>
        private static IEnumerable<ContentPackManifest.ContentFileElement> GetAllContentFiles(ContentCategoryType contentPackCategory, IEnumerable<ContentPackManifest.ContentSection> contentSectionsQuery, string categoryBasePath, ref Func<ContentPackManifest.ContentFileElement, string> getContentFileTargetPath, ref bool uncompressFileAfterDownload, ref bool deleteFileAfterDownload, ref bool verifyFileExists)
        {
            switch (contentPackCategory)
            {
                case ContentCategoryType.Application:
                    return
                        from i in contentSectionsQuery
                        from m in i.Applications
                        where m.DeliveryType == DeliveryMethod.DeliveryType.Byte

                        from a in m.ApplicationFiles
                        select a;
                case ContentCategoryType.Audio:
                    return
                        from i in contentSectionsQuery
                        from m in i.MediaFiles
                        where m.ContentType == MultimediaContentType.Audio

                        select m;
                case ContentCategoryType.Coupons:
                    return
                        from i in contentSectionsQuery
                        from m in i.MediaFiles
                        where m.ContentType == MultimediaContentType.Coupon

                        select m;
                case ContentCategoryType.Firmware:
                    getContentFileTargetPath = m => Path.Combine(Path.Combine(categoryBasePath, m.Name), Path.GetFileName(m.Filename));
                    uncompressFileAfterDownload = true;
                    deleteFileAfterDownload = true;
                    verifyFileExists = false;
                    return
                        from i in contentSectionsQuery
                        from m in i.Firmwares
                        from f in m.FirmwareFiles
                        select f;
                case ContentCategoryType.Prl:
                    getContentFileTargetPath = m => Path.Combine(Path.Combine(categoryBasePath, m.Name), Path.GetFileName(m.Filename));
                    return
                        from i in contentSectionsQuery
                        from m in i.PRLs
                        from p in m.PRLFiles
                        select p;
                case ContentCategoryType.Video:
                    return
                        from i in contentSectionsQuery
                        from m in i.MediaFiles
                        where m.ContentType == MultimediaContentType.Video

                        select m;
                case ContentCategoryType.ContentPack:
                case ContentCategoryType.Application | ContentCategoryType.Audio:
                default:
                    return null;
            }
        }

        private void OnOverallMCDDownloadComplete(OverallFileDownloadCompleteEventArgs e)
        {
            FinilizeSync(e);
        }

        /// <summary>
        /// Ends every sync path. It drops the event subscriptions (removing handlers that were
        /// never added does nothing), clears the in-progress flag, releases every category lock and
        /// the concurrency lock, then raises SyncCompleted. Because the concurrency lock is
        /// released before the event, a handler may start a new sync. A scheduled sync whose status
        /// is neither AlreadySynced nor Succeeded gets a retry after a 30-second wait on a
        /// background worker.
        /// </summary>
        private void FinilizeSync(OverallFileDownloadCompleteEventArgs e)
        {
            if (e != null)
            {
                _log.InfoFormat("Finalizing MCD Sync. AnyCancelled='{0}'. OverallStatus='{1}'", e.AnyCancelled, e.OverallStatus);
            }
            _mcdFileDownloadManager.FileDownloadComplete -= OnMCDFileDownloadComplete;
            _mcdFileDownloadManager.OverallDownloadComplete -= OnOverallMCDDownloadComplete;

            _syncInProgress = false;
            UnlockAllCategories();
            _syncConcurrentLock.Set();

            if (SyncCompleted != null)
                SyncCompleted(e);

            if (_retryOnFailure)
            {
                if (e.OverallStatus != DownloadStatus.AlreadySynced && e.OverallStatus != DownloadStatus.Succeeded)
                {
                    // Pre-increment: failures one through four schedule a retry, and the fifth
                    // resets the counter and stops retrying.
                    if (++_retryCount < _maxRetryCount)
                    {
                        // The worker only sleeps. StartSync runs from RunWorkerCompleted and does
                        // nothing if another sync has taken the lock in the meantime.
                        BackgroundWorker retryWorker = new BackgroundWorker();
                        retryWorker.DoWork += (s, arg) =>
                        {
                            _log.DebugFormat("MCD Sync retrying attempt #{0} in 30 seconds...", _retryCount);
                            Thread.Sleep(30000);
                        };
                        retryWorker.RunWorkerCompleted += (s, arg) =>
                        {
                            StartSync(ContentCategoryType.All);
                        };
                        retryWorker.RunWorkerAsync();
                    }
                    else
                    {
                        _retryOnFailure = false;
                        _retryCount = 0;
                    }
                }
                else
                {
                    _retryOnFailure = false;
                    _retryCount = 0;
                }
            }
        }

        /// <summary>
        /// Sets the events of every defined category, not just those that were locked, so all
        /// waiting readers proceed.
        /// </summary>
        private void UnlockAllCategories()
        {
            _log.Info("MCDSyncManager.UnlockAllCategories - enter");
            foreach (ContentCategoryType contentCategory in Enum.GetValues(typeof(ContentCategoryType)))
            {
                _locksByContentCategory[contentCategory].Set();
            }
            _log.Info("MCDSyncManager.UnlockAllCategories - exit");
        }

        private void OnMCDFileDownloadComplete(FileDownloadCompleteEventArgs e)
        {
        }

        /// <summary>
        /// Picks a random whole-hour offset inside the window and starts a daily timer five minutes
        /// after that time, which starts a sync. Example: a window of 22:00 to 03:30 gives Diff
        /// 5:30 and Hours 5, so the offset is 0 to 4 hours. At 23:00 with offset 0, 22:00 today has
        /// already passed, so the wakeup moves to 22:00 tomorrow.
        /// </summary>
        public void StartSchedule(TimeSpan windowStart, TimeSpan windowEnd)
        {
            _log.InfoFormat("StartSchedule() - Setting MCD time window between '{0}' and '{1}'", windowStart, windowEnd);

            TimeSpan diff = Diff(windowStart, windowEnd);
            Random r = new Random();
            int randomHour = r.Next(0, diff.Hours);

            DateTime utcNow = DateTime.UtcNow;
            DateTime localTimeOfToday = utcNow.ToLocalTime().Date;
            var localTimeOfTodayWindowStart = localTimeOfToday.Add(windowStart);
            var localTimeOfTodayWindowStartPlusRandom = localTimeOfTodayWindowStart.AddHours(randomHour);
            DateTime utcWakeupTime;
            // Compared in local time; the wakeup is converted to UTC only after the day has been
            // chosen.
            if (localTimeOfTodayWindowStartPlusRandom < utcNow.ToLocalTime())
            {
                utcWakeupTime = localTimeOfTodayWindowStartPlusRandom.AddDays(1).ToUniversalTime();
            }
            else
            {
                utcWakeupTime = localTimeOfTodayWindowStartPlusRandom.ToUniversalTime();
            }

            // Each timer gets a file-time start and 86400000, which is one day in milliseconds.
            // Only the second timer gets a handler attached here.
            _timerContentRefreshWakeup = new SystemTimer(utcWakeupTime.ToFileTimeUtc(), 86400000, "MCDRefreshTimerWakeup");
            _timerContentRefreshWakeup.Start();

            _timerContentRefresh = new SystemTimer(utcWakeupTime.AddMinutes(5).ToFileTimeUtc(), 86400000, "MCDRefreshTimer");
            _timerContentRefresh.OnTimerComplete += timerWatchdog_OnTimerComplete;
            _timerContentRefresh.Start();

            _log.InfoFormat("MCD time window wakeup was randomly set to '{0}'", utcWakeupTime);
        }

        /// <summary>
        /// The null checks let this run before StartSchedule has created the timers.
        /// </summary>
        public void StopSchedule()
        {
            _log.InfoFormat("StopSchedule()");

            if (_timerContentRefreshWakeup != null) _timerContentRefreshWakeup.Stop();
            if (_timerContentRefresh != null) _timerContentRefresh.Stop();
        }

        /// <summary>
        /// Window length that may cross midnight. Start 22:00 and end 03:30 give 24:00 - 22:00 +
        /// 03:30 = 5:30, and equal start and end give zero.
        /// </summary>
        private static TimeSpan Diff(TimeSpan start, TimeSpan end)
        {
            if (end < start)
            {
                TimeSpan daySpan = TimeSpan.FromDays(1);
                return daySpan - start + end;
            }
            return end - start;
        }

        /// <summary>
        /// Scheduled entry point. It turns on retry-on-failure before starting a full sync, and the
        /// catch logs any exception so it doesn't propagate out of the timer callback.
        /// </summary>
        private void timerWatchdog_OnTimerComplete()
        {
            _retryOnFailure = true;
            try
            {
                StartSync(ContentCategoryType.All);
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Error starting MCD sync by schedule. Exception: {0}", e);
            }
        }
    }
}
