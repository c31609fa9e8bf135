/*
 * Reads the battery capacity level and voltage from the device through a charging interface and
 * returns them as a BatteryStatus. The interface is created from the ChiTest connection,
 * initialized and queried, then released in the finally block.
 */
namespace Nokia.Antares.Wp8.Charging
{
    using Nokia.Antares.Query;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Charging;

    /// <summary>
    /// Read battery status query.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadBatteryStatusQuery : Query<BatteryStatus>
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Execute query.
        /// </summary>
        /// <returns>
        /// Returns battery status.
        /// </returns>
        protected override BatteryStatus ExecuteCore()
        {
            IChiCharging charging = null;
            try
            {
                charging = ChiCharging.CreateInstance(ChiTest.GetConnection());
                charging.Initialize();
                var result = charging.GetBatteryStatus();

                // Any status other than None is cast to DeviceTestErrorReason and thrown, so a
                // failed read returns no BatteryStatus.
                if (result.TestResultStatus != (int)DeviceTestErrorReason.None)
                {
                    throw new DeviceTestResponseException((DeviceTestErrorReason)result.TestResultStatus, "Battery status reading failed.");
                }

                // Dividing by the float 10f keeps the tenths: a raw level of 875 gives 87.5, where
                // integer division would give 87. The voltage is passed through unchanged.
                return new BatteryStatus(result.BatteryCapacityLevel / 10f, result.BatteryVoltage);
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
