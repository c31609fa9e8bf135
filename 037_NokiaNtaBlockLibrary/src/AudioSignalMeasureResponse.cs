using System.Collections.Generic;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// A response sub block representing a configuration of the NTA Audio Signal Measure command.
    /// </summary>
    public sealed class AudioSignalMeasureResponse : ResponseSubBlock
    {
        List<AudioPoint> audioPoints;
        
        AudioSignalMeasureResponse() { }

        /// <summary>
        /// Initialises a new <see cref="AudioSignalMeasureResponse" /> instance
        /// </summary>
        /// <param name="status">The result status</param>
        /// <param name="info">The result info</param>
        public AudioSignalMeasureResponse(int status, int info)
            : base(status, info)
        {           
        }

        /// <summary>
        /// Initialises a new <see cref="AudioSignalMeasureResponse" /> instance
        /// </summary>
        /// <param name="status">The result status</param>
        /// <param name="info">The result info</param>
        /// <param name="audioPoints">The audio point details</param>
        public AudioSignalMeasureResponse(int status, int info, List<AudioPoint> audioPoints)
            : base(status, info)
        {
            this.AudioPoints = audioPoints;
        }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalMeasureResponse; } }

        /// <summary>
        /// Creates and returns a deep copy of this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }

        /// <summary>
        /// The number of frequencies.
        /// </summary>
        public ushort NumberOfAudioPoints
        {
            get { return (ushort)(audioPoints == null ? 0 : audioPoints.Count); }
        }

        /// <summary>
        /// Gets the collection of the audio point details.
        /// </summary>
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }
    }
}
