/*
 * Exposes typed static accessors over sections of the shared INI data held by DataSource.IniFile:
 * regions, operators, channel tracing, feature switches and date, time and time zone formats. Each
 * getter reads the INI afresh on every access, so nothing is cached here. Most setters only change
 * the loaded INI. The reporting client and the two channel trace paths also call Save at once.
 * Many accessors wrap INI failures in ApplicationException, with the original exception kept as
 * the inner exception.
 */
using System;
using Exodus.Connector;
using Exodus.Types.ConfigurationEnums;

namespace Exodus.Configuration
{
    public static class GenesisSettings
    {
        /// <summary>
        /// The first entry of the VersionRegions list, or null when the list is empty.
        /// </summary>
        public static string Region { get { return FirstOrNull(VersionRegions); } }
        /// <summary>
        /// Every region after the first. For "EU,US,AS", Region is "EU" and this returns
        /// ["US","AS"]. A list of zero or one entries gives an empty array.
        /// </summary>
        public static string[] AdditionalRegions
        {
            get
            {
                string[] v = VersionRegions;
                if (v.Length < 2) return new string[0];
                
                string[] reg = new string[v.Length - 1];
                Array.Copy(v, 1, reg, 0, reg.Length);
                return reg;
            }
        }

        private const string SectionSelectOperatorState = "SelectOperatorState";
        private static string[] VersionRegions { get { return GetCommaList(SectionSelectOperatorState, "VersionRegions"); } }

        public static string DefaultSourceOperator { get { return FirstOrNull(SourceOperators); } }
        public static string DefaultTargetOperator { get { return FirstOrNull(TargetOperators); } }
        public static string GetDefaultOperatorBySide(Types.Side side)
        {
            switch (side)
            {
                case Types.Side.Source:
                    return DefaultSourceOperator;
                case Types.Side.Target:
                    return DefaultTargetOperator;
                default:
                    throw new ArgumentOutOfRangeException("side");
            }
        }
        
        public static string[] SourceOperators { get { return GetCommaList(SectionSelectOperatorState, "SourceOperators"); } }
        public static string[] TargetOperators { get { return GetCommaList(SectionSelectOperatorState, "TargetOperators"); } }

