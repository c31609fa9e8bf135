/*
 * Describes one audio loop sub block: which inputs feed which outputs, the output gain and how
 * long the block runs. Values reach the fields through the constructors, the property grid or XML,
 * and leave through GetObjectData. Both channel choices are bit masks held as flag enums. Each
 * enum is paired with a hidden UInt16 property, so the grid shows a flag editor while XML stores a
 * plain number. Binary serialization writes and reads the fields by name, after the base sub block
 * has handled its own state.
 */
using System;
using System.ComponentModel;


using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using System.Security.Permissions;
using Nokia.NtaBlockLibrary.Utility;
using System.Drawing.Design;
using System.Xml;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class AudioSignalLoopRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// All four fields are written and read by name in GetObjectData and in the serialization
        /// constructor. Renaming a key on one side only breaks reading of data saved earlier.
        /// </summary>
        [NonSerialized]
        private AudioInputChannel inputChannel;
        private AudioOutputChannel outputChannel;
        private UInt16 outputGain;
        private UInt16 time;

        /// <summary>
        /// Default constructor, creates a new instance of this sub block.
        /// <remarks>Call method Validate()  to find out if values are OK</remarks>
        /// </summary>
        public AudioSignalLoopRequest() { }

        /// <summary>
        /// Lets the formatter rebuild the block, with the base sub block restored first. It sets
        /// the fields directly, so property setters do not run here.
        /// </summary>
        private AudioSignalLoopRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.inputChannel = (AudioInputChannel)info.GetValue("inputChannel", typeof(AudioInputChannel));
            this.outputChannel = (AudioOutputChannel)info.GetValue("outputChannel", typeof(AudioOutputChannel));
            this.outputGain = info.GetUInt16("outputGain");
            this.time = info.GetUInt16("time");
        }

        /// <summary>
        /// The base state is added first, then the four fields under the same keys the
        /// serialization constructor reads. Because the interface is implemented explicitly,
        /// callers reach this only through an ISerializable reference.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("inputChannel", this.inputChannel);
            info.AddValue("outputChannel", this.outputChannel);
            info.AddValue("outputGain", this.outputGain);
            info.AddValue("time", this.time);
        }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="inputChannel">Input audio channel</param>
        /// <param name="outputChannel">Output audio channel</param>
        /// <param name="outputGain">Gain setting of audio output</param>
        /// <param name="time">Time for block execution [ms]</param>
        public AudioSignalLoopRequest(UInt16 inputChannel,
            UInt16 outputChannel,
            UInt16 outputGain,
            UInt16 time)
            : base()
        {
            // The raw UInt16 masks are cast to the flag enums with no check on which bits are set.
            // Bits that have no enum name are still kept and written back out unchanged.
            InputChannel = (AudioInputChannel)inputChannel;
            OutputChannel = (AudioOutputChannel)outputChannel;
            OutputGain = outputGain;
            Time = time;
        }

        /// <summary>
        /// Sub block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.AudioSignalLoopRequest;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this enum out of XML. The InputChannelUInt16 property below carries the
        /// same value as an element named InputChannel, so the XML layout stays numeric.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Input audio channel\r\n\n" +
                    "bit 0: Ref mic.\r\n" +
                    "bit 1: Headset mic.\r\n" +
                    "bit 2: Error mic.\r\n" +
                    "bit 3: AUX mic. 1\r\n" +
                    "bit 4: AUX mic. 2")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
        [XmlIgnore]
        public AudioInputChannel InputChannel
        {
            get
            {
                return inputChannel;
            }
            set
            {
                inputChannel = value;
            }
        }

        /// <summary>
        /// Hidden from the grid and used only by XmlSerializer. It reads and writes the same field
        /// as InputChannel, so a mask such as 0x03 (bits 0 and 1) appears as 3 in XML.
        /// </summary>
        [Browsable(false)]
        [XmlElement("InputChannel")]
        public UInt16 InputChannelUInt16
        {
            get { return (UInt16)inputChannel; }
            set { inputChannel = (AudioInputChannel)value; }
        }

        [PropertyOrder(2)]
        [Description("Output audio channel\r\n\n" +
                    "bit 0: Earpiece.\r\n" +
                    "bit 1: IHF L.\r\n" +
                    "bit 2: IHF R.\r\n" +
                    "bit 3: XEAR L.\r\n" +
                    "bit 4: XEAR R.\r\n" +
                    "bit 5: Hearing Aid Coil")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
        [XmlIgnore]
        public AudioOutputChannel OutputChannel
        {
            get
            {
                return outputChannel;
            }
            set
            {
                outputChannel = value;
            }
        }

        /// <summary>
        /// Same pairing as InputChannelUInt16: OutputChannel stays out of XML and this property
        /// stores its mask as the number in the OutputChannel element.
        /// </summary>
        [Browsable(false)]
        [XmlElement("OutputChannel")]
        public UInt16 OutputChannelUInt16
        {
            get { return (UInt16)outputChannel; }
            set { outputChannel = (AudioOutputChannel)value; }
        }

        [PropertyOrder(3)]
        [Description("Gain setting of audio output")]
        public UInt16 OutputGain
        {
            get
            {
                return outputGain;
            }
            set
            {
                outputGain = value;
            }
        }

        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\n" +
                    "Range: [0; 65535] ms\r\n" +
                    "where 0 means infinite signal ( repeat until stopped)")]
        public UInt16 Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }
    }
}
