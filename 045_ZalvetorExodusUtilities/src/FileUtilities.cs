/*
 * Path helpers: CombinePath joins any number of parts; QualifyPath resolves a path that may be
 * relative against a base folder.
 */
using System.IO;

namespace Zalvetor.Exodus.Utilities
{
    public static class FileUtilities
    {
        public static string CombinePath(params string[] parts)
        {
            string result = string.Empty;
            foreach (var part in parts)
                result = Path.Combine(result, part);
            return result;
        }

        public static string QualifyPath(string basePath, string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || string.IsNullOrEmpty(basePath))
                return path;
            return Path.GetFullPath(Path.Combine(basePath, path));
        }
    }
}
