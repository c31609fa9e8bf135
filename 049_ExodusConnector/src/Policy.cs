/*
 * The policy values an administrator sets for the kiosk (branding and logon texts), read from the
 * machine's policy registry key, and the name of the user logged on to Windows.
 */
using System;
using Microsoft.Win32;

namespace Exodus.Connector
{
    public class Policy
    {
        private const string PolicyKey = @"SOFTWARE\Policies\Zalvetor\Exodus";

        /// <summary>The value of the policy; null when none is set.</summary>
        public object Get(string key)
        {
            using (RegistryKey policies = Registry.LocalMachine.OpenSubKey(PolicyKey))
            {
                return policies == null ? null : policies.GetValue(key);
            }
        }

        public string LogonName
        {
            get { return Environment.UserName; }
        }
    }
}
