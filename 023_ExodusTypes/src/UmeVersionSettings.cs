namespace Exodus.Types
{
    /// <summary>
    /// Provides information about the version used by a UME implementation.
    /// </summary>
    public struct UmeVersionSettings
    {
        /// <summary>
        /// Gets or sets the version string of the UME software.
        /// </summary>
        public string SoftwareVersion { get; set; }
        
        /// <summary>
        /// Gets or sets the version string of a raw full image of that UME.
        /// </summary>
        public string FullImageVersion { get; set; }
        
        /// <summary>
        /// Gets or sets the version string of a raw tiny image of that UME.
        /// </summary>
        public string TinyImageVersion { get; set; }
    }
}
