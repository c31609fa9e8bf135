namespace Nokia.Antares.Wp8.Connectivity
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// Get all available Connections to device.
    /// </summary>
    [Wp8Contract]
    public sealed class GetAllConnectionsCommand : Command<ReadOnlyCollection<string>>
    {
        /// <summary>
        /// Device connectivity service.
        /// </summary>
        [Dependency]
        internal Wp8Connectivity Wp8Connectivity;

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <returns>
        /// Returns collection of connections which are available for device. 
        /// Each element of collection represent connection identifier which can be used
        /// with <see cref="SelectConnectionCommand"/> to perform selection.
        /// </returns>
        protected override ReadOnlyCollection<string> ExecuteCore()
        {
            var availableConnections = this.Wp8Connectivity.GetAllConnections().Select(param => param.ConnectionId).ToArray();
            return new ReadOnlyCollection<string>(availableConnections);
        }
    }
}
