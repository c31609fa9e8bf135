/*
 * Describes an FM radio receive audio-loop request: antenna source, receive frequency, step
 * duration, output gain, output channel bit mask and radio mode, shown in a property grid in
 * PropertyOrder order. It has two serialization paths. Binary serialization goes through
 * ISerializable, where GetObjectData and the private constructor must use the same key names. XML
 * serialization hides the enum channel and writes it as a UInt16 through a proxy property. The
 * public constructor sends every argument through the property setters, and none of them checks
 * ranges.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class FMRadioRXAudioLoopRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private FMRadioRFSource rfSource;
        private uint frequency;
        private ushort time;
        private ushort outputGain;
        private AudioOutputChannel outputChannel;
        private FMRadioMode fm_mode;

        public FMRadioRXAudioLoopRequest() { }

        /// <summary>
        /// The formatter calls this to rebuild the object. The base part is read first, then each
        /// field by the key GetObjectData wrote, so renaming a key on one side breaks reading of
        /// stored data.
        /// </summary>
        private FMRadioRXAudioLoopRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.rfSource = (FMRadioRFSource)info.GetValue("rfSource", typeof(FMRadioRFSource));
            this.frequency = info.GetUInt32("frequency");
            this.time = info.GetUInt16("time");
            this.outputGain = info.GetUInt16("outputGain");
            this.outputChannel = (AudioOutputChannel)info.GetValue("outputChannel", typeof(AudioOutputChannel));
            this.fm_mode = (FMRadioMode)info.GetValue("fm_mode", typeof(FMRadioMode));
        }

        /// <summary>
        /// Custom serialization stores exactly what is added here. That is why rfSource is written
        /// despite its NonSerialized mark.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rfSource", this.rfSource);
            info.AddValue("frequency", this.frequency);
            info.AddValue("time", this.time);
            info.AddValue("outputGain", this.outputGain);
            info.AddValue("outputChannel", this.outputChannel);
            info.AddValue("fm_mode", this.fm_mode);
        }

        /// <summary>
        /// The channel arrives as a raw ushort and is cast to the AudioOutputChannel flags, so any
        /// bit pattern is accepted. For example, 6 sets bits 1 and 2, the two IHF outputs listed in
        /// the property description.
        /// </summary>
        public FMRadioRXAudioLoopRequest(FMRadioRFSource rfSource,
                                      uint frequency,
                                      ushort stepTime,
                                      ushort outputGain,
                                      ushort outputChannel,
                                      FMRadioMode fm_mode)      
        {
            this.RfSource = rfSource;
            this.Frequency = frequency;
            this.Time = stepTime;
            this.OutputGain = outputGain;
            this.OutputChannel = (AudioOutputChannel)outputChannel;
            this.FM_Mode = fm_mode;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioLoopRequest; }
        }

        [PropertyOrder(1)]
        [Description("Source of antenna")]
        public FMRadioRFSource RfSource
        {
            get { return this.rfSource; }
            set { this.rfSource = value; }
        }

        [PropertyOrder(2)]
        [Description("RX Frequency [kHz]\r\n\nRange [0, 42949672.96] MHz\r\n")]
        public UInt32 Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        /// <summary>
        /// This is the grid view of the channel mask, edited as flags; XML output comes from
        /// OutputChannelUInt16 instead.
        /// </summary>
        [XmlIgnore]
        // XmlSerializer must be set to use UInt16 in place of enum FlagEnumUIEditor
        [PropertyOrder(3)]
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Output audio channel\r\n" +
                     "\nbit 0: Earpiece.\r\n" +
                     "bit 1: IHF L.\r\n" +
                     "bit 2: IHF R.\r\n" +
                     "bit 3: XEAR L.\r\n" +
                     "bit 4: XEAR R.\r\n" +
                     "bit 5: Hearing Aid Coil")]
        public AudioOutputChannel OutputChannel
        {
            get { return this.outputChannel; }
            set { this.outputChannel = value; }
        }

        /// <summary>
        /// XML proxy for OutputChannel, written under the element name OutputChannel and hidden
        /// from the grid. Both properties share one field, so setting either one changes the other.
        /// </summary>
        [XmlElement("OutputChannel")]
        [Browsable(false)]
        public UInt16 OutputChannelUInt16
        {
            get { return (UInt16)this.outputChannel; }
            set { this.outputChannel = (AudioOutputChannel)value; }
        }

        [PropertyOrder(4)]
        [Description("Gain setting of audio output")]
        public UInt16 OutputGain
        {
            get { return this.outputGain; }
            set { this.outputGain = value; }
        }

        [Description(" Duration of each step [ms]\r\n" +
                     "\nAvailable range [0, 65535] ms\r\n" +
                     "Note, 0 means infinite duration (until stopped)")]
        [PropertyOrder(5)]
        public UInt16 Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

        [Description("TEST_NTA_FM_RADIO_MODE_AUTO, TEST_NTA_FM_RADIO_MODE_MONO or TEST_NTA_FM_RADIO_MODE_STEREO")]
        [PropertyOrder(6)]
        public FMRadioMode FM_Mode
        {
            get { return this.fm_mode; }
            set { this.fm_mode = value; }
        }
    }
}
