/*
 * Clears only the read-only attribute of an existing file and leaves its other attributes set.
 */
using System.IO;
using log4net;

namespace Common.Actions.Implementations.FileSystem
{
    public class MakeFileWritable : BuildAction
    {
        private readonly string path;

        public MakeFileWritable(string path)
            : base(string.Format("Make writable: {0}", path))
        {
            this.path = path;
        }

        protected override bool RunImplementation()
        {
            var fileAttr = File.GetAttributes(path);

            // Masking with the complement keeps the rest: Hidden plus ReadOnly becomes just
            // Hidden.
            File.SetAttributes(path, fileAttr & ~FileAttributes.ReadOnly);

            return true;
        }
    }
}
