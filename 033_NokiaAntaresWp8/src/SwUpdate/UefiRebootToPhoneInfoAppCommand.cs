/*
 * Reboots the device into the phone info application through its UEFI boot manager. The boot
 * manager is created from the injected connection and initialized, then released in the finally
 * block even if the reboot request fails.
 */
using Nokia.Antares.Command;
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Murzim.Uefi.BootManager;

namespace Nokia.Antares.Wp8.SwUpdate
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class UefiRebootToPhoneInfoAppCommand : Command.Command
    {
        [Dependency]
        internal IMurzimUefi Uefi = null;
        
        protected override void ExecuteCore()
        {
            IMurzimBootManager bootManager = null;

            try
            {
                bootManager = MurzimBootManager.CreateInstance(this.Uefi.GetConnection());
                bootManager.Initialize();
                bootManager.RebootToPhoneInfoApp();
            }
            finally
            {
                // Still null if CreateInstance threw.
                if (bootManager != null)
                {
                    bootManager.Release();
                }
            }
        }
    }
}
