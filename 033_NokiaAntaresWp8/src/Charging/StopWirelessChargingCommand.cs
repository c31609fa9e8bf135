/*
 * Turns wireless charging off using a charging interface made from the ChiTest connection. A false
 * answer from the device becomes a DeviceTestResponseException, and the interface is always
 * released once it has been created.
 */
namespace Nokia.Antares.Wp8.Charging
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Charging;

    /// <summary>
    /// Stop wireless charging command.
    /// </summary>
    [Wp8Contract]
    public sealed class StopWirelessChargingCommand : Command
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Stop wireless charging.
        /// </summary>
        protected override void ExecuteCore()
        {
            // Null until CreateInstance succeeds, which lets the finally block skip Release when
            // creation itself failed.
            IChiCharging charging = null;
            try
            {
                charging = ChiCharging.CreateInstance(this.ChiTest.GetConnection());
                charging.Initialize();

                // WirelessChargingControlOff reports success as a bool; false is raised as an
                // exception, so a completed command means the device accepted the stop.
                if (!charging.WirelessChargingControlOff())
                {
                    throw new DeviceTestResponseException("Failed to stop Wireless charging, device returned FALSE.");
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
