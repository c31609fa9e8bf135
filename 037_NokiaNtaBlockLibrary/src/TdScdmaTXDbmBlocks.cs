/*
 * Describes a TD-SCDMA transmit block: per-time-slot power levels in Q8 dBm, the active-slot mask,
 * modulation and code settings, plus the band and channel held by the TdScdmaSubBlock base. The
 * request can be built from typed values or from strings, and the string form converts the slot
 * mask and the modulation first. Fields persist through named binary serialization and through
 * XmlSerializer, where the slot mask is stored as a signed 16-bit element. The matching response
 * class carries only the status, info, band and channel that its base type handles.
 */
using System;
using System.ComponentModel;


using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Xml;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class TdScdmaTXDbmRequest : TdScdmaSubBlock, ISerializable
    {
        /// <summary>
        /// Every field here is written and read by name in GetObjectData and in the serialization
        /// constructor. Those two key lists must stay identical for saved data to load again.
        /// </summary>
        [NonSerialized]
        private TdScdmaModulation modulation;
        private UInt16 scrambleCode;
        private UInt16 spreadingFactor;
        private UInt16 syncUlId;
        private Int16 ts0Power;
        private Int16 ts1Power;
        private Int16 ts2Power;
        private Int16 ts3Power;
        private Int16 ts4Power;
        private Int16 ts5Power;
        private Int16 ts6Power;
        private TdScdmaTimeSlots tSActivity;

        /// <summary>
        /// Default constructor, creates a new instance of this sub block.
        /// <remarks>Call method Validate()  to find out if values are OK</remarks>
        /// </summary>
        public TdScdmaTXDbmRequest()
        {
        }

        /// <summary>
        /// Restores the base band and channel, then each field under its key. It writes the fields
        /// directly, so the ScrambleCode range check is not applied to deserialized data.
        /// </summary>
        private TdScdmaTXDbmRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.modulation = (TdScdmaModulation)info.GetValue("modulation", typeof(TdScdmaModulation));
            this.scrambleCode = info.GetUInt16("scrambleCode");
            this.spreadingFactor = info.GetUInt16("spreadingFactor");
            this.syncUlId = info.GetUInt16("syncUlId");
            this.ts0Power = info.GetInt16("ts0Power");
            this.ts1Power = info.GetInt16("ts1Power");
            this.ts2Power = info.GetInt16("ts2Power");
            this.ts3Power = info.GetInt16("ts3Power");
            this.ts4Power = info.GetInt16("ts4Power");
            this.ts5Power = info.GetInt16("ts5Power");
            this.ts6Power = info.GetInt16("ts6Power");
            this.tSActivity = (TdScdmaTimeSlots)info.GetValue("tSActivity", typeof(TdScdmaTimeSlots));
        }

        /// <summary>
        /// Base state is added first, then the twelve fields in the same order and under the same
        /// names the serialization constructor reads.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("modulation", this.modulation);
            info.AddValue("scrambleCode", this.scrambleCode);
            info.AddValue("spreadingFactor", this.spreadingFactor);
            info.AddValue("syncUlId", this.syncUlId);
            info.AddValue("ts0Power", this.ts0Power);
            info.AddValue("ts1Power", this.ts1Power);
            info.AddValue("ts2Power", this.ts2Power);
            info.AddValue("ts3Power", this.ts3Power);
            info.AddValue("ts4Power", this.ts4Power);
            info.AddValue("ts5Power", this.ts5Power);
            info.AddValue("ts6Power", this.ts6Power);
            info.AddValue("tSActivity", this.tSActivity);
        }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="rfBand">RF Band</param>
        /// <param name="channel">Channel</param>
        private TdScdmaTXDbmRequest(TdScdmaBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="rfBand">RF Band</param>
        /// <param name="channel">Channel</param>
        /// <param name="tSActivity">Activity in each time-slot as a mask representing all time-slots</param>
        /// <param name="scrambleCode">TDSCDMA code [0; 127]</param>
        /// <param name="spreadingFactor">spreading factor (0=1, 1=2, 2=4, 3=8, 4=16)</param>
        /// <param name="syncUlId">ID = {0...255}</param>
        /// <param name="ts0Power">Time-slot #0 power dBm</param>
        /// <param name="ts1Power">Time-slot #1 power dBm</param>
        /// <param name="ts2Power">Time-slot #2 power dBm</param>
        /// <param name="ts3Power">Time-slot #3 power dBm</param>
        /// <param name="ts4Power">Time-slot #4 power dBm</param>
        /// <param name="ts5Power">Time-slot #5 power dBm</param>
        /// <param name="ts6Power">Time-slot #6 power dBm</param>
        public TdScdmaTXDbmRequest(TdScdmaBand rfBand, string channel,
            TdScdmaTimeSlots tSActivity, TdScdmaModulation modulation,
            UInt16 scrambleCode, UInt16 spreadingFactor, UInt16 syncUlId,
            Int16 ts0Power, Int16 ts1Power, Int16 ts2Power, Int16 ts3Power,
            Int16 ts4Power, Int16 ts5Power, Int16 ts6Power)
            : base(rfBand, channel)
        {
            // Values go through the property setters, so a ScrambleCode above 127 is handed to
            // RangeChecker while the object is being built.
            TSActivity = tSActivity;
            Modulation = modulation;
            ScrambleCode = scrambleCode;
            SpreadingFactor = spreadingFactor;
            SyncUlId = syncUlId;
            Ts0Power = ts0Power;
            Ts1Power = ts1Power;
            Ts2Power = ts2Power;
            Ts3Power = ts3Power;
            Ts4Power = ts4Power;
            Ts5Power = ts5Power;
            Ts6Power = ts6Power;
        }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="band">RF Band</param>
        /// <param name="channel">Channel</param>
        /// <param name="strTSActivity">Activity in each time-slot as a mask representing all time-slots</param>
        /// <param name="strModulation">Modulation Type</param>
        /// <param name="scrambleCode">TDSCDMA code [0; 127]</param>
        /// <param name="spreadingFactor">spreading factor (0=1, 1=2, 2=4, 3=8, 4=16)</param>
        /// <param name="syncUlId">ID = {0...255}</param>
        /// <param name="ts0Power">Time-slot #0 power dBm</param>
        /// <param name="ts1Power">Time-slot #1 power dBm</param>
        /// <param name="ts2Power">Time-slot #2 power dBm</param>
        /// <param name="ts3Power">Time-slot #3 power dBm</param>
        /// <param name="ts4Power">Time-slot #4 power dBm</param>
        /// <param name="ts5Power">Time-slot #5 power dBm</param>
        /// <param name="ts6Power">Time-slot #6 power dBm</param>
        public TdScdmaTXDbmRequest(string band, string channel,
            string strTSActivity, string strModulation,
            UInt16 scrambleCode, UInt16 spreadingFactor, UInt16 syncUlId,
            Int16 ts0Power, Int16 ts1Power, Int16 ts2Power, Int16 ts3Power,
            Int16 ts4Power, Int16 ts5Power, Int16 ts6Power)
            : base(band, channel)
        {
            // Each string is converted into a local first. An ArgumentException from a conversion
            // is wrapped in an NtaBlockException with the original as its inner exception; any
            // other exception type passes through unwrapped. The base has already processed band
            // and channel before these conversions run.
            TdScdmaTimeSlots tempTsActivity;
            TdScdmaModulation tempTdScdmaModulation;
            try
            {
                tempTsActivity = StringConversions.ConvertToTdScdmaTimeSlots(strTSActivity);
            }
            catch (ArgumentException ex)
            {
                throw new NtaBlockException("String conversion failure", ex);
            }
            // Assigned only after its conversion succeeded. If the modulation conversion fails
            // next, the constructor throws and no object is returned.
            TSActivity = tempTsActivity;
            try
            {
                tempTdScdmaModulation = StringConversions.ConvertToTdScdmaModulation(strModulation);
            }
            catch (ArgumentException ex)
            {
                throw new NtaBlockException("String conversion failure", ex);
            }
            // From here on, the numeric arguments are applied exactly as in the typed constructor,
            // including the ScrambleCode check.
            Modulation = tempTdScdmaModulation;
            ScrambleCode = scrambleCode;
            SpreadingFactor = spreadingFactor;
            SyncUlId = syncUlId;
            Ts0Power = ts0Power;
            Ts1Power = ts1Power;
            Ts2Power = ts2Power;
            Ts3Power = ts3Power;
            Ts4Power = ts4Power;
            Ts5Power = ts5Power;
            Ts6Power = ts6Power;
        }


        /// <summary>
        /// Sub block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.TdScdmaTXDbmRequest;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the enum out of XML. TSActivityAsInt16 carries the same mask as the
        /// TSActivity element, while the grid uses the flag editor.
        /// </summary>
        [Description("Activity in each time-slot as a mask representing all time-slots\r\n\n" +
            "If activity = 0 then no activity should be made for this frame but response will still be received.")]
        [PropertyOrder(3)]
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlIgnore]
        public TdScdmaTimeSlots TSActivity
        {
            get
            {
                return tSActivity;
            }
            set
            {
                tSActivity = value;
            }
        }

        /// <summary>
        /// XML stores the mask as Int16. The setter casts through UInt16, so a negative stored
        /// value keeps its bit pattern: -1 becomes mask 65535, and -32768 becomes 0x8000. The
        /// getter casts back to Int16, so the same bits round-trip.
        /// </summary>
        [Browsable(false)]
        [XmlElement("TSActivity")]
        public Int16 TSActivityAsInt16
        {
            get { return (Int16)tSActivity; }
            set { tSActivity = (TdScdmaTimeSlots)((UInt16)value); }
        }

        [Description("Modulation Type")]
        [PropertyOrder(4)]
        public TdScdmaModulation Modulation
        {
            get { return modulation; }
            set { modulation = value; }
        }

        [Description("TDSCDMA code [0; 127]")]
        [PropertyOrder(5)]
        public UInt16 ScrambleCode
        {
            get
            {
                return scrambleCode;
            }
            set
            {
                // This is the only setter in the class that checks its value. The bounds 0 and 127
                // match the description above. Out-of-range handling is whatever
                // RangeChecker.Check does.
                RangeChecker.Check(value, 0, 127);
                scrambleCode = value;
            }
        }

        [Description("Spreading Factor\r\n\n" +
                    "spreading factor (0=1, 1=2, 2=4, 3=8, 4=16)\r")]
        [PropertyOrder(6)]
        public UInt16 SpreadingFactor
        {
            get
            {
                return spreadingFactor;
            }
            set
            {
                // No check is made, so any UInt16 is accepted even though the description lists
                // codes 0 to 4.
                spreadingFactor = value;
            }
        }

        [Description("Sync UL ID\r\n\nID = {0...255}")]
        [PropertyOrder(7)]
        public UInt16 SyncUlId
        {
            get
            {
                return syncUlId;
            }
            set
            {
                // Also unchecked: values above the described 255 are stored as given.
                syncUlId = value;
            }
        }

        /// <summary>
        /// Stored as raw Q8 with 8 fraction bits, and the attached type converter handles the shown
        /// form. For example, 2560 is 2560/256 = 10.0 dBm, -384 is -1.5 dBm, and 1 is the smallest
        /// step of 1/256 dBm.
        /// </summary>
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Time-slot #0 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(8)]
        public Int16 Ts0Power
        {
            get
            {
                return ts0Power;
            }
            set
            {
                ts0Power = value;
            }
        }

        /// <summary>
        /// Same Q8 layout as Ts0Power; attribute order differs between the slot properties, but
        /// PropertyOrder alone sets the grid position, 8 through 14 for slots 0 to 6.
        /// </summary>
        [PropertyOrder(9)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Time-slot #1 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        public Int16 Ts1Power
        {
            get
            {
                return ts1Power;
            }
            set
            {
                ts1Power = value;
            }
        }

        [Description("Time-slot #2 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(10)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Ts2Power
        {
            get
            {
                return ts2Power;
            }
            set
            {
                ts2Power = value;
            }
        }

        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [PropertyOrder(11)]
        [Description("Time-slot #3 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        public Int16 Ts3Power
        {
            get
            {
                return ts3Power;
            }
            set
            {
                ts3Power = value;
            }
        }

        [PropertyOrder(12)]
        [Description("Time-slot #4 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Ts4Power
        {
            get
            {
                return ts4Power;
            }
            set
            {
                ts4Power = value;
            }
        }

        [Description("Time-slot #5 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(13)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Ts5Power
        {
            get
            {
                return ts5Power;
            }
            set
            {
                ts5Power = value;
            }
        }

        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Time-slot #6 power dBm\r\n\nInterpreted value = value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution: 1/256 dBm/bit")]
        [PropertyOrder(14)]
        public Int16 Ts6Power
        {
            get
            {
                return ts6Power;
            }
            set
            {
                ts6Power = value;
            }
        }
    }

    /// <summary>
    /// The response block carries no fields of its own; status, info, band and channel live in
    /// TdScdmaResponseSubBlock. SetChannels leaves this type unchanged.
    /// </summary>
    public sealed class TdScdmaTXDbmResponse : TdScdmaResponseSubBlock
    {
        /// <summary>
        /// Default constructor, creates a new instance of this sub block.
        /// <remarks>Call method Validate()  to find out if values are OK</remarks>
        /// </summary>
        public TdScdmaTXDbmResponse() : base() { }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="status">Status value</param>
        /// <param name="info">Info value</param>
        /// <param name="rfBand">RF Band</param>
        /// <param name="channel">Channel</param>
        public TdScdmaTXDbmResponse(int status, int info, TdScdmaBand rfBand, UInt16 channel)
            : base(rfBand, channel) { this.Status = status; this.Info = info; }

        /// <summary>
        /// Constructor used to initialize this sub block.
        /// </summary>
        /// <param name="status">Status value</param>
        /// <param name="info">Info value</param>
        public TdScdmaTXDbmResponse(int status, int info) : base(status, info) { }

        /// <summary>
        /// Sub block type.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            // Fixed value that SetChannels and other type switches use to recognise this block as
            // the dBm response.
            get
            {
                return SubBlockType.TdScdmaTXDbmResponse;
            }
        }
    }
}
