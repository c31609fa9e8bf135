/*
 * Picks the first connection whose product is identified and has a non-empty product type. It
 * stores that connection in the shared selection and returns its ConnectionId. It refuses to run
 * while a selection already exists.
 */
namespace Nokia.Antares.Wp8.Connectivity
{
    using System;

    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    [Wp8ContractAttribute]
    public sealed class SelectFirstConnectionCommand : Command<string>
    {
        [Dependency]
        internal Wp8Connectivity Wp8Connectivity;

        [Dependency]
        internal ISelectedConnection SelectedConnection;

        protected override string ExecuteCore()
        {
            // Selection is exclusive: ReleaseSelectedConnectionCommand must run before a different
            // device can be chosen.
            if (this.SelectedConnection.Connection != null)
            {
                throw new InvalidOperationException("Connection already selected. Release the connection to select another.");
            }

            var allConnections = this.Wp8Connectivity.GetAllConnections();
            foreach (var conn in allConnections)
            {
                // Connections still being identified, or that report no product type, are skipped.
                // If none qualifies, the loop ends and the error below is thrown.
                if (conn.ProductIdentified && !string.IsNullOrEmpty(conn.ProductType))
                {
                    this.SelectedConnection.Connection = conn;
                    return conn.ConnectionId;
                }
            }

            throw new InvalidOperationException("No connection found. Verify if device is connected and drivers loaded correctly.");
        }
    }
}
