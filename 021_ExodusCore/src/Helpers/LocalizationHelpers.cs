using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Exodus.Connector;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Turns the language ids of genesis.ini (the user-interface and report languages, Windows
    /// locale ids; 0 is the base language, English) into cultures and back.
    /// </summary>
    public static class LocalizationHelpers
    {
        private const string BaseLanguageName = "en-US";

        public static CultureInfo ToCultureInfo(this int languageId)
        {
            if (languageId <= 0)
            {
                return CultureInfo.GetCultureInfo(BaseLanguageName);
            }
            try
            {
                return CultureInfo.GetCultureInfo(languageId);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.GetCultureInfo(BaseLanguageName);
            }
        }

        public static CultureInfo ToCultureInfo(DataSource.ReportLanguageId reportLanguageId)
        {
            return ToCultureInfo((int)reportLanguageId);
        }

        public static int ToUme36UiLanguageId(CultureInfo cultureInfo)
        {
            return cultureInfo.LCID;
        }

        public static DataSource.ReportLanguageId ToUme36ReportLanguageId(this CultureInfo cultureInfo)
        {
            return (DataSource.ReportLanguageId)cultureInfo.LCID;
        }

        /// <summary>The cultures of the given culture names (such as "de-DE"); unknown names are left out.</summary>
        public static IEnumerable<CultureInfo> GetCultureInfoCollection(StringCollection cultureNames)
        {
            var cultures = new List<CultureInfo>();
            foreach (string name in (cultureNames ?? new StringCollection()).Cast<string>())
            {
                try
                {
                    cultures.Add(CultureInfo.GetCultureInfo(name));
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return cultures;
        }
    }
}
