/*
 * Request sub-block for a mobile TV RX RSSI measurement, built from a carrier frequency, a
 * duration and an expected input level. Serialization writes the SubBlock base first and then the
 * three fields under fixed keys. The private constructor restores the base and reads the keys back
 * with matching types.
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
    public sealed class MobileTVRXRssiRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private double frequency;
        private Int16 expectedLevel;
        private UInt16 time;

        public MobileTVRXRssiRequest()
            : base()
        {
        }

        /// <summary>
        /// Must mirror GetObjectData key for key: frequency as a double, expectedLevel as Int16 and
        /// time as UInt16.
        /// </summary>
        private MobileTVRXRssiRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.frequency = info.GetDouble("frequency");
            this.expectedLevel = info.GetInt16("expectedLevel");
            this.time = info.GetUInt16("time");
        }

        /// <summary>
        /// Explicit interface method. The base call comes first so that both parts share one
        /// SerializationInfo.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("frequency", this.frequency);
            info.AddValue("expectedLevel", this.expectedLevel);
            info.AddValue("time", this.time);
        }

        /// <summary>
        /// Takes frequency, time and expectedLevel in that order, which differs from the field
        /// order. No value is checked.
        /// </summary>
        public MobileTVRXRssiRequest(double frequency,
                                    UInt16 time,
                                    Int16 expectedLevel)
            : base()
        {
            this.Frequency = frequency;
            this.Time = time;
            this.ExpectedLevel = expectedLevel;
        }

        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.MobileTVRXRssiRequest; }
        }

        [UISupport.PropertyOrder(1)]
        [Description("Carrier frequency information in MHz\r\nUnit of measure [kHz]\r\nRange [470.000 – 862.000; 1452.000 - 1492.000] MHz")]
        public double Frequency
        {
            get { return this.frequency; }
            set { this.frequency = value; }
        }

        [UISupport.PropertyOrder(2)]
        [Description("Duration of block execution\r\nUnit of measure [ms]\r\n\nRange [0; 65535] ms")]
        public UInt16 Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

        /// <summary>
        /// Signed Q8 in 1/256 dBm steps. For example, -70 dBm is stored as -17920, since -70 × 256
        /// = -17920.
        /// </summary>
        [TypeConverter(typeof(UISupport.Q8dBmTypeConverter))]
        [UISupport.PropertyOrder(3)]
        [Description("Expected level at antenna in dBm (receiver will find the AGC setting for the expected input level)\r\nInterpreted value = Value (Q8)\r\nUnit of measure dBm\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public Int16 ExpectedLevel
        {
            get { return this.expectedLevel; }
            set { this.expectedLevel = value; }
        }
    }
}
