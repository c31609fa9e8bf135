namespace Exodus.MCDClient
{
    /// <summary>
    /// Specifies the status of a file download.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// The download was complete.
        /// </summary>
        Success,
        /// <summary>
        /// The content is already synchronized.
        /// </summary>
        AlreadySynced,
        /// <summary>
        /// The network is not available to perform the request.
        /// </summary>
        NetworkUnavailable,
        /// <summary>
        /// The server is not available to perform the request.
        /// </summary>
        ServerUnavailable,
        /// <summary>
        /// The serial is not registered.
        /// </summary>
        SerialNotRegistered,
        /// <summary>
        /// The request failed for some other reason.
        /// </summary>
        Failure,
    }
}
