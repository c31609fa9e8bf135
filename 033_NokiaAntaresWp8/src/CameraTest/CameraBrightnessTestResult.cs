namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// A device-specific brightness result for the primary camera.
    /// </summary>
    public class CameraBrightnessTestResult
    {
        /// <summary>
        /// Gets Used number of total pixels in individual image brightness test.
        /// </summary>
        public int TotalPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Exposure time the test image will be taken with. In microseconds.
        /// </summary>
        public int ExposureTime
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed brightness for a test image.
        /// </summary>
        public int AverageBrightnessHigh
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Minimum required brightness for a test image.
        /// </summary>
        public int AverageBrightnessLow
        {
            get;
            internal set;
        }
    }
}