        private static readonly char[] CommaSplit = new[] { ',' };
        /// <summary>
        /// RemoveEmptyEntries drops blanks but nothing is trimmed. "A,,B" gives ["A","B"], while
        /// "A, B" gives "A" and " B" with its leading space, which would not equal "B" in
        /// ListIntersects.
        /// </summary>
        private static string[] GetCommaList(string sectionName, string parameterName)
        {
            return DataSource.IniFile.GetString(sectionName, parameterName)
                             .Split(CommaSplit, StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// Turns an empty array into null, which is what Region and the default operator properties
        /// return when the INI list is empty.
        /// </summary>
        private static T FirstOrNull<T>(T[] array) where T : class
        {
            return (array.Length > 0) ? array[0] : null;
        }

        /// <summary>
        /// "ALL" acts as a wildcard on either side, and comparison is exact and case-sensitive.
        /// ["A","B"] against ["C","ALL"] is true, ["A"] against ["B"] is false, and an empty list1
        /// is false even when list2 holds "ALL", because the outer loop never runs. A null list
        /// also gives false.
        /// </summary>
        public static bool ListIntersects(string[] list1, string[] list2)
        {
            if (list1 == null || list2 == null)
            {
                return false;
            }

            foreach (string item1 in list1)
            {
                if (item1 == "ALL")
                {
                    return true;
                }
                foreach (string item2 in list2)
                {
                    if ((item1 == item2) || (item2 == "ALL"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The version string is split on single spaces, and only exactly two parts are accepted.
        /// "7.2 Retail" gives "Retail". "7.2" or "7.2 Retail X" gives an empty string.
        /// </summary>
        public static string Customer
        {
            get
            {
                string[] items = GenesisIni.SoftwareVersion.Split(' ');
                if (items.Length != 2)
                {
                    return string.Empty;
                }
                else
                {
                    return items[1];
                }
            }
        }

        /// <summary>
        /// Only a stored value of exactly 1 selects PhoneAnalyzer; 0 or any other number selects
        /// the other client.
        /// </summary>
        public static ReportingClientApp ReportingClientApplication
        {
            get
            {
                uint logicalBackup = DataSource.IniFile.GetDWORD("Configuration", "EnablePaLogicalBackup");
                bool usePALogicalBackup = (logicalBackup == 1);
                
                if (usePALogicalBackup) return ReportingClientApp.PhoneAnalyzer;
                else return ReportingClientApp.ZalvetorUFED;
            }
        }

        /// <summary>
        /// Saves the INI immediately, so the choice persists without any further call.
        /// </summary>
        public static void SetReportingClientApplication(uint usePAClient)
        {
            DataSource.IniFile.SetDWORD("Configuration", "EnablePaLogicalBackup", usePAClient);
            DataSource.IniFile.Save();
        }

        /// <summary>
        /// Both trace path setters save the INI immediately after writing.
        /// </summary>
        public static string ChannelTraceDevicePath
        {
            get
            {
                return DataSource.IniFile.GetString("Configuration", "ChannelTraceDevicePath");
            }
            set
            {
                DataSource.IniFile.SetString("Configuration", "ChannelTraceDevicePath", value);
                DataSource.IniFile.Save();
            }
        }

        public static string ChannelTraceDirectPath
        {
            get
            {
                return DataSource.IniFile.GetString("Configuration", "ChannelTraceDirectPath");
            }
            set
            {
                DataSource.IniFile.SetString("Configuration", "ChannelTraceDirectPath", value);
                DataSource.IniFile.Save();
            }
        }

        /// <summary>
        /// Trace every phone/cable or disable.
        /// </summary>
        public static USBChannelTraceState USBChannelTrace
        {
            get
            {
                int value;
                // A missing or non-numeric value throws ArgumentOutOfRangeException, as does any
                // number other than 0, 1 or 2.
                if (int.TryParse(DataSource.IniFile.GetString("Configuration", "EnableChannelTrace"), out value))
                {
                    switch (value)
                    {
                        case 0:
                            return USBChannelTraceState.Disabled;
                        // Value 1 is still accepted on read and maps to the same state as 2. The
                        // setter writes the enum's numeric value, so Blocking is stored back as 2.
                        case 1: // deprecated
                            return USBChannelTraceState.Blocking;
                        case 2:
                            return USBChannelTraceState.Blocking;
                        default:
                            throw new ArgumentOutOfRangeException("[Configuration][EnableChannelTrace]");
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("[Configuration][EnableChannelTrace]");
                }
            }
            set
            {
                try
                {
                    // The enum's numeric value (0 or 2) is stored as text, matching what the
                    // getter parses.
                    string val = ((int)value).ToString();
                    DataSource.IniFile.SetString("Configuration", "EnableChannelTrace", val);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableChannelTrace] set exception", ex);
                }
            }
        }

        /// <summary>
        /// This and the following switches share one pattern: GetDWORD with default 0, any non-zero
        /// value reads as true, and writes store 1 or 0. Errors in either direction are wrapped in
        /// ApplicationException.
        /// </summary>
        public static bool EnableAndroidOverwriteAll
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "EnableAndroidOverwriteAll", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableAndroidOverwriteAll] set exception", ex);
                }
            }
            set
            {
                try
                {
                    uint newVal = (value == true) ? (uint)1 : (uint)0;
                    DataSource.IniFile.SetDWORD("Configuration", "EnableAndroidOverwriteAll", newVal);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableAndroidOverwriteAll] set exception", ex);
                }
            }
        }

        public static bool EnableOverwriteInSyncPhone
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "EnableOverwriteInSyncPhone", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableOverwriteInSyncPhone] set exception", ex);
                }
            }
            set
            {
                try
                {
                    uint newVal = (value == true) ? (uint)1 : (uint)0;
                    DataSource.IniFile.SetDWORD("Configuration", "EnableOverwriteInSyncPhone", newVal);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableOverwriteInSyncPhone] set exception", ex);
                }
            }
        }

        /// <summary>
        /// Clean mode. INI parameter represents filter mode, 1 = ON. Removes personal content, does not delete the existing content.
        /// </summary>
        public static bool EnableFilterUserContent
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "EnableFilterUserContent", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableFilterUserContent] set exception", ex);
                }
            }
            set
            {
                try
                {
                    uint newVal = (value == true) ? (uint)1 : (uint)0;
                    DataSource.IniFile.SetDWORD("Configuration", "EnableFilterUserContent", newVal);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableFilterUserContent] set exception", ex);
                }
            }
        }

        public static bool SetLastNameFirst
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "SetLastNameFirst", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][SetLastNameFirst] set exception", ex);
                }
            }
            set
            {
                try
                {
                    uint newVal = (value == true) ? (uint)1 : (uint)0;
                    DataSource.IniFile.SetDWORD("Configuration", "SetLastNameFirst", newVal);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][SetLastNameFirst] set exception", ex);
                }
            }
        }

        public static bool EnableFixedNumbers
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "EnableFixedNumbers", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableFixedNumbers] get exception", ex);
                }
            }
            set
            {
                try
                {
                    DataSource.IniFile.SetDWORD("Configuration", "EnableFixedNumbers", (value ? (uint)1 : (uint)0));
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnableFixedNumbers] set exception", ex);
                }
            }
        }

        /// <summary>
        /// Read-only: this class offers no setter, so the flag can only be changed in the INI
        /// itself.
        /// </summary>
        public static bool Changeable_PrefixChange
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "Changeable_PrefixChange", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][Changeable_PrefixChange] get exception", ex);
                }
            }
        }
        
        public static bool EnablePrefixChange
        {
            get
            {
                try
                {
                    return DataSource.IniFile.GetDWORD("Configuration", "EnablePrefixChange", 0) != 0;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnablePrefixChange] get exception", ex);
                }
            }
            set
            {
                try
                {
                    DataSource.IniFile.SetDWORD("Configuration", "EnablePrefixChange", (value ? (uint)1 : (uint)0));
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Configuration][EnablePrefixChange] set exception", ex);
                }
            }
        }

        public static string DateFormat
        {
            get
            {
                // Falls back to "YMD" when the key has no value.
                return DataSource.IniFile.GetString("UserInterface", "DateFormat(STRING)", "YMD");
            }
            set
            {
                try
                {
                    DataSource.IniFile.SetString("UserInterface", "DateFormat(STRING)", value);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[UserInterface][DateFormat(STRING)] set exception", ex);
                }
            }
        }

        public static int TimeFormat
        {
            get
            {
                return (int)DataSource.IniFile.GetDWORD("UserInterface", "TimeFormat(DWORD)");
            }
            set
            {
                try
                {
                    // Only 12 and 24 are stored. Any other value raises an ArgumentException
                    // inside the try, which the catch wraps, so callers receive an
                    // ApplicationException whose inner exception is that ArgumentException.
                    switch (value)
                    {
                        case 12:
                        case 24:
                            {
                                DataSource.IniFile.SetDWORD("UserInterface", "TimeFormat(DWORD)", (uint)value);
                                break;
                            }
                        default:
                            throw new System.ArgumentException("TimeFormat value can be only 12 or 24 and not " + value);
                    }
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[UserInterface][TimeFormat(DWORD)] set exception", ex);
                }
            }
        }

        public static string TimeZone
        {
            get
            {
                return DataSource.IniFile.GetString("Miscellaneous", "TimeZone");
            }
            set
            {
                try
                {
                    DataSource.IniFile.SetString("Miscellaneous", "TimeZone", value);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Miscellaneous][TimeZone] set exception", ex);
                }
            }
        }

        public static int? TimeZoneOffset
        {
            get
            {
                // Returns null both when the key is absent and when its text is not an integer.
                // Example: "120" gives 120, while "" or "abc" gives null.
                string timeOffset = DataSource.IniFile.GetString("Miscellaneous", "TimeZoneOffset");
                if (timeOffset == null) {
                    return null;
                }

                int intTimeOffset;
                if (Int32.TryParse(timeOffset, out intTimeOffset)) {
                    return intTimeOffset;
                }
                else {
                    return null;
                }
            }
            set
            {
                try
                {
                    // Null is written as an empty string, which the getter's TryParse rejects, so
                    // setting null reads back as null.
                    DataSource.IniFile.SetString("Miscellaneous", "TimeZoneOffset", value.HasValue ? value.Value.ToString() : string.Empty);
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Miscellaneous][TimeZoneOffset] set exception", ex);
                }
            }
        }

        public static bool DaylightOffset
        {
            get
            {
                try
                {

                    // Only the exact text "60" means true, and "0", an empty string or any other
                    // text means false. The setter writes only "60" or "0".
                    return (DataSource.IniFile.GetString("Miscellaneous", "DaylightOffset", "") == "60");
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Miscellaneous][DaylightOffset] set exception", ex);
                }
            }
            set
            {
                try
                {
                    DataSource.IniFile.SetString("Miscellaneous", "DaylightOffset", (value ? "60" : "0"));
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("[Miscellaneous][DaylightOffset] set exception", ex);
                }
            }
        }

        /// <summary>
        /// The member values equal the numbers stored in EnableChannelTrace. There is no member for
        /// 1, which the getter folds into Blocking.
        /// </summary>
        public enum USBChannelTraceState
        {
            Disabled = 0,
            Blocking = 2
        }
    }
}
