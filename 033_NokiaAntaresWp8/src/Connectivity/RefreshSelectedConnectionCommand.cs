namespace Nokia.Antares.Wp8.Connectivity
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// Refresh selected device.
    /// </summary>
    [Wp8Contract]
    public sealed class RefreshSelectedConnectionCommand : Command
    {
        /// <summary>
        /// Currently selected connection.
        /// </summary>
        [Dependency]
        internal ISelectedConnection SelectedConnection;

        /// <summary>
        /// Refresh.
        /// </summary>
        protected override void ExecuteCore()
        {
            this.SelectedConnection.Connection = this.SelectedConnection.Connection;
        }
    }
}
