/*
 * Gives static, typed access to transfer statistics, each addressed by three StatIndex keys and
 * read as a string from whichever provider is active. The static constructor creates a
 * GenesisStatistics source and a CachedStatisticsManager, then starts on the Genesis source. The
 * Switch methods swap the one shared provider for all callers, while SaveCache and CleanCache act
 * on the cached manager whichever provider is active. The numeric and enum getters map empty,
 * unparsable or undefined text to null, false or a default. GetDateTime maps only empty text to
 * null and otherwise relies on ParseExact.
 */
using Exodus.Types;

namespace Exodus.Core.Helpers.StatisticsCaching
{
    public static class Stats
    {
        private static readonly CachedStatisticsManager CachedStatisticsManager;
        private static readonly GenesisStatistics GenesisStatistics;

        /// <summary>
        /// Shared by every getter and replaced only by the two Switch methods, so a switch affects
        /// all later reads in the process.
        /// </summary>
        private static IStatisticsSourceProvider _statisticsSourceProvider;
        
        static Stats()
        {
            GenesisStatistics = new GenesisStatistics();
            CachedStatisticsManager = new CachedStatisticsManager();
            SwitchToGenesisStatistics();
        }

        public static void SwitchToGenesisStatistics()
        {
            _statisticsSourceProvider = GenesisStatistics;
        }

        public static void SwitchToCachedStatisticsManager()
        {
            _statisticsSourceProvider = CachedStatisticsManager;
        }

        public static void SaveCache()
        {
            CachedStatisticsManager.Cache();
        }

        public static void CleanCache()
        {
            CachedStatisticsManager.Clean();
        }

        public static bool SelectContentType(StatIndex contentType, TransferSetup transferSetup = null)
        {
            return _statisticsSourceProvider.SelectContentType(contentType, transferSetup);
        }


        public static string GetString(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            return _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
        }

        /// <summary>
        /// Returns null for empty text or anything ulong.TryParse rejects, such as "-1" or "12a";
        /// "42" gives 42.
        /// </summary>
        public static ulong? GetUInt64(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            string stringValue = _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
            if (string.IsNullOrEmpty(stringValue))
                return null;

            ulong ulongValue;
            if (!ulong.TryParse(stringValue, out ulongValue))
                return null;

            return ulongValue;
        }

        /// <summary>
        /// Parses the same way as the nullable overload but substitutes defaultValue on empty or
        /// unparsable text. For example, "" with a default of 7 yields 7.
        /// </summary>
        public static ulong GetUInt64(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3, ulong defaultValue)
        {
            string stringValue = _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
            if (string.IsNullOrEmpty(stringValue))
                return defaultValue;

            ulong ulongValue;
            if (!ulong.TryParse(stringValue, out ulongValue))
                return defaultValue;

            return ulongValue;
        }

        public static bool GetBool(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            // Any nonzero number is true: "5" gives true, while "0", empty text or non-numeric
            // text gives false.
            ulong? intValue = GetUInt64(statIndex1, statIndex2, statIndex3);
            return intValue.HasValue && intValue.Value != 0;
        }

        public static StatStatus? GetStatus(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            string StrValue = _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
            if (string.IsNullOrEmpty(StrValue))
                return null;

            int intValue;
            if (!int.TryParse(StrValue, out intValue))
                return null;

            // A number that parses but matches no StatStatus member yields null rather than an
            // undefined enum value.
            if (!typeof(StatStatus).IsEnumDefined(intValue))
                return null;

            return (StatStatus)intValue;
        }

        public static StatTransferFail GetTransferFail(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            string StrValue = _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
            // Unlike the other enum getters, missing or invalid data maps to
            // StatTransferFail.None, so callers cannot tell missing data from an explicit None.
            if (string.IsNullOrEmpty(StrValue))
                return StatTransferFail.None;

            int intValue;
            if (!int.TryParse(StrValue, out intValue))
                return StatTransferFail.None;

            if (!typeof(StatTransferFail).IsEnumDefined(intValue))
                return StatTransferFail.None;

            return (StatTransferFail)intValue;
        }

        public static StatPhonebookMemory? GetPhonebookMemory(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            string StrValue = _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
            if (string.IsNullOrEmpty(StrValue))
                return null;

            int intValue;
            if (!int.TryParse(StrValue, out intValue))
                return null;

            if (!typeof(StatPhonebookMemory).IsEnumDefined(intValue))
                return null;

            return (StatPhonebookMemory)intValue;
        }


        public static System.TimeSpan? GetTimeSpan(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            // The stored value is a count of seconds: "90" becomes 1 minute 30 seconds.
            ulong? seconds = GetUInt64(statIndex1, statIndex2, statIndex3);
            if (!seconds.HasValue)
                return null;

            return new System.TimeSpan(0, 0, (int)seconds);
        }

        public static System.DateTime? GetDateTime(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            string StrValue = _statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3);
            if (string.IsNullOrEmpty(StrValue))
                return null;

            // The text must match the exact year-month-day hour:minute:second form. The parsed
            // value has an unspecified kind, so ToLocalTime treats it as UTC and shifts it to
            // local time.
            return System.DateTime.ParseExact(StrValue, "yyyy'-'MM'-'dd' 'HH':'mm':'ss", null).ToLocalTime();
        }

        public static bool HasValue(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            // True for any non-empty string, even one the typed getters would reject.
            return !string.IsNullOrEmpty(_statisticsSourceProvider.StatisticsSource(statIndex1, statIndex2, statIndex3));
        }

    }
}
