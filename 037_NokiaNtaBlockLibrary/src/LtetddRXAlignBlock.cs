/*
 * Defines the request and response pair for an LTE TDD receive alignment step. The request carries
 * these settings on top of the band and channel it passes to its base: the signal path, the
 * expected input level as a Q8 dBm value, a duration in 1 ms subframes and a calibration pattern.
 * The response only adds its subblock type and otherwise relies on the status, info and data its
 * base constructors take. The request writes the base's entries and then its four own fields by
 * name through ISerializable, and reads them back by the same names. Its property attributes set
 * the order and help text shown in a property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response to LtetddRXAlignRequest.
    /// </summary>
    public sealed class LtetddRXAlignResponse : ResponseSubBlockData
    {
        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public LtetddRXAlignResponse()
        { }

        /// <summary>
        /// Copy constructor for all vendor specific parameters
        /// </summary>
        public LtetddRXAlignResponse(List<UInt16> data)
            : base(data)
        { }

        /// <summary>
        /// Full constructor
        /// </summary>
        public LtetddRXAlignResponse(Int32 status, Int32 info, List<UInt16> data)
            : base(status, info, data)
        { }

        /// <summary>
        /// Minimum constructor
        /// </summary>
        public LtetddRXAlignResponse(Int32 status, Int32 info)
            : base(status, info)
        { }

        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        public override SubBlockType SubBlockType
        {
            // Only the type tag is added here; status, info and data come from the base
            // constructors.
            get { return SubBlockType.LtetddRXAlignResponse; }
        }
    }

    /// <summary>
    /// Request to Rx alignment.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LtetddRXAlignRequest : LtetddSubBlock, ISerializable
    {
        /// <summary>
        /// Measured in LTE subframes of 1 ms each, so 200 means 200 ms; GetTimeInMilliseconds
        /// relies on this one-to-one unit.
        /// </summary>
        private UInt16 duration;

        /// <summary>
        /// Vendor-defined calibration bit pattern, stored and serialized without any check or
        /// decoding.
        /// </summary>
        private UInt16 configPattern;

        /// <summary>
        /// RF signal path used.
        /// </summary>
        private RFSignalPath rfSignalPath;

        /// <summary>
        /// Expected antenna level as signed Q8 dBm, the raw value divided by 256, so -12800 means
        /// -50 dBm.
        /// </summary>
        private Int16 expectedLevel;

        /// <summary>
        /// Default constructor for Serialization.
        /// </summary>
        public LtetddRXAlignRequest()
        { }

        /// <summary>
        /// Deserialization constructor the formatter finds by reflection; each key must match a
        /// string written in GetObjectData, or the getter throws for the missing entry.
        /// </summary>
        private LtetddRXAlignRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.duration = info.GetUInt16("duration");
            this.configPattern = info.GetUInt16("configPattern");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.expectedLevel = info.GetInt16("expectedLevel");
        }

        /// <summary>
        /// Explicit interface implementation, reached only through an ISerializable reference; the
        /// base entries go in first, then the four fields under the keys the constructor reads
        /// back.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("duration", this.duration);
            info.AddValue("configPattern", this.configPattern);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("expectedLevel", this.expectedLevel);
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="rfBand">Band used.</param>
        /// <param name="channel">Channel used.</param>
        private LtetddRXAlignRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Band and channel go to the base; the four settings go through their property setters,
        /// which only store the values.
        /// </summary>
        public LtetddRXAlignRequest(LteBand rfBand,
                                                string channel,
                                                RFSignalPath rfSignalPath,
                                                Int16 expectedLevel,
                                                UInt16 duration,
                                                UInt16 configPattern)

            : base(rfBand, channel)
        {
            this.RFSignalPath = rfSignalPath;
            this.ExpectedLevel = expectedLevel;
            this.Duration = duration;
            this.ConfigPattern = configPattern;
        }

        /// <summary>
        /// Gets the SubBlock type for this subblock.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LtetddRXAlignRequest; }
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

        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [PropertyOrder(4)]
        [Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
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
        [PropertyOrder(5)]
        [Description("Duration for which measurement is to be made\r\n\nUnit of measure: Duration in LTE Sub frames (1ms)\r\n")]
        public UInt16 Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.duration = value;
            }
        }
        [PropertyOrder(6)]
        [Description(@"Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public UInt16 ConfigPattern
        {
            get
            {
                return this.configPattern;
            }
            set
            {
                this.configPattern = value;
            }
        }

        /// <summary>
        /// Turns the raw Q8 field into dBm at 1/256 dBm per step, so a raw 640 gives 2.5 dBm.
        /// </summary>
        public double GetExpectedLevelInDbm()
        {
            return NumberConversions.ConvertQ8ToDouble(this.expectedLevel);
        }

        /// <summary>
        /// Returns duration unchanged as a double because one subframe is 1 ms; the largest value,
        /// 65535, gives 65535 ms, about 65.5 s.
        /// </summary>
        public double GetTimeInMilliseconds()
        {
            return this.duration;
        }
    }
}
