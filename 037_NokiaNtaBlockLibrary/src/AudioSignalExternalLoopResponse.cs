using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A response sub block representing a configuration of an External loop command.
    /// </summary>
    public sealed class AudioSignalExternalLoopResponse : ResponseSubBlock
    {
         List<AudioPoint> audioPoints = new List<AudioPoint>();
        
        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public AudioSignalExternalLoopResponse() { }

        /// <summary>
        /// Initialises a new <see cref="AudioSignalExternalLoopResponse" /> instance
        /// </summary>
        /// <param name="status">The result status</param>
        /// <param name="info">The result info</param>
        /// <param name="audioPoints">The audio point details</param>
        public AudioSignalExternalLoopResponse(int status, int info, List<AudioPoint> audioPoints)
            : base(status, info)
        {
            this.AudioPoints = audioPoints;
        }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalExternalLoopResponse; } }

        /// <summary>
        /// The number of frequencies.
        /// </summary>
        public ushort NumberOfAudioPoints
        {
            get { return (ushort)audioPoints.Count; }
        }

        /// <summary>
        /// Gets or sets the collection of the audio point details.
        /// </summary>
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }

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
