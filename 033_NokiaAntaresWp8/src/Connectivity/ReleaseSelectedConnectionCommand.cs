/*
 * Clears the shared selected connection so that another connection can be chosen.
 */
namespace Nokia.Antares.Wp8.Connectivity
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.Connectivity;

    [Wp8ContractAttribute]
    public sealed class ReleaseSelectedConnectionCommand : Command
    {
        [Dependency]
        internal ISelectedConnection SelectedConnection;

        protected override void ExecuteCore()
        {
            // When nothing is selected the command does nothing, so calling it twice is harmless.
            if (this.SelectedConnection.Connection != null)
            {
                this.SelectedConnection.Connection = null;
            }
        }
    }
}
