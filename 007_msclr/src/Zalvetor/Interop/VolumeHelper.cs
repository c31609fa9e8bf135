/*
 * Maps a volume device interface path to its drive letters and mount folders with two kernel32
 * calls: path to volume name, then volume name to a null-separated path list. Any failure is
 * logged and yields an empty array instead of an exception.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Zalvetor.Interop;

public static class VolumeHelper
{
    private static log4net.ILog log = log4net.LogManager.GetLogger("VolumeHelper");

    private const int ERROR_MORE_DATA = 234;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool GetVolumeNameForVolumeMountPointW(string volumeMountPoint, StringBuilder volumeName, int bufferLength);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool GetVolumePathNamesForVolumeNameW(string volumeName, char[] volumePathNames, int bufferLength, out int returnLength);

    /// <summary>
    /// The drive letters and mount folders of the volume behind a volume device interface path;
    /// empty when the volume cannot be resolved.
    /// </summary>
    public static string[] GetVolumePathNames(string volumeInterfacePath)
    {
        var volumeName = new StringBuilder(64);
        // GetVolumeNameForVolumeMountPointW requires the mount point to end with a backslash, so
        // one is appended when missing.
        string mountPoint = volumeInterfacePath.EndsWith("\\") ? volumeInterfacePath : volumeInterfacePath + "\\";
        if (!GetVolumeNameForVolumeMountPointW(mountPoint, volumeName, volumeName.Capacity))
        {
            log.WarnFormat("No volume name for {0}: {1}", volumeInterfacePath, new Win32Exception().Message);
            return new string[0];
        }

        var pathNames = new char[260];
        int length;
        // On ERROR_MORE_DATA, length holds the required size in characters, so the buffer is
        // resized to it and the call repeated; any other error returns an empty array.
        while (!GetVolumePathNamesForVolumeNameW(volumeName.ToString(), pathNames, pathNames.Length, out length))
        {
            int error = Marshal.GetLastWin32Error();
            if (error != ERROR_MORE_DATA)
            {
                log.WarnFormat("No path names for {0}: {1}", volumeName, new Win32Exception(error).Message);
                return new string[0];
            }
            pathNames = new char[length];
        }
        // The list holds null-terminated strings plus a final extra null; RemoveEmptyEntries drops
        // the empty pieces, so "C:\" and "D:\mnt\" give two entries.
        return new string(pathNames, 0, length).Split(new[] { '\0' }, System.StringSplitOptions.RemoveEmptyEntries);
    }
}
