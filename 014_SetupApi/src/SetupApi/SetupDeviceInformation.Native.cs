/*
 * The native half of SetupDeviceInformation: its registry properties, instance ID and device
 * interface paths.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SetupApi
{
    public partial class SetupDeviceInformation
    {
        private const int ERROR_INVALID_DATA = 13;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int ERROR_NO_MORE_ITEMS = 259;

        internal unsafe SetupDeviceInformation(SetupDeviceInformationSet devInfoSet, _SP_DEVINFO_DATA* devInfoData)
        {
            this.m_devInfoSet = devInfoSet;
            this.m_pDevInfoData = devInfoData;
        }

        ~SetupDeviceInformation()
        {
            this.Dispose(false);
        }

        public unsafe string DeviceInstanceId
        {
            get
            {
                uint size;
                NativeMethods.SetupDiGetDeviceInstanceIdW(this.m_devInfoSet.m_hDevInfo, this.m_pDevInfoData, null, 0, &size);
                var buffer = new char[size + 1];
                fixed (char* p = buffer)
                {
                    if (NativeMethods.SetupDiGetDeviceInstanceIdW(this.m_devInfoSet.m_hDevInfo, this.m_pDevInfoData, p, (uint)buffer.Length, &size) == 0)
                    {
                        throw new SetupApiException();
                    }
                    return new string(p);
                }
            }
        }

        /// <summary>Reads a registry property; null when the device does not have it.</summary>
        private unsafe byte[] GetRegistryProperty(uint property)
        {
            uint type, size = 0;
            if (NativeMethods.SetupDiGetDeviceRegistryPropertyW(this.m_devInfoSet.m_hDevInfo, this.m_pDevInfoData, property, &type, null, 0, &size) == 0)
            {
                int error = Marshal.GetLastWin32Error();
                if (error == ERROR_INVALID_DATA)
                {
                    return null;
                }
                if (error != ERROR_INSUFFICIENT_BUFFER)
                {
                    throw new SetupApiException(error);
                }
            }
            var buffer = new byte[size + 2];
            fixed (byte* p = buffer)
            {
                if (NativeMethods.SetupDiGetDeviceRegistryPropertyW(this.m_devInfoSet.m_hDevInfo, this.m_pDevInfoData, property, &type, p, size, &size) == 0)
                {
                    throw new SetupApiException();
                }
            }
            return buffer;
        }

        private unsafe string GetRegistryPropertyString(uint property)
        {
            byte[] value = this.GetRegistryProperty(property);
            if (value == null)
            {
                return null;
            }
            fixed (byte* p = value)
            {
                return new string((char*)p);
            }
        }

        private unsafe string[] GetRegistryPropertyStrings(uint property)
        {
            byte[] value = this.GetRegistryProperty(property);
            if (value == null)
            {
                return null;
            }
            fixed (byte* p = value)
            {
                return NativeMethods.MultiSzToList((char*)p, (uint)(value.Length - 2) / 2, false);
            }
        }

        /// <summary>The paths of this device's interfaces of the given interface class.</summary>
        public unsafe string[] GetDeviceInterfacePaths(Guid interfaceClassGuid)
        {
            var paths = new List<string>();
            var interfaceData = new _SP_DEVICE_INTERFACE_DATA();
            interfaceData.cbSize = (uint)sizeof(_SP_DEVICE_INTERFACE_DATA);
            for (uint index = 0; ; index++)
            {
                if (NativeMethods.SetupDiEnumDeviceInterfaces(this.m_devInfoSet.m_hDevInfo, this.m_pDevInfoData, (_GUID*)&interfaceClassGuid, index, &interfaceData) == 0)
                {
                    int error = Marshal.GetLastWin32Error();
                    if (error == ERROR_NO_MORE_ITEMS)
                    {
                        return paths.ToArray();
                    }
                    throw new SetupApiException(error);
                }

                uint size;
                NativeMethods.SetupDiGetDeviceInterfaceDetailW(this.m_devInfoSet.m_hDevInfo, &interfaceData, null, 0, &size, null);
                var buffer = new byte[size + 2];
                fixed (byte* p = buffer)
                {
                    var detail = (_SP_DEVICE_INTERFACE_DETAIL_DATA_W*)p;
                    // The fixed part is a DWORD and one WCHAR, padded to the pointer alignment.
                    detail->cbSize = IntPtr.Size == 8 ? 8u : 6u;
                    if (NativeMethods.SetupDiGetDeviceInterfaceDetailW(this.m_devInfoSet.m_hDevInfo, &interfaceData, detail, size, null, null) == 0)
                    {
                        throw new SetupApiException();
                    }
                    paths.Add(new string(detail->DevicePath));
                }
            }
        }
    }
}
