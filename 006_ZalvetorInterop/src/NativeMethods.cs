namespace Zalvetor.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Windows functions (kernel32, shell32) used by <see cref="NativeHelpers"/>.
    /// </summary>
    public static class NativeMethods
    {
        [Flags]
        public enum FileSystemFlags : uint
        {
            CaseSensitiveSearch = 0x1,
            CasePreservedNames = 0x2,
            UnicodeOnDisk = 0x4,
            PersistentAcls = 0x8,
            FileCompression = 0x10,
            VolumeQuotas = 0x20,
            SupportsSparseFiles = 0x40,
            SupportsReparsePoints = 0x80,
            VolumeIsCompressed = 0x8000,
            SupportsObjectIds = 0x10000,
            SupportsEncryption = 0x20000,
            NamedStreams = 0x40000,
            ReadOnlyVolume = 0x80000,
        }

        /// <summary>CSIDL values of the special folders.</summary>
        public enum SpecialFolder
        {
            Desktop = 0x0000,
            Programs = 0x0002,
            Personal = 0x0005,
            Favorites = 0x0006,
            Startup = 0x0007,
            Recent = 0x0008,
            SendTo = 0x0009,
            StartMenu = 0x000b,
            MyMusic = 0x000d,
            MyVideo = 0x000e,
            DesktopDirectory = 0x0010,
            Fonts = 0x0014,
            Templates = 0x0015,
            CommonStartMenu = 0x0016,
            CommonPrograms = 0x0017,
            CommonStartup = 0x0018,
            CommonDesktopDirectory = 0x0019,
            ApplicationData = 0x001a,
            LocalApplicationData = 0x001c,
            InternetCache = 0x0020,
            Cookies = 0x0021,
            History = 0x0022,
            CommonApplicationData = 0x0023,
            Windows = 0x0024,
            System = 0x0025,
            ProgramFiles = 0x0026,
            MyPictures = 0x0027,
            Profile = 0x0028,
            CommonProgramFiles = 0x002b,
            CommonTemplates = 0x002d,
            CommonDocuments = 0x002e,
            CommonMusic = 0x0035,
            CommonPictures = 0x0036,
            CommonVideo = 0x0037,
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize,
            out uint volumeSerialNumber, out uint maximumComponentLength, out FileSystemFlags fileSystemFlags,
            StringBuilder fileSystemNameBuffer, int fileSystemNameSize);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder path, SpecialFolder folder,
            [MarshalAs(UnmanagedType.Bool)] bool create);
    }

    internal static class RegistryNativeMethods
    {
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegCreateKeyExW(SafeHandleZeroOrMinusOneIsInvalid hKey, string lpSubKey, int reserved,
            string lpClass, int dwOptions, int samDesired, IntPtr lpSecurityAttributes, out IntPtr phkResult,
            out int lpdwDisposition);
    }

    public delegate void RapiFinishedEventHandler(int rapiInitErrorCode, bool isSameSession);
}
