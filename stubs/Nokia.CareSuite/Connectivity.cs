// Stand-in for the phone maker's CareSuite connectivity: the phones that its connectivity service sees and the
// one that is selected. No phone is attached here: the service lists none.
using System;
using System.Collections.Generic;

namespace Nokia.CareSuite.Connectivity
{
    /// <summary>A phone connection as the connectivity service lists it.</summary>
    public class Connection
    {
        public string ConnectionId { get; set; }

        public bool ProductIdentified { get; set; }

        public string ProductType { get; set; }
    }

    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(Connection connection)
        {
            this.Connection = connection;
        }

        public Connection Connection { get; private set; }
    }

    /// <summary>The connectivity service: its connections and their changes.</summary>
    public interface IFuseConnectivity
    {
        event EventHandler<ConnectionEventArgs> ConnectionAdded;

        event EventHandler<ConnectionEventArgs> ConnectionRemoved;

        event EventHandler<ConnectionEventArgs> ConnectionUpdated;

        IEnumerable<Connection> GetConnections();
    }

    /// <summary>The connectivity service with no phone attached.</summary>
    public class FuseConnectivity : IFuseConnectivity
    {
        public event EventHandler<ConnectionEventArgs> ConnectionAdded;

        public event EventHandler<ConnectionEventArgs> ConnectionRemoved;

        public event EventHandler<ConnectionEventArgs> ConnectionUpdated;

        public IEnumerable<Connection> GetConnections()
        {
            return new Connection[0];
        }
    }

    public class SelectedConnectionEventArgs : EventArgs
    {
        public SelectedConnectionEventArgs(Connection connection)
        {
            this.Connection = connection;
        }

        public Connection Connection { get; private set; }
    }

    /// <summary>The phone that the actions work on; while events are suppressed, the selection cannot change.</summary>
    public interface ISelectedConnection
    {
        event EventHandler<SelectedConnectionEventArgs> ConnectionChanged;

        Connection Connection { get; set; }

        void SuppressEvents();

        void ResumeEvents();
    }

    public class SelectedConnection : ISelectedConnection
    {
        private Connection connection;

        private bool suppressed;

        public event EventHandler<SelectedConnectionEventArgs> ConnectionChanged;

        public Connection Connection
        {
            get
            {
                return this.connection;
            }

            set
            {
                if (this.suppressed)
                {
                    throw new InvalidOperationException("Connection selection is blocked.");
                }

                this.connection = value;
                var handler = this.ConnectionChanged;
                if (handler != null)
                {
                    handler(this, new SelectedConnectionEventArgs(value));
                }
            }
        }

        public void SuppressEvents()
        {
            this.suppressed = true;
        }

        public void ResumeEvents()
        {
            this.suppressed = false;
        }
    }
}
