/*
 * Edits the unit's clock. Initialize loads the current time into a private field that backs Value.
 * Save copies each DateTime component into a Win32 SYSTEMTIME and passes it to SetLocalTime, so
 * the value is applied as local time. The option is hidden on PC hardware.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Exodus.UMETouch.Properties;
using Exodus.Core;
using Exodus.Types;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class SystemTime : ExodusSettings2.SettingsValue<DateTime>
    {
        /// <summary>
        /// Field order and 16-bit width match the Win32 SYSTEMTIME layout, which the call marshals
        /// by position.
        /// </summary>
        public struct SYSTEMTIME
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }

        private DateTime mValue;

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetSystemTime(ref SYSTEMTIME theDateTime);

        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime", SetLastError = true)]
        public static extern bool Win32SetLocalTime(ref SYSTEMTIME sysTime);

        public override DateTime Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override bool Visible
        {
            get { return !HardwareDescriptor.IsPc; }
        }

        public override void Initialize()
        {
            Value = SystemRegionalSettings.GetTime_DateTime();
        }

        public void Save()
        {
            DateTime dateTime = Value;

            // Every component fits in a short, e.g. 14:05:09.250 gives wHour 14, wMinute 5,
            // wSecond 9 and wMilliseconds 250; DayOfWeek casts Sunday as 0 through Saturday as 6.
            SYSTEMTIME sysTime = new SYSTEMTIME()
            {
                wYear = (short)dateTime.Year,
                wMonth = (short)dateTime.Month,
                wDayOfWeek = (short)dateTime.DayOfWeek,
                wDay = (short)dateTime.Day,
                wHour = (short)dateTime.Hour,
                wMinute = (short)dateTime.Minute,
                wSecond = (short)dateTime.Second,
                wMilliseconds = (short)dateTime.Millisecond
            };

            if (!Win32SetLocalTime(ref sysTime))
            {
                // A failed call surfaces the Win32 error code as a Win32Exception.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
