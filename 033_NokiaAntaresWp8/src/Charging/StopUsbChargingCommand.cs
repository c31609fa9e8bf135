/*
 * Switches USB charging off through a charging interface created over the ChiTest connection. A
 * false reply from the device raises DeviceTestResponseException, and the interface is released on
 * every exit.
 */
namespace Nokia.Antares.Wp8.Charging
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Charging;

    /// <summary>
    /// Stop USB charging command.
    /// </summary>
    [Wp8Contract]
    public sealed class StopUsbChargingCommand : Command
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Stop USB charging.
        /// </summary>
        protected override void ExecuteCore()
        {
            // Kept outside the try so the finally block can release it; it stays null if
            // CreateInstance throws.
            IChiCharging charging = null;
            try
            {
                charging = ChiCharging.CreateInstance(ChiTest.GetConnection());
                charging.Initialize();

                // UsbChargingControlOff returns a bool; false means the device refused, and that
                // is reported as an exception rather than ignored.
                if (!charging.UsbChargingControlOff())
                {
                    throw new DeviceTestResponseException("Failed to stop USB charging, device returned FALSE.");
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
