/*
 * Declares a disposable manager, initialized with a native hook, that registers and unregisters
 * device notifications for interface class GUIDs.
 */
using System;

namespace Zalvetor.Exodus.Devices.Connectivity
{
    public interface IDeviceConnectivityManager : IDisposable
    {
        void Initialize(IntPtr hook);
        void RegisterDeviceNotifications(Guid interfaceClass);
        void UnregisterDeviceNotifications();
        void UnregisterDeviceNotifications(Guid interfaceClass);
    }
}
