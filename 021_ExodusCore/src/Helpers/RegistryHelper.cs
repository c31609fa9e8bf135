/*
 * Reads, writes and deletes Windows registry values, using HKEY_LOCAL_MACHINE when no root key is
 * given, and reads a license hash from the current user hive. Reads and writes both open the key
 * through TryCreateKey, which uses CreateSubKey, so a missing key is created rather than reported.
 * Failures there are logged and turned into a false result. The application key path depends on
 * IsX64Architecture, which selects the Wow6432Node path on 64-bit processors.
 */
using Microsoft.Win32;
using System;
using System.Reflection;
using log4net;

namespace Exodus.Core.Helpers
{
    public static class RegistryHelper
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static RegistryKey DefaultRegistryKey = Registry.LocalMachine;

        public static bool IsX64Architecture()
        {
            var PAMod = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            // The match must come after the first character. "AMD64" gives index 3 and true, "x86"
            // gives -1 and false, and a null or empty variable gives false.
            return !String.IsNullOrEmpty(PAMod) && (PAMod.IndexOf("64", StringComparison.Ordinal) > 0);
        }

        public static bool TryGetRegValue(string keyPath, string valueName, out object regValue)
        {
            return TryGetRegValue(DefaultRegistryKey, keyPath, valueName,  out regValue);
        }

        public static bool TryGetRegValue(RegistryKey registryKey, string keyPath, string valueName, out object regValue)
        {
            regValue = null;
            RegistryKey regKey;
            if (!TryCreateKey(registryKey, keyPath, RegistryKeyPermissionCheck.ReadSubTree, out regKey))
            {
                return false;
            }
            using (regKey)
            {
                regValue = regKey.GetValue(valueName);
            }
            // GetValue yields null when the value name is absent, so a missing value and a failed
            // key open both return false.
            if (regValue == null) return false;

            return true;
        }

        public static bool TryCreateKey(RegistryKey registryKey, string keyPath, RegistryKeyPermissionCheck permissionCheck, out RegistryKey regKey)
        {
            regKey = null;
            try
            {
                // CreateSubKey opens the key if it exists and creates it otherwise. The caller
                // owns the returned key and must dispose it.
                regKey = registryKey.CreateSubKey(keyPath, permissionCheck);
                return true;
            }
            catch (Exception e)
            {
                _log.ErrorFormat(string.Format("Failed to create key {0} with {1} permissions: {2}", keyPath, permissionCheck, e));
            }

            return false;
        }

        public static bool TryCreateKey(string keyPath, RegistryKeyPermissionCheck permissionCheck, out RegistryKey regKey)
        {
            return TryCreateKey(DefaultRegistryKey, keyPath, permissionCheck, out regKey);
        }

        public static void SetRegistryValue(string registryKeyName, string registryValueName, object value)
        {
            SetRegistryValue(DefaultRegistryKey, registryKeyName, registryValueName, value);
        }

        public static void SetRegistryValue(RegistryKey registryKey, string registryKeyName, string registryValueName, object value)
        {
            RegistryKey regKey = null;
            if (!TryCreateKey(registryKey, registryKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree, out regKey))
            {
                _log.Error("Failed to create licensed device ID key");
                return;
            }
            using (regKey)
            {
                // A null value is skipped without any log entry, leaving any existing value in
                // place.
                if (value != null)
                {
                    regKey.SetValue(registryValueName, value);
                }
            }
        }

        public static void DeleteRegistryValue(RegistryKey registryKey, string registryKeyName, string registryValueName)
        {
            using (var regKey = registryKey.OpenSubKey(registryKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                // A missing key or value is not an error; the value is deleted only when both
                // exist.
                if (regKey != null && regKey.GetValue(registryValueName) != null)
                {
                    regKey.DeleteValue(registryValueName);
                }
            }
        }

        public static string ExodusRegistryKeyName
        {
            get
            {
                return IsX64Architecture() ? @"SOFTWARE\Wow6432Node\Zalvetor\Exodus" : @"SOFTWARE\Zalvetor\Exodus";
            }
        }
        public static byte[] GetLicenseHashFromRegistry(string licenseHashRegistryValueName)
        {
            object licenseHashValue;
            bool regValueSucceed = RegistryHelper.TryGetRegValue(Registry.CurrentUser, ExodusRegistryKeyName, licenseHashRegistryValueName, out licenseHashValue);
            if (regValueSucceed)
            {
                // The cast expects a binary value, as written by LicenseBase.SaveLicenseHash.
                return (byte[]) licenseHashValue;
            }
            return null;
        }
    }
}
