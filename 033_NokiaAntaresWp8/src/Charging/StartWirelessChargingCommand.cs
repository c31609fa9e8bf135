/*
 * Switches wireless charging on through a charging interface built from the ChiTest connection.
 * The command throws if the device reports failure, and it releases the interface in every case.
 */
namespace Nokia.Antares.Wp8.Charging
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Charging;

    /// <summary>
    /// Start wireless charging command.
    /// </summary>
    [Wp8Contract]
    public sealed class StartWirelessChargingCommand : Command
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Start wireless charging.
        /// </summary>
        protected override void ExecuteCore()
        {
            // Null until CreateInstance succeeds, so the finally block only releases an instance
            // that exists.
            IChiCharging charging = null;
            try
            {
                charging = ChiCharging.CreateInstance(this.ChiTest.GetConnection());
                charging.Initialize();

                // The device answers with a bool; false is turned into an exception so that
                // callers do not carry on as if charging had started.
                if (!charging.WirelessChargingControlOn())
                {
                    throw new DeviceTestResponseException("Failed to start Wireless charging, device returned FALSE.");
                }
            }
            finally
            {
                if (charging != null)
                {
                    charging.Release();
                }
            }
        }
    }
}
