/*
 * Describes an FM radio receive RSSI measurement: antenna source, RX frequency in kHz and an
 * execution time in ms. A default instance is filled through properties, or the three-argument
 * constructor sets all three at once. Custom ISerializable code writes the fields by name, and the
 * private constructor reads them back with the same keys.
 */
using Nokia.NtaBlockLibrary.UISupport;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// 
    /// </summary>
    [TypeConverter(typeof (PropertySorter))]
    [Serializable]
    public sealed class FMRadioRXRssiRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// GetObjectData writes this value explicitly, so the NonSerialized mark does not keep it
        /// out of the serialized data.
        /// </summary>
        [NonSerialized]
        private FMRadioRFSource rfSource;

        /// <summary>
        /// RX Frequency [kHz]
        /// Range [0, 42949672.96] MHz
        /// </summary>
        private uint frequency;

        /// <summary>
        /// Time for block execution
        /// Range: [0; 65535] ms
        /// </summary>
        private ushort time;
        
        /// <summary>
        /// 
        /// </summary>
        public FMRadioRXRssiRequest()
        {
        }

        /// <summary>
        /// The formatter uses this constructor. SubBlock state comes back through the base
        /// constructor, then the fields by key as UInt32 and UInt16 to match the field types.
        /// </summary>
        private FMRadioRXRssiRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.rfSource = (FMRadioRFSource)info.GetValue("rfSource", typeof(FMRadioRFSource));
            this.frequency = info.GetUInt32("frequency");
            this.time = info.GetUInt16("time");
        }

        /// <summary>
        /// Writes base state first and then the three fields. Any new field needs a matching key
        /// here and in the private constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rfSource", this.rfSource);
            info.AddValue("frequency", this.frequency);
            info.AddValue("time", this.time);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rfSource"></param>
        /// <param name="frequency"></param>
        /// <param name="time"></param>
        public FMRadioRXRssiRequest(FMRadioRFSource rfSource, UInt32 frequency, UInt16 time)
        {
            // UInt32 and UInt16 in the signature are the same types as uint and ushort, so the
            // values pass straight to the setters unchanged.
            RfSource = rfSource;
            Frequency = frequency;
            Time = time;
            
        }
        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRssiRequest; }
        }
        
        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(1)]
        [Description("Source of antenna")]
        public FMRadioRFSource RfSource
        {
            get { return rfSource; }
            set { rfSource = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(2)]
        [Description("RX Frequency [kHz]\r\n\nRange [0, 42949672.96] MHz\r\n")]
        public uint Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Timeout for block execution
        /// </summary>
        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\nRange: [0; 65535] ms")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }
    }
}
