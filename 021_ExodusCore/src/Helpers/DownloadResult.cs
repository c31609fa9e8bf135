namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Defines the possible results of downloading software assets from the UFED Software Server
    /// </summary>
    public enum DownloadResult
    {
        /// <summary>
        /// The download has failed for unspecified reasons
        /// </summary>
        Failure,

        /// <summary>
        /// The download has failed because the computer is not connected
        /// </summary>
        NetworkUnavailable,

        /// <summary>
        /// The server is unavailable for unspecified reasons
        /// </summary>
        ServerUnavailable,

        /// <summary>
        /// The server is unavailable because of an internal error
        /// </summary>
        ServerError,

        /// <summary>
        /// The download has succeeded
        /// </summary>
        Ok
    }
}
