/*
 * Request sub-block for a mobile TV RX trigger, made of a carrier frequency, a trigger level and a
 * timeout. Serialization writes the SubBlock base first and then the three fields under fixed
 * keys. The private constructor restores the base and reads the same keys back with matching
 * types.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class MobileTVRXTriggerRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private double frequency;
        private Int16 triggerLevel;
        private UInt16 timeout;

        public MobileTVRXTriggerRequest()
            : base()
        {
        }

        /// <summary>
        /// Keys and types must match GetObjectData: frequency as a double, triggerLevel as Int16
        /// and timeout as UInt16.
        /// </summary>
        private MobileTVRXTriggerRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.frequency = info.GetDouble("frequency");
            this.triggerLevel = info.GetInt16("triggerLevel");
            this.timeout = info.GetUInt16("timeout");
        }

        /// <summary>
        /// Explicit interface method. base.GetObjectData runs first so that the base data shares
        /// the same SerializationInfo.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("frequency", this.frequency);
            info.AddValue("triggerLevel", this.triggerLevel);
            info.AddValue("timeout", this.timeout);
        }

        public MobileTVRXTriggerRequest(double frequency,
                                    Int16 triggerLevel,
                                    UInt16 timeout)
            : base()
        {
            this.Frequency = frequency;
            this.TriggerLevel = triggerLevel;
            this.Timeout = timeout;
        }

        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.MobileTVRXTriggerRequest; }
        }

        [UISupport.PropertyOrder(1)]
        [Description("Carrier frequency information in MHz\r\nUnit of measure [kHz]\r\nRange [470.000 – 862.000; 1452.000 - 1492.000] MHz")]
        public double Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        /// <summary>
        /// Signed Q8 in 1/256 dBm steps. For example, -50 dBm is stored as -12800, because -50 ×
        /// 256 = -12800.
        /// </summary>
        [TypeConverter(typeof(UISupport.Q8dBmTypeConverter))]
        [Description("Trigger Level\r\nInterpreted value = Value (Q8)\r\nUnit of measure dBm\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        [UISupport.PropertyOrder(2)]
        public Int16 TriggerLevel
        {
            get { return this.triggerLevel; }
            set { this.triggerLevel = value; }
        }

        /// <summary>
        /// The UInt16 type bounds the timeout to 0..65535 ms.
        /// </summary>
        [Description("Timeout [ms]\r\n\nRange [0; 65535] ms")]
        [UISupport.PropertyOrder(3)]
        public UInt16 Timeout
        {
            get { return this.timeout; }
            set { this.timeout = value; }
        }
    }
}
