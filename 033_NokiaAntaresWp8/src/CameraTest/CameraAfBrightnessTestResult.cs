namespace Nokia.Antares.Wp8.CameraTest
{
    /// <summary>
    /// A device-specific AF brightness result for the primary camera.
    /// </summary>
    public class CameraAfBrightnessTestResult
    {
        /// <summary>
        /// Gets High brightness to calibrate the infinity focus to.
        /// </summary>
        public int InfinityBrightnessHigh
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Low brightness to calibrate the infinity focus to.
        /// </summary>
        public int InfinityBrightnessLow
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum vignetting allowed in the infinity focus position
        /// </summary>
        public int InfinityVignetting
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets High brightness to calibrate the macro focus to.
        /// </summary>
        public int MacroBrightnessHigh
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Low brightness to calibrate the macro focus to.
        /// </summary>
        public int MacroBrightnessLow
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Maximum vignetting allowed in the macro focus position
        /// </summary>
        public int MacroVignetting
        {
            get;
            internal set;
        }
    }
}
