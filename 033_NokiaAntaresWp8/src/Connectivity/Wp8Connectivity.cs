namespace Nokia.Antares.Wp8.Connectivity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// Decides which connections of the connectivity service are WP8 devices for this module.
    /// </summary>
    public interface IWp8ConnectivityFilter
    {
        bool Accept(Connection connection);
    }

    /// <summary>
    /// Default filter: every connection that the connectivity service lists.
    /// </summary>
    public class DefaultWp8ConnectivityFilter : IWp8ConnectivityFilter
    {
        public bool Accept(Connection connection)
        {
            return connection != null;
        }
    }

    /// <summary>
    /// The connectivity service's connections that pass the filter, and their changes.
    /// </summary>
    public sealed class Wp8Connectivity : IDisposable
    {
        private readonly IFuseConnectivity fuseConnectivity;

        private readonly IWp8ConnectivityFilter filter;

        public Wp8Connectivity(IFuseConnectivity fuseConnectivity, IWp8ConnectivityFilter filter)
        {
            this.fuseConnectivity = fuseConnectivity;
            this.filter = filter;
        }

        public event EventHandler<ConnectionEventArgs> ConnectionAdded;

        public event EventHandler<ConnectionEventArgs> ConnectionRemoved;

        public event EventHandler<ConnectionEventArgs> ConnectionUpdated;

        public void Initialize()
        {
            this.fuseConnectivity.ConnectionAdded += this.HandleConnectionAdded;
            this.fuseConnectivity.ConnectionRemoved += this.HandleConnectionRemoved;
            this.fuseConnectivity.ConnectionUpdated += this.HandleConnectionUpdated;
        }

        public IEnumerable<Connection> GetAllConnections()
        {
            return this.fuseConnectivity.GetConnections().Where(this.filter.Accept).ToList();
        }

        public void Dispose()
        {
            this.fuseConnectivity.ConnectionAdded -= this.HandleConnectionAdded;
            this.fuseConnectivity.ConnectionRemoved -= this.HandleConnectionRemoved;
            this.fuseConnectivity.ConnectionUpdated -= this.HandleConnectionUpdated;
        }

        private void HandleConnectionAdded(object sender, ConnectionEventArgs e)
        {
            this.Forward(this.ConnectionAdded, e);
        }

        private void HandleConnectionRemoved(object sender, ConnectionEventArgs e)
        {
            this.Forward(this.ConnectionRemoved, e);
        }

        private void HandleConnectionUpdated(object sender, ConnectionEventArgs e)
        {
            this.Forward(this.ConnectionUpdated, e);
        }

        private void Forward(EventHandler<ConnectionEventArgs> handler, ConnectionEventArgs e)
        {
            if (handler != null && this.filter.Accept(e.Connection))
            {
                handler(this, e);
            }
        }
    }
}
