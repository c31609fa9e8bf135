/*
 * Puts the device from label mode into NCSD mode. It opens a Murzim label wrapper on the
 * connection from the injected adapter, initializes it, and requests the mode change with a
 * software reset. The wrapper is released in finally even when initialization or the mode request
 * throws.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using Nokia.Antares.Command;
    using Nokia.Murzim.Label.Label;
    using Nokia.WindowsPhone8.Definitions.Uefi;
    using Nokia.WindowsPhone8.Definitions.OperatingMode;

    [Wp8ContractAttribute]
    public sealed class SwitchFromLabelToNcsdModeCommand : Command
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimLabel MurzimLabel;

        protected override void ExecuteCore()
        {
            IMurzimLabel murzimLabel = null;

            try
            {
                murzimLabel = Nokia.Murzim.Label.Label.MurzimLabel.CreateInstance(this.MurzimLabel.GetConnection());
                murzimLabel.Initialize();
                murzimLabel.SetDeviceMode(
                    WindowsPhone8UefiStartFlag.LabelToNcsdInSpecificOrder, WindowsPhone8ResetMethod.SoftwareReset);
            }
            finally
            {
                // If CreateInstance threw, the variable is still null and there is nothing to
                // release.
                if (murzimLabel != null)
                {
                    murzimLabel.Release();
                }
            }
        }
    }
}
