/*
 * Values kept on the adapter board's EEPROM: the phonebook and multimedia transfer counters, the
 * count of transaction records written, and when the reports server was last tried and last
 * reached. A value the board does not hold reads as null.
 */
using System;
using System.Globalization;
using GenesisEngine;

namespace Exodus.Connector
{
    public static class GenesisEeprom
    {
        private const string TimeFormat = "o";

        public static DateTime? LastUrsSuccess
        {
            get { return ReadTime("LastUrsSuccess"); }
            set { WriteTime("LastUrsSuccess", value); }
        }

        public static DateTime? LastUrsAttempt
        {
            get { return ReadTime("LastUrsAttempt"); }
            set { WriteTime("LastUrsAttempt", value); }
        }

        public static uint? PBCounter
        {
            get { return ReadCounter("PBCounter"); }
        }

        public static uint? MMCounter
        {
            get { return ReadCounter("MMCounter"); }
        }

        public static uint? TransactionCounter
        {
            get { return ReadCounter("TransactionCounter"); }
        }

        public static void ResetCounters()
        {
            AdapterEeprom.Write("PBCounter", "0");
            AdapterEeprom.Write("MMCounter", "0");
        }

        public static void IncreaseTranasctionCounter()
        {
            AdapterEeprom.Write("TransactionCounter", ((TransactionCounter ?? 0) + 1).ToString(CultureInfo.InvariantCulture));
        }

        private static uint? ReadCounter(string cell)
        {
            uint value;
            return uint.TryParse(AdapterEeprom.Read(cell), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (uint?)null;
        }

        private static DateTime? ReadTime(string cell)
        {
            DateTime value;
            return DateTime.TryParseExact(AdapterEeprom.Read(cell), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value)
                ? value : (DateTime?)null;
        }

        private static void WriteTime(string cell, DateTime? value)
        {
            AdapterEeprom.Write(cell, value.HasValue ? value.Value.ToString(TimeFormat, CultureInfo.InvariantCulture) : null);
        }
    }
}
