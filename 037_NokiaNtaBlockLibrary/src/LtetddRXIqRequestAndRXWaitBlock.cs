/*
 * Defines the LTE TDD receive IQ measurement request, plus the blocking receive-wait request and
 * its response. Both requests extend a band-and-channel base and expose these for editing in a
 * property grid: signal path, a bandwidth index, IQ selection and a Q8 dBm level. Each request
 * writes the base's entries and then its own fields by name through ISerializable, and reads them
 * back by the same names. The IQ request also keeps a per-subframe activity mask, which XML
 * serialization carries as a 16-bit integer through a hidden companion property. The wait request
 * adds a trigger level, a trigger edge and a timeout in 10 ms units, and the wait response holds
 * one RSSI value on top of its base.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Request to Rx IQ measurement
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LtetddRXIqRequest : LtetddSubBlock, ISerializable
    {
        /// <summary>
        /// Activity bit mask for each sub frame. If activity = 0 then no
        /// activity should be made for this frame but response will still be received detail.
        /// </summary>
        [NonSerialized()]
        private LteSubFrames radioFrameActivity;

        private IQSelect iqSelect;

        /// <summary>
        /// Q8 dBm expected level at 1/256 dBm per step, so -19200 is -75 dBm; per the description
        /// the modem picks its AGC setting from it.
        /// </summary>
        private Int16 expectedLevel;

        /// <summary>
        /// RF signal path used.
        /// </summary>
        private RFSignalPath rfSignalPath;

        /// <summary>
        /// Bandwidth
        /// 0 = 1.4 MHz
        /// 1 = 3 MHz
        /// 2 = 5 MHz
        /// 3 = 10 MHz
        /// 4 = 15 MHz
        /// 5 = 20 MHz
        /// </summary>
        private Int16 bandwidth;

        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LtetddRXIqRequest; }
        }

        [PropertyOrder(3)]
        [Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get
            {
                return this.rfSignalPath;
            }
            set
            {
                this.rfSignalPath = value;
            }
        }

        /// <summary>
        /// Stored as an index, not in MHz: 3 selects 10 MHz and 5 selects 20 MHz; values outside 0
        /// to 5 are not rejected here.
        /// </summary>
        [PropertyOrder(4)]
        [Description("Bandwidth\r\n\n0 = 1.4 MHz\r\n1 = 3 MHz\r\n2 = 5 MHz\r\n3 = 10 MHz\r\n4 = 15 MHz\r\n5 =  = 20 MHz")]
        public Int16 Bandwidth
        {
            get
            {
                return this.bandwidth;
            }
            set
            {
                this.bandwidth = value;
            }
        }

        /// <summary>
        /// Kept out of XML because RadioFrameActivityAsInt16 writes the same mask; the flag editor
        /// lets each subframe bit be set separately.
        /// </summary>
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore()]
        [Description("Activity bit mask for each sub frame\r\n\nIf activity = 0 then no activity should be made for this frame but response will still be received")]
        [PropertyOrder(5)]
        public LteSubFrames RadioFrameActivity
        {
            get
            {
                return this.radioFrameActivity;
            }
            set
            {
                this.radioFrameActivity = value;
            }
        }

        /// <summary>
        /// Carries RadioFrameActivity in XML under the element name RadioFrameActivity, and is
        /// hidden from the property grid so the mask is edited in only one place.
        /// </summary>
        [XmlElement(@"RadioFrameActivity")]
        [Browsable(false)]
        public Int16 RadioFrameActivityAsInt16
        {
            // Casting through UInt16 keeps every bit: in an unchecked context a mask of 0x8001
            // reads as -32767, and the setter turns -32767 back into 0x8001.
            get { return (Int16)(UInt16)this.radioFrameActivity; }
            set { this.radioFrameActivity = (LteSubFrames)(UInt16)value; }
        }

        /// <summary>
        /// Stored and serialized as the enum value, with no range check.
        /// </summary>
        [PropertyOrder(6)]
        [Description("IQ type\r\n\n0: IQ\r\n1: I\r\n2: Q")]
        public IQSelect IQSelect
        {
            get
            {
                return this.iqSelect;
            }
            set
            {
                this.iqSelect = value;
            }
        }

        [PropertyOrder(7)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public Int16 ExpectedLevel
        {
            get
            {
                return this.expectedLevel;
            }
            set
            {
                this.expectedLevel = value;
            }
        }

        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public LtetddRXIqRequest()
        { }

        /// <summary>
        /// Reads the mask back by key despite its NonSerialized attribute, because with
        /// ISerializable only the entries written in GetObjectData count; every key here must match
        /// one written there.
        /// </summary>
        private LtetddRXIqRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.radioFrameActivity = (LteSubFrames)info.GetValue("radioFrameActivity", typeof(LteSubFrames));
            this.iqSelect = (IQSelect)info.GetValue("iqSelect", typeof(IQSelect));
            this.expectedLevel = info.GetInt16("expectedLevel");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.bandwidth = info.GetInt16("bandwidth");
        }

        /// <summary>
        /// Base entries first, then all five fields of this class, including the mask, under the
        /// exact keys the serialization constructor reads.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("radioFrameActivity", this.radioFrameActivity);
            info.AddValue("iqSelect", this.iqSelect);
            info.AddValue("expectedLevel", this.expectedLevel);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("bandwidth", this.bandwidth);
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="rfBand">Band used.</param>
        /// <param name="channel">Channel used.</param>
        private LtetddRXIqRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Bandwidth is not a parameter, so it keeps its default 0, the 1.4 MHz index, unless it is
        /// set afterwards through the property.
        /// </summary>
        public LtetddRXIqRequest(LteBand rfBand,
                                             string channel,
                                             Int16 expectedLevel,
                                             LteSubFrames radioFrameActivity,
                                             RFSignalPath rfSignalPath,
                                             IQSelect iqSelect)
            : base(rfBand, channel)
        {
            this.ExpectedLevel = expectedLevel;
            this.RadioFrameActivity = radioFrameActivity;
            this.RFSignalPath = rfSignalPath;
            this.IQSelect = iqSelect;
        }
    }

    /// <summary>
    /// Response to LtetddRxWaitrequest.
    /// </summary>
    public sealed class LtetddRXWaitResponse : LteResponseSubBlock
    {
        /// <summary>
        /// Single RSSI reading, stored without scaling or range checks; no constructor takes it, so
        /// it is filled only through RSSIValue.
        /// </summary>
        private Int16 rssiValue;
        /// <summary>
        /// Default constructor for Serialization.
        /// </summary>
        public LtetddRXWaitResponse()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the class.
        /// Minimum response.
        /// </summary>
        /// <param name="status">Status of the response.</param>
        /// <param name="info">Info of the response.</param>
        public LtetddRXWaitResponse(Int32 status, Int32 info)
            : base(status, info)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rfBand">LTE RF Band.</param>
        /// <param name="channel">RF Channel in earfcn.</param>
        public LtetddRXWaitResponse(LteBand rfBand, UInt16 channel)
            : base(rfBand, channel)
        { }
        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            // Type tag only; band, channel, status and info come from the base constructors.
            get { return SubBlockType.LtetddRXWaitResponse; }
        }

        public Int16 RSSIValue
        {
            get
            {
                return this.rssiValue;
            }
            set
            { 
                this.rssiValue = value;
            }
        }
    }

    /// <summary>
    /// Blocking request to Rx Wait detail 
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LtetddRXWaitRequest : LtetddSubBlock, ISerializable
    {
        /// <summary>
        /// Indicates how long test programs waits for the specified event.
        /// </summary>
        [NonSerialized()]
        private UInt16 timeout;

        /// <summary>
        /// Q8 dBm threshold for the wait, 1/256 dBm per step, so -20480 means -80 dBm.
        /// </summary>
        private Int16 triggerLevel;

        /// <summary>
        /// Selects which crossing of the trigger level ends the wait: 0 rising edge, 1 falling
        /// edge, per the property description.
        /// </summary>
        private TriggerMode triggerMode;

        /// <summary>
        /// RF signal path used.
        /// </summary>
        private RFSignalPath rfSignalPath;

        private IQSelect iqSelect;

        /// <summary>
        /// Bandwidth index with the same 0 to 5 mapping as the IQ request; the full constructor
        /// does not set it, so it stays 0 unless assigned.
        /// </summary>
        private Int16 bandwidth;

        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public LtetddRXWaitRequest()
        { }

        /// <summary>
        /// Restores the timeout too despite its NonSerialized attribute, since GetObjectData writes
        /// it explicitly; every key must match one written there.
        /// </summary>
        private LtetddRXWaitRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.timeout = info.GetUInt16("timeout");
            this.triggerLevel = info.GetInt16("triggerLevel");
            this.triggerMode = (TriggerMode)info.GetValue("triggerMode", typeof(TriggerMode));
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.iqSelect = (IQSelect)info.GetValue("iqSelect", typeof(IQSelect));
            this.bandwidth = info.GetInt16("bandwidth");
        }

        /// <summary>
        /// Base entries first, then all six fields of this class, the exact set the serialization
        /// constructor expects.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("timeout", this.timeout);
            info.AddValue("triggerLevel", this.triggerLevel);
            info.AddValue("triggerMode", this.triggerMode);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("iqSelect", this.iqSelect);
            info.AddValue("bandwidth", this.bandwidth);
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="band">Band used.</param>
        /// <param name="channel">Channel used.</param>
        private LtetddRXWaitRequest(LteBand band, string channel)
            : base(band, channel)
        {
        }

        /// <summary>
        /// iqSelect and triggerMode are assigned straight to the fields while the rest go through
        /// setters; the setters only assign, so the result is the same.
        /// </summary>
        public LtetddRXWaitRequest(LteBand band,
                                                string channel,
                                                RFSignalPath rfSignalPath,
                                                IQSelect iqSelect,
                                                Int16 triggerLevel,
                                                UInt16 timeout,
                                                TriggerMode triggerMode)
            : base(band, channel)
        {
            this.TriggerLevel = triggerLevel;
            this.Timeout = timeout;
            this.RFSignalPath = rfSignalPath;
            this.iqSelect = iqSelect;
            this.triggerMode = triggerMode;
        }

        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LtetddRXWaitRequest; }
        }

        [Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
        [PropertyOrder(3)]
        public RFSignalPath RFSignalPath
        {
            get
            {
                return this.rfSignalPath;
            }
            set
            {
                this.rfSignalPath = value;
            }
        }
        [Description("Bandwidth\r\n\n0 = 1.4 MHz\r\n1 = 3 MHz\r\n2 = 5 MHz\r\n3 = 10 MHz\r\n4 = 15 MHz\r\n5 =  = 20 MHz")]
        [PropertyOrder(4)]
        public Int16 Bandwidth
        {
            get
            {
                return this.bandwidth;
            }
            set
            {
                this.bandwidth = value;
            }
        }

        [PropertyOrder(5)]
        [Description("IQ type\r\n\n0: IQ\r\n1: I\r\n2: Q")]
        public IQSelect IQSelect
        {
            get
            {
                return this.iqSelect;
            }
            set
            {
                this.iqSelect = value;
            }
        }
        /// <summary>
        /// A raw 0 means 0 dBm; an Int16 at 1/256 dBm spans -32768/256 = -128 up to 32767/256,
        /// about 127.996 dBm.
        /// </summary>
        [PropertyOrder(6)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Expected signal level at the device antenna, wait occurs until level exceeds this level.\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.000 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public Int16 TriggerLevel
        {
            get
            {
                return this.triggerLevel;
            }
            set
            {
                this.triggerLevel = value;
            }
        }

        [Description("Trigger Mode :\r\n0 = Rising edge, 1 = Falling edge")]
        [PropertyOrder(7)]
        public TriggerMode TriggerMode
        {
            get
            {
                return this.triggerMode;
            }
            set
            {
                this.triggerMode = value;
            }
        }
        /// <summary>
        /// Counted in 10 ms LTE frames, so 300 waits up to 3 s and the largest value, 65535, about
        /// 655.35 s.
        /// </summary>
        [Description("Time out in LTE Frames\r\n\nAvailable range: [0, 655.36] sResolution: 10 ms/bit")]
        [PropertyOrder(8)]
        public UInt16 Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }
    }
}
