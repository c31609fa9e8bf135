/*
 * Keeps one process-wide set of predefined parameters keyed by lowercased name, filled through Add
 * and read back through Get and PredefinedContentTypes. Add accepts only the three known names and
 * wraps each value in the matching PredefinedParamData subclass. ValidateParams does nothing
 * unless the AllowFeature_PredefinedParams setting is on. When it is on, it runs each parameter's
 * own validation and then requires all three parameters to be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Configuration
{
    public class PredefinedParams
    {
        public const string ParamNameBackupDirPath = "/backupdirpath";
        public const string ParamNameCollect = "/collect";
        public const string ParamNameReportFileName= "/reportfilename";

        /// <summary>
        /// Created at type initialization; the private constructor leaves Instance as the only
        /// object.
        /// </summary>
        private static readonly PredefinedParams _instance = new PredefinedParams();

        private readonly Dictionary<string, PredefinedParamData> _predefinedParams;

        private PredefinedParams()
        {
            _predefinedParams = new Dictionary<string, PredefinedParamData>();
        }

        public static PredefinedParams Instance
        {
            get { return _instance; }
        }

        private static Settings Settings
        {
            get { return Settings.Default; }
        }

        public bool AreUsed
        {
            get
            {
                if (Settings.AllowFeature_PredefinedParams)
                    return true;

                return false;
            }
        }

        public void ValidateParams()
        {
            if (!Settings.AllowFeature_PredefinedParams)
            {
                return;
            }

            // Values are checked before the count, so an invalid value is reported ahead of a
            // missing parameter.
            foreach (var param in Instance._predefinedParams)
            {
                param.Value.ValidateValue();
            }
            // Add rejects unknown names and Dictionary.Add rejects duplicates, so fewer than three
            // entries means at least one known parameter was never added.
            if (Instance._predefinedParams.Count < 3)
            {
                throw new InvalidPredefinedParamException(Strings.PredefinedParams_MissingParamsException);
            }
        }

        public void Add(string paramName, string paramValue, bool readParamValueFromNonExistingKey)
        {
            // Values of every kind are trimmed and lowercased, directory paths included.
            // readParamValueFromNonExistingKey is stored as SkipUi.
            string paramValueValidated = paramValue.Trim().ToLower();
            PredefinedParamData predefinedParamData;

            switch (paramName.ToLower())
            {
                case ParamNameBackupDirPath: predefinedParamData = new PredefinedParamBackupDirPath(){ ParamName = paramName.ToLower(), ParamValue = paramValueValidated, SkipUi = readParamValueFromNonExistingKey };
                    break;
                case ParamNameCollect: predefinedParamData = new PredefinedParamSelectedContentTypes(){ ParamName = paramName.ToLower(), ParamValue = paramValueValidated, SkipUi = readParamValueFromNonExistingKey }; 
                    break;
                case ParamNameReportFileName: predefinedParamData = new PredefinedParamReportFileNamePath(){ ParamName = paramName.ToLower(), ParamValue = paramValueValidated, SkipUi = readParamValueFromNonExistingKey }; 
                    break;
                default: 
                    throw new InvalidPredefinedParamException(String.Format("Unknown param key {0}", paramName));
            }
            // Adding the same name twice, in any letter case, throws ArgumentException from the
            // dictionary.
            _predefinedParams.Add(paramName.ToLower(), predefinedParamData);
        }

        public PredefinedParamData Get(string paramName)
        {
            // The lookup uses the name as given, so callers should pass the lowercase constants;
            // an absent key throws KeyNotFoundException.
            return _predefinedParams[paramName];
        }

        public EMemoryContentMask PredefinedContentTypes()
        {
            // Throws KeyNotFoundException if /collect was never added, and GetContentMask throws
            // if its value is neither text nor all.
            var paramSelectedContentTypes = (PredefinedParamSelectedContentTypes) _predefinedParams[ParamNameCollect];
            return paramSelectedContentTypes.ContentMask;
        }
    }
}
