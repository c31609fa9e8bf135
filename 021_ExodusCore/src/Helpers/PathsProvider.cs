/*
 * Well-known folders of this machine that the startup code needs.
 */
using System;

namespace Exodus.Core.Helpers
{
    public static class PathsProvider
    {
        /// <summary>
        /// The 32-bit Program Files folder (where the PC edition installs), the plain one on a 32-bit system.
        /// </summary>
        public static string ProgramFilesPath
        {
            get
            {
                var x86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                return string.IsNullOrEmpty(x86) ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) : x86;
            }
        }
    }
}
