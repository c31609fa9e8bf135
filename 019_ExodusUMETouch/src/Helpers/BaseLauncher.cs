/*
 * Base for launchers that open extraction dumps in an analysis tool. It finds the tool by reading
 * the registered open command of the UFEDDump file class and taking the quoted executable path
 * from it. IsInstalled is true only when that path names an existing file. Subclasses decide how a
 * new dump is found and how it is launched.
 */
using System;
using log4net;
using Microsoft.Win32;
using System.IO;

namespace Exodus.UMETouch.Helpers
{
    public abstract class BaseLauncher : ILauncher
    {
        private ILog log = LogManager.GetLogger("BaseLauncher");

        protected BaseLauncher()
        {
        }

        public abstract bool GotNewUfdFile(string ufdDir);

        public abstract bool Launch();

        public bool IsInstalled
        {
            get
            {
                return !string.IsNullOrWhiteSpace(GetPaExecutableFromRegistry());
            }
        }

        protected string GetPaExecutableFromRegistry()
        {
            try
            {
                // If the key exists but has no default value, the fallback string is returned. It
                // contains no quote, splits into one part, and is rejected below.
                var value = Registry.GetValue("HKEY_CLASSES_ROOT\\UFEDDump\\shell\\open\\command", null, "PA not installed") as string;
                if (string.IsNullOrEmpty(value))
                {
                    log.Error("GetPaExecutableFromRegistry() - failed to get registry value.");
                    return null;
                }
                // For a command such as "C:\pa\pa.exe" "%1", splitting on quotes gives an empty
                // first part and the executable path second, so index 1 is used.
                var splittedValue = value.Split('\"');
                if (splittedValue == null || splittedValue.Length < 2)
                {
                    log.Error("GetPaExecutableFromRegistry() - got bad registry value.");
                    return null;
                }
                var paExecutable = splittedValue[1];
                if  (!File.Exists(paExecutable))
                {
                    log.Error("GetPaExecutableFromRegistry() - got bad executable name.");
                    paExecutable = null;
                }
                log.InfoFormat("GetPaExecutableFromRegistry() - paExecutable: {0}", paExecutable);
                return paExecutable;
            }
            catch (Exception e)
            {
                log.Error("GetPaExecutableFromRegistry() - failed.", e);
                return null;
            }
        }
    }
}
