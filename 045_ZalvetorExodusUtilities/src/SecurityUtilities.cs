/*
 * Grants every local user write access to a file or to a folder and what it holds, so that files
 * the program shares between accounts (licence, logs) stay writable for all of them.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Zalvetor.Exodus.Utilities
{
    public static class SecurityUtilities
    {
        private static readonly SecurityIdentifier AllUsers = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);

        public static void AddAccessWriteToAllUsersToFile(string path)
        {
            var security = File.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(AllUsers, FileSystemRights.Modify, AccessControlType.Allow));
            File.SetAccessControl(path, security);
        }

        public static void AddAccessWriteToAllUsersToDirectoryAndChildren(string path)
        {
            var security = Directory.GetAccessControl(path);
            security.AddAccessRule(new FileSystemAccessRule(AllUsers, FileSystemRights.Modify,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            Directory.SetAccessControl(path, security);
        }
    }
}
