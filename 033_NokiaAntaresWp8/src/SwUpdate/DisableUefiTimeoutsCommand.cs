/*
 * Asks the device's UEFI boot manager to disable its timeouts. The boot manager wrapper is created
 * on the injected UEFI connection, initialized, sent the disable request, and released in a
 * finally block.
 */
using Nokia.Antares.Command;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.SwUpdate
{
    [Wp8Contract]
    public sealed class DisableUefiTimeoutsCommand : Command.Command
    {
        [Dependency]
        internal IMurzimUefi Uefi;

        protected override void ExecuteCore()
        {
            Murzim.Uefi.BootManager.IMurzimBootManager uefi = null;
            try
            {
                uefi = Murzim.Uefi.BootManager.MurzimBootManager.CreateInstance(Uefi.GetConnection());
                uefi.Initialize();
                uefi.DisableTimeouts();
            }
            finally
            {
                if (uefi != null)
                {
                    uefi.Release();
                }
            }
        }
    }
}
