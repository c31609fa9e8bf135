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
    /// Represents a subblock that instructs the A2 chip to measure and report a specified number of frequency(ies) present on an A2 chip input channel.
    /// The frequency(ies) are reported as complex values (real/imaginary) measured over a specified time. As a qualifier to the measurements, the A2 chip 
    /// also reports the RMS power for the measured period.
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public sealed class AudioSignalExternalLoopRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private AudioInputChannel inputChannel;
        private AudioOutputChannel outputChannel;
        List<AudioPoint> audioPoints = new List<AudioPoint>();
        ushort outputGain;
        ushort time;

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public AudioSignalExternalLoopRequest() { }

        private AudioSignalExternalLoopRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.inputChannel = (AudioInputChannel)info.GetValue("inputChannel", typeof(AudioInputChannel));
            this.outputChannel = (AudioOutputChannel)info.GetValue("outputChannel", typeof(AudioOutputChannel));
            this.audioPoints = (List<AudioPoint>)info.GetValue("audioPoints", typeof(List<AudioPoint>));
            this.outputGain = info.GetUInt16("outputGain");
            this.time = info.GetUInt16("time");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("inputChannel", this.inputChannel);
            info.AddValue("outputChannel", this.outputChannel);
            info.AddValue("audioPoints", this.audioPoints);
            info.AddValue("outputGain", this.outputGain);
            info.AddValue("time", this.time);
        }

        /// <summary>
        /// Initialises a new <see cref="AudioSignalExternalLoopRequest" /> instance
        /// </summary>
        /// <param name="inputChannel">The input channel</param>
        /// <param name="outputChannel">The output channel</param>
        /// <param name="outputGain">The gain setting of audio output. Range = [0;63](HW gain +18 dB and the resolution is 0.5 dB)</param>
        /// <param name="time">Time for block execution [ms]</param>
        /// <param name="audioPoints">The audio points (@last 100 points)</param>
        public AudioSignalExternalLoopRequest(ushort inputChannel, ushort outputChannel, ushort outputGain, ushort time, List<AudioPoint> audioPoints)
        {
            this.InputChannel = (AudioInputChannel)inputChannel;
            this.OutputChannel = (AudioOutputChannel)outputChannel;
            this.OutputGain = outputGain;
            this.Time = time;
            this.AudioPoints = audioPoints;
        }               

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalExternalLoopRequest; } }

        /// <summary>
        /// Gets or sets the input audio channel
        /// </summary>
        [XmlIgnore, PropertyOrder(1)]
        [Description("Input audio channel\r\n\n" +
            "bit 0: Ref mic.\r\n" +
            "bit 1: Headset mic.\r\n" +
            "bit 2: Error mic.\r\n" +
            "bit 3: AUX mic. 1\r\n" +
            "bit 4: AUX mic. 2")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
        public AudioInputChannel InputChannel
        {
            get { return inputChannel; }
            set { inputChannel = value; }
        }
        /// <summary>
        /// Used for xml serialisation.
        /// </summary>
        [XmlElement("InputChannel")]
        [Browsable(false)]
        public ushort InputChannelUInt16
        {
            get { return (ushort)inputChannel; }
            set { inputChannel = (AudioInputChannel)value; }
        }

        /// <summary>
        /// Gets or sets the output audio channel
        /// </summary>
        [XmlIgnore, PropertyOrder(2)]
        [Description("Output audio channel\r\n\n" +
            "bit 0: Earpiece.\r\n" +
            "bit 1: IHF L.\r\n" +
            "bit 2: IHF R.\r\n" +
            "bit 3: XEAR L.\r\n" +
            "bit 4: XEAR R.\r\n" +
            "bit 5: Hearing Aid Coil")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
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
        [PropertyOrder(3)]
        [Description("Gain setting of audio output")]
        public ushort OutputGain
        {
            get { return outputGain; }
            set { outputGain = value; }
        }

        /// <summary>
        /// Gets or sets the time to execute(ms)
        /// </summary>
        /// <remarks>
        /// <b>Range: [0; 65535] ms</b>
        /// <para>where 0 means infinite signal ( repeat until stopped)</para>
        /// </remarks>
        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\n" +
            "Range: [0; 65535] ms\r\n" +
            "where 0 means infinite signal ( repeat until stopped)")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }

        /// <summary>
        /// The number of frequencies.
        /// </summary>
        [PropertyOrder(5)]
        [Description("Number of frequencies measured, Range = [1;100]")]
        public ushort NumberOfAudioPoints
        {
            get { return (ushort)audioPoints.Count; }
        }

        /// <summary>
        /// Information for the contents of the individual audio points.
        /// </summary>
        [PropertyOrder(6)]
        [Description("Information for the contents of the individual audio point.")]
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }
    }
}
