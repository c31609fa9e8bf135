/*
 * Resolves a folder under Program Files. It tries the reported path first, then that path with "
 * (x86)" appended, then that path with " (x86)" cut off.
 */
using System;
using System.IO;

namespace Common.Actions.Implementations.RunProcess
{
    public static class SpecialFolderExtension
    {
        public static string FindFolderInProgramFiles(this Environment.SpecialFolder specialFolder , string folder)
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            var toolPath = Path.Combine(path, folder);
            if (!Directory.Exists(toolPath))
            {
                toolPath = Path.Combine(path + " (x86)", folder);
            }

            if (!Directory.Exists(toolPath))
            {
                var xindex = path.IndexOf(" (x86)");
                if (xindex >= 0)
                {
                    toolPath = Path.Combine(path.Substring(0, xindex), folder);
                }
            }
            // The last candidate is returned without a check, so it may name a missing folder.
            return toolPath;
        }
    }
}
