/*
 * The device removal half of DevPreinstallInternal: removes every device of a driver class and,
 * for an old driver, its class key as well.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Zalvetor.DevPreinstall
{
    static partial class DevPreinstallInternal
    {
        const string ClassRegKeyName = "SYSTEM\\CurrentControlSet\\Control\\Class";

        // Removes the devices of the class, then the class itself.
        static void CleanupDriverByGuid(Guid classGuid)
        {
            RemoveDevices(classGuid);
            using (RegistryKey classes = Registry.LocalMachine.OpenSubKey(ClassRegKeyName, true))
            {
                string classKeyName = classGuid.ToString("B").ToUpper();
                if (classes != null)
                {
                    classes.DeleteSubKeyTree(classKeyName, false);
                }
            }
        }

        // Removes every device, present or not, of the class.
        static void RemoveDevices(Guid classGuid)
        {
            IntPtr deviceInfoSet = NativeMethods.SetupDiGetClassDevsW(ref classGuid, null, IntPtr.Zero, 0);
            if (deviceInfoSet == new IntPtr(-1))
            {
                throw new SetupApiException();
            }
            try
            {
                var data = new NativeMethods.SP_DEVINFO_DATA { cbSize = (uint)Marshal.SizeOf(typeof(NativeMethods.SP_DEVINFO_DATA)) };
                for (uint index = 0; NativeMethods.SetupDiEnumDeviceInfo(deviceInfoSet, index, ref data); index++)
                {
                    if (!NativeMethods.SetupDiRemoveDevice(deviceInfoSet, ref data))
                    {
                        throw new SetupApiException();
                    }
                }
                if (Marshal.GetLastWin32Error() != NativeMethods.ERROR_NO_MORE_ITEMS)
                {
                    throw new SetupApiException();
                }
            }
            finally
            {
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }
    }
}
