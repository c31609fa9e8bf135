/*
 * Requests a device mode change with WindowsPhone8UefiStartFlag.None and a restart reset from a
 * device reachable over NCSD. It uses a session opened on the injected NCSD connection and
 * released in finally.
 */
namespace Nokia.Antares.Wp8.ModeChange
{
    using Nokia.Murzim.Ncsd;
    using Nokia.WindowsPhone8.Definitions;
    using Nokia.WindowsPhone8.Definitions.OperatingMode;
    using Nokia.WindowsPhone8.Definitions.Uefi;

    [Wp8Contract]
    public sealed class SwitchFromNcsdToUefiModeCommand : Command.Command
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimNcsd CastorMurzimNcsd;

        protected override void ExecuteCore()
        {
            IMurzimNcsd murzimNcsd = null;

            try
            {
                murzimNcsd = MurzimNcsd.CreateInstance(CastorMurzimNcsd.GetConnection());
                murzimNcsd.Initialize();
                murzimNcsd.SetDeviceMode(WindowsPhone8UefiStartFlag.None, WindowsPhone8ResetMethod.Restart);
            }
            finally
            {
                if (murzimNcsd != null)
                {
                    murzimNcsd.Release();
                }
            }
        }
    }
}
