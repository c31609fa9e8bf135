/*
 * Leaves UEFI by rebooting the device through a boot manager opened on the injected UEFI adapter's
 * connection. The boot manager is initialized before Reboot and released afterwards, even on
 * failure.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using Nokia.Antares.Command;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Murzim.Uefi.BootManager;

    [Wp8ContractAttribute]
    public sealed class SwitchFromUefiToNcsdModeCommand : Command
    {
        [Dependency]
        internal IMurzimUefi MurzimUefi;

        protected override void ExecuteCore()
        {
            IMurzimBootManager murzimBootManager = null;

            try
            {
                murzimBootManager = MurzimBootManager.CreateInstance(this.MurzimUefi.GetConnection());
                murzimBootManager.Initialize();
                murzimBootManager.Reboot();
            }
            finally
            {
                if (murzimBootManager != null)
                {
                    murzimBootManager.Release();
                }
            }
        }
    }
}
