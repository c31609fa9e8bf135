// Stand-in for Microsoft.TeamFoundation.VersionControl.Client (TFVC workspaces). Without a server, a workspace is
// the local file system: pending an edit makes the files writable, undoing it makes them read-only again, as a
// TFVC check-out and undo do to the local copies. Both return the number of files changed.
using System.Collections.Generic;
using System.IO;
using Microsoft.TeamFoundation.Client;

namespace Microsoft.TeamFoundation.VersionControl.Client
{
    public enum RecursionType
    {
        None,
        OneLevel,
        Full
    }

    public enum LockLevel
    {
        None,
        CheckIn,
        CheckOut,
        Unchanged
    }

    public class VersionControlServer
    {
        internal VersionControlServer(TfsTeamProjectCollection collection)
        {
        }

        public Workspace GetWorkspace(string workspaceName, string workspaceOwner)
        {
            return new Workspace(workspaceName, workspaceOwner);
        }
    }

    public class Workspace
    {
        internal Workspace(string computer, string owner)
        {
            Computer = computer;
            OwnerName = owner;
        }

        public string Computer { get; private set; }

        public string OwnerName { get; private set; }

        public int PendEdit(string[] paths, RecursionType recursion, string fileType, LockLevel lockLevel, bool silent)
        {
            return SetReadOnly(paths, recursion, false);
        }

        public int Undo(string[] paths, RecursionType recursion)
        {
            return SetReadOnly(paths, recursion, true);
        }

        private static int SetReadOnly(string[] paths, RecursionType recursion, bool readOnly)
        {
            var count = 0;
            foreach (var file in Files(paths, recursion))
            {
                new FileInfo(file).IsReadOnly = readOnly;
                count++;
            }
            return count;
        }

        private static IEnumerable<string> Files(string[] paths, RecursionType recursion)
        {
            foreach (var path in paths)
            {
                if (File.Exists(path))
                    yield return path;
                else if (Directory.Exists(path) && recursion != RecursionType.None)
                    foreach (var file in Directory.GetFiles(path, "*",
                        recursion == RecursionType.Full ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                        yield return file;
            }
        }
    }
}
