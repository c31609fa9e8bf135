/*
 * Describes an LTE TDD transmit power request. It holds modulation, resource block count and start
 * index, cyclic prefix, a bandwidth code, the RF signal path, a subframe activity mask and a Q8
 * dBm power level for each of ten subframes. Values arrive through the full constructor, through
 * property setters (also from a property grid that PropertySorter and the PropertyOrder attributes
 * arrange), or through runtime serialization. GetObjectData writes each field under a string key
 * and the private SerializationInfo constructor reads the same keys back, so the two lists must be
 * changed together. XML serialization sees the activity mask only through
 * RadioFrameActivityAsInt16.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// LTE TDD Tx power request. Sets the modulation, resource blocks,
    /// bandwidth and the power of each time-slot for Tx power measurement.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LtetddTXDbmRequest : LtetddSubBlock, ISerializable
    {
        /// <summary>
        /// Size of data payload in bytes (not including SubBlockType or DataSize)
        /// </summary>
        [NonSerialized()]
        private UInt16 dataSize;

        /// <summary>
        /// Modulation Type
        /// </summary>
        private LteModulation modulation;

        /// <summary>
        /// Number of resource blocks used
        /// </summary>
        private UInt16 resourceBlocks;

        /// <summary>
        /// Start number of the resource blocks
        /// </summary>
        private UInt16 resourceBlockStartIndex;

        /// <summary>
        /// Cyclic Prefix
        /// 0 = Normal length
        /// 1 = Extended length
        /// </summary>
        private UInt16 cyclicPrefix;

        /// <summary>
        /// Time-slot #0 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf0Power;

        /// <summary>
        /// Time-slot 1 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf1Power;

        /// <summary>
        /// Time-slot #2 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf2Power;

        /// <summary>
        /// Time-slot #3 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf3Power;

        /// <summary>
        /// Time-slot #4 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf4Power;

        /// <summary>
        /// Time-slot #5 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf5Power;

        /// <summary>
        /// Time-slot #6 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf6Power;

        /// <summary>
        /// Time-slot #7 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf7Power;

        /// <summary>
        /// Time-slot #8 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf8Power;

        /// <summary>
        ///  Time-slot 9 power dBm
        /// Interpreted value = value (Q8)
        /// Available Range: [-128, 127.996] dBm
        /// Resolution: 1/256 dBm/bit
        /// </summary>
        private Int16 sf9Power;

        /// <summary>
        /// Activity bit mask for each time-slots. .If activity = 0 then no
        /// activity should be made for this frame but response will still be
        /// received.
        /// </summary>
        private LteSubFrames radioFrameActivity;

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
        /// RF signal path used.
        /// </summary>
        private RFSignalPath rfSignalPath;

        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public LtetddTXDbmRequest()
        { }

        /// <summary>
        /// The formatter calls this through ISerializable when it rebuilds an object. The base
        /// constructor restores the inherited state first, and then each field is read under the
        /// key GetObjectData used. If a key is missing from the stream, the matching getter throws
        /// SerializationException.
        /// </summary>
        private LtetddTXDbmRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.dataSize = info.GetUInt16("dataSize");
            // Enum fields are read with GetValue and their declared enum type and then cast.
            // Numeric fields use the typed getter that matches how they were written.
            this.modulation = (LteModulation)info.GetValue("modulation", typeof(LteModulation));
            this.resourceBlocks = info.GetUInt16("resourceBlocks");
            this.resourceBlockStartIndex = info.GetUInt16("resourceBlockStartIndex");
            this.cyclicPrefix = info.GetUInt16("cyclicPrefix");
            // The powers come back as raw Q8 counts, exactly as they were stored. No dBm
            // conversion takes place here.
            this.sf0Power = info.GetInt16("sf0Power");
            this.sf1Power = info.GetInt16("sf1Power");
            this.sf2Power = info.GetInt16("sf2Power");
            this.sf3Power = info.GetInt16("sf3Power");
            this.sf4Power = info.GetInt16("sf4Power");
            this.sf5Power = info.GetInt16("sf5Power");
            this.sf6Power = info.GetInt16("sf6Power");
            this.sf7Power = info.GetInt16("sf7Power");
            this.sf8Power = info.GetInt16("sf8Power");
            this.sf9Power = info.GetInt16("sf9Power");
            // The activity mask comes back as the enum itself, not through the Int16 form used for
            // XML.
            this.radioFrameActivity = (LteSubFrames)info.GetValue("radioFrameActivity", typeof(LteSubFrames));
            this.bandwidth = info.GetInt16("bandwidth");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
        }

        /// <summary>
        /// As an explicit interface implementation this is reached only through an ISerializable
        /// reference. The base fields are added first into the same SerializationInfo, so the key
        /// names must not clash with the base class's keys, because AddValue throws on a duplicate
        /// name.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Because this type writes its fields by hand here, the NonSerialized attribute on
            // dataSize has no effect on this path.
            info.AddValue("dataSize", this.dataSize);
            info.AddValue("modulation", this.modulation);
            info.AddValue("resourceBlocks", this.resourceBlocks);
            info.AddValue("resourceBlockStartIndex", this.resourceBlockStartIndex);
            info.AddValue("cyclicPrefix", this.cyclicPrefix);
            // Each power is stored as its Int16 Q8 count. For example, 2560 stands for 10 dBm.
            info.AddValue("sf0Power", this.sf0Power);
            info.AddValue("sf1Power", this.sf1Power);
            info.AddValue("sf2Power", this.sf2Power);
            info.AddValue("sf3Power", this.sf3Power);
            info.AddValue("sf4Power", this.sf4Power);
            info.AddValue("sf5Power", this.sf5Power);
            info.AddValue("sf6Power", this.sf6Power);
            info.AddValue("sf7Power", this.sf7Power);
            info.AddValue("sf8Power", this.sf8Power);
            info.AddValue("sf9Power", this.sf9Power);
            info.AddValue("radioFrameActivity", this.radioFrameActivity);
            info.AddValue("bandwidth", this.bandwidth);
            info.AddValue("rfSignalPath", this.rfSignalPath);
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="rfBand">Band used.</param>
        /// <param name="channel">Channel used.</param>
        private LtetddTXDbmRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }
        /// <summary>
        /// Every value is stored through its setter without any range check. The resource block
        /// count, start index, cyclic prefix and bandwidth are kept exactly as given.
        /// </summary>
        public LtetddTXDbmRequest(LteBand rfBand,
                                            string channel,
                                            RFSignalPath rfSignalPath,
                                            LteSubFrames radioFrameActivity,
                                            LteModulation modulation,
                                            UInt16 bandwidth,
                                            UInt16 resourceBlocks,
                                            UInt16 resourceBlockIndex,
                                            UInt16 cyclicPrefix,
                                            Int16 sf0Power,
                                            Int16 sf1Power,
                                            Int16 sf2Power,
                                            Int16 sf3Power,
                                            Int16 sf4Power,
                                            Int16 sf5Power,
                                            Int16 sf6Power,
                                            Int16 sf7Power,
                                            Int16 sf8Power,
                                            Int16 sf9Power)
            : base(rfBand, channel)
        {
            this.RFSignalPath = rfSignalPath;
            this.RadioFrameActivity = radioFrameActivity;
            this.Modulation = modulation;
            // The UInt16 bandwidth code is narrowed to Int16. The listed codes 0 to 5 pass through
            // unchanged, so 3 stays 3 (10 MHz).
            this.Bandwidth = (Int16)bandwidth;
            this.ResourceBlocks = resourceBlocks;
            this.ResourceBlockStartIndex = resourceBlockIndex;
            this.CyclicPrefix = cyclicPrefix;
            // Callers pass Q8 counts, which are the dBm value times 256. For 10 dBm pass 2560, and
            // for -20.5 dBm pass -5248.
            this.Sf0Power = sf0Power;
            this.Sf1Power = sf1Power;
            this.Sf2Power = sf2Power;
            this.Sf3Power = sf3Power;
            this.Sf4Power = sf4Power;
            this.Sf5Power = sf5Power;
            this.Sf6Power = sf6Power;
            this.Sf7Power = sf7Power;
            this.Sf8Power = sf8Power;
            this.Sf9Power = sf9Power;
        }

        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            // A fixed tag, the same for every instance.
            get { return SubBlockType.LtetddTXDbmRequest; }
        }

        /// <summary>
        /// Through PropertySorter, PropertyOrder sets the display position in the grid. This class
        /// uses positions 0 and 3 through 19.
        /// </summary>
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
        /// The mask is a flags value that FlagEnumUIEditor lets the grid edit bit by bit. XmlIgnore
        /// keeps this enum form out of XML in favour of RadioFrameActivityAsInt16.
        /// </summary>
        [PropertyOrder(4)]
        [Description("Activity bit mask for each time-slots\r\n\nIf activity = 0 then no activity should be made for this frame but response will still be received.")]
        [XmlIgnore()]
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        /// This is the mask as XML sees it, written under the element name RadioFrameActivity, and
        /// Browsable(false) hides it from the grid. Both accessors go through UInt16, so only the
        /// low 16 bits of the mask are kept, but those bits survive the signed form unchanged.
        /// </summary>
        [XmlElement(@"RadioFrameActivity")]
        [Browsable(false)]
        public Int16 RadioFrameActivityAsInt16
        {
            // For example, a mask of 0x0021 (bits 0 and 5) reads as 33, and a mask of 0x8001 reads
            // as -32767.
            get { return (Int16)(UInt16)this.radioFrameActivity; }
            // Writing -32767 restores the mask 0x8001, because the cast to UInt16 reinterprets the
            // same 16 bits.
            set { this.radioFrameActivity = (LteSubFrames)(UInt16)value; }
        }

        /// <summary>
        /// The setter takes any Int16. Nothing limits it to the codes 0 to 5 listed in the
        /// description.
        /// </summary>
        [PropertyOrder(5)]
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
        /// This is not checked against the bandwidth or against ResourceBlockStartIndex.
        /// </summary>
        [PropertyOrder(6)]
        [Description("Number of resource blocks used\r\n\n")]
        public UInt16 ResourceBlocks
        {
            get
            {
                return this.resourceBlocks;
            }
            set
            {
                this.resourceBlocks = value;
            }
        }

        /// <summary>
        /// The start index and the count are stored separately, and their sum is not checked
        /// anywhere in this class.
        /// </summary>
        [Description("Start number of the resource blocks")]
        [PropertyOrder(7)]
        public UInt16 ResourceBlockStartIndex
        {
            get
            {
                return this.resourceBlockStartIndex;
            }
            set
            {
                this.resourceBlockStartIndex = value;
            }
        }

        /// <summary>
        /// Any UInt16 is accepted here, although only 0 and 1 are described.
        /// </summary>
        [PropertyOrder(8)]
        [Description("Cyclic Prefix\r\n\n0 = Normal length\r\n1 = Extended length\r\n")]
        public UInt16 CyclicPrefix
        {
            get
            {
                return this.cyclicPrefix;
            }
            set
            {
                this.cyclicPrefix = value;
            }
        }
        /// <summary>
        /// The value is stored as given.
        /// </summary>
        [Description("Modulation Type")]
        [PropertyOrder(9)]
        public LteModulation Modulation
        {
            get
            {
                return this.modulation;
            }
            set
            {
                this.modulation = value;
            }
        }

        /// <summary>
        /// The TypeConverter attribute hands the grid's display and parsing of this value to
        /// Q8dBmTypeConverter. The field always keeps the raw Q8 count, so 384 means 1.5 dBm.
        /// </summary>
        [Description("Time-slot #0 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(10)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Sf0Power
        {
            get
            {
                return this.sf0Power;
            }
            set
            {
                this.sf0Power = value;
            }
        }

        /// <summary>
        /// This follows the same Q8 rule as Sf0Power: a count of -256 is -1 dBm.
        /// </summary>
        [PropertyOrder(11)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Time-slot #1 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        public Int16 Sf1Power
        {
            get
            {
                return this.sf1Power;
            }
            set
            {
                this.sf1Power = value;
            }
        }
        [Description("Time-slot #2 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(12)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Sf2Power
        {
            get
            {
                return this.sf2Power;
            }
            set
            {
                this.sf2Power = value;
            }
        }
        [Description("Time-slot #3 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(13)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Sf3Power
        {
            get
            {
                return this.sf3Power;
            }
            set
            {
                this.sf3Power = value;
            }
        }

        /// <summary>
        /// The value is in Q8 units like the other subframe powers. For example, 1408 stands for
        /// 5.5 dBm.
        /// </summary>
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Time-slot #4 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(14)]
        public Int16 Sf4Power
        {
            get
            {
                return this.sf4Power;
            }
            set
            {
                this.sf4Power = value;
            }
        }

        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [PropertyOrder(15)]
        [Description("Time-slot #5 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        public Int16 Sf5Power
        {
            get
            {
                return this.sf5Power;
            }
            set
            {
                this.sf5Power = value;
            }
        }
        [Description("Time-slot #6 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(16)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Sf6Power
        {
            get
            {
                return this.sf6Power;
            }
            set
            {
                this.sf6Power = value;
            }
        }

        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Time-slot #7 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(17)]
        public Int16 Sf7Power
        {
            get
            {
                return this.sf7Power;
            }
            set
            {
                this.sf7Power = value;
            }
        }
        [Description("Time-slot #8 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [PropertyOrder(18)]
        public Int16 Sf8Power
        {
            get
            {
                return this.sf8Power;
            }
            set
            {
                this.sf8Power = value;
            }
        }

        /// <summary>
        /// The ends of the Int16 range set the limits of the stated range: 32767 is 127.996 dBm and
        /// -32768 is -128 dBm.
        /// </summary>
        [PropertyOrder(19)]
        [Description("Time-slot #9 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Sf9Power
        {
            get
            {
                return this.sf9Power;
            }
            set
            {
                this.sf9Power = value;
            }
        }
    }
}
