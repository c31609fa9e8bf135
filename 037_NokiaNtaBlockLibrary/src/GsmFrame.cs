namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// The entry class for a GSM frame.
    /// </summary>
    public class GsmFrame
    {
        /// <summary>
        /// Constructor to instantiate a new GSM frame entry.
        /// </summary>
        public GsmFrame() { }
    }
}
