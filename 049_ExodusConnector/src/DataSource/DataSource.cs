/*
 * The product's data behind the transfer engine: genesis.ini (beside the program), the database
 * folder shipped with it (Products.txt with the phone families and models, Strings.ini with the
 * UI strings of each language, Help\*.txt), the statistics of the current transaction and the file
 * of transaction records that wait for upload to the reports (URS) server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Exodus.Types;
using log4net;

namespace Exodus.Connector
{
    public static class DataSource
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(DataSource));

        /// <summary>The engine's numbers of report languages (Exodus.Core's LocalizationHelpers maps them to cultures).</summary>
        public enum ReportLanguageId
        {
        }

        /// <summary>Where an extraction report puts the notes (genesis.ini Configuration ReportNotesMask).</summary>
        public enum ReportNote
        {
            None,
            ExtractionSeparatedNotes,
            ExtractionEmbeddedNotes
        }

        private const string BaseLanguageSection = "0";
        private const string PendingRecordsFileName = "transactions.acc";

        private static readonly object _sync = new object();
        private static IniFile _iniFile;
        private static IniFile _strings;
        private static List<PhoneFamily> _families;
        private static List<ProductRecord> _models;
        private static readonly Dictionary<StatKey, string> _statistics = new Dictionary<StatKey, string>();

        /// <summary>Folder of genesis.ini and the other files the program keeps: the program's folder.</summary>
        public static string IniFolder
        {
            get { return Path.GetDirectoryName(typeof(DataSource).Assembly.Location); }
        }

        public static string DatabasePath
        {
            get { return Path.Combine(IniFolder, "database"); }
        }

        /// <summary>genesis.ini, loaded on first use.</summary>
        public static IniFile IniFile
        {
            get
            {
                lock (_sync)
                {
                    if (_iniFile == null)
                    {
                        var iniFile = new IniFile("genesis.ini", IniFolder);
                        iniFile.Load();
                        _iniFile = iniFile;
                    }
                    return _iniFile;
                }
            }
        }

        #region Strings

        /// <summary>The text of a UI string in the interface language, else in the base language, else its name.</summary>
        public static string GetString(StringId id)
        {
            string name = id.ToString();
            IniFile strings = Strings;
            string text = strings.GetString(LanguageSection, name, null) ?? strings.GetString(BaseLanguageSection, name, null);
            return text ?? name;
        }

        /// <summary>
        /// Translates a text of the base language (a cable or link description from the product
        /// database) into the interface language. Text with no translation comes back as it is when
        /// keepIfUntranslated is set, else as null.
        /// </summary>
        public static string TranslateToLocalLanguage(string text, bool keepIfUntranslated)
        {
            if (string.IsNullOrEmpty(text) || LanguageSection == BaseLanguageSection)
                return text;
            IniFile strings = Strings;
            foreach (string key in strings.GetAllKeys(BaseLanguageSection))
            {
                if (strings.GetString(BaseLanguageSection, key) == text)
                {
                    string translated = strings.GetString(LanguageSection, key, null);
                    if (translated != null)
                        return translated;
                }
            }
            return keepIfUntranslated ? text : null;
        }

        private static string LanguageSection
        {
            get { return GenesisIni.UserInterface.LanguageId.ToString(CultureInfo.InvariantCulture); }
        }

        private static IniFile Strings
        {
            get
            {
                lock (_sync)
                {
                    if (_strings == null)
                    {
                        var strings = new IniFile("Strings.ini", DatabasePath);
                        strings.Load();
                        _strings = strings;
                    }
                    return _strings;
                }
            }
        }

        #endregion

        #region Configuration

        public static EMemoryContentMask GetDisabledContentMask()
        {
            return (EMemoryContentMask)IniFile.GetDWORD("Configuration", "DisabledContentMask");
        }

        public static EMemoryContentMask GetDisabledMemoryContentMaskWeb()
        {
            return (EMemoryContentMask)IniFile.GetDWORD("Configuration", "DisabledContentMaskWeb");
        }

        /// <summary>Turns the engine's notification sounds on or off.</summary>
        public static void EnableSounds(bool enable)
        {
            IniFile.SetDWORD("UserInterface", "EnableSounds", enable ? 1u : 0u);
            IniFile.Save();
        }

        /// <summary>The hardware the application runs on, as Exodus.Core tells it at start-up.</summary>
        public static HardwareType HardwareType { get; private set; }

        public static void SetHardwareType(HardwareType hardwareType)
        {
            HardwareType = hardwareType;
        }

        /// <summary>The unit's serial number, kept on the adapter board; 0 when it holds none.</summary>
        public static long GetSerialNumber()
        {
            long serial;
            return long.TryParse(GenesisEngine.AdapterEeprom.Read("SerialNumber"), out serial) ? serial : 0;
        }

        #endregion

        #region Families and models

        public static List<IPhoneFamily> GetFamiliesList()
        {
            LoadProducts();
            return _families.Cast<IPhoneFamily>().ToList();
        }

        /// <summary>The family whose name, short name or nickname is familyName; null if none.</summary>
        public static IPhoneFamily GetFamily(string familyName)
        {
            LoadProducts();
            return _families.FirstOrDefault(f => string.Equals(f.Name, familyName, StringComparison.OrdinalIgnoreCase)
                                              || string.Equals(f.ShortName, familyName, StringComparison.OrdinalIgnoreCase)
                                              || f.Nicknames.Any(n => string.Equals(n, familyName, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>The model autoPK of the family, for the given side and transfer type; null when the family has no such model.</summary>
        public static IPhoneModel GetModel(IPhoneFamily family, int autoPK, string region, string operatorName,
                                           string customer, Side side, TransferType transferType)
        {
            IPhoneModelsContainer container = GetModelsContainer(family, autoPK, region, operatorName, customer, side, transferType);
            return container == null ? null : container.DefaultModel;
        }

        /// <summary>The models of the family that share the name of model autoPK, that model first and default.</summary>
        public static IPhoneModelsContainer GetModelsContainer(IPhoneFamily family, int autoPK, string region, string operatorName,
                                                               string customer, Side side, TransferType transferType)
        {
            LoadProducts();
            ProductRecord data = _models.FirstOrDefault(m => m.FamilyId == family.FamilyID && m.AutoPk == autoPK);
            if (data == null)
                return null;

            var container = new PhoneModelsContainer(family.ShortName);
            var models = new List<IPhoneModel>();
            foreach (ProductRecord sameName in _models.Where(m => m.FamilyId == family.FamilyID && m.RawName == data.RawName)
                                                   .OrderBy(m => m.AutoPk == autoPK ? 0 : 1))
            {
                models.Add(new PhoneModel(family, sameName.Index, container, sameName.AutoPk == autoPK, sameName.Values, side, transferType));
            }
            container.PhoneModels = models;
            return container;
        }

        /// <summary>The models containers of the family: one per model name, built as GetModelsContainer builds it.</summary>
        public static IList<IPhoneModelsContainer> GetModelsContainersList(IPhoneFamily family, string region, string operatorName,
                                                                           string customer, Side side, TransferType transferType)
        {
            return ModelsOfFamily(family.FamilyID)
                .GroupBy(m => m.RawName)
                .Select(g => GetModelsContainer(family, g.First().AutoPk, region, operatorName, customer, side, transferType))
                .ToList();
        }

        internal static IEnumerable<ProductRecord> ModelsOfFamily(int familyId)
        {
            LoadProducts();
            return _models.Where(m => m.FamilyId == familyId);
        }

        private static void LoadProducts()
        {
            lock (_sync)
            {
                if (_families != null)
                    return;
                var products = new IniFile("Products.txt", DatabasePath);
                products.Load();
                var families = new List<PhoneFamily>();
                var models = new List<ProductRecord>();
                foreach (string section in products.GetAllSections())
                {
                    var values = products.GetAllKeys(section).ToDictionary(k => k, k => products.GetString(section, k), StringComparer.OrdinalIgnoreCase);
                    string[] parts = section.Split(' ');
                    int id;
                    if (parts.Length != 2 || !int.TryParse(parts[1], out id))
                        continue;
                    if (parts[0] == "Family")
                        families.Add(new PhoneFamily(id, values));
                    else if (parts[0] == "Model")
                        models.Add(new ProductRecord(values, models.Count));
                }
                _log.InfoFormat("{0} families and {1} models read from {2}", families.Count, models.Count, products.FilePath);
                _models = models;
                _families = families;
            }
        }

        #endregion

        #region Statistics and transaction records

        public static string GetStatValue(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            lock (_statistics)
            {
                string value;
                return _statistics.TryGetValue(new StatKey(statIndex1, statIndex2, statIndex3), out value) ? value : null;
            }
        }

        /// <summary>A copy of all statistics values of the current transaction.</summary>
        public static IDictionary<StatKey, string> GetStatValues()
        {
            lock (_statistics)
            {
                return new Dictionary<StatKey, string>(_statistics);
            }
        }

        internal static void SetStatValue(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3, string value)
        {
            lock (_statistics)
            {
                _statistics[new StatKey(statIndex1, statIndex2, statIndex3)] = value;
            }
        }

        public static void ClearStatistics()
        {
            lock (_statistics)
            {
                _statistics.Clear();
            }
        }

        internal static string PendingRecordsPath
        {
            get { return Path.Combine(IniFolder, PendingRecordsFileName); }
        }

        /// <summary>Appends a transaction record (XML) to the records that wait for the reports server.</summary>
        public static void AddXmlRecord(string record)
        {
            lock (_sync)
            {
                File.AppendAllText(PendingRecordsPath, record);
            }
        }

        /// <summary>The number of records not yet uploaded; -1 when the file cannot be read.</summary>
        public static int GetPendingTransactionsForUrs()
        {
            lock (_sync)
            {
                try
                {
                    if (!File.Exists(PendingRecordsPath))
                        return 0;
                    return XElement.Parse("<Records>" + File.ReadAllText(PendingRecordsPath) + "</Records>").Elements().Count();
                }
                catch (Exception ex)
                {
                    _log.Error("Cannot count the pending transaction records", ex);
                    return -1;
                }
            }
        }

        /// <summary>Takes the pending records out of the file and hands them to upload; put back on failure.</summary>
        internal static bool UploadPendingRecords(Func<string, bool> upload)
        {
            lock (_sync)
            {
                string records = File.Exists(PendingRecordsPath) ? File.ReadAllText(PendingRecordsPath) : string.Empty;
                if (!upload(records))
                    return false;
                File.Delete(PendingRecordsPath);
                return true;
            }
        }

        #endregion
    }
}
