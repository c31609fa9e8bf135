/*
 * Declarations of the AFC (file connection) functions of the native mobile-device library, imported
 * by MobileDevice.Connections.File with "using static".
 */
using System;
using System.Runtime.InteropServices;

namespace MobileDevice.Apple
{
    internal static class FileConnection
    {
        internal const string MobileDeviceLib = "iTunesMobileDevice.dll";

        [Flags]
        internal enum OpenMode : long
        {
            Read = 1,
            Write = 2,
        }

        [DllImport(MobileDeviceLib, EntryPoint = "AFCConnectionOpen", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR ConnectionOpen(int socket, uint ioTimeout, out IntPtr connection);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCConnectionClose", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR ConnectionClose(IntPtr connection);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCDeviceInfoOpen", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR DeviceInfoOpen(IntPtr connection, out IntPtr dict);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCFileInfoOpen", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR FileInfoOpen(IntPtr connection, byte[] path, out IntPtr dict);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCKeyValueRead", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR KeyValueRead(IntPtr dict, out IntPtr key, out IntPtr value);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCKeyValueClose", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR KeyValueClose(IntPtr dict);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCFileRefOpen", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR FileRefOpen(IntPtr connection, byte[] path, OpenMode mode, out long handle);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCFileRefRead", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR FileRefRead(IntPtr connection, long handle, byte[] buffer, ref uint length);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCFileRefWrite", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR FileRefWrite(IntPtr connection, long handle, byte[] buffer, uint length);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCFileRefClose", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR FileRefClose(IntPtr connection, long handle);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCDirectoryOpen", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR DirectoryOpen(IntPtr connection, byte[] path, out int handle);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCDirectoryRead", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR DirectoryRead(IntPtr connection, int handle, out IntPtr entry);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCDirectoryClose", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR DirectoryClose(IntPtr connection, int handle);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCDirectoryCreate", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR DirectoryCreate(IntPtr connection, byte[] path);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCRemovePath", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR RemovePath(IntPtr connection, byte[] path);

        [DllImport(MobileDeviceLib, EntryPoint = "AFCRenamePath", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR RenamePath(IntPtr connection, byte[] from, byte[] to);
    }
}
