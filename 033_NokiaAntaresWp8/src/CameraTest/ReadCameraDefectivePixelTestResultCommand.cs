/*
 * Reads the defective pixel test result that the device holds for one camera and returns it as a
 * CameraDefectivePixelTestResult. ExecuteCore opens a camera interface over the injected ChiTest
 * connection, initializes it and reads the result for the configured camera id. When the status is
 * OK it copies the per-channel pixel counts together with the exposure time and total pixels.
 * Otherwise it throws a DeviceTestResponseException carrying the status, and the finally block
 * releases the interface on either path.
 */
namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;

    /// <summary>
    /// Retrieve camera defective pixel test result command.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadCameraDefectivePixelTestResultCommand : Command<CameraDefectivePixelTestResult>
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Camera whose result is read; it defaults to 1 and cannot change after construction.
        /// </summary>
        private readonly int cameraId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadCameraDefectivePixelTestResultCommand"/> class.
        /// </summary>
        /// <param name="cameraId">
        /// Camera id (default is 1)
        /// </param>
        public ReadCameraDefectivePixelTestResultCommand(int cameraId = 1)
        {
            this.cameraId = cameraId;
        }

        /// <summary>
        /// Retrieve camera defective pixel test result.
        /// </summary>
        /// <returns>Returns defective pixel test results</returns>
        protected override CameraDefectivePixelTestResult ExecuteCore()
        {
            Chi.Product.Camera.IChiCamera camera = null;
            try
            {
                camera = Chi.Product.Camera.ChiCamera.CreateInstance(this.ChiTest.GetConnection());
                camera.Initialize();
                var result = camera.ReadTestResult(this.cameraId);

                if (result.TestResultStatus == Chi.Product.Camera.CameraResult.TestResult.OK)
                {
                    // Ten values are copied: dead and weak pixel counts for each of the red,
                    // green-red, green-blue and blue channels, plus the exposure time and the
                    // total pixel count.
                    var defectivePixelResult = new CameraDefectivePixelTestResult
                    {
                        BlueDeadPixels = result.BlueDeadPixels,
                        BlueWeakPixels = result.BlueWeakPixels,
                        ExposureTime = result.ExposureTime,
                        GreenBlueDeadPixels = result.GreenBlueDeadPixels,
                        GreenBlueWeakPixels = result.GreenBlueWeakPixels,
                        GreenRedDeadPixels = result.GreenRedDeadPixels,
                        GreenRedWeakPixels = result.GreenRedWeakPixels,
                        RedDeadPixels = result.RedDeadPixels,
                        RedWeakPixels = result.RedWeakPixels,
                        TotalPixels = result.TotalPixels
                    };

                    return defectivePixelResult;
                }

                throw new DeviceTestResponseException((DeviceTestErrorReason)result.TestResultStatus, "Failed retrieve camera test results.");
            }
            finally
            {
                // The null check covers a failed CreateInstance: there is nothing to release, and
                // the original exception propagates unchanged.
                if (camera != null)
                {
                    camera.Release();
                }
            }
        }
    }
}
