using System;

namespace Nokia.NtaBlockLibrary.Utility
{
    /// <summary>
    /// Parses the text forms of bands, modulations and activity masks that the string-taking block
    /// constructors accept: member names (case ignored; masks as "TS0, TS2") or numbers. Unknown
    /// text throws ArgumentException, which the callers turn into NtaBlockException.
    /// </summary>
    public static class StringConversions
    {
        public static GsmBand Convert(string value)
        {
            return Parse<GsmBand>(value);
        }

        public static GsmTimeSlots ConvertToGsmTimeSlots(string value)
        {
            return Parse<GsmTimeSlots>(value);
        }

        public static LteBand ConvertToLteBand(string value)
        {
            return Parse<LteBand>(value);
        }

        public static LteSubFrames ConvertToLteSubFrames(string value)
        {
            return Parse<LteSubFrames>(value);
        }

        public static TdScdmaBand ConvertToTdScdmaBand(string value)
        {
            return Parse<TdScdmaBand>(value);
        }

        public static TdScdmaModulation ConvertToTdScdmaModulation(string value)
        {
            return Parse<TdScdmaModulation>(value);
        }

        public static TdScdmaTimeSlots ConvertToTdScdmaTimeSlots(string value)
        {
            return Parse<TdScdmaTimeSlots>(value);
        }

        private static T Parse<T>(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            return (T)Enum.Parse(typeof(T), value.Trim(), true);
        }
    }
}
