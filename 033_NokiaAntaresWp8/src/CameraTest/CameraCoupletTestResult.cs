namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// A device-specific couplet result for the primary camera.
    /// </summary>
    public class CameraCoupletTestResult
    {
        /// <summary>
        /// Gets Used number of total pixels in individual images of the couplet test.
        /// </summary>
        public int TotalPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Exposure time the test images will be taken with. In microseconds.
        /// </summary>
        public int ExposureTime
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed brightness passed to comparison in area border portion.
        /// </summary>
        public int MajorCoupletBorder
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Minimum required brightness passed to comparison in area centre portion.
        /// </summary>
        public int MajorCoupletCentre
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed brightness passed to comparison in area border portion.
        /// </summary>
        public int MinorCoupletBorder
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Minimum required brightness passed to comparison in area centre portion.
        /// </summary>
        public int MinorCoupletCentre
        {
            get;
            internal set;
        }
    }
}
