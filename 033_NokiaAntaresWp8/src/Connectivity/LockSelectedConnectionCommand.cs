namespace Nokia.Antares.Wp8.Connectivity
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// Lock selected device.
    /// </summary>
    [Wp8Contract]
    public sealed class LockSelectedConnectionCommand : Command
    {
        /// <summary>
        /// Currently selected connection.
        /// </summary>
        [Dependency]
        internal ISelectedConnection SelectedConnection;

        /// <summary>
        /// Lock.
        /// </summary>
        protected override void ExecuteCore()
        {
            this.SelectedConnection.SuppressEvents();
        }
    }
}
