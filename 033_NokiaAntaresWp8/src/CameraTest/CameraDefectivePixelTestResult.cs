namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// A device-specific defective pixel result for the primary camera.
    /// </summary>
    public class CameraDefectivePixelTestResult
    {
        /// <summary>
        /// Gets Used number of total pixels in individual images of the Defective Pixel test.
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
        /// Gets Maximum allowed dark blue defective pixels.
        /// </summary>
        public int BlueDeadPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed laighly improper colored blue defective pixels.
        /// </summary>
        public int BlueWeakPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed dark green-blue defective pixels.
        /// </summary>
        public int GreenBlueDeadPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed lightly improper colored green-blue defective pixels.
        /// </summary>
        public int GreenBlueWeakPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed dark green-red defective pixels.
        /// </summary>
        public int GreenRedDeadPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed laighly improper colored green-red defective pixels.
        /// </summary>
        public int GreenRedWeakPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed dark red defective pixels.
        /// </summary>
        public int RedDeadPixels
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum allowed lightly improper colored red defective pixels.
        /// </summary>
        public int RedWeakPixels
        {
            get;
            internal set;
        }
    }
}
