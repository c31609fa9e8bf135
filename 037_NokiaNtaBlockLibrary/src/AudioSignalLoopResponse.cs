namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A response sub block representing a configuration of an audio internal loop command.
    /// </summary>
    public sealed class AudioSignalLoopResponse : ResponseSubBlock
    {
        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public AudioSignalLoopResponse() { }

        /// <summary>
        /// Initialises a new <see cref="AudioSignalLoopResponse" /> instance
        /// </summary>
        /// <param name="status">The result status</param>
        /// <param name="info">The result info</param>
        public AudioSignalLoopResponse(int status, int info)
            : base(status, info) { }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalLoopResponse; } }

        /// <summary>
        /// Creates and returns a deep copy of this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }
}
