/*
 * Deletes a directory tree, and treats a missing directory as success. The walk goes depth-first
 * and resets each file's attributes to Normal before deleting it, so read-only files do not block
 * removal. It then removes each emptied folder.
 */
using System.IO;

namespace Common.Actions.Implementations.FileSystem
{
    public class DeleteDirectoryAction : BuildAction
    {
        private readonly string path;

        public DeleteDirectoryAction(string path)
            : base(string.Format("Delete {0}", path))
        {
            this.path = path;
        }

        protected override bool RunImplementation()
        {
            var directoryInfo = new DirectoryInfo(path);
            // With nothing to delete the step counts as done, so repeated runs succeed.
            if (directoryInfo.Exists == false)
                return true;
            DeleteRecursiveFolder(directoryInfo.FullName);

            return true;
        }

        private static void DeleteRecursiveFolder(string folderPath)
        {
            // Children go first, so each folder's subfolders are gone before its files and the
            // folder itself are deleted.
            foreach (var dir in Directory.GetDirectories(folderPath))
            {
                DeleteRecursiveFolder(dir);
            }

            foreach (var file in Directory.GetFiles(folderPath))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            Directory.Delete(folderPath, true);
        }
    }
}
