/*
 * Copies one file to a target path, overwriting any file already there.
 */
using System.IO;

namespace Common.Actions.Implementations.FileSystem
{
    public class CopyFileAction : BuildAction
    {
        private readonly string fromPath;
        private readonly string toPath;

        public CopyFileAction(string fromPath, string toPath)
            : base(string.Format("Copying {0} to {1}", fromPath, toPath))
        {
            this.fromPath = fromPath;
            this.toPath = toPath;
        }

        protected override bool RunImplementation()
        {
            // Failures surface as exceptions from File.Copy.
            File.Copy(fromPath, toPath, true);
            // The method never returns false.
            return true;
        }
    }
}
