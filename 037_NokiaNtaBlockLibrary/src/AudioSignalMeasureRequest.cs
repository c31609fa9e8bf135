using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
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
    public sealed class AudioSignalMeasureRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private AudioInputChannel inputChannel;
        List<ushort> frequencies = new List<ushort>();
        ushort time;

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public AudioSignalMeasureRequest() { }

        private AudioSignalMeasureRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.inputChannel = (AudioInputChannel)info.GetValue("inputChannel", typeof(AudioInputChannel));
            this.frequencies = (List<ushort>)info.GetValue("frequencies", typeof(List<ushort>));
            this.time = info.GetUInt16("time");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("inputChannel", this.inputChannel);
            info.AddValue("frequencies", this.frequencies);
            info.AddValue("time", this.time);
        }
                
        /// <summary>
        /// Initialises a new <see cref="AudioSignalMeasureRequest" /> instance
        /// </summary>
        /// <param name="inputChannel">The input channel</param>
        /// <param name="frequencies">Descrete Frequencies to measure and report [Hz]. Available range: [0; 65536] Hz.</param>
        /// <param name="time">Time for block execution [ms]. Range: [0; 65535] ms.</param>
        public AudioSignalMeasureRequest(ushort inputChannel, List<ushort> frequencies, ushort time)
        {
            this.InputChannel = (AudioInputChannel)inputChannel;
            this.Frequencies = frequencies;
            this.Time = time;
        }           
        
        /// <summary>
        /// Gets the sub block type
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.AudioSignalMeasureRequest; } }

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
        /// The number of frequencies.
        /// </summary>
        [Description("Number of frequencies to report")]
        [PropertyOrder(2)]
        public ushort NumberOfFrequencies
        {
            get { return (ushort)frequencies.Count; }
        }

        /// <summary>
        /// Descrete Frequencies to measure and report [Hz]
        /// </summary>
        /// <remarks>
        /// <b>Available range: [0; 65536] Hz.</b>
        /// </remarks>
        [Description("Descrete Frequencies to measure and report [Hz]\r\n\n" + "Available range: [0; 65536] Hz.")]
        [PropertyOrder(3)]
        public List<ushort> Frequencies
        {
            get { return frequencies; }
            set { frequencies = value; }
        }

        /// <summary>
        /// Gets or sets the time to execute(ms)
        /// </summary>
        /// <remarks>
        /// <b>Range: [0; 65535] ms</b>
        /// </remarks>
        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\n" +
            "Range: [0; 65535] ms")]  
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }
    }
}
