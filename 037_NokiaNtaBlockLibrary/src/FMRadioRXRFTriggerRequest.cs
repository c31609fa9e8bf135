/*
 * Describes an FM radio receive RF trigger block: antenna source, RX frequency in kHz, a trigger
 * level in Q8 dBm and an execution timeout in ms. It is built either with the four-argument
 * constructor or by setting properties on a default instance. Custom ISerializable code serializes
 * it, and the keys GetObjectData writes must match those the private constructor reads.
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
    public sealed class FMRadioRXRFTriggerRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// GetObjectData still writes this field by name, so it survives serialization despite the
        /// NonSerialized mark.
        /// </summary>
        [NonSerialized]
        private FMRadioRFSource rfSource;

        /// <summary>
        /// RX Frequency [kHz]
        /// Range [0, 42949672.96] MHz
        /// </summary>
        private uint frequency;

        /// <summary>
        /// Trigger Level [dBm]
        /// Interpreted value = Value (Q8)
        /// Available Range: [-128; 127.996] dBm
        /// Resolution:  1/256 dBm/bit
        /// </summary>
        private short triggerLevel;


        private ushort timeout;
        /// <summary>
        /// 
        /// </summary>
        public FMRadioRXRFTriggerRequest()
        {
        }

        /// <summary>
        /// Deserialization constructor. Base SubBlock state is restored first, then the four
        /// fields, using the same keys and integer widths GetObjectData used. triggerLevel is read
        /// as Int16, so its sign is kept.
        /// </summary>
        private FMRadioRXRFTriggerRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.rfSource = (FMRadioRFSource)info.GetValue("rfSource", typeof(FMRadioRFSource));
            this.frequency = info.GetUInt32("frequency");
            this.triggerLevel = info.GetInt16("triggerLevel");
            this.timeout = info.GetUInt16("timeout");
        }

        /// <summary>
        /// Base state is written first. Keep the key names in step with the private constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rfSource", this.rfSource);
            info.AddValue("frequency", this.frequency);
            info.AddValue("triggerLevel", this.triggerLevel);
            info.AddValue("timeout", this.timeout);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rfSource"></param>
        /// <param name="frequency"></param>
        /// <param name="triggerLevel"></param>
        /// <param name="timeout"></param>
        public FMRadioRXRFTriggerRequest(FMRadioRFSource rfSource, uint frequency, short triggerLevel, ushort timeout)
        {
            // Each argument goes through its property setter, which only stores the value, with no
            // range check.
            RfSource = rfSource;
            Frequency = frequency;
            TriggerLevel = triggerLevel;
            Timeout = timeout;
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXRFTriggerRequest; }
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
        /// 
        /// </summary>
        [PropertyOrder(3)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Trigger Level [dBm]\r\n\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128; 127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public short TriggerLevel
        {
            // The raw short is the level times 256: 256 means 1 dBm and -2560 means -10 dBm. The
            // short limits -32768 and 32767 give -128 and about 127.996 dBm.
            get { return triggerLevel; }
            set { triggerLevel = value; }
        }

        /// <summary>
        /// Timeout for block execution
        /// </summary>
        [PropertyOrder(4)]
        [Description("Time for block execution [ms]\r\n\nRange: [0; 65535] ms")]
        public ushort Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
    }
}
