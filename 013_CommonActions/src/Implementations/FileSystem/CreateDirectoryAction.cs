/*
 * Creates a directory along with any missing parents. A directory that already exists is not an
 * error, so rerunning succeeds.
 */
using System.IO;

namespace Common.Actions.Implementations.FileSystem
{
    public class CreateDirectoryAction : BuildAction
    {
        private readonly string path;

        public CreateDirectoryAction(string path)
            : base(string.Format("Create {0}", path))
        {
            this.path = path;
        }

        protected override bool RunImplementation()
        {
            Directory.CreateDirectory(path);
            return true;
        }
    }
}
