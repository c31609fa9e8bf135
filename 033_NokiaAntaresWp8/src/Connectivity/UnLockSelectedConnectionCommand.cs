namespace Nokia.Antares.Wp8.Connectivity
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    /// <summary>
    /// Unlocks the selected device.
    /// </summary>
    [Wp8Contract]
    public sealed class UnLockSelectedConnectionCommand : Command
    {
        /// <summary>
        /// Currently selected connection.
        /// </summary>
        [Dependency]
        internal ISelectedConnection SelectedConnection;

        /// <summary>
        /// Unlock.
        /// </summary>
        protected override void ExecuteCore()
        {
            this.SelectedConnection.ResumeEvents();
        }
    }
}
