namespace Nokia.Antares.Wp8.Connectivity
{
    using Nokia.Antares.Query;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// This query returns true if device is selected and false if not.
    /// </summary>
    [Wp8Contract]
    public sealed class IsDeviceSelectedQuery : Query<bool>
    {
        /// <summary>
        /// Currently selected connection.
        /// </summary>
        [Dependency]
        internal ISelectedConnection SelectedConnection;

        /// <summary>
        /// Execute query.
        /// </summary>
        /// <returns>
        /// Returns true if device is selected and false if not.
        /// </returns>
        protected override bool ExecuteCore()
        {
            return !(this.SelectedConnection.Connection == null);
        }
    }
}
