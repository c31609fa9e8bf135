/*
 * Path helpers: paths relative to the running program, environment variables expanded, and the
 * relative path from one folder to another.
 */
using System;
using System.IO;
using System.Reflection;

namespace Utilities.DorveTo
{
    public static class FileManager
    {
        public static string GetFullPathRelativeToExecutionPath(string path)
        {
            string exeDir = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
            return Path.GetFullPath(Path.Combine(exeDir, path));
        }

        public static string ReplaceEnvVariableWithRealValues(string value)
        {
            return value == null ? null : Environment.ExpandEnvironmentVariables(value);
        }

        public static string RelativePathTo(string fromDirectory, string toPath)
        {
            var from = new Uri(Path.GetFullPath(fromDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var to = new Uri(Path.GetFullPath(toPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            string relative = Uri.UnescapeDataString(from.MakeRelativeUri(to).ToString()).TrimEnd('/');
            return relative.Length == 0 ? "." : relative.Replace('/', '\\');
        }
    }
}
