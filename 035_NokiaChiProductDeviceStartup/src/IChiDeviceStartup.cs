using System;
using System.Collections.Generic;
using FuseLib;
using Nokia.Chi.Connectivity;
using Nokia.Chi.Connectivity.JsonMessaging.Messages;
using Nokia.Marvin.Utilities;

namespace Nokia.Chi.Product.DeviceStartup
{
    /// <summary>
    /// Waits for a device and hands out its connections.
    /// </summary>
    public interface IChiDeviceStartup : IInitializable, IReleasable
    {
        TimeSpan ConfigureTimeout { get; set; }

        TimeSpan ResponseTimeout { get; set; }

        DeviceConnections WaitDeviceReady(DeviceConnectionInfo deviceConnectionInfo, TimeSpan timeOut);

        DeviceConnections WaitDeviceReady(string portString, ConnectionIdEnum connectionType, TimeSpan timeOut);

        DeviceConnections WaitDeviceReady(string portString, ConnectionIdEnum connectionType, TimeSpan timeOut, bool waitReadyIndication, bool optimzeBootMgr);

        DeviceConnections WaitDeviceReady(int portId, ConnectionIdEnum connectionType, TimeSpan timeOut);

        void PowerOffDevice(IChiConnection JsonConnection, TimeSpan timeOut);

        void PowerOffDevice(IChiConnection JsonConnection, DeviceModeChange.DeviceMode deviceMode, TimeSpan timeOut);

        void ReleaseFuseConnection(ref DeviceConnections connections);

        void ReleaseFuseConnection(DtlConnection dtlConnection, IChiConnection chiConnection);

        string ReadPSN(DeviceConnections connections, ConnectionIdEnum connectionType);

        ConnectionInfo GetExistingConnection(int portID, ConnectionIdEnum connectionType);

        ConnectionInfo GetExistingConnection(string portString, ConnectionIdEnum connectionType);

        List<DeviceConnectionInfo> GetDeviceConnections();
    }

    /// <summary>
    /// The opened connections of one device.
    /// </summary>
    public class DeviceConnections
    {
        public IChiConnection ChiIsiConnection { get; set; }

        public IChiConnection ChiJsonConnection { get; set; }

        public IChiConnection ChiDiagConnection { get; set; }

        /// <summary>Type of the JSON connection: JSON, NCSD or FlashBootMgr.</summary>
        public ConnectionIdEnum JsonConnectionType { get; set; }

        public DtlConnection dtlConnectionIsi;

        public DtlConnection dtlConnectionJson;

        public DtlConnection dtlConnectionDiag;

        public string portString;
    }

    /// <summary>
    /// The listed connections of one device, grouped by port.
    /// </summary>
    public class DeviceConnectionInfo
    {
        public DeviceConnectionInfo()
        {
            this.ConnectionList = new List<ConnectionInfo>();
        }

        public string PortString { get; set; }

        public string TypeDesignator { get; set; }

        public List<ConnectionInfo> ConnectionList { get; private set; }
    }
}
