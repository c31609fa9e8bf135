namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Query;
    using Nokia.CareSuite.ProductAdaptation;

    /// <summary>
    /// Find out is camera wake up sensor supported on device.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadIfCameraWakeUpSensorIsSupportedQuery : Query<bool>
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
        /// Returns <value>true</value> if supported, <value>false</value> otherwise.
        /// </returns>
        protected override bool ExecuteCore()
        {
            Chi.Product.Connections.IChiConnections connections = null;

            try
            {
                connections = Chi.Product.Connections.ChiConnections.CreateInstance(ChiTest.GetConnection());
                connections.Initialize();
                var supportedSwitches = connections.SupportedSwitchRead();

                foreach (var supportedSwitch in supportedSwitches)
                {
                    if (supportedSwitch.SwitchId == (int)Chi.Product.Connections.SwitchIds.CamWakeUp)
                    {
                        return true;
                    }
                }

                return false;
            }
            finally
            {
                if (connections != null)
                {
                    ((Chi.Product.Connections.ChiConnections)connections).Release();
                }
            }
        }
    }
}
