/*
 * Reads and writes custom report fields held across two INI files. forensic.ini maps keys Text1,
 * Text2 and so on to display names, and a second INI file holds a matching TextNEnable flag for
 * each key. LoadReportCustomFields walks the forensic keys in order and joins each with its flag.
 * SaveReportCustomFields clears the old keys and rewrites the list renumbered from Text1.
 * ValidateForensicIni checks that forensic.ini can be loaded from a folder, and
 * TryRecoverForensicIni creates the folder if needed and writes the default field names there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Exodus.Connector;
using log4net;

namespace Exodus.Core.Configuration
{
    public class ReportCustomFields
    {
        private static ILog _logger = LogManager.GetLogger("ForensicIniFile");

        #region Const Members
        private const string FILE_NAME = "forensic.ini";
        public const string FORENSIC_SECTION_NAME = "User Text Names";
        public const string GENESIS_SECTION_NAME = "Forensic User Text Enable";
        public const string FIELD_NAME_PREFIX = "Text";
        public const string GENESIS_FIELD_NAME_SUFFIX = "Enable";

        /// <summary>
        /// A field with no enable flag in the second file loads as disabled.
        /// </summary>
        public const uint MISSING_FIELDS_ENABLED_BY_DEFAULT = 0;
        #endregion Const Members

        #region Static Members
        //----------------------------------------------------------------------
        // Static Members
        //----------------------------------------------------------------------
        private static readonly string[] DEFAULT_FIELDS = { "Case number", "Examiner name", "Department", "Address", "Notes" };

        /// <summary>
        /// Follows the AllowFeature_CustomReportFields application setting.
        /// </summary>
        public static bool Enabled
        {
            get { return Exodus.Core.Properties.Settings.Default.AllowFeature_CustomReportFields; }
        }

        //Reads forensic.ini
        public static IList<ReportCustomField> LoadReportCustomFields(IniFile forensicIni, IniFile genesisIni)
        {
            var listToReturn = new List<ReportCustomField>();
            // A null forensic file, or a section with no keys, gives an empty list rather than
            // null.
            if (forensicIni == null)
                return listToReturn;
            
            string[] allCustomFieldsKeysForensicIni = forensicIni.GetAllKeys(FORENSIC_SECTION_NAME);
            if (allCustomFieldsKeysForensicIni == null || allCustomFieldsKeysForensicIni.Length == 0)
                return listToReturn;

            FillListOfCustomFields(forensicIni, genesisIni, allCustomFieldsKeysForensicIni, ref listToReturn);
            return listToReturn;
        }

        private static void FillListOfCustomFields(IniFile forensicIni, IniFile genesisIni, string[] customFieldsForensicIni, ref List<ReportCustomField> listToFill)
        {
            // Index comes from the key's position in the section, not from the number in its name.
            // Keys Text1, Note, Text3 give Note skipped and Text3 with Index 3. Keys Text2, Text5
            // give Index 1 and 2, yet each flag is still read by the key's own name.
            for (uint customFieldIndex = 0; customFieldIndex < customFieldsForensicIni.Length; customFieldIndex++)
            {
                string forensicFieldKeyName = customFieldsForensicIni[customFieldIndex];
                // Keys that do not start with Text, and keys with an empty display name, are
                // reported through Trace.Fail and skipped.
                if (!forensicFieldKeyName.StartsWith(FIELD_NAME_PREFIX))
                {
                    Trace.Fail("Forensic.ini - unsupported key: " + customFieldsForensicIni[customFieldIndex]);
                    continue;
                }

                string customFieldDisplayName = forensicIni.GetString(FORENSIC_SECTION_NAME, forensicFieldKeyName, String.Empty);
                if (string.IsNullOrEmpty(customFieldDisplayName))
                {
                    Trace.Fail("Forensic.ini - Display name cannot be empty. " + customFieldsForensicIni[customFieldIndex]);
                    continue;
                }

                //Should exist, but if not, user wasn't asked to approve, so use the default: false (given from GetDWORD)
                uint currentScriptFieldEnabled = genesisIni.GetDWORD(GENESIS_SECTION_NAME, forensicFieldKeyName + GENESIS_FIELD_NAME_SUFFIX, MISSING_FIELDS_ENABLED_BY_DEFAULT);

                // Any nonzero flag counts as enabled. IsDefault needs an exact, case-sensitive
                // match with one of the five default names.
                var reportCustomField = new ReportCustomField
                {
                   FieldName = customFieldDisplayName,
                   IsEnabled = Convert.ToBoolean(currentScriptFieldEnabled),
                   Index = customFieldIndex+1, //TextBox starts with 1
                   IsDefault = DEFAULT_FIELDS.Contains(customFieldDisplayName)
                };

                listToFill.Add(reportCustomField);
            }
        }

        /// <summary>
        /// Renumbers fields by list order, so after a save the keys run consecutively from Text1
        /// whatever numbers they had when loaded.
        /// </summary>
        public static void SaveReportCustomFields(IniFile forensicIni, IniFile genesisIni, IList<ReportCustomField> fields)
        {
           int iniFieldCounter = 1; //Keys in forensic.ini start with Text1
           Trace.Assert(fields != null, "SaveReportCustomFields fields list not initialized");

            //delete all existing data at this point
            DeleteUnusedFields(forensicIni, genesisIni, fields.Count());

            //fill it up again
            foreach (ReportCustomField customField in fields)
            {
                string key = FIELD_NAME_PREFIX + iniFieldCounter;
                forensicIni.SetString(FORENSIC_SECTION_NAME, key, customField.FieldName);
                genesisIni.SetDWORD(GENESIS_SECTION_NAME, key + GENESIS_FIELD_NAME_SUFFIX, Convert.ToUInt32(customField.IsEnabled));

                iniFieldCounter++;
            }
        }

        /// <summary>
        /// Deletes forensic keys Text1 to TextN, where N is the number of keys in that section, so
        /// keys named outside that range survive. In the second file, only flags numbered above the
        /// new field count are deleted; lower ones are overwritten by the save that follows.
        /// Example: saving 5 stored fields down to 3 deletes Text5 to Text1, then Text5Enable and
        /// Text4Enable, and then writes Text1 to Text3 and their flags.
        /// </summary>
        private static void DeleteUnusedFields(IniFile forensicIni, IniFile genesisIni, int numOfFieldsFromLatestUserEdit)
        {
            int forensicSectioFieldsCount = forensicIni.GetAllKeys(FORENSIC_SECTION_NAME).Length;
            int genesisSectioFieldsCount = genesisIni.GetAllKeys(GENESIS_SECTION_NAME).Length;

            // START INDICES FROM 1 !!!
            // delete all fields which are no longer needed
            for (int i = forensicSectioFieldsCount; i > 0; i--)
            {
                string key = FIELD_NAME_PREFIX + i;
                forensicIni.Delete(FORENSIC_SECTION_NAME, key, true);
            }

            for (int i = genesisSectioFieldsCount; i > numOfFieldsFromLatestUserEdit; i--)
            {
                string key =  FIELD_NAME_PREFIX + i;
                key += GENESIS_FIELD_NAME_SUFFIX;
                genesisIni.Delete(GENESIS_SECTION_NAME, key, true);
            }
        }

        /// <summary>
        /// Returns true only when forensic.ini exists in the folder and IniFile.Load reports
        /// success. A missing file, a failed load or an exception is logged and gives false.
        /// </summary>
        public static bool ValidateForensicIni(string folderPath)
        {
            folderPath = ValidatePath(folderPath);

            if (!File.Exists(Path.Combine(folderPath, FILE_NAME)))
            {
                _logger.Error(string.Format("file {0}  not found in {1}", FILE_NAME, folderPath));
                return false;
            }
            try
            {
                IniFile loadedForensicIni = new IniFile(FILE_NAME, folderPath);
                if (!loadedForensicIni.Load())
                {
                    _logger.Error(string.Format("Failed to load file {0} from {1}", FILE_NAME, folderPath));
                    return false;
                }

                _logger.Info(string.Format("file {0} successfully loaded from {1}", FILE_NAME, folderPath));
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(string.Format("Failed to load file {0} at {1}",FILE_NAME, folderPath), e);
                return false;
            }
        }

        /// <summary>
        /// A failure to create the folder is logged and rethrown, but any failure while writing the
        /// defaults is logged and returns false.
        /// </summary>
        public static bool TryRecoverForensicIni(string folderPath)
        {
            // Note - forensic.ini is always recovered without overwriting existing file.
            folderPath = ValidatePath(folderPath);

            bool isRecovered = false;

            // create Target dir
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    _logger.Debug(string.Format("Directory {0} not Exist", folderPath));
                    Directory.CreateDirectory(folderPath);
                }
            }
            catch (Exception)
            {
                _logger.Error(string.Format("Failed to create directory {0} ", folderPath));
                throw;
            }
            
            //add base info (defaults) - Case#, Name, etc...
            try
            {
                isRecovered = FillDefaultFields(folderPath);
            }
            catch (Exception e)
            {
                _logger.Error(string.Format("Failed to recover file {0} at {1}", FILE_NAME, folderPath), e);
                isRecovered = false;
            }

            if (isRecovered)
            {
                _logger.Info(string.Format("file {0} successfully recovered to {1}", FILE_NAME, folderPath));
            }
            return isRecovered;
        }
 
        /// <summary>
        /// Appends a trailing backslash when one is missing, so C:\data becomes C:\data\ and
        /// C:\data\ stays unchanged; a null path throws NullReferenceException.
        /// </summary>
        private static string ValidatePath(string folderPath)
        {
            if (!folderPath.EndsWith(@"\"))
            {
                folderPath += @"\";
            }
            return folderPath;
        }

        //only in extreme cases that forensic.ini wasn't found
        private static bool FillDefaultFields(string folderPath)
        {
            // The INI object is loaded before writing and saved only once, after all five defaults
            // are set, so a failure at any step returns false without saving. Only the names are
            // written, as Text1 to Text5 in the default order; no enable flags go to the second
            // file.
            IniFile recoveredForensicIni = new IniFile(FILE_NAME, folderPath);

            if (!recoveredForensicIni.Load())
            {
                _logger.Error(string.Format("Failed to load file {0} from {1}", FILE_NAME, folderPath));
                return false;
            }
            int indexInForensicIni = 1;

            foreach (var defaultField in DEFAULT_FIELDS)
            {
                string keyName = FIELD_NAME_PREFIX + indexInForensicIni;    //Text1, Text2 ...
                if (!recoveredForensicIni.SetString(FORENSIC_SECTION_NAME, keyName, defaultField))
                {
                    _logger.Error(string.Format("Failed to add default field {0} to forensic.ini", defaultField));
                    return false;
                }

                indexInForensicIni++;
            }

            //actual save once
            if (!recoveredForensicIni.Save())
            {
                _logger.Error(string.Format("Failed to save forensic.ini after adding defaultFields"));
                return false;
            }

            return true;
        }
        #endregion Static Members

    }
}
