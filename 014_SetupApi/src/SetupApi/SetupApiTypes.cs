/*
 * The SetupAPI flags, key types and error type that the device information classes and their
 * callers use (setupapi.h values).
 */
using System;
using System.ComponentModel;

namespace SetupApi
{
    [Flags]
    public enum SetupGetClassDevsFlags : uint
    {
        Default = 0x1,
        Present = 0x2,
        AllClasses = 0x4,
        Profile = 0x8,
        DeviceInterface = 0x10,
        DIGCF_PRESENT = Present,
    }

    [Flags]
    public enum SetupOpenDeviceInfoFlags : uint
    {
        None = 0x0,
        InheritClassDrvs = 0x2,
    }

    public enum SetupDeviceRegistryKeyType : uint
    {
        Device = 0x1,
        Driver = 0x2,
    }

    /// <summary>A failed SetupAPI call, carrying the thread's last Win32 error.</summary>
    public class SetupApiException : Win32Exception
    {
        public SetupApiException()
        {
        }

        public SetupApiException(int error)
            : base(error)
        {
        }
    }
}
