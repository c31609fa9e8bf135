namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// A device-specific blemish result for the primary camera.
    /// </summary>
    public class CameraBlemishTestResult
    {
        /// <summary>
        /// Gets Maximum number of allowed blemishes in a sequence test.
        /// </summary>
        public int BlemishCountHigh
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum number of allowed blemishes in a single image
        /// </summary>
        public int BlemishCountLow
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets A maximum treshold for sequence blemish test.
        /// </summary>
        public int TresholdHigh
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Minimum treshold for individual image blemish test.
        /// </summary>
        public int TresholdLow
        {
            get;
            internal set;
        }
    }
}
