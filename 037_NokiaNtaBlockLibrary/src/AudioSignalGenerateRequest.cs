using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Represents a subblock that instructs the A2 chip to generate a sinewave on a specified number of frequencies [Hz] 
    /// and with a certain sinewave amplitude [dBm0] on a given A2 chip output channel. The generated sinewave(s) are 
    /// presented in the correct sequence in an NTA Audio Sweep type response.
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public sealed class AudioSignalGenerateRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private AudioOutputChannel outputChannel;
        List<AudioPoint> audioPoints = new List<AudioPoint>();
        ushort outputGain;
        ushort time;

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public AudioSignalGenerateRequest() { }

        private AudioSignalGenerateRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.outputChannel = (AudioOutputChannel)info.GetValue("outputChannel", typeof(AudioOutputChannel));
            this.audioPoints = (List<AudioPoint>)info.GetValue("audioPoints", typeof(List<AudioPoint>));
            this.outputGain = info.GetUInt16("outputGain");
            this.time = info.GetUInt16("time");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("outputChannel", this.outputChannel);
            info.AddValue("audioPoints", this.audioPoints);
            info.AddValue("outputGain", this.outputGain);
            info.AddValue("time", this.time);
        }

        ///<summary>
        /// Initialises a new <see cref="AudioSignalGenerateRequest" /> instance
        /// </summary>
        /// <param name="outputChannel">The output channel</param>
        /// <param name="outputGain">The gain setting of audio output. Range = [0;63](HW gain +18 dB and the resolution is 0.5 dB)</param>
        /// <param name="audioPoints">Information for the contents of the individual audio point. (@last 100 points)</param>
        /// <param name="time">Time for block execution [ms]</param>
        public AudioSignalGenerateRequest(ushort outputChannel, ushort outputGain, ushort time, List<AudioPoint> audioPoints)
        {
            this.OutputChannel = (AudioOutputChannel)outputChannel;
            this.OutputGain = outputGain;
            this.AudioPoints = audioPoints;
            this.Time = time;
        }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalGenerateRequest; } }

        /// <summary>
        /// Gets or sets the output audio channel
        /// </summary>
        [XmlIgnore]
        [Description("Output audio channel\r\n\n" +
            "bit 0: Earpiece.\r\n" +
            "bit 1: IHF L.\r\n" +
            "bit 2: IHF R.\r\n" +
            "bit 3: XEAR L.\r\n" +
            "bit 4: XEAR R.\r\n" +
            "bit 5: Hearing Aid Coil")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
        [PropertyOrder(1)]
        public AudioOutputChannel OutputChannel
        {
            get { return outputChannel; }
            set { outputChannel = value; }
        }
        /// <summary>
        /// Used for xml serialisation.
        /// </summary>
        [XmlElement("OutputChannel")]
        [Browsable(false)]
        public ushort OutputChannelUInt16
        {
            get { return (ushort)outputChannel; }
            set { outputChannel = (AudioOutputChannel)value; }
        }

        /// <summary>
        /// Gets or sets the gain setting of audio output
        /// </summary>
        /// <remarks>
        /// <b>Range = [0;63]</b>
        /// <para>(HW gain +18 dB and the resolution is 0.5 dB)</para>
        /// </remarks>
        [Description("Gain setting of audio output")]
        [PropertyOrder(2)]
        public ushort OutputGain
        {
            get { return outputGain; }
            set { outputGain = value; }
        }

        /// <summary>
        /// The number of points repsenting the various frequencies and series of amplitude values.
        /// </summary>
        [Description("Number of frequencies to generate signal on")]
        [PropertyOrder(3)]
        public ushort NumberOfAudioPoints
        {
            get { return (ushort)AudioPoints.Count; }
        }

        /// <summary>
        /// Gets or sets information for the contents of the individual audio point.
        /// </summary>
        [Description("Collection of details of individual frequencies")]
        [PropertyOrder(4)]
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }

        /// <summary>
        /// Gets or sets the time to execute(ms)
        /// </summary>
        /// <remarks>
        /// <b>Range: [0; 65535] ms</b>
        /// <para>where 0 means infinite signal ( repeat until stopped)</para>
        /// </remarks>
        [Description("Duration to generate signal [ms]\r\n\n" +
            "Range: [0; 65535] ms\r\n" +
            "where 0 means infinite signal ( repeat until stopped)")]
        [PropertyOrder(5)]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }

    }
}
