/*
 * Builds the phone family lists that the rest of the application chooses from, and finds each
 * family's logo image. Every family is loaded once into a static list. In ReadersDevTools mode a
 * de-duplicated view of that list is used, with an extra device-tools family added. The main
 * GetFilteredFamilies overload filters that list by requested features and side, and collects the
 * operators of each family's models. Results are kept in an in-memory dictionary keyed by cache
 * file name, and they can also be written to or read from XML files in the cache folder. The
 * public overloads and PhoneModelHelper read these caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using System.Xml.Serialization;

using Exodus.Core.NewFlowModel;
using Exodus.Core.Properties;
using Exodus.Types;
using Exodus.Connector;

using Zalvetor.Exodus.Utilities;

using log4net;
using System.Diagnostics;

namespace Exodus.Core.Helpers
{
    public static class PhoneFamilyHelper
    {
        private static readonly ILog mLog = LogManager.GetLogger(typeof(PhoneFamilyHelper));
        /// <summary>
        /// Loaded once, when the type is first used. The list object itself is returned by
        /// GetUnfilteredFamiliesList and, outside ReadersDevTools mode, by _ALL_FAMILIES, so any
        /// change a caller makes is seen by every later caller.
        /// </summary>
        private static readonly List<IPhoneFamily> _allFamilies = DataSource.GetFamiliesList();
        /// <summary>
        /// Holds loaded logo images keyed by file path. Entries are never removed, so each logo
        /// file is read from disk at most once per process.
        /// </summary>
        static readonly Dictionary<string, System.Drawing.Image> _currentFamilyItems = new Dictionary<string, System.Drawing.Image>();

        /// <summary>
        /// Built on first access to _ALL_FAMILIES in ReadersDevTools mode and reused after that; it
        /// stays null in other modes.
        /// </summary>
        private static List<IPhoneFamily> _ufedFamilies = null;

        /// <summary>
        /// Gets the path from the string overload and then loads the image from the cache or from
        /// disk. A failed path lookup returns false with a null image, and exceptions from FromFile
        /// are not caught here.
        /// </summary>
        public static bool GetFamilyImage(IPhoneFamily family, out System.Drawing.Image image)
        {
            string imageSource;
            if (GetFamilyImage(family, out imageSource))
            {
                if (!_currentFamilyItems.TryGetValue(imageSource, out image))
                {
                    image = System.Drawing.Image.FromFile(imageSource);
                    _currentFamilyItems.Add(imageSource, image);
                }
                return true;
            }
            image = null;
            return false;
        }

        public static List<IPhoneFamily> GetUnfilteredFamiliesList()
        {
            return _allFamilies;
        }

        public static List<IPhoneFamily> _ALL_FAMILIES
        {
            get
            {
                if (Settings.Default.ApplicationType == ApplicationType.ReadersDevTools)
                {
                    if (_ufedFamilies == null)
                    {
                        // De-duplicates into a new list, so the device-tools family added below
                        // does not change _allFamilies.
                        _ufedFamilies = RemoveDumpSiblings(_allFamilies);

                        var deviceToolsFamily = new PhoneFamilyDeviceTools();
                        _ufedFamilies.Add(deviceToolsFamily);
                    }
                    return _ufedFamilies;
                }
                else
                {
                    return _allFamilies;
                }
            }
        }

        /// <summary>
        /// Keeps only the first family seen for each FGuid and preserves the input order. For
        /// example, families with FGuids A, B, A give A, B.
        /// </summary>
        private static List<IPhoneFamily> RemoveDumpSiblings(IList<IPhoneFamily> families)
        {
            var result = new List<IPhoneFamily>(families.Count);

            var foundFamilies = new HashSet<Guid>();
            foreach (var family in families)
            {
                if (!foundFamilies.Contains(family.FGuid))
                {
                    result.Add(family);
                }
                // Adding outside the if is harmless because HashSet.Add ignores a duplicate.
                foundFamilies.Add(family.FGuid);
            }

            return result;
        }

        /// <summary>
        /// Looks under DatabasePath/Phones/Images for a subfolder whose name, up to the first '-',
        /// is the family ID modulo 10000, and returns that folder's logo.png. For example, FamilyID
        /// 10023 gives 23, which matches a folder named "23-..." or "23".
        /// </summary>
        public static bool GetFamilyImage(IPhoneFamily family, out string imageSource)
        {
            try
            {
                if (family == null)
                {
                    // ArgumentNullException is not an IOException, so it escapes the catch below
                    // and reaches the caller.
                    throw new ArgumentNullException("family");
                }

                string phonesFolder = FileUtilities.CombinePath(
                    DataSource.DatabasePath, "Phones", "Images");

                if (!Directory.Exists(phonesFolder))
                {
                    imageSource = null;
                    return false;
                }
                string directory = null;
                // GetDirectories returns folders in no guaranteed order, so if two folders share
                // the same number, the first one enumerated wins.
                foreach (var potentialDirectory in Directory.GetDirectories(phonesFolder))
                {
                    int potentialFamilyId;
                    // A folder name without a leading number fails TryParse and is skipped instead
                    // of throwing.
                    if (int.TryParse(Path.GetFileName(potentialDirectory).Split('-')[0], out potentialFamilyId) &&
                        potentialFamilyId == family.FamilyID % 10000)
                    {
                        directory = potentialDirectory;
                        break;
                    }
                }
                //Directory, or even parent directory, do not exist
                if (String.IsNullOrEmpty(directory))
                {
                    imageSource = null;
                    return false;
                }

                string currentFamilyItem = FileUtilities.CombinePath(directory, "logo.png");

                // A path already in the image cache counts as found without checking the disk
                // again.
                if (_currentFamilyItems.ContainsKey(currentFamilyItem) ||
                    File.Exists(currentFamilyItem))
                {
                    imageSource = currentFamilyItem;
                    return true;
                }
            }
            catch (IOException)
            {
            }
            imageSource = null;
            return false;
        }

        /// <summary>
        /// Raised once per family while lists are rebuilt. Each event carries the current step and
        /// the total number of families.
        /// </summary>
        public static event Action<ProgressInfo> OnGeneratingAllowedFamiliesProgress;

        /// <summary>
        /// Keeps the SIM reader family and hides the device-tools family.
        /// </summary>
        internal static List<IPhoneFamily> GetFilteredFamilies(PhoneFeatures requiredFeatures, Side transferSetupSide, string operatorName)
        {
            return GetFilteredFamilies(requiredFeatures, transferSetupSide, operatorName, false, true);
        }

        /// <summary>
        /// Filters the cached descriptor list by operator and can drop the SIM reader and
        /// device-tools entries. It never writes cache files, because it passes saveCache false.
        /// </summary>
        internal static List<IPhoneFamily> GetFilteredFamilies(PhoneFeatures requiredFeatures, Side transferSetupSide, string operatorName, bool shouldHideSimReaderFamily, bool shouldHideDeviceToolsFamily)
        {
            if (mLog.IsDebugEnabled)
            {
                string log = String.Format("GetFilteredFamilies requiredFeatures={0}, transferSetupSide={1}, operatorName={2}, shouldHideSimReaderFamily={3}, shouldHideDeviceToolsFamily={4}", requiredFeatures, transferSetupSide, String.IsNullOrEmpty(operatorName) ? "<null>" : operatorName, shouldHideSimReaderFamily, shouldHideDeviceToolsFamily);
                mLog.Debug(log);
            }

            var fullFamilies = GetFilteredFamilies(requiredFeatures, transferSetupSide, false);
            // When a family kind is hidden, its flag starts false and is set at the first match,
            // so only the first family of that kind is dropped and any later ones are kept.
            var gotSimReaderFamily = !shouldHideSimReaderFamily;
            var gotDeviceToolsFamily = !shouldHideDeviceToolsFamily;

            var families = new List<IPhoneFamily>();

            foreach (var fullFamily in fullFamilies)
            {
                if (!gotSimReaderFamily && fullFamily.Family.IsSimReaderFamily())
                {
                    gotSimReaderFamily = true;
                    continue; // Don't need to add to output list    
                }
                if (!gotDeviceToolsFamily && fullFamily.Family.IsDeviceToolsFamily())
                {
                    gotDeviceToolsFamily = true;
                    continue;
                }

                // With no operator given, every remaining family is returned.
                if (string.IsNullOrEmpty(operatorName))
                {
                    families.Add(fullFamily.Family);
                    continue;
                }

                // A null Operators list, which the rebuild gives the device-tools family, means no
                // operator restriction. An "ALL" entry also matches any operator.
                if (fullFamily.Operators == null ||
                    fullFamily.Operators.Contains(operatorName) ||
                    fullFamily.Operators.Contains("ALL"))
                {
                    families.Add(fullFamily.Family);
                }
            }

            return families;
        }

        public struct PhoneFamilyDescriptor
        {
            public IPhoneFamily Family;
            /// <summary>
            /// The distinct operators of all models in the family's containers, in first-seen
            /// order. It is null for the device-tools family.
            /// </summary>
            public List<string> Operators;
        }

        private static Exodus.Core.Properties.Settings Settings
        {
            get { return Exodus.Core.Properties.Settings.Default; }
        }

        /// <summary>
        /// Clears only the in-memory lists. Cache files stay on disk, so the next call with
        /// saveCache false can load them again.
        /// </summary>
        public static void CleanCache()
        {
            cachedFamiliesLists.Clear();
        }

        static readonly Dictionary<string, List<PhoneFamilyDescriptor>> cachedFamiliesLists = new Dictionary<string, List<PhoneFamilyDescriptor>>();

        /// <summary>
        /// Creates the cache folder if it is missing, so callers can write to the returned path
        /// right away.
        /// </summary>
        private static string GetCacheFilePath(string cacheFileName)
        {
            string cacheFolder = AppHelper.GetCacheDirectoryPath();
            string cacheFilePath = Path.Combine(cacheFolder, cacheFileName);
            if (!Directory.Exists(cacheFolder))
            {
                Directory.CreateDirectory(cacheFolder);
            }
            return cacheFilePath;
        }

        /// <summary>
        /// Serializes the data to a string and then overwrites the whole file in one write. If
        /// setting permissions fails, the warning is logged and the exception is rethrown, and the
        /// file that was already written stays on disk.
        /// </summary>
        private static void SerializeCacheToFile<T>(string cacheFileName, T cacheData)
        {
            string cacheFilePath = GetCacheFilePath(cacheFileName);

            using (var stringWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stringWriter, cacheData);
                File.WriteAllText(cacheFilePath, stringWriter.ToString());
            }
            try
            {
                SetFilePermissions(cacheFilePath);
            }
            catch (Exception e)
            {
                mLog.WarnFormat("Error setting permissions to file '{0}'\r\nException: '{1}'", cacheFilePath, e);
                throw;
            }
        }

        private static void SetFilePermissions(string filePath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(filePath);
            DirectorySecurity security = directoryInfo.GetAccessControl();
            // Grants full control to the well-known World SID.
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
            directoryInfo.SetAccessControl(security);
        }

        /// <summary>
        /// Thrown by GetFilteredFamilies when a features cache file cannot be written. The write
        /// error is kept as the inner exception.
        /// </summary>
        [Serializable]
        public class CacheCreationFailureException : Exception
        {
            public CacheCreationFailureException()
            {
            }

            public CacheCreationFailureException(string message) : base(message)
            {
            }

            public CacheCreationFailureException(string message, Exception inner) : base(message, inner)
            {
            }

            protected CacheCreationFailureException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Reads GuidImageMapCache.xml into a map from model GUID to family ID and AutoPk. Any read
        /// or parse failure, including a missing file, gives an empty map instead of an exception.
        /// </summary>
        public static Dictionary<Guid, FamilyIdAutoPkDictinaryEntry> LoadCacheGuidImageMap()
        {
            List<GuidFamilyIdAutoPkCacheData> cacheData;
            try
            {
                string cacheFileName = "GuidImageMapCache.xml";
                string cacheFilePath = GetCacheFilePath(cacheFileName);

                using (StreamReader stream = new StreamReader(cacheFilePath))
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    var serializer = new XmlSerializer(typeof(List<GuidFamilyIdAutoPkCacheData>));
                    cacheData = (List<GuidFamilyIdAutoPkCacheData>)serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                cacheData = null;
            }

            Dictionary<Guid, FamilyIdAutoPkDictinaryEntry> cacheDictionary = new Dictionary<Guid, FamilyIdAutoPkDictinaryEntry>();
            if (cacheData != null)
            {
                foreach (var currData in cacheData)
                {
                    // The indexer is used instead of Add, so a GUID that appears more than once
                    // keeps its last entry and does not throw.
                    cacheDictionary[currData.Guid] = new FamilyIdAutoPkDictinaryEntry()
                    {
                        FamilyId = currData.FamilyId,
                        AutoPk = currData.AutoPk
                    };
                }
            }
            return cacheDictionary;
        }

        /// <summary>
        /// Walks every family's source-side DetectOnly containers, records one entry per valid GUID
        /// of each model and of each container's default model, and writes them all to
        /// GuidImageMapCache.xml. That file is the one LoadCacheGuidImageMap reads.
        /// </summary>
        public static void SaveCacheGuidImageMap()
        {
            int currentStep = 0;
            List<IPhoneFamily> phoneFamilies = _ALL_FAMILIES;
            var cacheData = new List<GuidFamilyIdAutoPkCacheData>(phoneFamilies.Count);
            foreach (var phoneFamily in phoneFamilies)
            {
                IList<IPhoneModelsContainer> containers =
                    PhoneModelHelper.GetListOfModelsContainers(phoneFamily, Side.Source, PhoneFeatures.DetectOnly);
                if (containers != null)
                {
                    foreach (var container in containers)
                    {
                        foreach (var phoneModel in container.PhoneModels)
                        {
                            ReadGuidsFromPhoneXmlAndAddToCacheData(cacheData, phoneModel, phoneFamily.FamilyID);
                        }
                        ReadGuidsFromPhoneXmlAndAddToCacheData(cacheData, container.DefaultModel, phoneFamily.FamilyID);
                    }
                }
                // Incremented before raising, so progress runs from 1 to Count. For example, with
                // 4 families the events carry 1/4, 2/4, 3/4 and 4/4.
                currentStep++;
                OnGeneratingAllowedFamiliesProgress.Raise(new ProgressInfo(currentStep, phoneFamilies.Count));
            }
            SerializeCacheToFile("GuidImageMapCache.xml", cacheData);
        }

        /// <summary>
        /// Entries whose GUID is empty are skipped, so GUID strings that failed to parse never
        /// reach the cache. A default model that also appears in PhoneModels is added twice, and
        /// the loader keeps the last copy.
        /// </summary>
        private static void ReadGuidsFromPhoneXmlAndAddToCacheData(List<GuidFamilyIdAutoPkCacheData> cacheData, IPhoneModel phoneModel, int familyID)
        {
            Guid[] guids = GetPhoneModelGuid(phoneModel);
            if (guids != null)
            {
                foreach (Guid currGuid in guids)
                {
                    if (currGuid != Guid.Empty)
                    {
                        cacheData.Add(new GuidFamilyIdAutoPkCacheData()
                        {
                            Guid = currGuid,
                            FamilyId = familyID,
                            AutoPk = phoneModel.AutoPk
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Parses only the first "Guid" string. If there are no strings, an empty array (whose
        /// index throws and is caught) or an unparsable value, the result is Guid.Empty.
        /// </summary>
        public static void GetPhoneModelGuid(IPhoneModel iPhoneModel, out Guid guid)
        {
            string[] guidArray = iPhoneModel.GetStrings("Guid");
            if (guidArray != null)
			{
                try
                {
                    guid = new Guid(guidArray[0]);
                }
                catch (Exception)
                {
                    guid = Guid.Empty;
                }
			}
            else
            {
                guid = Guid.Empty;
            }
        }

        /// <summary>
        /// Returns one Guid per "Guid" string, in the same positions, with Guid.Empty for any
        /// string that fails to parse. It returns null when the model has no such strings.
        /// </summary>
        public static Guid[] GetPhoneModelGuid(IPhoneModel iPhoneModel)
        {
            Guid[] resultArray = null;
            string[] guidArray = iPhoneModel.GetStrings("Guid");
            if (guidArray != null)
            {
                resultArray = new Guid[guidArray.Length];
                for (int i = 0; i < resultArray.Length; ++i)
                {
                    try
                    {
                        resultArray[i] = new Guid(guidArray[i]);
                    }
                    catch (Exception)
                    {
                        resultArray[i] = Guid.Empty;
                    }
                }
            }

            return resultArray;
        }

        /// <summary>
        /// Gives the family descriptors allowed for a feature set and side. It first checks the
        /// in-memory cache, then, unless saveCache is set, the cache file, and otherwise rebuilds
        /// the list from _ALL_FAMILIES. On a cache hit it returns the stored list instance itself.
        /// </summary>
        public static List<PhoneFamilyDescriptor> GetFilteredFamilies(PhoneFeatures requiredFeatures, Side transferSetupSide, bool saveCache)
        {
            if (mLog.IsDebugEnabled)
            {
                string log = String.Format("GetFilteredFamilies requiredFeatures={0}, transferSetupSide={1}, saveCache={2}", requiredFeatures, transferSetupSide, saveCache);
                mLog.Debug(log);
            }

            // The list depends on the side as well as on the features, so both name the cache.
            string cacheName = requiredFeatures + "Side" + (int)transferSetupSide + "FamiliesCache.xml";
            List<PhoneFamilyHelper.PhoneFamilyDescriptor> previousResult;
            if (!cachedFamiliesLists.TryGetValue(cacheName, out previousResult))
            {
                List<PhoneFamilyDescriptor> result;

                if (!saveCache)
                {
                    // Loads the GUID map before the families cache file is read.
                    PhoneModelHelper.LoadGuidImageMapFromCache();

                    List<PhoneFamilyCacheData> familiesData;
                    try
                    {
                        string cacheFilePath = GetCacheFilePath(cacheName);

                        using (var stream = new StreamReader(cacheFilePath))
                        using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        {
                            var serializer = new XmlSerializer(typeof(List<PhoneFamilyCacheData>));
                            familiesData = (List<PhoneFamilyCacheData>)serializer.Deserialize(reader);
                        }
                    }
                    catch (Exception)
                    {
                        // Just regenerate the files.
                        familiesData = null;
                    }
                    if (familiesData != null && familiesData.Count > 0)
                    {
                        Dictionary<int, List<string>> familiesDictionary = new Dictionary<int, List<string>>();
                        // If a family ID appears more than once in the file, its last operator
                        // list wins.
                        familiesData.ForEach(f => familiesDictionary[f.FamilyId] = f.Operators);

                        ILicenseBase licenseHandler = LicenseHandler.Instance;
                        // The order of the result follows _ALL_FAMILIES, not the order of the
                        // file. Families in the file that are not in the current list are dropped.
                        result = _ALL_FAMILIES.Where(family =>
                            {
                                return familiesDictionary.ContainsKey(family.FamilyID);
                            }).Select(family =>
                            {
                                return new PhoneFamilyDescriptor()
                                {
                                    Family = family,
                                    Operators = familiesDictionary[family.FamilyID]
                                };
                            }).ToList();

                        cachedFamiliesLists[cacheName] = result;
                        return result;
                    }
                }

                // Reached when saveCache is true, or when the file is missing, unreadable or
                // empty.
                result = new List<PhoneFamilyDescriptor>();
                var phoneFamilies = _ALL_FAMILIES;
                // Starts at -1 so the first event reports step 0. Progress then runs from 0 to
                // Count-1, unlike SaveCacheGuidImageMap.
                int currentStep = -1;
                foreach (var phoneFamily in phoneFamilies)
                {
                    currentStep++;
                    OnGeneratingAllowedFamiliesProgress.Raise(new ProgressInfo(currentStep, phoneFamilies.Count));
                    if (phoneFamily.IsDeviceToolsFamily())
                    {
                        // The device-tools family skips every feature and container check and gets
                        // null Operators, which the operator filter treats as matching any
                        // operator.
                        result.Add(new PhoneFamilyDescriptor()
                        {
                            Family = phoneFamily
                        });
                        continue;
                    }

                    if (phoneFamily.IsSimReaderFamily())
                    {
                        // The SIM reader family is dropped for DetectOnly in ReadersDevTools mode,
                        // and in every mode for advanced logical acquisition or app upload.
                        if ((Settings.ApplicationType == ApplicationType.ReadersDevTools && requiredFeatures.IsSet(PhoneFeatures.DetectOnly)) ||
                            requiredFeatures.IsSet(PhoneFeatures.AdvancedLogicalAcquisition) ||
                            requiredFeatures.IsSet(PhoneFeatures.UploadApps))
                        {
                            continue;
                        }
                    }

                    if (phoneFamily.IsDumpFamily())
                    {
                        // Outside ReadersDevTools mode, dump families are listed only when NvDB,
                        // PSA or DDDirect is requested.
                        if (Settings.ApplicationType != ApplicationType.ReadersDevTools &&
                            !requiredFeatures.IsSet(PhoneFeatures.NvDB) && 
                            !requiredFeatures.IsSet(PhoneFeatures.PSA) &&
                            !requiredFeatures.IsSet(PhoneFeatures.DDDirect)
                            )
                        {
                            continue;
                        }
                    }
                    else // not dump family
                    {
                        // A family with ShowIn NotSet is never listed. A family whose ShowIn
                        // equals the requested side is skipped on that side.
                        if ((phoneFamily.ShowIn == ShowIn.NotSet) || (phoneFamily.ShowIn == ShowIn.Source && transferSetupSide == Side.Source))
                        {
                            continue;
                        }
                        if ((phoneFamily.ShowIn == ShowIn.Target && transferSetupSide == Side.Target))
                        {
                            continue;
                        }
                    }

                    if (requiredFeatures.IsSet(PhoneFeatures.DDDirect) && !phoneFamily.MemoryDumpSupported)
                    {
                        continue;
                    }
                    if (requiredFeatures.IsSet(PhoneFeatures.NvDB) && !phoneFamily.FileDumpSupported)
                    {
                        continue;
                    }
                    if (requiredFeatures.IsSet(PhoneFeatures.PSA) && !phoneFamily.ExtractPasswordsSupported)
                    {
                        continue;
                    }
                    // For ExtractFiles, the family must support app upload and must have either
                    // application content packs or applications.
                    if (requiredFeatures.IsSet(PhoneFeatures.ExtractFiles)
                        && (!phoneFamily.UploadAppSupported || (!ContentPackHelper.FamilyHasApplicationContentPacks(phoneFamily) && !AppHelper.FamilyHasApplications(phoneFamily))))
                    {
                        continue;
                    }
                    if (!phoneFamily.EraseSupported && requiredFeatures.IsSet(PhoneFeatures.Erase))
                    {
                        continue;
                    }
                    if (requiredFeatures.IsSet(PhoneFeatures.UploadApps) && !ContentPackHelper.FamilyHasApplicationContentPacks(phoneFamily) && !AppHelper.FamilyHasApplications(phoneFamily))
                    {
                        continue;
                    }

                    var containers = PhoneModelHelper.GetListOfModelsContainers(phoneFamily, transferSetupSide, requiredFeatures);
                    // A family with no model containers for this side and feature set is left out.
                    if (containers == null || containers.Count == 0) continue;

                    var operators = new List<string>();
                    foreach (var phoneModelsContainer in containers)
                    {
                        foreach (var phoneModel in phoneModelsContainer.PhoneModels)
                        {
                            foreach (var phoneOperator in phoneModel.Operators)
                            {
                                // List.Contains keeps the operators distinct, at a cost that grows
                                // with the square of the operator count, and keeps them in
                                // first-seen order.
                                if (!operators.Contains(phoneOperator)) operators.Add(phoneOperator);
                            }
                        }
                    }

                    var phoneFamilyDescriptor = new PhoneFamilyDescriptor { Family = phoneFamily, Operators = operators };

                    // Put sim first.
                    if (phoneFamily.IsSimReaderFamily())
                    {
                        // If more than one SIM reader family passes, the last one processed ends
                        // up first.
                        result.Insert(0, phoneFamilyDescriptor);
                    }
                    else
                    {
                        result.Add(phoneFamilyDescriptor);
                    }
                }

                // The in-memory cache is filled before the file write, so if the write fails
                // below, later calls still return this list from memory.
                cachedFamiliesLists[cacheName] = result;
                previousResult = result;

                if (saveCache)
                {
                    List<PhoneFamilyCacheData> familiesData = new List<PhoneFamilyCacheData>();
                    result.ForEach(fd =>
                        familiesData.Add(new PhoneFamilyCacheData
                        {
                            FamilyId = fd.Family.FamilyID, 
                            Operators = fd.Operators
                        }
                    ));
                    try
                    {
                        SerializeCacheToFile(cacheName, familiesData);
                    }
                    catch (Exception ex)
                    {
                        mLog.Info(string.Format("Failed to write file: {0}, requiredFeatures: {1}, familiesData.Count: {2}.", cacheName, requiredFeatures.ToString(), familiesData.Count), ex);
                        // could be corrupted cache, so attempt to delete it.
                        SafeDeleteFile(GetCacheFilePath(cacheName));
                        throw new CacheCreationFailureException("Failed to write file", ex);
                    }
                }
            }

            return previousResult;
        }

        /// <summary>
        /// Maps the flags to one Feature by fixed priority, and the first flag found wins. For
        /// example, DetectOnly|ExtractFiles gives DetectOnly in Managed mode, while DetectOnly
        /// alone gives AccessTestMode in ReadersDevTools mode. Feature.NotSet is returned when no
        /// listed flag is set.
        /// </summary>
        private static Feature ConvertToFeature(PhoneFeatures phoneFeatures)
        {
            Feature feature = Feature.NotSet;
            switch (Exodus.Core.Properties.Settings.Default.ApplicationType)
            {
                case ApplicationType.Managed:
                case ApplicationType.StandAlone:

                    if ((phoneFeatures & PhoneFeatures.DetectOnly) != 0)
                    {
                        feature = Feature.DetectOnly;
                    }
                    else if ((phoneFeatures & PhoneFeatures.ExtractContact) != 0)
                    {
                        feature = Feature.ExtractContact;
                    }
                    else if ((phoneFeatures & PhoneFeatures.ExtractFiles) != 0)
                    {
                        feature = Feature.ExtractFiles;
                    }
                    else if ((phoneFeatures & PhoneFeatures.EraseOnly) != 0)
                    {
                        feature = Feature.EraseOnly;
                    }
                    else if ((phoneFeatures & PhoneFeatures.PhysicalAcquisition) != 0)
                    {
                        feature = Feature.Physical_Acquisition;
                    }
                    else if ((phoneFeatures & PhoneFeatures.LogicalAcquisition) != 0)
                    {
                        feature = Feature.Logical_Acquisition;
                    }
                    else if ((phoneFeatures & PhoneFeatures.AdvancedLogicalAcquisition) != 0)
                    {
                        feature = Feature.Advanced_Logical_Acquisition;
                    }
                    else if ((phoneFeatures & PhoneFeatures.ZalvetorExtractSettingsOnly) != 0)
                    {
                        feature = Feature.Advanced_Logical_Acquisition;
                    }
                    break;
                case ApplicationType.ReadersDevTools:
                    if ((phoneFeatures & PhoneFeatures.DetectOnly) != 0)
                    {
                        feature = Feature.AccessTestMode;
                    }
                    else if ((phoneFeatures & PhoneFeatures.DDDirect) != 0)
                    {
                        feature = Feature.DDDirect;
                    }
                    else if ((phoneFeatures & PhoneFeatures.NvDB) != 0)
                    {
                        feature = Feature.NvDb;
                    }
                    else if ((phoneFeatures & PhoneFeatures.PSA) != 0)
                    {
                        feature = Feature.PSA;
                    }
                    else if ((phoneFeatures & PhoneFeatures.SECRETS) != 0)
                    {
                        feature = Feature.Secrets;
                    }
                    else if ((phoneFeatures & PhoneFeatures.SLB) != 0)
                    {
                        feature = Feature.SLB;
                    }

                    break;
                default:
                    // For an unknown application type, the error is logged, a trace failure is
                    // raised, and NotSet is returned.
                    mLog.Error("Unknown apptype=" + Exodus.Core.Properties.Settings.Default.ApplicationType);
                    Trace.Fail("Unknown apptype=" + Exodus.Core.Properties.Settings.Default.ApplicationType);
                    break;
            }
            
            return feature;    
        }

        /// <summary>
        /// Swallows every exception, so a failed delete never hides the exception the caller is
        /// about to throw.
        /// </summary>
        private static void SafeDeleteFile(string filePath)
        {
            try 
            {
                if (File.Exists(filePath)) 
                {
                    File.Delete(filePath);       
                }  
            } 
            catch 
            {
                // Ignore failure
            }
        }
    }

}
