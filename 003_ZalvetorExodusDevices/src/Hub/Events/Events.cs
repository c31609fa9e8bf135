using System;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Infrastructure.Events;

namespace Zalvetor.Exodus.Devices.Hub.Events
{
    /// <summary>
    /// Event data of the hub events; those that carry no hub use it as it is.
    /// </summary>
    public class ZalvetorHubArgs : EventArgs
    {
    }

    /// <summary>
    /// Event data of ZalvetorHubConnected: the hub that got connected.
    /// </summary>
    public class ZalvetorHubConnectedArgs : ZalvetorHubArgs
    {
        public ZalvetorHubConnectedArgs(UsbHub hub)
        {
            Hub = hub;
        }

        public UsbHub Hub { get; private set; }
    }

    public class ZalvetorHubConnectionStarted : CompositeEvent<ZalvetorHubArgs> { }
    public class ZalvetorHubConnected : CompositeEvent<ZalvetorHubConnectedArgs> { }
    public class ZalvetorHubConnectionError : CompositeEvent<ZalvetorHubArgs> { }
    public class ZalvetorHubDisconnectionStarted : CompositeEvent<ZalvetorHubArgs> { }
    public class ZalvetorHubDisconnected : CompositeEvent<ZalvetorHubArgs> { }
    public class ZalvetorHubDisconnectionError : CompositeEvent<ZalvetorHubArgs> { }
}
