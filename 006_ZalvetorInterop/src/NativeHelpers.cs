namespace Zalvetor.Interop
{
    using System;
    using System.ComponentModel;
    using System.Text;

    public static class NativeHelpers
    {
        /// <summary>
        /// Checks if a volume is read-only.
        /// </summary>
        /// <param name="volumeRootPath">Root path of the volume to check.</param>
        /// <returns><c>True</c> if the volume is read-only; <c>False</c> otherwise.</returns>
        public static bool IsVolumeReadOnly(string volumeRootPath)
        {
            var volumeName = new StringBuilder(256);
            var fileSystemName = new StringBuilder(256);

            uint maximumComponentLength;
            uint fileSystemFlags;

            NativeMethods.FileSystemFlags flags;

            if (!NativeMethods.GetVolumeInformation(volumeRootPath, volumeName, volumeName.Capacity,
                out maximumComponentLength, out fileSystemFlags,
                out flags, fileSystemName, fileSystemName.Capacity))
            {
                throw new Win32Exception();
            }

            return (flags & NativeMethods.FileSystemFlags.ReadOnlyVolume)
                == NativeMethods.FileSystemFlags.ReadOnlyVolume;
        }

        /// <summary>
        /// Retrieves the path of a special folder.
        /// </summary>
        /// <param name="specialFolder">Special folder to get path for.</param>
        /// <param name="create">Determines whether to create requested folder if it does not exist.</param>
        /// <returns>The path of the special folder.</returns>
        public static string GetSpecialFolderPath(NativeMethods.SpecialFolder specialFolder, bool create)
        {
            var path = new StringBuilder(256);
            if (!NativeMethods.SHGetSpecialFolderPath(IntPtr.Zero, path, specialFolder, create))
            {
                // The method's documentation states that the code must be prepared to handle a failure 
                // on a volatile folder such as a network path or the %USERPROFILE% on a roaming profile.
                return null;
            }

            return path.ToString();
        }
    }
}
