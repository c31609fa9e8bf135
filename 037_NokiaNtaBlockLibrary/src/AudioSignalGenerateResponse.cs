namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A response sub block for the audio signal generate command.
    /// </summary>
    public sealed class AudioSignalGenerateResponse : ResponseSubBlock
    {

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public AudioSignalGenerateResponse()
        { }

        /// <summary>
        /// Initialises a new <see cref="AudioSignalGenerateResponse" /> instance
        /// </summary>
        /// <param name="status">The result status</param>
        /// <param name="info">The result info</param>
        public AudioSignalGenerateResponse(int status, int info)
            : base(status, info) { }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalGenerateResponse; } }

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
