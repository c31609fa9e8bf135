/*
 * Holds one named predefined parameter and validates its value, with subclasses adding rules for
 * each parameter kind. The base ValidateValue only rejects null or empty values. The
 * backup-directory kind also trims the value, resolves relative paths, and requires the directory
 * to be empty or creatable. The content-types kind accepts only "all" or "text" and maps them to a
 * content mask. Each failure is reported as InvalidPredefinedParamException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Configuration
{
    public class PredefinedParamData
    {
        public string ParamName { get; set; }
        public string ParamValue { get; set; }
        public bool SkipUi { get; set; }

        public virtual void ValidateValue()
        {
            if (string.IsNullOrEmpty(ParamValue))
            {
                throw new InvalidPredefinedParamException(String.Format("{0} - Value is Empty", ParamName));
            }
        }
    }

    public class PredefinedParamBackupDirPath : PredefinedParamData
    {
        private static Settings Settings
        {
            get { return Settings.Default; }
        }

        public override void ValidateValue()
        {
            // Trimming first means a value made only of spaces becomes empty and is rejected by
            // the base check.
            ParamValue = (ParamValue ?? string.Empty).Trim();
            base.ValidateValue();
            string backupPath = ParamValue;
            // A relative value is resolved under Settings.LocalBackupPath: "case1" becomes
            // LocalBackupPath combined with case1, while a rooted path is used as is.
            if (!Path.IsPathRooted(backupPath))
            {
                backupPath = Path.Combine(Settings.LocalBackupPath, backupPath);
            }

            // Any exception raised inside, including the emptiness and creation errors thrown
            // below, leaves this method as an InvalidPredefinedParamException built by the outer
            // catch.
            try
            {
                if (Directory.Exists(backupPath))
                {
                    string[] files = Directory.GetFiles(backupPath);
                    // An existing directory is accepted only if it has neither files nor
                    // subdirectories; a missing one is created instead.
                    if (files.Length > 0)
                    {
                        throw new InvalidPredefinedParamException(String.Format("Directory {0} specified by param {1}  is not empty", backupPath, ParamName));
                    }

                    string[] dirs = Directory.GetDirectories(backupPath);
                    if (dirs.Length > 0)
                    {
                        throw new InvalidPredefinedParamException(String.Format("Directory {0} specified by param {1}  is not empty", backupPath, ParamName));
                    }
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(backupPath);
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidPredefinedParamException(String.Format("Failed to create directory {0} specified by param {1}. {2}", backupPath, ParamName, ex));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new InvalidPredefinedParamException(String.Format("Unexpected exception occured. Value of param '{0}' couldn't be validated. Value is: {1}. Details: {2}", ParamName, ParamValue, ex));
            }
        }
    }

    public class PredefinedParamReportFileNamePath : PredefinedParamData
    {

    }

    public class PredefinedParamSelectedContentTypes : PredefinedParamData
    {
        /// <summary>
        /// Every bit is set except the lowest four.
        /// </summary>
        public const EMemoryContentMask TextOnly = unchecked((EMemoryContentMask)~0xFu);

        /// <summary>
        /// Every bit is set.
        /// </summary>
        public const EMemoryContentMask All = unchecked((EMemoryContentMask)~((uint)0));

        public override void ValidateValue()
        {
            List<string> validValues = new List<string> { "all", "text" };

            base.ValidateValue();
            // This check lowercases the value, but GetContentMask matches exactly. The value must
            // therefore already be lowercase, as PredefinedParams.Add makes it, for the mask
            // lookup to succeed.
            if (!validValues.Contains(ParamValue.ToLower()))
            {
                throw new InvalidPredefinedParamException(String.Format("Invalid predefined data. Key {0} Value {1}. ", ParamName, ParamValue));
            }
        }

        public EMemoryContentMask ContentMask
        {
            get { return GetContentMask(); }
        }

        /// <summary>
        /// Maps "text" to TextOnly and "all" to All; null, empty or any other string throws.
        /// </summary>
        private EMemoryContentMask GetContentMask()
        {
            if (string.IsNullOrEmpty(ParamValue))
            {
                throw new InvalidPredefinedParamException("PredefinedParamSelectedContentTypes.GetContentMask(). Value not set");
            }

            EMemoryContentMask contentMask;
            switch (ParamValue)
            {
                case "text": contentMask = TextOnly;
                    break;
                case "all": contentMask = All;
                    break;
                default:
                    throw new InvalidPredefinedParamException("Invalid 'collect' param value " + ParamValue);
            }
            return contentMask;
        }
    }
}
