/*
 * The SetupAPI and registry-security helpers of DevPreinstall: the driver list of a device
 * class, installing a class from its INF, removing a class's devices, and opening a registry
 * key's ACL to the current user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace Zalvetor.DevPreinstall
{
    class SetupApiException : Win32Exception
    {
        public SetupApiException()
        {
        }
    }

    static class NativeMethods
    {
        internal const uint DIGCF_PRESENT = 0x2;
        internal const uint SPDIT_CLASSDRIVER = 0x1;
        internal const int ERROR_NO_MORE_ITEMS = 259;

        [StructLayout(LayoutKind.Sequential)]
        internal struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int SetupDiInstallClassW(IntPtr hwndParent, string infFileName, uint flags, IntPtr fileQueue);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern IntPtr SetupDiCreateDeviceInfoList(ref Guid classGuid, IntPtr hwndParent);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevsW(ref Guid classGuid, string enumerator, IntPtr hwndParent, uint flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, uint memberIndex, ref SP_DEVINFO_DATA deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiRemoveDevice(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiBuildDriverInfoList(IntPtr deviceInfoSet, IntPtr deviceInfoData, uint driverType);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDriverInfoList(IntPtr deviceInfoSet, IntPtr deviceInfoData, uint driverType);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool SetupDiEnumDriverInfoW(IntPtr deviceInfoSet, IntPtr deviceInfoData, uint driverType, uint memberIndex, byte[] driverInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool SetupDiGetDriverInfoDetailW(IntPtr deviceInfoSet, IntPtr deviceInfoData, byte[] driverInfoData, byte[] driverInfoDetailData, int driverInfoDetailDataSize, out int requiredSize);
    }

    static class Interop
    {
        // SP_DRVINFO_DATA_V2_W and SP_DRVINFO_DETAIL_DATA_W are packed to 1 byte on 32-bit
        // Windows and to 8 bytes on 64-bit Windows; the offsets below follow that.
        static readonly bool Is64 = IntPtr.Size == 8;

        static string ReadString(byte[] buffer, int offset, int maxChars)
        {
            string s = System.Text.Encoding.Unicode.GetString(buffer, offset, Math.Min(maxChars * 2, buffer.Length - offset));
            int end = s.IndexOf('\0');
            return end < 0 ? s : s.Substring(0, end);
        }

        static string[] ReadMultiString(byte[] buffer, int offset, int chars)
        {
            if (chars <= 0)
            {
                return new string[0];
            }
            string s = System.Text.Encoding.Unicode.GetString(buffer, offset, chars * 2);
            return s.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // The class drivers installed for the given device class.
        public static DriverInfo[] EnumDrivers(Guid classGuid)
        {
            IntPtr deviceInfoSet = NativeMethods.SetupDiCreateDeviceInfoList(ref classGuid, IntPtr.Zero);
            if (deviceInfoSet == new IntPtr(-1))
            {
                throw new SetupApiException();
            }
            try
            {
                if (!NativeMethods.SetupDiBuildDriverInfoList(deviceInfoSet, IntPtr.Zero, NativeMethods.SPDIT_CLASSDRIVER))
                {
                    throw new SetupApiException();
                }

                var drivers = new List<DriverInfo>();
                int stringsOffset = Is64 ? 16 : 12;
                var data = new byte[stringsOffset + 3 * 512 + 16];
                BitConverter.GetBytes(data.Length).CopyTo(data, 0);
                for (uint index = 0; NativeMethods.SetupDiEnumDriverInfoW(deviceInfoSet, IntPtr.Zero, NativeMethods.SPDIT_CLASSDRIVER, index, data); index++)
                {
                    int dateOffset = stringsOffset + 3 * 512;
                    ulong version = BitConverter.ToUInt64(data, dateOffset + 8);
                    var info = new DriverInfo
                    {
                        driverType = (DriverTypeEnum)BitConverter.ToInt32(data, 4),
                        description = ReadString(data, stringsOffset, 256),
                        mfgName = ReadString(data, stringsOffset + 512, 256),
                        providerName = ReadString(data, stringsOffset + 1024, 256),
                        driverDate = DateTime.FromFileTimeUtc(BitConverter.ToInt64(data, dateOffset)),
                        driverVersion = new Version((int)(version >> 48), (int)((version >> 32) & 0xFFFF), (int)((version >> 16) & 0xFFFF), (int)(version & 0xFFFF)),
                    };

                    int fixedSize = Is64 ? 1584 : 1570;
                    int required;
                    NativeMethods.SetupDiGetDriverInfoDetailW(deviceInfoSet, IntPtr.Zero, data, null, 0, out required);
                    var detail = new byte[Math.Max(required, fixedSize)];
                    BitConverter.GetBytes(fixedSize).CopyTo(detail, 0);
                    if (!NativeMethods.SetupDiGetDriverInfoDetailW(deviceInfoSet, IntPtr.Zero, data, detail, detail.Length, out required))
                    {
                        throw new SetupApiException();
                    }
                    int sectionOffset = Is64 ? 32 : 24;
                    int hardwareIdOffset = sectionOffset + 512 + 520 + 512;
                    int compatIdsOffset = BitConverter.ToInt32(detail, 12);
                    int compatIdsLength = BitConverter.ToInt32(detail, 16);
                    info.infDate = DateTime.FromFileTimeUtc(BitConverter.ToInt64(detail, 4));
                    info.sectionName = ReadString(detail, sectionOffset, 256);
                    info.infFileName = ReadString(detail, sectionOffset + 512, 260);
                    info.hardwareIds = compatIdsOffset > 1 ? new[] { ReadString(detail, hardwareIdOffset, compatIdsOffset) } : new string[0];
                    info.compatibleIds = compatIdsLength > 0 ? ReadMultiString(detail, hardwareIdOffset + compatIdsOffset * 2, compatIdsLength) : new string[0];
                    drivers.Add(info);
                }
                if (Marshal.GetLastWin32Error() != NativeMethods.ERROR_NO_MORE_ITEMS)
                {
                    throw new SetupApiException();
                }
                NativeMethods.SetupDiDestroyDriverInfoList(deviceInfoSet, IntPtr.Zero, NativeMethods.SPDIT_CLASSDRIVER);
                return drivers.ToArray();
            }
            finally
            {
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }

        // Grants (grant) or withdraws (!grant) full control of a registry key to the current user.
        // With parentKey the rule goes on the parent of keyPath, so that keyPath can be created.
        public static void SetValuePermissions(RegistryKey root, string keyPath, bool parentKey, bool grant)
        {
            string path = parentKey ? keyPath.Substring(0, keyPath.LastIndexOf('\\')) : keyPath;
            using (RegistryKey key = root.OpenSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions | RegistryRights.ReadPermissions))
            {
                if (key == null)
                {
                    throw new OperationalException(String.Format("The registry key {0} is missing.", path));
                }
                RegistrySecurity security = key.GetAccessControl();
                var rule = new RegistryAccessRule(WindowsIdentity.GetCurrent().User, RegistryRights.FullControl,
                    InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
                if (grant)
                {
                    security.AddAccessRule(rule);
                }
                else
                {
                    security.RemoveAccessRule(rule);
                }
                key.SetAccessControl(security);
            }
        }
    }
}
