/*
 * Request sub-block that sets up a GSM call from a band, a BCCH channel, a call direction, a
 * downlink level, MCC, MNC and IMSI, shown in a property grid in PropertyOrder sequence. Custom
 * serialization writes each of these fields under its own key. The private constructor reads every
 * one back by the same key and type.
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
    public sealed class GsmCallInitRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private GsmBand rfBand;
        private string bcchChannel;
        private CallDurationType callDirection;
        private Int16 rxDownlinkLevel;
        private UInt16 mcc;
        private UInt16 mnc;
        /// <summary>
        /// Starts at 1000000095, the default named in the IMSI description. The parameterless
        /// constructor keeps it, and the full constructor overwrites it.
        /// </summary>
        private ulong imsi = 1000000095;
        
        public GsmCallInitRequest()
            : base()
        {
            
        }
       
        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmCallInitRequest; }
        }

        [UISupport.PropertyOrder(1)]
        [Description("Band")]
        public GsmBand RFBand
        {
            get { return this.rfBand; }
            set { this.rfBand = value; }
        }

        /// <summary>
        /// Held as a string, so the per-band channel ranges in the description are not checked
        /// here.
        /// </summary>
        [UISupport.PropertyOrder(2)]
        [Description("ETSI Channel\r\n\nGSM 850:  128-251\r\nGSM 900:  975-1023 | 0-124\r\nGSM1800: 512-885\r\nGSM1900: 512-810\r\n")]
        public string BcchChannel
        {
            get { return this.bcchChannel; }
            set { this.bcchChannel = value; }
        }

        [Description("Call direction: BS = 0, MS = 1")]
        [UISupport.PropertyOrder(3)]
        public CallDurationType CallDirection
        {
            get { return this.callDirection; }
            set { this.callDirection = value; }
        }

        /// <summary>
        /// Signed Q8 value in 1/256 dBm steps, which Q8dBmTypeConverter shows as dBm. For example,
        /// -20 dBm is stored as -5120, since -20 × 256 = -5120.
        /// </summary>
        [TypeConverter(typeof(UISupport.Q8dBmTypeConverter))]
        [Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        [UISupport.PropertyOrder(4)]
        public Int16 RxDownlinkLevel
        {
            get { return rxDownlinkLevel; }
            set { rxDownlinkLevel = value; }

        }

        /// <summary>
        /// Plain UInt16, so leading zeros are not kept: 001 and 1 are the same stored value.
        /// </summary>
        [Description("Mobile country code, default = 001")]
        [UISupport.PropertyOrder(5)]
        public UInt16 MCC
        {
            get { return this.mcc; }
            set { this.mcc = value; }
        }

        [Description("Mobile network code, default = 01")]
        [UISupport.PropertyOrder(6)]
        public UInt16 MNC
        {
            get { return this.mnc; }
            set { this.mnc = value; }
        }

        [UISupport.PropertyOrder(7)]
        [Description("International Mobile Subscriber Identity\r\ndefault = 1000000095")]
        public ulong IMSI
        {
            get { return imsi; }
            set { imsi = value; }
        }

        /// <summary>
        /// Writes the fields directly, bypassing the setters; no value is validated.
        /// </summary>
        public GsmCallInitRequest(GsmBand gsmBand,
        string bcchChannel,
        CallDurationType callDirection,
        Int16 rxDownlinkLevel,
        UInt16 mcc,
        UInt16 mnc,
        ulong imsi):base()
        {
            this.rfBand = gsmBand;
            this.bcchChannel = bcchChannel;
            this.callDirection = callDirection;
            this.rxDownlinkLevel = rxDownlinkLevel;
            this.mcc = mcc;
            this.mnc = mnc;
            this.imsi = imsi;
        }

        /// <summary>
        /// Reads the same keys and types that GetObjectData writes. If a key is missing,
        /// SerializationInfo throws SerializationException.
        /// </summary>
        private GsmCallInitRequest(SerializationInfo info, StreamingContext context)
            : base()
        {
            this.rfBand = (GsmBand)info.GetValue("rfBand", typeof(GsmBand));
            this.bcchChannel = info.GetString("bcchChannel");
            this.callDirection = (CallDurationType)info.GetValue("callDirection", typeof(CallDurationType));
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.mcc = info.GetUInt16("mcc");
            this.mnc = info.GetUInt16("mnc");
            this.imsi = info.GetUInt64("imsi");
        }

        /// <summary>
        /// Explicit implementation, reached only through an ISerializable reference such as a
        /// formatter's. callDirection is added with its enum type so the reading side can cast it
        /// back.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("bcchChannel", this.bcchChannel);
            info.AddValue("callDirection", this.callDirection, typeof(CallDurationType));
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("mcc", this.mcc);
            info.AddValue("mnc", this.mnc);
            info.AddValue("imsi", this.imsi);
        }

        /// <summary>
        /// The XmlEnum attributes make XML serialization write these members as 0 and 1 rather than
        /// as BS and MS.
        /// </summary>
        public enum CallDurationType : ushort
        {
            [XmlEnum("0")]
            BS = 0,
            [XmlEnum("1")]
            MS = 1,
        }
    }
}
