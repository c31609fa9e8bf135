/*
 * Reads and changes the machine's clock, time zone and regional date and time formats through
 * kernel32 calls. Setters pass a SYSTEMTIME or TimeZoneInformation struct by reference to the
 * Win32 API, and getters fill one and convert it to a DateTime or a format string. Locale patterns
 * come from GetLocaleInfo via GetInfo and are spliced into composite format strings to render the
 * current date or time. GetTimeZones builds its list from .NET TimeZoneInfo data rather than from
 * the API.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
///
///DWORD GetTimeZoneInformation(
///  LPTIME_ZONE_INFORMATION lpTimeZoneInformation
///);
///
///TIME_ZONE_ID_STANDARD:   Returned resulting value: 1 
///TIME_ZONE_ID_DAYLIGHT:   Returned resulting value: 2 
///TIME_ZONE_ID_UNKNOWN:	This value is returned if daylight-saving time is not used in this time zone, 
///                         because the operating system cannot determine the current time zone date. 
namespace Exodus.Types
{
    public class SystemRegionalSettings
    {
        #region Enums
        /// <summary>
        /// Each format has two names for the same value, so _dd_MM_yyyy and DateFormatDD_MM_YYYY
        /// compare equal.
        /// </summary>
        public enum DateFormatType
        {
            _dd_MM_yyyy,
            _MM_dd_yyyy,
            _yyyy_MM_dd,
            DateFormatDD_MM_YYYY = _dd_MM_yyyy,
            DateFormatMM_DD_YYYY = _MM_dd_yyyy,
            DateFormatYYYY_MM_DD = _yyyy_MM_dd
        }

        public enum TimeFormatType
        {
            _12_,
            _24_,
            TimeFormat12HH = _12_,
            TimeFormat24HH = _24_
        }
        #endregion

        #region  Registry Constants
        const int LOCALE_STIMEFORMAT = 0x1003;
        const int LOCALE_SYSTEM_DEFAULT = 0x0800;
        const int LOCAL_SSHORTDATE = 0x1F;
        const UInt32 LOCALE_SYSTEM_DEFAULTGetLocaleInfo = 0x0400;
        #endregion

        #region Kernel Interop

        /// <summary>
        /// SetLastError lets the failure code be read with Marshal.GetLastWin32Error after a false
        /// return.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME st);

        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME st);

        [DllImport("kernel32.dll", EntryPoint = "GetTimeZoneInformation", CharSet = CharSet.Auto)]
        private static extern int GetTimeZoneInformation(out TimeZoneInformation lpTimeZoneInformation);

        [DllImport("kernel32.dll", EntryPoint = "GetLocalTime", CharSet = CharSet.Auto)]
        private static extern int GetLocalTime(out SYSTEMTIME lpTimeZoneInformation);

        [DllImport("kernel32.dll", EntryPoint = "SetTimeZoneInformation", CharSet = CharSet.Auto)]
        private static extern bool SetTimeZoneInformation(ref TimeZoneInformation lpTimeZoneInformation);

        [DllImport("kernel32.dll", EntryPoint = "SetLocaleInfo", CharSet = CharSet.Auto)]
        private static extern bool SetLocaleInfo(int LOCALE_SYSTEM_DEFAULT, int LOCALE_SSHORTDATE, string lpLCData);
        #endregion

        #region ++ GetLocaleInfo ++
        [DllImport("kernel32.dll", EntryPoint = "GetLocaleInfo")]
        private static extern Int32 GetLocaleInfo(UInt32 Locale, UInt32 LCType, [Out] System.Text.StringBuilder lpLCData,
                                                  Int32 cchData);
        #endregion

        /// <summary>
        /// Sequential layout with Unicode strings matches the Win32 structure. ByValTStr with
        /// SizeConst 32 embeds each name as a fixed 32-character field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TimeZoneInformation
        {
            /// <summary>
            /// Minutes added to local time to get UTC, which is why GetTimeZones flips the sign of
            /// the .NET offset.
            /// </summary>
            public Int32 bias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string standardName;

            /// <summary>
            /// Private and never assigned in this class, so zones built by GetTimeZones keep
            /// default transition dates.
            /// </summary>
            SYSTEMTIME standardDate;

            public Int32 standardBias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string daylightName;

            SYSTEMTIME daylightDate;

            public Int32 daylightBias;
        }

        #region Structs

        // see: http://msdn.microsoft.com/en-us/library/windows/desktop/ms724950(v=vs.85).aspx
        public struct SYSTEMTIME
        {
            /// <summary>
            /// Field order and 16-bit sizes mirror the Win32 SYSTEMTIME layout, and a struct's
            /// default sequential layout keeps that order when marshaled.
            /// </summary>
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }
        #endregion

        /// <summary>
        /// Sets the local clock to the given date and time, to the second. Milliseconds stay zero
        /// and the day of week is not filled in. A failed call throws Win32Exception carrying the
        /// error code captured through SetLastError.
        /// </summary>
        public static void SetSystemDateTime(DateTime pSystemDateTime)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            st.wYear = (short)pSystemDateTime.Year;
            st.wMonth = (short)pSystemDateTime.Month;
            st.wDay = (short)pSystemDateTime.Day;
            st.wHour = (short)pSystemDateTime.Hour;
            st.wMinute = (short)pSystemDateTime.Minute;
            st.wSecond = (short)pSystemDateTime.Second;

            if (!SetLocalTime(ref st))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        public static bool SetTimeZone(TimeZoneInformation tzi)
        {
            return SetTimeZoneInformation(ref tzi);
        }

        public static int GetTimeZone(out TimeZoneInformation tzi)
        {
            return GetTimeZoneInformation(out tzi);

            // Return Value:
            // TIME_ZONE_ID_DAYLIGHT = 2 - current local time signs with daylight saving time naming CE Europe
            // TIME_ZONE_ID_STANDARD = 1 - current local time ... naming WET
            // TIME_ZONE_ID_UNKNOWN  = 0 - failed check time zone information
        }

        /// <summary>
        /// Keys zones by display name and sets only the names and the bias, so a base offset of
        /// +02:00 becomes a bias of -120. Adding a duplicate display name would throw
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        public static Dictionary<string, TimeZoneInformation> GetTimeZones()
        {
            Dictionary<string, TimeZoneInformation> tzis = new Dictionary<string, TimeZoneInformation>();
            System.Collections.ObjectModel.ReadOnlyCollection<TimeZoneInfo> all_tzis = TimeZoneInfo.GetSystemTimeZones();
            foreach (TimeZoneInfo item in all_tzis)
            {
                TimeZoneInformation tzi = new TimeZoneInformation();
                tzi.standardName = item.StandardName;
                tzi.daylightName = item.DaylightName;
                tzi.bias = -(int)(item.BaseUtcOffset.TotalMinutes);
                tzis.Add(item.DisplayName, tzi);
            }

            // sort dictionary by utc offset length
            var SortedTimeZones = from keyValue in tzis orderby keyValue.Value.bias ascending select keyValue;
            // Rebuilt in ascending bias order, so for example bias -720 (UTC+12) comes before 0,
            // which comes before 300 (UTC-05).
            Dictionary<string, TimeZoneInformation> returnValueTZIS = new Dictionary<string, TimeZoneInformation>();
            foreach (var entry in SortedTimeZones)
            {
                returnValueTZIS.Add(entry.Key, entry.Value);
            }
            return (returnValueTZIS);
        }

        /// <summary>
        /// Writes the system-default time pattern. The 12-hour choice maps to "hh:mm:ss tt", and
        /// any other value maps to the 24-hour "HH:mm:ss".
        /// </summary>
        public static void SetTimeFormat(TimeFormatType pTimeFormat)
        {
            if (pTimeFormat == TimeFormatType._12_)
            {
                SetLocaleInfo(LOCALE_SYSTEM_DEFAULT, LOCALE_STIMEFORMAT, "hh:mm:ss tt");
            }
            else
            {
                SetLocaleInfo(LOCALE_SYSTEM_DEFAULT, LOCALE_STIMEFORMAT, "HH:mm:ss");
            }
        }

        public static string GetTimeFormat()
        {
            string sFormat = GetInfo(LOCALE_STIMEFORMAT);
            return (sFormat.ToString());
        }

        public static string GetDateFormat()
        {
            return GetInfo(LOCAL_SSHORTDATE);
        }

        /// <summary>
        /// Splices the locale pattern into a composite format, so "dd/MM/yyyy" becomes
        /// "{0:dd/MM/yyyy}", then formats today's date read from GetLocalTime. In .NET formats "/"
        /// is replaced by the current culture's date separator.
        /// </summary>
        public static string GetDate()
        {
            string sFormat = GetDateFormat();
            return (String.Format("{0:" + sFormat + "}", GetTime_DateTime().Date));
        }

        /// <summary>
        /// Works like GetDate but with the time pattern, so "HH:mm:ss" gives "{0:HH:mm:ss}",
        /// applied to the current local time.
        /// </summary>
        public static string GetTime()
        {
            string sFormat = GetTimeFormat();
            string sDateFormat = "{0:" + sFormat + "}";
            SystemRegionalSettings.SYSTEMTIME Systemtime = new SYSTEMTIME();
            GetLocalTime(out Systemtime);
            DateTime st = new DateTime(Systemtime.wYear, Systemtime.wMonth, Systemtime.wDay,
                Systemtime.wHour, Systemtime.wMinute, Systemtime.wSecond, Systemtime.wMilliseconds);
            return String.Format(sDateFormat, st);
        }

        /// <summary>
        /// Converts the Win32 local time to a DateTime of unspecified kind, keeping the
        /// milliseconds.
        /// </summary>
        public static DateTime GetTime_DateTime()
        {
            SystemRegionalSettings.SYSTEMTIME Systemtime = new SYSTEMTIME();
            GetLocalTime(out Systemtime);
            return new DateTime(Systemtime.wYear, Systemtime.wMonth, Systemtime.wDay,
                Systemtime.wHour, Systemtime.wMinute, Systemtime.wSecond, Systemtime.wMilliseconds);
        }

        /// <summary>
        /// Each branch writes its pattern to the system-default short-date setting, and only one
        /// branch can match. The result of the trailing GetTimeZones call is not used.
        /// </summary>
        public static void SetDateFormat(DateFormatType pDateFormat)
        {
            if (pDateFormat == DateFormatType._dd_MM_yyyy)
            {
                SetLocaleInfo(LOCALE_SYSTEM_DEFAULT, LOCAL_SSHORTDATE, "dd/MM/yyyy");
            }

            if (pDateFormat == DateFormatType._MM_dd_yyyy)
            {
                SetLocaleInfo(LOCALE_SYSTEM_DEFAULT, LOCAL_SSHORTDATE, "MM/dd/yyyy");
            }

            if (pDateFormat == DateFormatType._yyyy_MM_dd)
            {
                SetLocaleInfo(LOCALE_SYSTEM_DEFAULT, LOCAL_SSHORTDATE, "yyyy/MM/dd");
            }

            GetTimeZones();
        }

        /// <summary>
        /// GetLocaleInfo returns a character count that includes the terminating null, so Substring
        /// drops that last character: a return of 9 for "HH:mm:ss" keeps 8. A return of zero yields
        /// an empty string.
        /// </summary>
        private static string GetInfo(uint lInfo)
        {
            StringBuilder sBuilder = new StringBuilder(256);
            var iRetVal = GetLocaleInfo(LOCALE_SYSTEM_DEFAULTGetLocaleInfo, lInfo, sBuilder, sBuilder.Capacity);

            if (iRetVal > 0)
            {
                var tmpVal = sBuilder.ToString().Substring(0, iRetVal - 1);
                return (tmpVal);
            }
            return string.Empty;
        }
    }
}
