using System;
using System.ComponentModel;


using Nokia.NtaBlockLibrary.UISupport;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Holds a frequency and a level and an audio channel
    /// </summary>
    [Serializable]
    public class AudioPoint : ISerializable
    {
        [NonSerialized]
        private UInt16 audioFrequency;
        private UInt16 audioLevel;
        private AudioChannel channel;

        /// <summary>
        /// Default constructor, creates a new instance of this sub block.
        /// <remarks>Call method Validate()  to find out if values are OK</remarks>
        /// </summary>
        public AudioPoint() { }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="channel">Audio Channel</param>
        /// <param name="audioFrequency">Audio Frequency [Hz]</param>
        /// <param name="audioLevel">Audio level [%]</param>
        public AudioPoint(AudioChannel channel,
            UInt16 audioFrequency, UInt16 audioLevel)
        {
            Channel = channel;
            AudioFrequency = audioFrequency;
            AudioLevel = audioLevel;
        }

        [Description("Audio Frequency [Hz]\r\n\n" +
                    "Available range [0, 65536] Hz")]
        [PropertyOrder(10)]
        public UInt16 AudioFrequency
        {
            get
            {
                return audioFrequency;
            }
            set
            {
                audioFrequency = value;
            }
        }

        [Description("Audio level [%]\r\n\n" +
                    "Interpreted value = value (Q8)\r\n" +
                    "Available range: [-128; 127.996] %\r\n" +
                    "Resolution: 1/256 %/bit")]
        [PropertyOrder(20)]
        public UInt16 AudioLevel
        {
            get
            {
                return audioLevel;
            }
            set
            {
                audioLevel = value;
            }
        }

        [Description("Audio Channel")]
        [PropertyOrder(30)]
        public AudioChannel Channel
        {
            get
            {
                return channel;
            }
            set
            {
                channel = value;
            }
        }

        #region ISerializable
        /// <summary>
        /// Serializes this class.
        /// <remarks>Not to be used since this class is custom serialized by
        /// the corresponding block and the read method uses custom support also.</remarks>
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("audioFrequency", audioFrequency);
            info.AddValue("audioLevel", audioLevel);
            info.AddValue("channel", channel);
        }

        /// <summary>
        /// Deserializes this class.
        /// <remarks>Not to be used since this class is custom serialized by
        /// the corresponding block and the read method uses custom support also.</remarks>
        /// </summary>
        protected AudioPoint(SerializationInfo info, StreamingContext context)
        {
            audioFrequency = info.GetUInt16("audioFrequency");
            audioLevel = info.GetUInt16("audioLevel");
            channel = (AudioChannel)info.GetValue("channel", typeof(AudioChannel));
        }
        #endregion ISerializable

        /// <summary>
        /// Formatted output.
        /// </summary>
        /// <returns>Object in string format.</returns>
        public override string ToString()
        {
            if (this == null)
                return base.ToString();
            else
                return String.Format("channel{0}, frequency={1}Hz, level={2}%", channel, audioFrequency, unchecked((Int16)audioLevel) / 256.0);
        }
    }
}
