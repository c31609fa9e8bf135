namespace Nokia.Antares.Wp8.CameraTest
{
    using Nokia.Antares.Command;
    using Nokia.Antares.Wp8.Exception;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Product.Camera;

    /// <summary>
    /// Start camera brightness test command.
    /// </summary>
    [Wp8Contract]
    public sealed class StartCameraBrightnessTestCommand : Command
    {
        /// <summary>
        /// Device test interface.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        private readonly int cameraId;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartCameraBrightnessTestCommand"/> class.
        /// </summary>
        /// <param name="cameraId">
        /// Camera id (default is 1)
        /// </param>
        public StartCameraBrightnessTestCommand(int cameraId = 1)
        {
            this.cameraId = cameraId;
        }

        /// <summary>
        /// Start camera brightness test.
        /// </summary>
        protected override void ExecuteCore()
        {
            IChiCamera camera = null;
            try
            {
                camera = ChiCamera.CreateInstance(ChiTest.GetConnection());
                camera.Initialize();
                var response = camera.RunTest(this.cameraId, (int)AntaresTestType.Brightness);
                if (response != (int)DeviceTestErrorReason.None)
                {
                    throw new DeviceTestResponseException((DeviceTestErrorReason)response, "Failed to perform brightness test on camera.");
                }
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
