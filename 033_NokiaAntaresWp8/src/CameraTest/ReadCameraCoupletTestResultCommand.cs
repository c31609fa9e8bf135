namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;

    /// <summary>
    /// Retrieve camera couplet test result command.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadCameraCoupletTestResultCommand : Command<CameraCoupletTestResult>
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        private readonly int cameraId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadCameraCoupletTestResultCommand"/> class.
        /// </summary>
        /// <param name="cameraId">
        /// Camera id (default is 1)
        /// </param>
        public ReadCameraCoupletTestResultCommand(int cameraId = 1)
        {
            this.cameraId = cameraId;
        }

        /// <summary>
        /// Retrieve camera image couplet test results.
        /// </summary>
        /// <returns>Returns couplet test results</returns>
        protected override CameraCoupletTestResult ExecuteCore()
        {
            Chi.Product.Camera.IChiCamera camera = null;
            try
            {
                camera = Chi.Product.Camera.ChiCamera.CreateInstance(this.ChiTest.GetConnection());
                camera.Initialize();
                var result = camera.ReadTestResult(this.cameraId);

                if (result.TestResultStatus == Chi.Product.Camera.CameraResult.TestResult.OK)
                {
                    var coupletResult = new CameraCoupletTestResult { ExposureTime = result.ExposureTime, TotalPixels = result.TotalPixels, MajorCoupletBorder = result.MajorCoupletBorder, MajorCoupletCentre = result.MajorCoupletCentre, MinorCoupletBorder = result.MinorCoupletBorder, MinorCoupletCentre = result.MinorCoupletCentre };

                    return coupletResult;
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
