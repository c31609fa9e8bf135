using System;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Zalvetor.Interop;

/// <summary>
/// The native half of NetworkHelper: opens an NDIS adapter by its device interface path and
/// queries its permanent MAC address and physical medium.
/// </summary>
public static partial class NetworkHelper
{
    private const uint IOCTL_NDIS_QUERY_GLOBAL_STATS = 0x00170002;
    private const uint OID_802_3_PERMANENT_ADDRESS = 0x01010101;
    private const uint OID_GEN_PHYSICAL_MEDIUM = 0x00010202;
    private const uint NdisPhysicalMediumWirelessLan = 1;
    private const uint NdisPhysicalMediumNative802_11 = 9;
    private const uint FILE_SHARE_READ_WRITE = 3;
    private const uint OPEN_EXISTING = 3;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr CreateFileW(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
        uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern unsafe bool DeviceIoControl(void* device, uint ioControlCode, void* inBuffer, uint inBufferSize,
        void* outBuffer, uint outBufferSize, out uint bytesReturned, IntPtr overlapped);

    private static unsafe void* OpenDevice(string deviceInterfacePath)
    {
        IntPtr handle = CreateFileW(deviceInterfacePath, 0, FILE_SHARE_READ_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
        if (handle == new IntPtr(-1))
        {
            throw new Win32Exception();
        }
        return handle.ToPointer();
    }

    private static unsafe uint QueryOid(void* handle, uint oid, byte[] result)
    {
        fixed (byte* buffer = result)
        {
            uint returned;
            if (!DeviceIoControl(handle, IOCTL_NDIS_QUERY_GLOBAL_STATS, &oid, sizeof(uint), buffer, (uint)result.Length, out returned, IntPtr.Zero))
            {
                throw new Win32Exception();
            }
            return returned;
        }
    }

    private static unsafe PhysicalAddress GetPhysicalAddress(void* handle)
    {
        var address = new byte[6];
        if (QueryOid(handle, OID_802_3_PERMANENT_ADDRESS, address) != address.Length)
        {
            throw new NetworkHelperException("The adapter returned no 802.3 permanent address.");
        }
        return new PhysicalAddress(address);
    }

    private static unsafe bool GetWifiness(void* handle)
    {
        var medium = new byte[4];
        try
        {
            if (QueryOid(handle, OID_GEN_PHYSICAL_MEDIUM, medium) != medium.Length)
            {
                return false;
            }
        }
        catch (Win32Exception)
        {
            // Adapters that do not report a physical medium are wired.
            return false;
        }
        uint value = BitConverter.ToUInt32(medium, 0);
        return value == NdisPhysicalMediumWirelessLan || value == NdisPhysicalMediumNative802_11;
    }

    /// <summary>
    /// The MAC address of the Touch unit's own LAN adapter (an Ethernet adapter whose address
    /// starts with 00:16), or null when this computer has none.
    /// </summary>
    public static PhysicalAddress GetTouchPhysicalAddress()
    {
        return NetworkInterface.GetAllNetworkInterfaces()
            .Where(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
            .Select(nic => nic.GetPhysicalAddress())
            .FirstOrDefault(address => address.ToString().StartsWith("0016"));
    }
}
