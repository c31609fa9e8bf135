/*
 * Reports whether the camera wake-up switch reads as Closed or Open. A connections interface is
 * created from the ChiTest connection, initialized and asked for the switch state of CamWakeUp.
 * The matching entry is translated into a CameraWakeUpSensorStatus. The interface is released in
 * the finally block.
 */
namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Query;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;

    /// <summary>
    /// Read camera wake up sensor status query.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadCameraWakeUpSensorStateQuery : Query<CameraWakeUpSensorStatus>
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Execute query.
        /// </summary>
        /// <returns>Returns camera wake up sensor state</returns>
        protected override CameraWakeUpSensorStatus ExecuteCore()
        {
            Chi.Product.Connections.IChiConnections connections = null;

            try
            {
                connections = Chi.Product.Connections.ChiConnections.CreateInstance(ChiTest.GetConnection());
                connections.Initialize();
                // The reply is a collection, so the loop below picks the entry whose SwitchId is
                // CamWakeUp instead of relying on its position.
                var switchStates = connections.SwitchStateRead((int)Chi.Product.Connections.SwitchIds.CamWakeUp);

                foreach (var switchState in switchStates)
                {
                    if (switchState.SwitchId == (int)Chi.Product.Connections.SwitchIds.CamWakeUp)
                    {
                        // A true Status maps to Closed and false maps to Open.
                        if (switchState.Status)
                        {
                            return CameraWakeUpSensorStatus.Closed;
                        }

                        return CameraWakeUpSensorStatus.Open;
                    }
                }

                // Reached when no entry matches, including when the reply is empty.
                throw new DeviceTestResponseException("Camera Wake Up sensor status reading failed. Check first if this functionality is supported!");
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
