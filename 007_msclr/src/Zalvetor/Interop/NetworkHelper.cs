/*
 * Reads a network device's physical address, and optionally whether it is Wi-Fi, from a device
 * interface path. Each public method opens the device with OpenDevice, queries the handle through
 * the handle-based overloads, and closes it in a finally block, so the handle is released even
 * when a query throws.
 */
using System;
using System.Net.NetworkInformation;

namespace Zalvetor.Interop;

public class NetworkHelperException : Exception
{
    public NetworkHelperException(string message) : base(message)
    {
    }

    public NetworkHelperException()
    {
    }
}

public class EthernetOrWifiPhysicalAddress
{
    public PhysicalAddress address;
    public bool isWifi;
}

public static partial class NetworkHelper
{
    public static PhysicalAddress GetPhysicalAddress(string deviceInterfacePath)
    {
        unsafe
        {
            void* handle = OpenDevice(deviceInterfacePath);
            try
            {
                return GetPhysicalAddress(handle);
            }
            finally
            {
                NativeModule.CloseHandle(handle);
            }
        }
    }

    public static EthernetOrWifiPhysicalAddress GetPhysicalAddressAndWifiness(string deviceInterfacePath)
    {
        unsafe
        {
            void* handle = OpenDevice(deviceInterfacePath);
            try
            {
                // Both queries run on the same open handle before it is closed.
                return new EthernetOrWifiPhysicalAddress(){ address = GetPhysicalAddress(handle), isWifi = GetWifiness(handle) };
            }
            finally
            {
                NativeModule.CloseHandle(handle);
            }
        }
    }
}
