/*
 * Declares a disposable hub manager that is initialized and then exposes a connection status.
 */
using System;

namespace Zalvetor.Exodus.Devices.Hub
{
    public interface IHubManager : IDisposable
    {
        void Initialize();
        HubStatus Status { get; }
    }

    public enum HubStatus
    {
        /// <summary>
        /// The explicit 0 makes NotInitialized the default of any unset HubStatus.
        /// </summary>
        NotInitialized = 0,
        Connecting,
        Connected,
        ConnectionError,
        Disconnecting,
        Disconnected,
        DisconnectionError
    }
}
