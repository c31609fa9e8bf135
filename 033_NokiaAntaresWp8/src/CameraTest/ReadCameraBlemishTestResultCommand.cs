/*
 * Fetches the blemish test result that the device holds for one camera and returns its high and
 * low blemish counts and thresholds. The command builds a camera interface from the ChiTest
 * connection, initializes it and reads the result. It fills a CameraBlemishTestResult only when
 * the status is OK. Any other status is thrown as a DeviceTestResponseException carrying that
 * status, and the finally block releases the interface whether the read succeeded or threw.
 */
namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;

    /// <summary>
    /// Retrieve blemish value for camera.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadCameraBlemishTestResultCommand : Command<CameraBlemishTestResult>
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        private readonly int cameraId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadCameraBlemishTestResultCommand"/> class.
        /// </summary>
        /// <param name="cameraId">
        /// Camera id (default is 1)
        /// </param>
        public ReadCameraBlemishTestResultCommand(int cameraId = 1)
        {
            this.cameraId = cameraId;
        }

        /// <summary>
        /// Retrieve camera blemish value.
        /// </summary>
        /// <returns>Blemish test result.</returns>
        protected override CameraBlemishTestResult ExecuteCore()
        {
            Chi.Product.Camera.IChiCamera camera = null;
            try
            {
                camera = Chi.Product.Camera.ChiCamera.CreateInstance(ChiTest.GetConnection());
                // Initialize runs before the read; if it throws, camera is already assigned, so
                // the finally block still releases it.
                camera.Initialize();
                var result = camera.ReadTestResult(this.cameraId);

                if (result.TestResultStatus == Chi.Product.Camera.CameraResult.TestResult.OK)
                {
                    var blemishResult = new CameraBlemishTestResult
                    {
                        BlemishCountHigh = result.BlemishCountHigh,
                        BlemishCountLow = result.BlemishCountLow,
                        TresholdHigh = result.TresholdHigh,
                        TresholdLow = result.TresholdLow
                    };

                    return blemishResult;
                }

                // The raw status is cast straight to DeviceTestErrorReason, so the caller gets the
                // device's own code rather than a generic failure.
                throw new DeviceTestResponseException((DeviceTestErrorReason)result.TestResultStatus, "Failed retrieve camera test results.");
            }
            finally
            {
                if (camera != null)
                {
                    camera.Release();
                }
            }
        }
    }
}
