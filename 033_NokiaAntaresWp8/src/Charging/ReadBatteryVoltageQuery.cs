namespace Nokia.Antares.Wp8.Charging
{
    using Nokia.Antares.Query;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Charging;

    /// <summary>
    /// Read battery voltage query.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadBatteryVoltageQuery : Query<int>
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
        /// Returns battery voltage.
        /// </returns>
        protected override int ExecuteCore()
        {
            IChiCharging charging = null;
            try
            {
                charging = ChiCharging.CreateInstance(ChiTest.GetConnection());
                charging.Initialize();
                return charging.GetBatteryVoltage();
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
