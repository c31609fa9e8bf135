/*
 * Named settings of genesis.ini (DataSource.IniFile): the interface and report languages, the
 * operators offered on each side, the shop this unit belongs to, the reports server and the
 * versions of the installed software. Each setter writes the value and saves the file.
 */
using System.Reflection;

namespace Exodus.Connector
{
    public static class GenesisIni
    {
        private const string VersionsSection = "Versions";

        private static IniFile Ini
        {
            get { return DataSource.IniFile; }
        }

        private static void Set(string section, string key, string value)
        {
            Ini.SetString(section, key, value);
            Ini.Save();
        }

        private static void Set(string section, string key, uint value)
        {
            Ini.SetDWORD(section, key, value);
            Ini.Save();
        }

        public static string ReportsServerName
        {
            get { return Ini.GetString("Reports", "ServerName"); }
        }

        /// <summary>"version customer"; the version of the running program when the file names none.</summary>
        public static string SoftwareVersion
        {
            get
            {
                string version = Ini.GetString(VersionsSection, "SoftwareVersion");
                if (version.Length > 0)
                    return version;
                Assembly program = Assembly.GetEntryAssembly() ?? typeof(GenesisIni).Assembly;
                return program.GetName().Version.ToString();
            }
        }

        public static string PspVersion
        {
            get { return Ini.GetString(VersionsSection, "PspVersion"); }
        }

        public static string DiagPackageVersion
        {
            get { return Ini.GetString(VersionsSection, "DiagPackageVersion"); }
        }

        public static class UserInterface
        {
            private const string Section = "UserInterface";

            /// <summary>The engine's number of the interface language.</summary>
            public static int LanguageId
            {
                get { return (int)Ini.GetDWORD(Section, "LanguageId"); }
                set { Set(Section, "LanguageId", (uint)value); }
            }

            /// <summary>The language of extraction reports (also read by the reports settings as UFEDReportLanguageId).</summary>
            public static DataSource.ReportLanguageId UfedReportLanguageId
            {
                get { return (DataSource.ReportLanguageId)Ini.GetDWORD(Section, "UFEDReportLanguageId"); }
                set { Set(Section, "UFEDReportLanguageId", (uint)value); }
            }
        }

        /// <summary>Comma lists of the operators offered for the source and the target phone.</summary>
        public static class OperatorSelection
        {
            private const string Section = "SelectOperatorState";

            public static string SourceOperators
            {
                get { return Ini.GetString(Section, "SourceOperators"); }
            }

            public static string TargetOperators
            {
                get { return Ini.GetString(Section, "TargetOperators"); }
            }
        }

        public static class LocalShopData
        {
            private const string Section = "LocalShopData";

            public static string ShopName
            {
                get { return Ini.GetString(Section, "ShopName"); }
                set { Set(Section, "ShopName", value); }
            }

            public static string ShopID
            {
                get { return Ini.GetString(Section, "ShopID"); }
                set { Set(Section, "ShopID", value); }
            }

            public static string ShopAddress
            {
                get { return Ini.GetString(Section, "ShopAddress"); }
                set { Set(Section, "ShopAddress", value); }
            }

            /// <summary>Character sets (a user-text mask) the shop code may use.</summary>
            public static int ShopIDMask
            {
                get { return (int)Ini.GetDWORD(Section, "ShopIDMask"); }
            }

            public static int ShopIDLenMin
            {
                get { return (int)Ini.GetDWORD(Section, "ShopIDLenMin"); }
            }

            public static int ShopIDLenMax
            {
                get { return (int)Ini.GetDWORD(Section, "ShopIDLenMax"); }
            }

            /// <summary>Characters the shop code may use beyond those of the mask.</summary>
            public static string ShopIDCharset
            {
                get { return Ini.GetString(Section, "ShopIDCharset"); }
            }
        }
    }
}
