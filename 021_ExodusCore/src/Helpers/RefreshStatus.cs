namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Defines the possible results of refreshing software assets from the UFED Software Server
    /// </summary>
    public enum RefreshStatus
    {
        /// <summary>
        /// The refresh has failed due to an unknown reason
        /// </summary>
        Failure,

        /// <summary>
        /// The refresh has failed because the computer is not connected
        /// </summary>
        NetworkUnavailable,

        /// <summary>
        /// The refresh has failed because the server is not available
        /// </summary>
        ServerUnavailable,

        /// <summary>
        /// The refresh has failed because the software assets are not licensed to perform this operation
        /// </summary>
        NoLicense,

        /// <summary>
        /// The refresh has failed because the computer's serial number is not registered in the server's database
        /// </summary>
        SerialNotRegistered,

        /// <summary>
        /// The refresh has succeeded
        /// </summary>
        OK
    }
}
