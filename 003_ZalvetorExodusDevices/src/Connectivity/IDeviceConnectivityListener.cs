/*
 * Declares a disposable listener, set up with a native handle, that raises an event carrying
 * operating-system device connectivity messages.
 */
using System;

namespace Zalvetor.Exodus.Devices.Connectivity
{
    internal interface IDeviceConnectivityListener : IDisposable
    {
        event Action<DeviceConnectivityMessage> OperatingSystemDeviceConnectivityMessage;
        void Initialize(IntPtr handle);
        IntPtr Handle { get; }
    }
}
