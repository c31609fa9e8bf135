/*
 * Requests a device mode change with WindowsPhone8UefiStartFlag.None and a restart reset from a
 * device in label mode. The request goes through a session opened on the injected label
 * connection, which is released in finally.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using Nokia.Murzim.Label.Label;
    using Nokia.WindowsPhone8.Definitions;
    using Nokia.WindowsPhone8.Definitions.OperatingMode;
    using Nokia.WindowsPhone8.Definitions.Uefi;

    [Wp8Contract]
    public sealed class SwitchFromLabelToUefiModeCommand : Command.Command
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimLabel MurzimLabel;

        protected override void ExecuteCore()
        {
            IMurzimLabel murzimLabel = null;

            try
            {
                // The type is fully qualified because the field named MurzimLabel would otherwise
                // be found first.
                murzimLabel = Nokia.Murzim.Label.Label.MurzimLabel.CreateInstance(MurzimLabel.GetConnection());
                murzimLabel.Initialize();

                murzimLabel.SetDeviceMode(WindowsPhone8UefiStartFlag.None, WindowsPhone8ResetMethod.Restart);
            }
            finally
            {
                if (murzimLabel != null)
                {
                    murzimLabel.Release();
                }
            }
        }
    }
}
