/*
 * Deletes one file, and also succeeds when the file is absent.
 */
using System.IO;

namespace Common.Actions.Implementations.FileSystem
{
    public class DeleteFileAction : BuildAction
    {
        private readonly string path;

        public DeleteFileAction(string path)
            : base(string.Format("Delete {0}", path))
        {
            this.path = path;
        }

        protected override bool RunImplementation()
        {
            var file = new FileInfo(path);

            // A missing file counts as success.
            if (!file.Exists)
            {
                return true;
            }
            
            // The read-only flag is cleared first, since a read-only file would make Delete throw.
            file.IsReadOnly = false;
            file.Delete();

            return true;
        }
    }
}
