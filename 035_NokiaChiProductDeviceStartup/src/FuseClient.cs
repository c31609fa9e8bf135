using System;
using System.Linq;
using System.Threading;
using FuseLib;
using Nokia.Chi.Connectivity;
using Nokia.Chi.Connectivity.FuseAdaptation;
using Nokia.Chi.Connectivity.JsonMessaging;
using Nokia.Chi.Connectivity.JsonMessaging.Messages;
using Nokia.Marvin.Utilities;

namespace Nokia.Chi.Product.DeviceStartup
{
    /// <summary>
    /// Lists, waits for, opens and closes device connections through the FUSE connectivity service.
    /// </summary>
    internal class FuseClient
    {
        /// <summary>Port id that matches every port.</summary>
        internal const int AnyPort = 65535;

        private readonly FuseConnectivity fuse = new FuseConnectivity();

        private readonly AutoResetEvent presenceChanged = new AutoResetEvent(false);

        private bool registered;

        public void FuseClientRegister()
        {
            if (!this.registered)
            {
                this.fuse.Register();
                this.registered = true;
            }
        }

        public void FuseClientRelease()
        {
            if (this.registered)
            {
                this.UnRegisterFromProductPresences();
                this.fuse.Unregister();
                this.registered = false;
            }
        }

        public ConnectionInfo[] GetExistingConnections()
        {
            return this.fuse.GetConnections();
        }

        /// <summary>Connections whose port string starts with <paramref name="portString"/> (all when empty).</summary>
        public ConnectionInfo[] GetExistingConnections(string portString)
        {
            return this.GetExistingConnections().Where(c => string.IsNullOrEmpty(portString) || (c.PortString ?? string.Empty).StartsWith(portString, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>Connections of the port <paramref name="portId"/> (all ports for 65535), of any type.</summary>
        public ConnectionInfo[] GetExistingConnections(int portId, ConnectionIdEnum connectionType)
        {
            return this.GetExistingConnections().Where(c => portId == AnyPort || c.PortID == portId).ToArray();
        }

        public ConnectionInfo GetExistingConnection(int portId, ConnectionIdEnum connectionType)
        {
            return this.GetExistingConnections(portId, connectionType).FirstOrDefault(c => c.ConnectionType == connectionType);
        }

        public ConnectionInfo GetExistingConnection(string portString, ConnectionIdEnum connectionType)
        {
            return this.GetExistingConnections(portString).FirstOrDefault(c => c.ConnectionType == connectionType);
        }

        public void RegisterToProductPresences()
        {
            this.fuse.ConnectionsChanged -= this.OnConnectionsChanged;
            this.fuse.ConnectionsChanged += this.OnConnectionsChanged;
        }

        public void UnRegisterFromProductPresences()
        {
            this.fuse.ConnectionsChanged -= this.OnConnectionsChanged;
        }

        /// <summary>
        /// Waits until the port has a connection of the type (any type for UNKNOWN), or a boot manager
        /// connection when <paramref name="optimizeBootMgr"/> is set; false on timeout.
        /// </summary>
        public bool eventWait(string portString, ConnectionIdEnum connectionType, TimeSpan timeOut, bool optimizeBootMgr)
        {
            return this.WaitFor(() => this.GetExistingConnections(portString), connectionType, timeOut, optimizeBootMgr);
        }

        public bool eventWait(int portId, ConnectionIdEnum connectionType, TimeSpan timeOut)
        {
            return this.WaitFor(() => this.GetExistingConnections(portId, connectionType), connectionType, timeOut, true);
        }

        public IChiConnection CreateFuseConnection(string identifier, out DtlConnection dtlConnection)
        {
            dtlConnection = this.fuse.Open(identifier);
            return new FuseConnection(dtlConnection);
        }

        /// <summary>
        /// Sets the device mode over JSON and waits until the connection goes down.
        /// </summary>
        public void WaitConnectionDown(IChiConnection jsonConnection, DeviceModeChange.DeviceMode deviceMode, TimeSpan timeOut)
        {
            IJsonMessaging jsonMessaging = JsonMessaging.CreateInstance(jsonConnection);
            ((IInitializable)jsonMessaging).Initialize();
            try
            {
                new DeviceModeChange(jsonMessaging).Set(deviceMode, DeviceModeChange.ResetMethod.SwReset, timeOut);
            }
            finally
            {
                ((IReleasable)jsonMessaging).Release();
            }

            string connectionId = jsonConnection.GetConnectionId();
            DateTime deadline = DateTime.Now + timeOut;
            this.RegisterToProductPresences();
            try
            {
                while (this.GetExistingConnections().Any(c => c.Identifier == connectionId))
                {
                    TimeSpan left = deadline - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                    {
                        throw new TimeoutException("Connection " + connectionId + " did not go down within " + timeOut + ".");
                    }

                    this.presenceChanged.WaitOne(left < TimeSpan.FromMilliseconds(100) ? left : TimeSpan.FromMilliseconds(100));
                }
            }
            finally
            {
                this.UnRegisterFromProductPresences();
            }
        }

        public void ReleaseFuseConnection(ref DeviceConnections connections)
        {
            this.ReleaseFuseConnection(connections.dtlConnectionIsi, connections.ChiIsiConnection);
            this.ReleaseFuseConnection(connections.dtlConnectionJson, connections.ChiJsonConnection);
            this.ReleaseFuseConnection(connections.dtlConnectionDiag, connections.ChiDiagConnection);
            connections = null;
        }

        public void ReleaseFuseConnection(DtlConnection dtlConnection, IChiConnection chiConnection)
        {
            if (dtlConnection != null)
            {
                dtlConnection.Close();
            }
        }

        private bool WaitFor(Func<ConnectionInfo[]> connections, ConnectionIdEnum connectionType, TimeSpan timeOut, bool optimizeBootMgr)
        {
            DateTime deadline = DateTime.Now + timeOut;
            while (true)
            {
                if (connections().Any(c => connectionType == ConnectionIdEnum.UNKNOWN || c.ConnectionType == connectionType || (optimizeBootMgr && c.ConnectionType == ConnectionIdEnum.FlashBootMgr)))
                {
                    return true;
                }

                TimeSpan left = deadline - DateTime.Now;
                if (left <= TimeSpan.Zero)
                {
                    return false;
                }

                this.presenceChanged.WaitOne(left);
            }
        }

        private void OnConnectionsChanged(object sender, EventArgs e)
        {
            this.presenceChanged.Set();
        }
    }
}
