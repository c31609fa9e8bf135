/*
 * Requests the NCSD-to-CHI-test mode change. It uses a Murzim NCSD wrapper built on the injected
 * adapter's connection, passing the NCSD start flags and a software reset. The wrapper is released
 * in finally whatever the outcome.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using Nokia.Antares.Command;
    using Nokia.Murzim.Ncsd;
    using Nokia.WindowsPhone8.Definitions.Uefi;
    using Nokia.WindowsPhone8.Definitions.OperatingMode;

    [Wp8ContractAttribute]
    public sealed class SwitchFromNcsdToChiTestModeCommand : Command
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimNcsd CastorMurzimNcsd;

        protected override void ExecuteCore()
        {
            IMurzimNcsd murzimNcsd = null;

            try
            {
                murzimNcsd = MurzimNcsd.CreateInstance(this.CastorMurzimNcsd.GetConnection());
                murzimNcsd.Initialize();
                murzimNcsd.SetDeviceMode(
                    WindowsPhone8UefiStartFlag.NcsdSameAsUefiStartFlags, WindowsPhone8ResetMethod.SoftwareReset);
            }
            finally
            {
                // Null here means CreateInstance failed before a wrapper existed.
                if (murzimNcsd != null)
                {
                    murzimNcsd.Release();
                }
            }
        }
    }
}
