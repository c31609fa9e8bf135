namespace Nokia.Antares.Wp8.Connectivity
{
    using System.Linq;
    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// Select connection on device.
    /// </summary>
    [Wp8Contract]
    public sealed class SelectConnectionCommand : Command
    {
        /// <summary>
        /// Device connectivity service.
        /// </summary>
        [Dependency]
        internal Wp8Connectivity Wp8Connectivity;

        /// <summary>
        /// Currently selected connection.
        /// </summary>
        [Dependency]
        internal ISelectedConnection SelectedConnection;

        private readonly string connectionId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectConnectionCommand"/> class.
        /// </summary>
        /// <param name="connectionId">
        /// Connection id to be used as connection for device.
        /// Connection id's can be retrieved from <see cref="GetAllConnectionsCommand"/>
        /// </param>
        public SelectConnectionCommand(string connectionId)
        {
            this.connectionId = connectionId;
        }

        /// <summary>
        /// Select connection.
        /// </summary>
        protected override void ExecuteCore()
        {
            var connection = this.Wp8Connectivity.GetAllConnections().First(p => p.ConnectionId == this.connectionId);
            this.SelectedConnection.Connection = connection;
        }
    }
}
