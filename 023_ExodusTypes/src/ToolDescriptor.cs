namespace Exodus.Types
{
    /// <summary>
    /// The device tool chosen for a tool run (TransferSetup.SelectedToolDescriptor): its model key and name.
    /// </summary>
    public class ToolDescriptor
    {
        public ToolDescriptor(int autoPK, string toolName)
        {
            AutoPK = autoPK;
            ToolName = toolName;
        }

        public int AutoPK { get; private set; }

        public string ToolName { get; private set; }
    }
}
