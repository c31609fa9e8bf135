using System.IO;
using System.Text;
using System;

namespace CommandLineWrapper {
    /// <summary>
    /// Helper to turn an absolute path into a path relative to a base directory.
    /// If the two paths share no leading component, the given path is returned unchanged.
    /// </summary>
    public class PathHelper {
        public static string EvaluateRelativePath(string baseDirPath, string givenAbsolutePath) {
            // Separate the components of the base directory and the file path
            //
            string[] baseDirComponents
                        = baseDirPath.Trim(Path.DirectorySeparatorChar)
                                     .Split(Path.DirectorySeparatorChar);
            string[] fileComponents
                        = givenAbsolutePath.Trim(Path.DirectorySeparatorChar)
                                           .Split(Path.DirectorySeparatorChar);

            // Figure out how many of the components are the same
            //
            int sameCount = 0;
            for (int i = 0; i < Math.Min(baseDirComponents.Length, fileComponents.Length); i++) {
                // Check if on same path
                //
                if (!baseDirComponents[i].ToLower()
                                             .Equals(fileComponents[i].ToLower())) {
                    break;
                }

                sameCount++;
            }
            if (sameCount == 0) {
                return givenAbsolutePath;
            }

            // Create a relative path
            //
            var relativePath = new StringBuilder(givenAbsolutePath.Length);

            // Go down the tree as far as conrresponding folder
            //
            for (int i = sameCount; i < baseDirComponents.Length; i++) {
                if (i > sameCount) {
                    relativePath.Append(Path.DirectorySeparatorChar);
                }
                relativePath.Append("..");
            }

            if (relativePath.Length == 0) {
                relativePath.Append('.');
            }

            // Go up from corresponding folder to the relative path
            // required file
            //
            for (int i = sameCount; i < fileComponents.Length; i++) {
                relativePath.AppendFormat("{0}{1}", Path.DirectorySeparatorChar, fileComponents[i]);
            }

            return relativePath.ToString();
        }
    }
}
