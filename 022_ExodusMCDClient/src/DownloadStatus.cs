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
        /// <summary>
        /// No check or download has been made yet.
        /// </summary>
        NotChecked,

        // The names the callers use for the values above.
        Ok = Success,
        Succeeded = Success,
        /// <summary>
        /// What IsContentXmlSynced returns when the server's checksum was read; its out value then
        /// tells whether the local content is already in sync.
        /// </summary>
        NotDownloaded = Success,
        AlreadyDownloaded = AlreadySynced,
        NotUpdated = SerialNotRegistered,
        Error = Failure,
    }
}
