/*
 * The native half of SetupDeviceInformationSet: opening a device list of a class or interface,
 * adding a device by instance ID and fetching a member by index.
 */
using System;
using System.Runtime.InteropServices;

namespace SetupApi
{
    public partial class SetupDeviceInformationSet
    {
        private const int ERROR_NO_MORE_ITEMS = 259;

        ~SetupDeviceInformationSet()
        {
            this.Dispose(false);
        }

        public static unsafe SetupDeviceInformationSet GetClassDevices(Guid classGuid, string enumerator, IntPtr hwndParent, SetupGetClassDevsFlags flags)
        {
            fixed (char* pEnumerator = enumerator)
            {
                void* hDevInfo = NativeMethods.SetupDiGetClassDevsW((_GUID*)&classGuid, pEnumerator, (HWND__*)hwndParent, (uint)flags);
                if (hDevInfo == (void*)(-1))
                {
                    throw new SetupApiException();
                }
                return new SetupDeviceInformationSet(hDevInfo);
            }
        }

        public unsafe SetupDeviceInformation AddDeviceInfo(string deviceInstanceId, IntPtr hwndParent, SetupOpenDeviceInfoFlags flags)
        {
            _SP_DEVINFO_DATA* data = NativeMethods.NewDevInfoData();
            fixed (char* pId = deviceInstanceId)
            {
                if (NativeMethods.SetupDiOpenDeviceInfoW(this.m_hDevInfo, pId, (HWND__*)hwndParent, (uint)flags, data) == 0)
                {
                    var error = new SetupApiException();
                    NativeMethods.free(data);
                    throw error;
                }
            }
            return new SetupDeviceInformation(this, data);
        }

        internal unsafe SetupDeviceInformation GetDeviceInfo(uint index)
        {
            _SP_DEVINFO_DATA* data = NativeMethods.NewDevInfoData();
            if (NativeMethods.SetupDiEnumDeviceInfo(this.m_hDevInfo, index, data) == 0)
            {
                int error = Marshal.GetLastWin32Error();
                NativeMethods.free(data);
                if (error == ERROR_NO_MORE_ITEMS)
                {
                    return null;
                }
                throw new SetupApiException(error);
            }
            return new SetupDeviceInformation(this, data);
        }
    }
}
