/*
 * Reads the auto-focus brightness test result that the device holds for one camera and returns it
 * as a CameraAfBrightnessTestResult. ExecuteCore builds a camera interface from the connection of
 * the injected ChiTest, initializes it, reads the result for the camera chosen at construction and
 * copies the infinity and macro brightness and vignetting values. A status other than OK becomes a
 * DeviceTestResponseException, and once the interface exists it is released on every exit.
 * Starting the test is a separate command, StartCameraAfBrightnessTestCommand.
 */
namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;

    /// <summary>
    /// Retrieve brightness value for camera auto focus.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadCameraAfBrightnessTestResultCommand : Command<CameraAfBrightnessTestResult>
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        /// <summary>
        /// Camera to read from, fixed at construction; it defaults to 1 and is passed to
        /// ReadTestResult unchanged.
        /// </summary>
        private readonly int cameraId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadCameraAfBrightnessTestResultCommand"/> class.
        /// </summary>
        /// <param name="cameraId">
        /// Camera id (default is 1)
        /// </param>
        public ReadCameraAfBrightnessTestResultCommand(int cameraId = 1)
        {
            this.cameraId = cameraId;
        }

        /// <summary>
        /// Retrieve camera brightness values for auto focus.
        /// </summary>
        /// <returns>Brightness test result.</returns>
        protected override CameraAfBrightnessTestResult ExecuteCore()
        {
            // Declared before the try so the finally block can reach it; it stays null if
            // CreateInstance throws, and then Release is skipped.
            Chi.Product.Camera.IChiCamera camera = null;
            try
            {
                camera = Chi.Product.Camera.ChiCamera.CreateInstance(ChiTest.GetConnection());
                camera.Initialize();
                var result = camera.ReadTestResult(this.cameraId);

                // Only an OK status yields values; the six fields are copied as the device
                // returned them, with no scaling.
                if (result.TestResultStatus == Chi.Product.Camera.CameraResult.TestResult.OK)
                {
                    var brightnessResult = new CameraAfBrightnessTestResult
                    {
                        InfinityBrightnessHigh = result.InfinityBrightnessHigh,
                        InfinityBrightnessLow = result.InfinityBrightnessLow,
                        InfinityVignetting = result.InfinityVignetting,
                        MacroBrightnessHigh = result.MacroBrightnessHigh,
                        MacroBrightnessLow = result.MacroBrightnessLow,
                        MacroVignetting = result.MacroVignetting,
                    };

                    return brightnessResult;
                }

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
