/*
 * Reads branding and logon texts from a shared Policy object and logo locations from XML settings
 * files under the common application data folder. Policy values go through Get, which swaps in a
 * default when a value is missing, has the wrong type or its lookup throws; an exception is also
 * appended to the error log. Logo values go through GetString and MatchString, which search the
 * Default settings file and then the Images one.
 */
using System;
using System.Linq;
using System.IO;

using Exodus.Connector;

namespace Exodus.UMETouch
{
    class GroupPolicy
    {
        private static string CommonAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        /// <summary>
        /// Get appends the message and stack trace of each failed policy lookup to this file.
        /// </summary>
        private static string errorFilePath = Path.Combine(CommonAppDataPath, "ExodusUme\\error.log");

        // the Lowres string is used for non 1080p panels and Default is used for 1080p panels
        private static string imagesFolder = Helper.IsLowHeightResolution() ? "lowres" : "default";
        private static Policy _policy;

        private static Policy Policy
        {
            // The Policy object is created on first use and then reused by every property.
            get { return _policy ?? (_policy = new Policy()); }
        }

        private static T Get<T>(string key, T defaultValue = default(T)) where T : class
        {
            try
            {
                var value = Policy.Get(key);
                if (value == null)
                    return defaultValue;
                // A value of another type gives null from the as cast, so the default is returned,
                // just as for a missing value.
                return value as T ?? defaultValue;
            }
            catch (Exception exp)
            {
                File.AppendAllText(errorFilePath,Environment.NewLine+exp.Message+Environment.NewLine + exp.StackTrace);
                return defaultValue;
            }
        }

        public static string AppName
        {
            get { return Get<string>("CompanyTitle", "Zalvetor"); }
        }

        public static string CurrentLogedUser
        {
            get 
            {
                string name = Policy.LogonName;
                // Only the exact text "anonymous" becomes "Guest User"; null or any other name is
                // returned as it is.
                if (name != null && name == "anonymous")
                    return "Guest User";
                return name;
            }
        }

        public static string LogoutString
        {
            get { return Get<string>("Userbox.logout", "logout"); }
        }

        public static string Welcome
        {
            get { return Get<string>("Userbox.welcome", "Hello"); }
        }

        public static string Name1
        {
            get { return Get<string>("Name1", "Images"); }
        }

        public static string Name2
        {
            get { return Get<string>("Name2", "Default"); }
        }

        private static string logoImageUriPath = "pack://siteoforigin:,,,/ExodusLogo.png";
        public static string ExodusLogoUri
        {
            get { return GetString("ExodusLogo",logoImageUriPath); }
        }

        public static string SkoutLogo
        {
            get { return GetString("SkoutLogo"); }
        }
        public static string CurrentLoginName
        {
            get { return Get<string>("LoginBoxData.UserName"); }
        }

        public static string CompanyTitle
        {
            get { return Get<string>("CompanyTitle", "Zalvetor"); }
        }

        public static string LogonName
        {
            get { return Get<string>("LogonName", string.Empty); }
        }

        public static string LogonTitle
        {
            get { return Get<string>("LogonTitle", "Welcome"); }
        }

        public static string LogonMessage
        {
            get { return Get<string>("LogonMessage"); }
        }

        /// <summary>
        /// Both files are read again on every call. A missing file counts as empty text, so the
        /// search goes on to the next file. The default applies only after neither file yields a
        /// value.
        /// </summary>
        private static string GetString(string key,string defaultValue=null)
        {
            var settingsFileName = Path.Combine(CommonAppDataPath, "ExodusUme\\Settings\\Default\\Default.xml");
            string settingsFile = File.Exists(settingsFileName) ? File.ReadAllText(settingsFileName) : string.Empty;

            var result = MatchString(settingsFile, key);
            #region [ Check if result is null,If so Get Images ]

            if (result == null)
            {
                settingsFileName = Path.Combine(CommonAppDataPath, "ExodusUme\\Settings\\Images\\Default.xml");
                settingsFile = File.Exists(settingsFileName) ? File.ReadAllText(settingsFileName) : string.Empty;
                result = MatchString(settingsFile, key) ?? defaultValue;
            }
            #endregion
            return result;
        }

        private static string MatchString(string settingsFile, string key)
        {
            #region [Main logic to get Value /content ]

            // The search matches the first text of the form key="; the value runs from there to
            // the next double quote.
            string keyString = key + "=\"";
            // try to see if exist in logo in C:\ProgramData\ExodusUme\Settings\Default\Default.xml!
            if (settingsFile != null && settingsFile.Contains(keyString))
            {
                //find where the itentifier is
                int valueIndex = settingsFile.IndexOf(key + "=\"") + keyString.Length;
                int closeQuotesIndex;

                // With no closing quote the method returns null.
                if (-1 != (closeQuotesIndex = settingsFile.IndexOf("\"", valueIndex)))
                {
                    string resultString = settingsFile.Substring(valueIndex, closeQuotesIndex - valueIndex);
                    //In case the file is empty, use logo from C:\ProgramData\ExodusUme\Settings\Images\Default.xml
                    if (resultString == null || resultString.Length <= 0)
                    {
                        // Name1 and Name2 come from policy with the defaults "Images" and
                        // "Default". If the value is empty, the method returns null either way,
                        // and GetString then tries the Images file.
                        string resultName = string.Format("{0} {1}", Name1, Name2);
                        if (resultName == "Images Default")
                            return null;
                    }
                    else
                    {
                        // For example, ExodusLogo="Images/logo.png" gives Images\logo.png, since
                        // only this key has its slashes turned into backslashes.
                        if (key == "ExodusLogo")
                        {
                            return resultString.Replace("/", "\\");
                        }
                        return resultString;
                    }
                }
            }

            return null;
            #endregion
        }
    }
}
