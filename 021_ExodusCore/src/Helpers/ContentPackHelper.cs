/*
 * Sits between the application and the media content distribution sync engine. It lazily builds a
 * sync manager and a file download manager, forwards sync, schedule and event calls to them, and
 * turns their per-category pack manifests into pack lists, maintenance file tables and transfer
 * content. Most public entries first check MediaContentDistributionEnabled, whose getter triggers
 * the lazy construction, so __webClientBuilder must be assigned before the first such call.
 * Selected packs live in one shared list that VerifyContentAvailability, UpdateSmsNonSmsExist,
 * FillTransferSetupContent and the SMS methods read and flag in turn. Single files are fetched
 * through VerifyOneContentFileAvailable, which retries, checks MD5 checksums, can rewrite the pack
 * XML under a mutex and reports progress through static wait events, while a one-slot semaphore
 * serializes refreshes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;
using Exodus.Connector;
using Exodus.Configuration;
using Exodus.Core.Configuration;
using Exodus.MCDClient;
using Exodus.Types;
using log4net;
using Exodus.Core.Properties;

namespace Exodus.Core.Helpers
{
    public static class ContentPackHelper
    {
        /// <summary>
        /// When used as maxRetries in VerifyOneContentFileAvailable, a value of 2 means at most two
        /// download attempts per file.
        /// </summary>
        public const int MAX_DOWNLOAD_RETRIES = 2;
        public const char FIRMWARE_CONTENTIDs_DELIMITER = ';';
        /// <summary>
        /// Separator used by ParseContentID to pick the identifier part out of a content ID.
        /// </summary>
        public const char CONTENTID_DELIMITER = ':';
        private const string http = "http";
        private const string https = "https";

        /// <summary>
        /// Lazily created backing fields; while a construction returns null, the getter tries again
        /// on each access.
        /// </summary>
        private static MCDSyncManager _mcdSyncManager;
        private static MCDFileDownloadManager _mcdFileDownloadManager;
        /// <summary>
        /// Must be assigned before anything touches McdFileDownloadManager, including the first
        /// MediaContentDistributionEnabled check, because the download manager is built from it and
        /// an assertion reports a null builder.
        /// </summary>
        public static IWebClientBuilder __webClientBuilder;

        public static MCDFileDownloadManager McdFileDownloadManager
        {
            // Built on first access and cached; the sync manager construction reads this property,
            // so the download manager always exists before the sync manager.
            get { return _mcdFileDownloadManager ?? (_mcdFileDownloadManager = ConstructFileDownloadManager()); }
        }

        private static MCDSyncManager McdSyncManager
        {
            // ConstructMcdSyncManager returns null on failure, and because ?? tests for null, a
            // failed construction is attempted again on the next access instead of being cached.
            get { return _mcdSyncManager ?? (_mcdSyncManager = ConstructMcdSyncManager()); }
        }

        /// <summary>
        /// Shared pack selection; verification, SMS flagging, transfer setup and SMS statistics all
        /// iterate this same list.
        /// </summary>
        private static readonly IList<ContentPackEx> _selectedContentPacks = new List<ContentPackEx>();
        private static readonly ILog _log = LogManager.GetLogger("ContentPackHelper");
        /// <summary>
        /// One-slot semaphore with a count starting at 1 and a maximum of 1, so a Release without a
        /// matching WaitOne throws, which UnlockRefresh catches.
        /// </summary>
        private static readonly Semaphore _RefreshLock = new Semaphore(1, 1);
        /// <summary>
        /// Guards the XML rewrite in VerifyOneContentFileAvailable; a Mutex must be released by the
        /// thread that took it, which holds because take and release happen within one method call.
        /// </summary>
        private static readonly Mutex _contentPackInfoSync = new Mutex();
        private const string _MCDApiServerPath = "api/";
        private const string FileRequest = "ContentFile/";
        /// <summary>
        /// Cancellation signal handed to downloads; set by the cancel callback and reset when a
        /// single-item verification ends, so the next download is not stopped at once.
        /// </summary>
        private static readonly ManualResetEvent _evStopDownload = new ManualResetEvent(false);
        /// <summary>
        /// Keyed by the parsed content ID; filled by LoadMaintenanceFiles and handed out directly,
        /// not copied, by PRLFiles and Firmwares.
        /// </summary>
        static private readonly Dictionary<string, ContentPackPRLFile> _PRLFiles = new Dictionary<string, ContentPackPRLFile>();
        static private readonly Dictionary<string, ContentPackFirmwareFile> _Firmwares = new Dictionary<string, ContentPackFirmwareFile>();
        private const string SMSPhoneRequest = "SendNoncePasswordBySms";
        private const string SMSDownloadLinksRequest = "SendDownloadLinksBySms";
        private const string PhoneNumber = "phoneNumber=";
        private const string Content = "content=";
        private const string SMSContentType = "application/x-www-form-urlencoded";
        private const string HashRequest = "Hash/";

        #region MCD event

        /// <summary>
        /// The manager is returned at once, while a background thread decides whether the screen
        /// saver must be suppressed; suppression is switched on first so it holds during the check
        /// itself.
        /// </summary>
        private static MCDSyncManager ConstructMcdSyncManager()
        {
            try
            {
                // The device ID is passed as a delegate, so the manager can read the current value
                // whenever it needs it.
                var mcdSyncManager = new MCDSyncManager(() => DeviceIdProvider.Instance.AsString,
                                                        Settings.Default.ContentDistributionServer,
                                                        SharedAppData.ProgramPaths.PathMcdContentFolder, McdFileDownloadManager, Settings.Features.Mcd.IsEnabled());

                new Thread(() =>
                {
                    ScreenSaverSuppressor.MCDRequiresSupression = true;
                    try
                    {
                        bool localFilesCorrupted;
                        // && binds tighter than ||: suppression stays on if the content XML is not
                        // downloaded and local files are not corrupted, or if a sync is running;
                        // corrupted local files alone do not keep it on.
                        ScreenSaverSuppressor.MCDRequiresSupression = mcdSyncManager.IsContentXmlSynced(out localFilesCorrupted) == DownloadStatus.NotDownloaded && !localFilesCorrupted || mcdSyncManager.SyncInProgress;
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error checking if MCD is synced. Exception: " + ex);
                        // A failed check leaves suppression off instead of stuck on.
                        ScreenSaverSuppressor.MCDRequiresSupression = false;
                    }

                    // Later syncs toggle suppression, on at start and off at completion; these
                    // handlers are attached only after the initial check has finished.
                    mcdSyncManager.SyncStarted += () => { ScreenSaverSuppressor.MCDRequiresSupression = true; };
                    mcdSyncManager.SyncCompleted += e => { ScreenSaverSuppressor.MCDRequiresSupression = false; };
                }) { IsBackground = true }.Start();

                return mcdSyncManager;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error initializing MCD. Exception: '{0}'", ex);
                // A null result makes MediaContentDistributionEnabled false and lets the
                // McdSyncManager getter try again later.
                return null;
            }
        }

        private static MCDFileDownloadManager ConstructFileDownloadManager()
        {
            // The builder is required; the assertion reports when it has not been set before the
            // first access.
            Trace.Assert(__webClientBuilder != null, "__webClientBuilder not initialized");
            return new MCDFileDownloadManager(__webClientBuilder, AssemblyHelpers.GetAppVersionString());
        }

        /// <summary>
        /// Subscriptions made while MCD is disabled are dropped, not queued, so they are not
        /// attached if MCD becomes enabled later; checking the flag also triggers lazy
        /// construction.
        /// </summary>
        public static event Action MCDSyncStarted
        {
            add
            {
                if (!MediaContentDistributionEnabled)
                    return;

                McdSyncManager.SyncStarted += value;
            }
            remove
            {
                if (!MediaContentDistributionEnabled)
                    return;

                McdSyncManager.SyncStarted -= value;
            }
        }

        /// <summary>
        /// Same forwarding rules as MCDSyncStarted, for the completion event with its overall
        /// download result.
        /// </summary>
        public static event Action<OverallFileDownloadCompleteEventArgs> MCDSyncCompleted
        {
            add
            {
                if (!MediaContentDistributionEnabled)
                    return;

                McdSyncManager.SyncCompleted += value;
            }
            remove
            {
                if (!MediaContentDistributionEnabled)
                    return;

                McdSyncManager.SyncCompleted -= value;
            }
        }

        /// <summary>
        /// Returns false without asking the manager when MCD is off.
        /// </summary>
        public static bool AnyMCDContentExists()
        {
            return (MediaContentDistributionEnabled)
                       ? McdSyncManager.AnyContentExists()
                       : false;
        }

        /// <summary>
        /// No-op when MCD is disabled; contentCategories is a flag set, as GetContentFiles shows by
        /// combining Firmware | Prl.
        /// </summary>
        public static void StartContentPackSync(ContentCategoryType contentCategories)
        {
            if (!MediaContentDistributionEnabled)
                return;

            McdSyncManager.StartSync(contentCategories);
        }

        public static void CancelContentPackSync()
        {
            if (!MediaContentDistributionEnabled)
                return;

            McdSyncManager.CancelSync();
        }

        public static void StartMCDSchedule()
        {
            if (!MediaContentDistributionEnabled)
                return;

            // The schedule window is read from the MCDTimeWindowStart and MCDTimeWindowEnd
            // settings at call time.
            McdSyncManager.StartSchedule(Settings.Default.MCDTimeWindowStart, Settings.Default.MCDTimeWindowEnd);
        }

        public static void StopMCDSchedule()
        {
            if (!MediaContentDistributionEnabled)
                return;

            McdSyncManager.StopSchedule();
        }

        public static IList<ContentPackEx> SelectedContentPacks
        {
            // Exposes the live list, not a copy, so additions by callers are what the verification
            // and SMS methods later see.
            get { return _selectedContentPacks; }
        }

        /// <summary>
        /// NumOfUnavailablePacks is recomputed by VerifyContentAvailability,
        /// NumOfNotAutoinstallPacks by GetApplicationContentPacks, and the two Exist flags by
        /// UpdateSmsNonSmsExist.
        /// </summary>
        public static int NumOfUnavailablePacks { get; set; }
        public static int NumOfNotAutoinstallPacks { get; set; }
        public static bool SMSInstallPacksExist { get; set; }
        public static bool NonSMSInstallPacksExist { get; set; }

        public static bool InstallContentAfterTransferOrRestore
        {
            get
            {
                // The effective value needs both MCD and the stored setting; the setter stores the
                // raw setting, so setting true while MCD is off still reads back false.
                bool mcdIsEnabled = MediaContentDistributionEnabled;
                bool installContentAfterTransferOrRestore = Settings.Default.InstallContentAfterTransferOrRestore;
                bool result = (mcdIsEnabled) && installContentAfterTransferOrRestore;
                _log.InfoFormat("Get InstallContentAfterTransferOrRestore - MediaContentDistributionEnabled: {0}, Settings.Default.InstallContentAfterTransferOrRestore: {1}, result: {2}", mcdIsEnabled, installContentAfterTransferOrRestore, result);
                return result;
            }
            set
            {
                _log.InfoFormat("Set InstallContentAfterTransferOrRestore to: {0}", value);
                Settings.Default.InstallContentAfterTransferOrRestore = value;
                // Persisted right away so the choice survives a restart.
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// These events drive a progress UI from VerifyOneContentFileAvailable: started and
        /// cancellable only for single-item runs, progress only for user-initiated runs, and
        /// finished with status OK at the end of single-item runs.
        /// </summary>
        public static event Action<string> OnWaitStarted;
        public static event WaitProgressHandler OnWaitProgress;
        public delegate void WaitProgressHandler(int percent);

        public static event SetWaitCancellableHandler OnSetWaitCancellable;
        public delegate void SetWaitCancellableHandler(bool cancellable, EventHandler onCancel);

        public static event WaitFinishedHandler OnWaitFinished;
        public delegate void WaitFinishedHandler(RefreshStatus refreshStatus, bool userInitiative);

        public static string MCDApiServerPath
        {
            get { return _MCDApiServerPath; }
        }

        public static int ProtocolVersion
        {
            // Sent with each server request built here as the protocol version string "1".
            get { return 1; }
        }
        #endregion

        #region Public interface
        public static bool ContentPacksExist
        {
            // Unlike AnyMCDContentExists, no MCD check is made here, so the sync manager must have
            // been constructed successfully.
            get { return McdSyncManager.AnyContentExists(); }
        }

        public static bool ContentExist(ContentCategoryType contentCategoryType)
        {
            return McdSyncManager.ContentCategoryExists(contentCategoryType);
        }

        public static Dictionary<string, ContentPackPRLFile> PRLFiles
        {
            get { return _PRLFiles; }
        }

        public static Dictionary<string, ContentPackFirmwareFile> Firmwares
        {
            get { return _Firmwares; }
        }

        public static bool SMSInstallSuccess { get; set; }

        public static bool ContentPackInfoByCategoryInitialized()
        {
            // Returns false when MCD is off, so callers cannot tell a disabled engine from one
            // whose info is not initialized yet.
            if (!MediaContentDistributionEnabled)
                return false;

            return McdSyncManager.ContentPackInfoByCategoryInitialized();
        }

        public static SortedDictionary<ContentCategory, IList<ContentPack>> GetApplicationContentPacks(IPhoneModel phoneModel)
        {
            // Returns null both when MCD is off and when the manager has no application pack info;
            // an empty dictionary means info exists but nothing matched the model.
            if (!MediaContentDistributionEnabled)
                return null;

            // Reset before the scan so the count reflects only the packs matched for this model.
            NumOfNotAutoinstallPacks = 0;

            var packInfoByCategory = McdSyncManager.GetContentPackInfoByCategory(ContentCategoryType.Application, true);
            if (packInfoByCategory == null)
                return null;

            var applicationContentPacks = new SortedDictionary<ContentCategory, IList<ContentPack>>();

            // Uses the model's own container when present, otherwise fetches one for the model's
            // family, AutoPk, side and transfer type with the region and customer from
            // GenesisSettings; phoneModel must not be null.
            var modelContainer = phoneModel.ModelContainer ??
                                 DataSource.GetModelsContainer(
                                     phoneModel.Family,
                                     phoneModel.AutoPk,
                                     GenesisSettings.Region,
                                     null,
                                     GenesisSettings.Customer,
                                     phoneModel.PhoneSide,
                                     phoneModel.SelectedTransferType);
            var defaultModel = modelContainer;

            foreach (var keyValuePair in packInfoByCategory)
            {
                foreach (var contentPackInfo in keyValuePair.Value)
                {
                    // MatchPhone gives the pack variant for the container's default model, or null
                    // when the manifest does not cover it.
                    var contentPack = contentPackInfo.manifest.MatchPhone(defaultModel.DefaultModel);
                    if (contentPack == null)
                        continue;

                    // Packs with no media files, no application files and no SMS-delivered
                    // applications are left out and not counted below.
                    if (PackIsEmpty(contentPack))
                        continue;

                    // Groups packs by category, creating each list on first use; the
                    // SortedDictionary keeps categories in ContentCategory order.
                    DictionaryTools.GetOrCreateValue<ContentCategory, IList<ContentPack>, List<ContentPack>>(applicationContentPacks, contentPackInfo.category).Add(contentPack);

                    // Counted once for each pack added to the result.
                    if (!contentPackInfo.manifest.AutoInstall)
                        NumOfNotAutoinstallPacks++;
                }
            }

            return applicationContentPacks;
        }

        /// <summary>
        /// Shared check over application manifests: false when MCD is off or no info exists,
        /// otherwise true as soon as one non-null manifest passes the test, since Any stops at the
        /// first match.
        /// </summary>
        private static bool TestApplicationContentPackInfoManifest(Func<ContentPackManifest, bool> test)
        {
            if (!MediaContentDistributionEnabled)
                return false;

            var packInfoByCategory = McdSyncManager.GetContentPackInfoByCategory(ContentCategoryType.Application);
            if (packInfoByCategory == null)
                return false;

            var manifests = from pair in packInfoByCategory
                            from contentPackInfo in pair.Value
                            select contentPackInfo.manifest into manifest
                            where manifest != null
                            select manifest;

            return manifests.Any(test);
        }

        /// <summary>
        /// Search for ApplicationContentPackInfo that matches phoneModel.Family
        /// </summary>
        public static bool FamilyHasApplicationContentPacks(IPhoneFamily family)
        {
            // A null family short-circuits to false before any manager access.
            if (family == null)
                return false;

            return TestApplicationContentPackInfoManifest(manifest => manifest.HasFamily(family));
        }

        private static bool TestModelApplicationContent(IPhoneModel phoneModel, Func<ContentPack, bool> test)
        {
            // Any missing link in the chain model, container, default model gives false instead of
            // throwing.
            if (phoneModel == null)
                return false;

            var modelContainer = phoneModel.ModelContainer;
            if (modelContainer == null)
                return false;
            var defaultModel = modelContainer.DefaultModel;
            if (defaultModel == null)
                return false;
            // A manifest passes only if it has a pack variant for the default model and that
            // variant passes the caller's test.
            Func<ContentPackManifest, bool> modelTest = manifest =>
            {
                var contentPack = manifest.MatchPhone(defaultModel);
                return contentPack != null && test(contentPack);
            };

            return TestApplicationContentPackInfoManifest(modelTest);
        }

        /// <summary>
        /// Search for ContentPackInfo that matches phoneModel
        /// </summary>
        public static bool ModelHasApplications(IPhoneModel model)
        {
            // True when some application manifest's variant for this model has applications;
            // ModelHasApplicationContent below tests HasContent instead.
            return TestModelApplicationContent(model, contentPack => contentPack.HasApplications);
        }

        public static bool ModelHasApplicationContent(IPhoneModel model)
        {
            return TestModelApplicationContent(model, contentPack => contentPack.HasContent);
        }

        /// <summary>
        /// Provides detection if a refresh is already locked
        /// </summary>
        public static bool RefreshLocked
        {
            get
            {
                // Probes with a zero timeout: if the slot was free it is taken and given back
                // right away, so the check never blocks, and the answer can change right after it
                // is read.
                if (_RefreshLock.WaitOne(0, false))
                {
                    _RefreshLock.Release();
                    return false;
                }
                return true;
            }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Builds the lookup key and full path for one manifest file element. With fullPathKey
        /// false the key is shortBasePath + Source with no separator inserted, e.g. "packs\\" +
        /// "x.mp3" gives "packs\\x.mp3"; with true it is fullBasePath + "\\" + Source. Returns true
        /// only when the key is not yet in contentFiles and, if onlyIfExists, the file is on disk;
        /// fullPath stays empty when the key is already present.
        /// </summary>
        private static bool ProcessFilePaths(ContentPackManifest.ContentFileElement fileElement, string shortBasePath,
                                string fullBasePath, bool fullPathKey,
                                Dictionary<string, ContentPackFile> contentFiles,
                                out string fileKey, out string fullPath, bool onlyIfExists)
        {
            fullPath = string.Empty;
            if (!fullPathKey)
                fileKey = shortBasePath + fileElement.Source;
            else
                fileKey = fullBasePath + "\\" + fileElement.Source;

            if (!contentFiles.ContainsKey(fileKey))
            {
                fullPath = fullBasePath + "\\" + fileElement.Source;
                if ((onlyIfExists) && !File.Exists(fullPath))
                    return false;
                return true;
            }

            return false;
        }

        private static IEnumerable<ContentPackFile> GetContentFiles()
        {
            // Yields an empty collection when MCD is off, null when the manager has no firmware or
            // PRL info, and whatever was gathered so far when an exception is caught;
            // LoadMaintenanceFiles handles the null case.
            var result = new Dictionary<string, ContentPackFile>();

            if (!MediaContentDistributionEnabled)
                return result.Values;

            try
            {
                // Firmware and PRL categories are requested together by ORing their flags.
                var packInfoByCategory = McdSyncManager.GetContentPackInfoByCategory(
                    ContentCategoryType.Firmware | ContentCategoryType.Prl, true);
                if (packInfoByCategory == null)
                {
                    _log.ErrorFormat("_mcdSyncManager.GetContentPackInfoByCategory returned null for contentCategories='{0}'", packInfoByCategory);
                    return null;
                }
                else
                {
                    _log.InfoFormat("_mcdSyncManager.GetContentPackInfoByCategory returned a valid packInfoByCategory for contentCategories='{0}'", packInfoByCategory);
                }

                foreach (var keyValuePair in packInfoByCategory)
                {
                    var packInfos = keyValuePair.Value;
                    foreach (var contentPackInfo in packInfos)
                    {
                        foreach (var contentSection in contentPackInfo.manifest.ContentSections)
                        {
                            //Add PRL files
                            ContentPackFile contentPackFile = null;

                            foreach (var PRL in contentSection.PRLs)
                            {
                                foreach (var PRLFile in PRL.PRLFiles)
                                {
                                    // PRL files are keyed by manifest base path plus source, so
                                    // the same source listed in several sections or packs under
                                    // one base path is added once.
                                    var fileKey = contentPackInfo.manifest.BasePath + PRLFile.Source;
                                    if (!result.ContainsKey(fileKey))
                                    {
                                        // The local path joins the base path with the file name,
                                        // not with the source.
                                        var localPath = Path.Combine(contentPackInfo.manifest.BasePath, PRLFile.Filename);
                                        var file = new ContentPackPRLFile(localPath, PRLFile.FileID, PRLFile.URL, PRLFile.Checksum, PRL.ContentId);
                                        contentPackFile = file;
                                        result.Add(fileKey, file);
                                    }
                                }
                            }

                            //Add Firmware files
                            foreach (var firmware in contentSection.Firmwares)
                            {
                                foreach (var firmwareFile in firmware.FirmwareFiles)
                                {
                                    // Firmware entries are keyed by the manifest base path alone.
                                    var fileKey = contentPackInfo.manifest.BasePath;
                                    if (!result.ContainsKey(fileKey))
                                    {
                                        // Path.GetFileName strips any directory part from the
                                        // firmware file name before it is joined to the base path.
                                        var localPath = Path.Combine(contentPackInfo.manifest.BasePath,
                                                                     Path.GetFileName(firmwareFile.Filename));
                                        var file = new ContentPackFirmwareFile(localPath, firmwareFile.FileID, firmwareFile.URL,
                                                                               firmwareFile.Checksum, firmwareFile.Order,
                                                                               firmware.ContentId, firmwareFile.FileSize);
                                        contentPackFile = file;
                                        result.Add(fileKey, file);
                                    }
                                }
                            }

                            // contentPackFile holds the file most recently added while walking
                            // this section; when none was added, no match list is set.
                            if(contentPackFile != null)
                            {
                                //Add info of FamilyId and AutoPK that require this file
                                contentPackFile.FamilyId_AutoPk_matches = (contentSection.Matches != null)
                                    ? contentSection.Matches.Select(m => new Tuple<int?, int?>(m.FamilyId, m.AutoPk)).ToArray()
                                    : new Tuple<int?, int?>[0];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the partial result is still returned.
                var msg = string.Format("Error in ContentPackHelper.GetContentFiles!");
                _log.Error(msg, ex);
            }
            return result.Values;
        }

        private static void OnCancelRefreshContent(object sender, EventArgs onCancel)
        {
            // Signals the shared stop event; only downloads started with showProgressGUI receive
            // it.
            _evStopDownload.Set();
        }

        private static void SetProgress(int percent, bool userInitiative)
        {
            // Progress is reported only for user-initiated runs.
            if (userInitiative)
                if (OnWaitProgress != null)
                    OnWaitProgress(percent);
        }

        private static void RaiseWaitFinished(RefreshStatus refreshStatus, bool userInitiative)
        {
            if (OnWaitFinished != null)
                OnWaitFinished(refreshStatus, userInitiative);
        }

        public static string GetFirstSubdir(string path)
        {
            // Returns the first entry Directory.GetDirectories yields, or an empty string for a
            // null, empty or missing path or for a folder with no subfolders.
            if (String.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return string.Empty;
            }
            string[] dirs = Directory.GetDirectories(path);
            if (dirs.Length == 0)
                return string.Empty;
            else
                return dirs[0];
        }

        public static bool VerifyMaintanenceFileAvailability(ContentPackFile contentPackFile)
        {
            // Checks a maintenance file against the checksum stored beside it, in the file named
            // by ChecksumHelper.FormatChecksumFilename. True only when the expected checksum is
            // set and equals the stored one; a missing checksum file, a null expected value or any
            // exception gives false. The file content itself is not hashed here.
            try
            {
                var basePath = Path.GetDirectoryName(contentPackFile.FullPath);
                string firstSubDir = GetFirstSubdir(basePath);

                string checksumFile = ChecksumHelper.FormatChecksumFilename(contentPackFile.FullPath);

                var calculatedChecksum = File.Exists(checksumFile)
                    ? ChecksumHelper.ReadChecksumFile(checksumFile)
                    : null;

                if (contentPackFile.Checksum != null && contentPackFile.Checksum == calculatedChecksum)
                    return true;
                else
                {
                    _log.WarnFormat("Failed verifying checksum for {0}", contentPackFile.FullPath);
                    _log.DebugFormat("Expected {0}, Actual {1}", calculatedChecksum, contentPackFile.Checksum);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _log.Error("[Exception in ContentPackHelper.VerifyMaintanenceFileAvailability for " +
                    contentPackFile.FullPath + ": " + ex);
                return false;
            }
        }

        private static string ParseContentID(string contentId)
        {
            // Keeps the part after the first ':', e.g. "fw:1234" gives "1234", "1234" stays
            // "1234", and "a:b:c" gives "b" because Split cuts at every delimiter.
            var res = contentId.Split(CONTENTID_DELIMITER);
            return (res.Length > 1) ? res[1] : contentId;
        }

        public static void LoadMaintenanceFiles()
        {
            _log.Info("ContentPackHelper.LoadMaintenanceFiles() - enter");

            // The tables are emptied before reloading, so readers see empty tables until the loop
            // below refills them.
            _PRLFiles.Clear();
            _Firmwares.Clear();

            var MaintenanceFiles = GetContentFiles();
            if (MaintenanceFiles != null)
            {
                foreach (var maintenanceFile in MaintenanceFiles)
                {
                    var prlFile = maintenanceFile as ContentPackPRLFile;
                    // The first file for each parsed content ID wins and later duplicates are
                    // skipped; each file goes into whichever table matches its type.
                    if (prlFile != null && !_PRLFiles.ContainsKey(ParseContentID(prlFile.ContentID)))
                        _PRLFiles.Add(ParseContentID(prlFile.ContentID), prlFile);
                    var firmwareFile = maintenanceFile as ContentPackFirmwareFile;
                    if (firmwareFile != null && !_Firmwares.ContainsKey(ParseContentID(firmwareFile.ContentID)))
                        _Firmwares.Add(ParseContentID(firmwareFile.ContentID), firmwareFile);
                }
                _log.Info("ContentPackHelper.LoadMaintenanceFiles() - loaded");
            }
            else
            {
                _log.Info("ContentPackHelper.LoadMaintenanceFiles() - no maintenanceFiles");
            }
        }

        public static string GetServerURL()
        {
            // A trailing slash is added so paths such as "api/" can be appended directly; the
            // setting must be non-empty, because reading the last character of an empty string
            // throws.
            string serverURL = (Settings.Default.ContentDistributionServer);
            if (serverURL[serverURL.Length - 1] != '/')
            {
                serverURL = serverURL + "/";
            }
            return serverURL;
        }

        private static string CalcChecksum(string file)
        {
            // MD5 of the file, opened with shared read access, as uppercase hexadecimal; an
            // unreadable file logs the error and yields an empty string.
            try
            {
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var md5 = MD5.Create();
                    byte[] hash = md5.ComputeHash(stream);
                    var sb = new StringBuilder();
                    foreach (var b in hash)
                    {
                        sb.Append(b.ToString("X"));
                    }
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                _log.Error("Exception in ContentPackHelper.CalcChecksum: " + ex.Message);
            }
            return string.Empty;
        }

        private static string GetFileChecksumFromServer(ContentPackFile file, string callingActionName)
        {
            // Asks the server for its hash of the file with GET <server>api/Hash/<FileID>; the
            // whole response body is returned on HTTP 200, and null on any other status, a null
            // response or a read error.
            var requestParams = new WebRequestHelper.RequestParams(GetServerURL() + _MCDApiServerPath + HashRequest + file.FileID
                                                                   , "GET"
                                                                   , null
                                                                   , null
                                                                   , 10000, DeviceIdProvider.Instance.AsString, AssemblyHelpers.GetAppVersionString(), ProtocolVersion.ToString());

            using (var responseWait = (HttpWebResponse)WebRequestHelper.HttpBlockingRequest(callingActionName, "Get file hash from server", requestParams))
            {
                if (responseWait != null && responseWait.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        using (var responseStream = responseWait.GetResponseStream())
                        {
                            if (responseStream != null)
                            {
                                using (var reader = new StreamReader(responseStream))
                                {
                                    return reader.ReadToEnd();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Get hash for " + file.FullPath + " failed: received, but through exception: " + ex.Message);
                    }
                }
                else
                {
                    _log.Error("Get hash for " + file.FullPath + " failed: failed receiving hash");
                }
            }
            return null;
        }

        internal static bool VerifyOneContentFileAvailable(ContentPackFile file, int maxRetries,
            bool singleItemVerification, bool showProgressGUI, bool checkForFileExist,
            ref bool cancelled, bool userInitiative)
        {
            bool xmlChanged;
            // Overload for callers that do not need to know whether the pack XML was rewritten.
            return VerifyOneContentFileAvailable(file, out xmlChanged, maxRetries,
                singleItemVerification, showProgressGUI, checkForFileExist,
                ref cancelled, userInitiative);
        }

        /// <returns>True if Available</returns>
        internal static bool VerifyOneContentFileAvailable(ContentPackFile file, out bool xmlChanged, int maxRetries,
            bool singleItemVerification, bool showProgressGUI, bool checkForFileExist,
            ref bool cancelled, bool userInitiative)
        {
            // Downloads one content file and checks it, making up to maxRetries attempts. A failed
            // download marks the file Missing and tries again at once. On a checksum mismatch the
            // server's hash is fetched: if it equals the local hash, the XML checksum is updated,
            // xmlChanged is set and the file counts as available. Otherwise the file is deleted
            // and downloaded again after 200 ms. With maxRetries 2 and two bad checksums the
            // result is false; zero or less makes no attempt and returns false.
            bool mutexTaken = false;
            xmlChanged = false;
            try
            {
                // Wait start and cancellability are raised only for single-item runs.
                if (singleItemVerification)
                    if (OnWaitStarted != null)
                        OnWaitStarted(Strings.Downloading);

                if (showProgressGUI)
                {
                    SetProgress(0, userInitiative);

                    if (singleItemVerification)
                        if (OnSetWaitCancellable != null)
                            OnSetWaitCancellable(true, OnCancelRefreshContent);
                }

                // A null file counts as available, yet the finally block still closes the progress
                // UI opened above.
                if (file == null)
                    return true;

                // With checkForFileExist, an existing local file is accepted without a download or
                // checksum check.
                if (checkForFileExist && File.Exists(file.FullPath))
                    return true;

                // Without the progress GUI, neither progress callbacks nor the stop event are
                // passed, so such downloads cannot be cancelled through OnCancelRefreshContent.
                var onWaitProgress = (showProgressGUI) ? OnWaitProgress : null;
                var stop = (showProgressGUI) ? _evStopDownload : null;
                short retriesCount = 0;
                // Firmware files carry their real size; every other file uses 100000 as the
                // expected size handed to the download.
                long expectedFileSize = 100000; // Default size
                var maintenanceFile = file as ContentPackFirmwareFile;
                if (maintenanceFile != null)
                {
                    expectedFileSize = maintenanceFile.FileSize;
                }

                while (retriesCount < maxRetries) 
                {
                    retriesCount++;

                    // Firmware and some PRL files have explicit URLs to download files.
                    string fileUrl;
                    // A file-specific URL takes precedence; otherwise the file is fetched from
                    // <server>api/ContentFile/<FileID>.
                    if (!string.IsNullOrEmpty(file.URL))
                    {
                        fileUrl = file.URL;
                    }
                    else
                        fileUrl = GetServerURL() + MCDApiServerPath + FileRequest + file.FileID;
                    var result =
                        WebRequestHelper.DownloadFile("MCD content verification",
                            fileUrl,
                            file.FullPath,
                            "Content Verification",
                            onWaitProgress,
                            expectedFileSize,
                            stop);
                    if (result != DownloadResult.Ok)
                    {
                        _log.Info("File " + file.FullPath + " failed downloading");
                        // The loop then tries again without a pause.
                        file.Missing = true;
                    }
                    else
                    {
                        // Files without a manifest checksum are accepted as soon as the download
                        // succeeds.
                        if (!string.IsNullOrEmpty(file.Checksum))
                        {
                            var calculatedChecksum = CalcChecksum(file.FullPath);
                            if (file.Checksum != calculatedChecksum)
                            {
                                var serverBasedHash = GetFileChecksumFromServer(file, "MCD content verification");
                                // An empty or failed server reply falls through to deletion and
                                // retry.
                                if (!string.IsNullOrEmpty(serverBasedHash))
                                {
                                    if (calculatedChecksum == serverBasedHash)
                                    {
                                            // The mutex serializes the XML rewrite; mutexTaken
                                            // lets the catch block release it if an exception is
                                            // raised while it is held.
                                            _contentPackInfoSync.WaitOne();
                                            mutexTaken = true;
                                            UpdateContentFileAttribute(file, "checksum", serverBasedHash);
                                            _contentPackInfoSync.ReleaseMutex();
                                            mutexTaken = false;

                                            _log.Error("Get hash for " + file.FullPath + " succeeded (not an error)");

                                            // The XML file was modified.
                                            xmlChanged = true;

                                            return true;
                                    }
                                    else
                                    {
                                        _log.Error("Get hash for " + file.FullPath + " failed: received, but verification failed");
                                    }
                                }

                                // The bad copy is removed so a later checkForFileExist call does
                                // not accept it.
                                File.Delete(file.FullPath);
                                _log.Info("File " + file.FullPath + " checksum verification failed after download");

                                // Only while attempts remain does a pause and new download follow;
                                // a failed checksum on the last attempt ends with false.
                                if (retriesCount < maxRetries)
                                {
                                    // Wait 200 milliseconds before next download attempt
                                    Thread.Sleep(200);
                                    continue;
                                }
                                else
                                    return false;
                            }
                        }

                        _log.Info("File " + file.FullPath + " downloaded successfully");
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exp)
            {
                // Releases the mutex only if this thread still holds it, since releasing an
                // unowned Mutex throws.
                if (mutexTaken)
                    _contentPackInfoSync.ReleaseMutex();

                _log.Error("Exception in ContentPackHelper.VerifyOneContentFileAvailable: " + exp.Message);
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns: progress goes to 100 when the
                // GUI is shown, and single-item runs clear the stop event and report OK whatever
                // the result.
                if (showProgressGUI)
                    SetProgress(100, userInitiative);

                if (singleItemVerification)
                {
                    _evStopDownload.Reset();
                    RaiseWaitFinished(RefreshStatus.OK, userInitiative);
                }
            }
        }

        private static int CountFilesInPacks(IEnumerable<ContentPackEx> contentPacks)
        {
            // Counts every application file across all roles plus every media file, summed over
            // all packs.
            return contentPacks.Sum(contentPackEx => CountFilesInPack(contentPackEx.ContentPack));
        }

        private static int CountFilesInPack(ContentPack contentPack)
        {
            return contentPack.Applications.Sum(application => application.FilesByRole.Values.Sum(files => files.Count()))
                   + contentPack.MediaFiles.Values.Sum(fileList => fileList.Count());
        }

        private static bool PackIsEmpty(ContentPack contentPack)
        {
            // A pack counts as non-empty if any media list has files, any application has files,
            // or any application is delivered by SMS link or SMS only, even one without files.
            if (contentPack.MediaFiles.Values.Any(fileList => fileList.Count > 0))
                return false;

            foreach (var application in contentPack.Applications)
            {
                var deliveryType = application.DeliveryType;
                var smsMethod = deliveryType == DeliveryMethod.DeliveryType.SMSLink
                                || deliveryType == DeliveryMethod.DeliveryType.SMSOnly;
                if (smsMethod)
                    return false;
                if (application.FilesByRole.Values.Any(files => files.Count > 0))
                    return false;
            }

            return true;
        }

        private static bool MediaFileSMSInstallation(IPhoneModel phoneModel, ContentPackMediaFile file)
        {
            // Decides whether a media file goes by SMS: false when MCD is off or the phone does
            // not support the file's extension, true for an SMSLink file, and otherwise true when
            // the phone's left-side content mask shares no bits with the file's content type, the
            // cast reading the type's numeric value as mask bits.
            if (!MediaContentDistributionEnabled)
                return false;

            if (!phoneModel.IsMediaExtensionSupported(file, true))
                return false;

            if (file.DeliveryType == DeliveryMethod.DeliveryType.SMSLink)
                return true;

            var contentType = file.ContentType;
            var phoneSideContentMask = phoneModel.GetContentMaskForSide(Side.Left);
            return ((phoneSideContentMask & (EMemoryContentMask)contentType) == EMemoryContentMask.None);
        }

        private static IEnumerable<ContentPackFile> GetUnsyncedApplicationFiles(IPhoneModel phoneModel,
            ContentPack contentPack)
        {
            // Non-SMS means the application is not SMSLink and the phone supports some form of app
            // upload.
            Func<ContentPackApplication, bool>nonSMSApplicationsFilter
                = application =>
                    application.DeliveryType != DeliveryMethod.DeliveryType.SMSLink
                    && phoneModel.AppUploadSupport != AppUploadSupportType.None;

            // Side effect on the shared pack: every application that fails the filter is switched
            // to SMSLink, including SMSOnly ones and all apps on phones without app upload
            // support, so later SMS steps pick them up.
            foreach (var application in contentPack.Applications.Where(application => !nonSMSApplicationsFilter(application)))
            {
                application.DeliveryType = DeliveryMethod.DeliveryType.SMSLink;
            }

            // Lazy query: each enumeration asks the sync manager again whether each file is
            // available, so a caller using both Count and Any runs it twice.
            var notSms = contentPack.Applications.Where(nonSMSApplicationsFilter);
            var files = notSms.SelectMany(application => application.FilesByRole.Values)
                .SelectMany(fileList => fileList)
                .Where(file => !McdSyncManager.IsContentAvailable(ContentCategoryType.Application, file.FullPath));
            return files;
        }

        private static IEnumerable<ContentPackFile> GetUnsyncedMediaFiles(IPhoneModel phoneModel,
            ContentPack contentPack)
        {
            // Same pattern for media: files MediaFileSMSInstallation sends by SMS are switched to
            // SMSLink, and the rest are returned if not yet synced.
            Func<ContentPackMediaFile, bool> nonSMSFilesFilter
                = mediaFile => !MediaFileSMSInstallation(phoneModel, mediaFile);
            var mediaFiles = contentPack.MediaFiles.Values.SelectMany(fileList => fileList)
                .Cast<ContentPackMediaFile>();
            // The files are materialized once, so the DeliveryType changes below apply to the same
            // objects the final query reads; Cast throws if a media entry is not a
            // ContentPackMediaFile.
            var mediaFileLists = (mediaFiles as IList<ContentPackMediaFile>) ?? mediaFiles.ToList();
            foreach (var mediaFile in mediaFileLists.Where(mediaFile => !nonSMSFilesFilter(mediaFile)))
            {
                mediaFile.DeliveryType = DeliveryMethod.DeliveryType.SMSLink;
            }

            // Still lazy; availability is checked against the Audio and Video categories combined.
            var files = (from mediaFile in mediaFileLists
                         where nonSMSFilesFilter(mediaFile)
                         where !McdSyncManager.IsContentAvailable(ContentCategoryType.Audio | ContentCategoryType.Video, mediaFile.FullPath)
                         select mediaFile)
                .Cast<ContentPackFile>();
            return files;
        }

        public static bool VerifyContentAvailability(IPhoneModel phoneModel, IList<ContentPackEx> contentPacks)
        {
            // Marks each pack in contentPacks Available only when all its non-SMS application and
            // media files are already synced, and switches to SMS whatever cannot be installed
            // directly. Returns true after a full pass, even with unavailable packs, and false
            // when MCD is off or an exception occurs.
            if (!MediaContentDistributionEnabled)
                return false;

            try
            {
                _log.Info("Content verification started");
                // Counters and flags are reset up front, so an exception midway leaves them partly
                // recomputed.
                NumOfUnavailablePacks = 0;
                SMSInstallSuccess = false;

                NonSMSInstallPacksExist = false;

                var filesCount = CountFilesInPacks(contentPacks);
                if (filesCount > 0)
                {
                    foreach (var contentPackEx in contentPacks)
                    {
                        var contentPackFilesCount = CountFilesInPack(contentPackEx.ContentPack);

                        // Packs without files are skipped and keep whatever Available value they
                        // had.
                        if (contentPackFilesCount == 0)
                            continue;

                        contentPackEx.Available = true;

                        var contentPack = contentPackEx.ContentPack;

                        var toinstall = GetUnsyncedApplicationFiles(phoneModel, contentPack);

                        var mediatoinstall = GetUnsyncedMediaFiles(phoneModel, contentPack);

                        // Adds the number of unsynced files: a pack with 3 missing application
                        // files and 1 missing media file adds 4.
                        NumOfUnavailablePacks += toinstall.Count() + mediatoinstall.Count();
                        if (toinstall.Any() || mediatoinstall.Any())
                            contentPackEx.Available = false;
                    }
                }

                // Recomputes the SMS flags from the shared selection, not from the contentPacks
                // argument.
                UpdateSmsNonSmsExist();
                return true;
            }
            catch (Exception ex)
            {
                var msg = string.Format("Error in ContentPackHelper.VerifyContentAvailability!");
                _log.Error(msg, ex);
                return false;
            }
            finally
            {
                _log.Info("Content verification finished");
            }
        }

        public static void LockRefresh()
        {
            // Blocks until the refresh slot is free; each call must be paired with UnlockRefresh.
            _RefreshLock.WaitOne();
        }

        public static bool LockRefresh(int millisecondsTimeout)
        {
            // Returns false if the slot was not free within the timeout, and in that case
            // UnlockRefresh must not be called.
            return _RefreshLock.WaitOne(millisecondsTimeout);
        }

        public static void UnlockRefresh()
        {
            try
            {
                // A release while the slot is already free throws SemaphoreFullException, which is
                // only logged.
                _RefreshLock.Release();
            }
            catch (Exception exp)
            {
                _log.Error(exp);
            }
        }

        public static void UpdateSmsNonSmsExist()
        {
            // Scans available selected packs: any non-SMSLink application or media file sets
            // NonSMSInstallPacksExist, any SMSLink one sets SMSInstallPacksExist and flags its
            // pack for SMS installation. A pack's SMSInstallation flag is only set here, never
            // cleared, and unavailable packs are ignored.
            SMSInstallPacksExist = false;
            NonSMSInstallPacksExist = false;
            try
            {
                foreach (ContentPackEx p in _selectedContentPacks)
                {
                    if (p.Available)
                    {
                        if (p.ContentPack.Applications.Count > 0)
                        {
                            foreach (var application in p.ContentPack.Applications)
                            {
                                if (application.DeliveryType != DeliveryMethod.DeliveryType.SMSLink)
                                    NonSMSInstallPacksExist = true;
                                else
                                {
                                    SMSInstallPacksExist = true;
                                    p.SMSInstallation = true;
                                }
                            }
                        }
                        foreach (var kvPair in p.ContentPack.MediaFiles)
                        {
                            var fileList = kvPair.Value;
                            foreach (var file in fileList)
                            {
                                // A media entry that is not a ContentPackMediaFile gives null here
                                // and the next line throws; the catch logs it and leaves the flags
                                // as set so far.
                                var contentPackMediaFile = file as ContentPackMediaFile;
                                if (contentPackMediaFile.DeliveryType != DeliveryMethod.DeliveryType.SMSLink)
                                    NonSMSInstallPacksExist = true;
                                else
                                {
                                    SMSInstallPacksExist = true;
                                    p.SMSInstallation = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("Exception in ContentPackHelper::UpdateSmsNonSmsExist: " + ex.Message);
                _log.Error(msg, ex);
            }
        }

        public static void FillTransferSetupContent(TransferSetup transferSetup)
        {
            // Rebuilds the transfer content from available selected packs: every non-SMSLink
            // application, and non-SMSLink media files grouped by content type with their type
            // bits ORed into ReportedContentTypes.
            transferSetup.ClearContent();
            // FileIDs already placed, so a media file shared by two packs is added once, e.g.
            // FileID 42 in packs A and B enters the list only from A.
            var added = new Dictionary<int, int>();
            foreach (ContentPackEx cp in _selectedContentPacks)
            {
                if (cp.Available)
                {
                    if (cp.ContentPack.Applications.Count > 0)
                    {
                        foreach (var application in cp.ContentPack.Applications)
                        {
                            if (application.DeliveryType != DeliveryMethod.DeliveryType.SMSLink)
                                transferSetup.Applications.Add(application);
                        }
                    }
                    foreach (var kvPair in cp.ContentPack.MediaFiles)
                    {
                        var fileList = kvPair.Value;
                        var contentTypeFileList = transferSetup.GetFileListForContentType(kvPair.Key);
                        foreach (var file in fileList)
                        {
                            var contentPackMediaFile = file as ContentPackMediaFile;
                            if (contentPackMediaFile.DeliveryType != DeliveryMethod.DeliveryType.SMSLink)
                            {
                                if (!added.ContainsKey(file.FileID))
                                {
                                    contentTypeFileList.Add(file);
                                    // The cast reads the media content type's numeric value as
                                    // memory-mask bits.
                                    transferSetup.ReportedContentTypes |= (EMemoryContentMask)contentPackMediaFile.ContentType;
                                    added.Add(file.FileID, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region SMS
        public static string SendPhoneForSMSInstall(string phone)
        {
            try
            {
                // Posts "phoneNumber=<phone>" as form data to <server>api/SendNoncePasswordBySms;
                // on HTTP 200 the start of the reply is returned, otherwise or on exception null.
                var requestParams = new WebRequestHelper.RequestParams(GetServerURL() + MCDApiServerPath + SMSPhoneRequest,
                                                                             "POST",
                                                                             PhoneNumber + phone,
                                                                             SMSContentType,
                                                                             10000, DeviceIdProvider.Instance.AsString, AssemblyHelpers.GetAppVersionString(), ProtocolVersion.ToString());
                _log.Info(requestParams.url);

                using (var wait = (HttpWebResponse)WebRequestHelper.HttpBlockingRequest("MCD send phone for SMS install", "SMS Install", requestParams))
                {
                    if (wait != null && wait.StatusCode == HttpStatusCode.OK)
                    {
                        using (var stream = wait.GetResponseStream())
                        {
                            // A single Read of up to 50 characters, so any longer reply is cut
                            // off.
                            var buf = new char[50];
                            var reader = new StreamReader(stream);
                            var read = reader.Read(buf, 0, 50);
                            return new string(buf, 0, read);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("MCD send phone for SMS install: Error in ContentPackHelper.SendPhoneForSMSInstall!");
                _log.Error(msg, ex);
            }
            return null;
        }

        public static bool SendContentsForSMSInstall(string phone)
        {
            try
            {
                // Builds a ';'-separated list from packs flagged for SMS install, taking
                // application content IDs and then media FileIDs for each pack.
                string content = "";
                var usedApplicationIds = new Dictionary<string, int>();
                var added = new Dictionary<int, int>();
                foreach (var contentPackEx in SelectedContentPacks)
                    if (contentPackEx.SMSInstallation)
                    {
                        foreach (var application in contentPackEx.ContentPack.Applications)
                            if (application.DeliveryType == DeliveryMethod.DeliveryType.SMSLink)
                            {
                                // Non-empty content IDs are added once, while an empty or null ID
                                // is appended every time, e.g. apps "A", "A", "" and media 5, 5, 7
                                // give "A;;5;7".
                                if ((string.IsNullOrEmpty(application.ContentId)) || (!usedApplicationIds.ContainsKey(application.ContentId)))
                                {
                                    if (content.Length > 0)
                                        content = content + ";";
                                    content = content + application.ContentId;
                                    if (!string.IsNullOrEmpty(application.ContentId))
                                        usedApplicationIds.Add(application.ContentId, 0);
                                }
                            }

                        foreach (var kvPair in contentPackEx.ContentPack.MediaFiles)
                        {
                            var fileList = kvPair.Value;
                            foreach (var file in fileList)
                            {
                                var contentPackMediaFile = file as ContentPackMediaFile;
                                if (contentPackMediaFile.DeliveryType == DeliveryMethod.DeliveryType.SMSLink)
                                    if (!added.ContainsKey(file.FileID))
                                    {
                                        if (content.Length > 0)
                                            content = content + ";";
                                        content = content + file.FileID;
                                        added.Add(file.FileID, 0);
                                    }
                            }
                        }
                    }

                // Posted as phoneNumber=<phone>&content=<list>, even when the list is empty.
                var requestParams = new WebRequestHelper.RequestParams(GetServerURL() + MCDApiServerPath + SMSDownloadLinksRequest,
                                                                             "POST",
                                                                             PhoneNumber + phone + "&" + Content + content,
                                                                             SMSContentType,
                                                                             10000, DeviceIdProvider.Instance.AsString, AssemblyHelpers.GetAppVersionString(), ProtocolVersion.ToString());
                using (
                    var wait = (HttpWebResponse)
                        WebRequestHelper.HttpBlockingRequest("MCD send content list for SMS install", "SMS Install", requestParams))
                {
                    // True only on HTTP 200; a null response or any other status gives false.
                    return wait != null && wait.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("MCD send content list for SMS install: Error in ContentPackHelper.SendContentsForSMSInstall!");
                _log.Error(msg, ex);
            }
            return false;
        }

        public static bool MediaContentDistributionEnabled
        {
            get
            {
                // The feature flag is checked first, and only when it is on are the managers
                // built; both must exist. Reading this property is what first creates them.
                return (Settings.Features.Mcd.IsEnabled())
                       && (McdSyncManager != null)
                       && (McdFileDownloadManager != null);
            }
        }

        public static bool ManualContentSelectionEnabled
        {
            // Manual selection follows the MCD state exactly.
            get { return MediaContentDistributionEnabled; }
        }


        public static void FillSMSInstallStatistics(IPhoneModel phoneModel, string transferID)
        {
            // Records the model's family and model, the transfer ID and every SMSLink application
            // of the selected packs in the SMS statistics collector. A null model returns before
            // the transfer ID is recorded, and errors are logged and swallowed.
            try
            {
                if (phoneModel == null)
                    return;
                else
                {
                    TransferManager.SmsStatCollector.AddPhoneFamilyInfo(phoneModel.Family.FamilyID, phoneModel.Family.Name);
                    TransferManager.SmsStatCollector.AddPhoneModelInfo(phoneModel.AutoPk, phoneModel.Name);
                }

                TransferManager.SmsStatCollector.SetTransferID(transferID);

                foreach (ContentPackEx p in SelectedContentPacks)
                    foreach (var application in p.ContentPack.Applications)
                        if (application.DeliveryType == DeliveryMethod.DeliveryType.SMSLink)
                            TransferManager.SmsStatCollector.AddApplicationName(application.Name, application.ContentId, p.ContentPack.Name);
            }
            catch (Exception ex)
            {
                string msg = string.Format("Error in ContentPackHelper.SendSMSInstallStatistics!");
                _log.Error(msg, ex);
            }
        }

        public static void SetSMSInstallStatImei(string imei)
        {
            // Forwards the IMEI to the same collector; exceptions are not caught here.
            TransferManager.SmsStatCollector.UpdatePhoneIMEI(imei);
        }

        public static void UpdateContentFileAttribute(ContentPackFile file, string attribute, string value)
        {
            // Writes one attribute of the file's entry in the pack XML, found two folders above
            // the file: "C:\\mcd\\pack\\apps\\a.apk" splits into five parts and the first three
            // rebuild "C:\\mcd\\pack\\". The first *.xml there is loaded, appFile elements are
            // searched before mediaFile elements, and the first with a matching fileId is changed
            // and saved. With no match nothing is written, and errors are logged, not thrown.
            try
            {
                var dataPath = file.FullPath.Split(Path.DirectorySeparatorChar);
                //The XML is supposed to be two levels back, unless we're dealing with a full path here.
                var path = string.Empty;
                for (var i = 0; i < dataPath.Length - 2; i++)
                {
                    path = path + dataPath[i] + Path.DirectorySeparatorChar;
                }
                var filesList = Directory.GetFiles(path, "*.xml");
                // No XML in that folder means there is nothing to update.
                if (filesList.Length == 0)
                    return;

                var firstXml = path + Path.GetFileName(filesList[0]);

                var doc = XDocument.Load(firstXml);

                // Applications
                var appsElems = doc.Descendants("appFile");

                foreach (var fileElement in appsElems)
                {
                    if (fileElement.Attribute("fileId").Value == file.FileID.ToString())
                    {
                        fileElement.SetAttributeValue(attribute, value);
                        doc.Save(firstXml);

                        return;
                    }
                }

                // Media Files
                var arrayOfMediaFiles = doc.Descendants("mediaFile");

                foreach (var fileElement in arrayOfMediaFiles)
                {
                    if (fileElement.Attribute("fileId").Value == file.FileID.ToString())
                    {
                        fileElement.SetAttributeValue(attribute, value);
                        doc.Save(firstXml);

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error in ContentPackHelper.UpdateContentFileAttribute!", ex);
            }
        }

        public static bool IsMCDSyncPending()
        {
            // Pending means a sync is running, or the content XML is not downloaded and local
            // files are not corrupted, the same test the construction thread uses for screen-saver
            // suppression; no MCD-enabled check is made first.
            bool localFilesCorrupted;
            var pending = McdSyncManager.SyncInProgress 
                || McdSyncManager.IsContentXmlSynced(out localFilesCorrupted) == DownloadStatus.NotDownloaded
                    && !localFilesCorrupted;
            return pending;
        }

        #endregion
        #endregion
    }
}
