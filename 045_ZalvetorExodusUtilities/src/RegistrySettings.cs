/*
 * Settings kept in the Windows registry (Mono emulates it in files). The program's own state is
 * kept per user under HKCU\Software\Zalvetor\Exodus; the versions and keys written by installers
 * are read from HKLM. A value that is missing reads as its default.
 */
using System;
using System.Globalization;
using Microsoft.Win32;

namespace Zalvetor.Exodus.Utilities
{
    public static class RegistrySettings
    {
        public const string ExodusKeyPath = @"Software\Zalvetor\Exodus";
        private const string UfedAnalyzerUninstallKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\UFED Physical Analyzer";
        private const string LicenseHackValue = "IgnoreLicenseCheck";

        public enum iOSEULAStateVal
        {
            NotDisplayed = 0,
            Accepted = 1,
            AcceptedinLoader = 2,
            Declined = 3,
        }

        /// <summary>
        /// State of the iTunes EULA; null until the loader or the program has stored one.
        /// </summary>
        public static iOSEULAStateVal? iOSEULAState
        {
            get
            {
                object value = ReadUser("iOSEULAState");
                if (value == null)
                    return null;
                return (iOSEULAStateVal)Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            set
            {
                if (value == null)
                    DeleteUser("iOSEULAState");
                else
                    WriteUser("iOSEULAState", (int)value.Value, RegistryValueKind.DWord);
            }
        }

        public static DateTime SMARTDriveCheckLastDate
        {
            get { return ReadDate("SMARTDriveCheckLastDate"); }
            set { WriteDate("SMARTDriveCheckLastDate", value); }
        }

        public static DateTime LastLicenseRenewalAttemptDate
        {
            get { return ReadDate("LastLicenseRenewalAttemptDate"); }
            set { WriteDate("LastLicenseRenewalAttemptDate", value); }
        }

        public static string TinyImageVersion
        {
            get { return ReadMachine(ExodusKeyPath, "TinyImageVersion") as string ?? string.Empty; }
        }

        public static Version PspVersion
        {
            get { return ReadVersion("PspVersion"); }
        }

        public static Version DiagPackVersion
        {
            get { return ReadVersion("DiagPackVersion"); }
        }

        public static bool UfedAnalyzerUninstallKeyExists
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(UfedAnalyzerUninstallKeyPath))
                    return key != null;
            }
        }

        /// <summary>
        /// The licence check is never skipped: a registry value cannot turn it off.
        /// </summary>
        public static bool ShouldIgnoreLicenseCheck
        {
            get { return false; }
        }

        /// <summary>
        /// Removes a value left in the registry to skip the licence check.
        /// </summary>
        public static void DeleteLicenseHack()
        {
            DeleteUser(LicenseHackValue);
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(ExodusKeyPath, true))
                {
                    if (key != null)
                        key.DeleteValue(LicenseHackValue, false);
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        private static Version ReadVersion(string name)
        {
            Version version;
            return Version.TryParse(ReadMachine(ExodusKeyPath, name) as string, out version) ? version : new Version(0, 0, 0, 0);
        }

        private static DateTime ReadDate(string name)
        {
            DateTime date;
            return DateTime.TryParse(ReadUser(name) as string, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date)
                ? date
                : DateTime.MinValue;
        }

        private static void WriteDate(string name, DateTime value)
        {
            WriteUser(name, value.ToString("o", CultureInfo.InvariantCulture), RegistryValueKind.String);
        }

        private static object ReadUser(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(ExodusKeyPath))
                return key == null ? null : key.GetValue(name);
        }

        private static void WriteUser(string name, object value, RegistryValueKind kind)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(ExodusKeyPath))
                key.SetValue(name, value, kind);
        }

        private static void DeleteUser(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(ExodusKeyPath, true))
            {
                if (key != null)
                    key.DeleteValue(name, false);
            }
        }

        private static object ReadMachine(string path, string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(path))
                return key == null ? null : key.GetValue(name);
        }
    }
}
