/*
 * Queries Windows for account data. GetUsers lists local accounts through the WinNT directory
 * provider, GetUsersAppDataFolders derives each account's roaming AppData path from the current
 * user's path, and GetUserName asks secur32 for the current user's name in a chosen format and
 * splits it at backslashes.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Utilities.DorveTo
{
    public static class UserUtilities
    {
        [DllImport("secur32.dll", CharSet = CharSet.Auto)]
        public static extern int GetUserNameEx(int nameFormat, StringBuilder userName, ref int userNameSize);

        /// <summary>
        /// Gets a list of all OS local users
        /// </summary>
        /// <returns></returns>
        public static List<String> GetUsers()
        {
            List<string> usernames;

            string path = string.Format("WinNT://{0},computer", Environment.MachineName);

            using (DirectoryEntry computerEntry = new DirectoryEntry(path))
            {
                // The computer's children also include groups and services, so only entries whose
                // schema class is User are kept, and their names are returned.
                usernames = new List<string>();
                foreach (DirectoryEntry childEntry in computerEntry.Children)
                {
                    using (childEntry)
                    {
                        if (childEntry.SchemaClassName == "User")
                            usernames.Add(childEntry.Name);
                    }
                }
            }
            return usernames;
        }

        /// <summary>
        /// Returns a list of paths to users' AppData folders (current user folder is replaced)
        /// </summary>
        /// <returns></returns>
        public static List<string> GetUsersAppDataFolders()
        {
            string curUser = Environment.UserName;
            string curUserAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string profilesRoot = Path.GetDirectoryName(userProfile);

            if (!string.IsNullOrEmpty(profilesRoot) && curUserAppData.StartsWith(userProfile, StringComparison.OrdinalIgnoreCase))
            {
                string relativeAppData = curUserAppData.Substring(userProfile.Length).TrimStart(Path.DirectorySeparatorChar);
                return GetUsers().Select(u => Path.Combine(profilesRoot, u, relativeAppData)).ToList();
            }

            return GetUsers().Select(u => curUserAppData.Replace(curUser, u)).ToList();
        }

        /// <summary>
        /// Gets the active directory assossiated to the current user
        /// </summary>
        /// <param name="extendedNameFormat">Name extendedformat - see ExtendedNameFormat methods</param>
        /// <returns></returns>
        public static String[] GetUserName(ExtendedNameFormat extendedNameFormat)
        {
            StringBuilder builder = new StringBuilder(1024);

            int size = builder.Capacity;
            int nResult = GetUserNameEx((int)extendedNameFormat, builder, ref size);
            string result = builder.ToString();

            if (nResult != 0)
            {
                return result.Split('\\');
            }

            return null;
        }
    }
}
