/*
 * Request sub-block for a GSM traffic call, giving band, traffic channel, modulation, channel
 * coding, TX power control level and downlink level, ordered for a property grid by PropertyOrder.
 * Custom serialization writes the SubBlock base data first and then each field under its own key.
 * The private constructor restores the base through base(info, context) and then reads the same
 * keys back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class GsmCallRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// Starts at MCS5, so an instance made by the parameterless constructor already has the
        /// coding that the description names as default.
        /// </summary>
        private GsmChannelCodingEnum channelCoding = GsmChannelCodingEnum.MCS5;
        [NonSerialized]
        private GsmBand rfBand;
        private string trafficChannel;
        private GsmModulation modulation;
        private Int16 rxDownlinkLevel;
        private UInt16 txPowerControlLevel;

        public GsmCallRequest()
            : base()
        {
        }

        /// <summary>
        /// Each key read here must have been written by GetObjectData with a compatible type. Enums
        /// come back through GetValue with their type and are then cast.
        /// </summary>
        private GsmCallRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.channelCoding = (GsmChannelCodingEnum)info.GetValue("channelCoding", typeof(GsmChannelCodingEnum));
            this.rfBand = (GsmBand)info.GetValue("rfBand", typeof(GsmBand));
            this.trafficChannel = info.GetString("trafficChannel");
            this.modulation = (GsmModulation)info.GetValue("modulation", typeof(GsmModulation));
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.txPowerControlLevel = info.GetUInt16("txPowerControlLevel");
        }

        /// <summary>
        /// Explicit implementation, reached only through an ISerializable reference.
        /// base.GetObjectData runs first so that the base data shares the same SerializationInfo.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("channelCoding", this.channelCoding);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("trafficChannel", this.trafficChannel);
            info.AddValue("modulation", this.modulation);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("txPowerControlLevel", this.txPowerControlLevel);
        }

        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmCallRequest; }
        }

        [Description("Band")]
        [UISupport.PropertyOrder(1)]
        public GsmBand RFBand
        {
            get { return this.rfBand; }
            set { this.rfBand = value; }
        }

        /// <summary>
        /// Held as a string, so the channel ranges in the description are not enforced here.
        /// </summary>
        [Description("ETSI Channel\r\n\nGSM 850:  128-251\r\nGSM 900:  975-1023 | 0-124\r\nGSM1800: 512-885\r\nGSM1900: 512-810\r\n")]
        [UISupport.PropertyOrder(2)]
        public string TrafficChannel
        {
            get { return this.trafficChannel; }
            set { this.trafficChannel = value; }
        }

        [UISupport.PropertyOrder(3)]
        [Description("Modulation type 0=GMSK, 1=8PSK")]
        public GsmModulation Modulation
        {
            get { return this.modulation; }
            set { this.modulation = value; }
        }

        [Description("Default = MCS5; List: CS1 ... CS4, MCS5 … MCS9")]
        [UISupport.PropertyOrder(4)]
        public GsmChannelCodingEnum ChannelCoding
        {
            get { return this.channelCoding; }
            set { this.channelCoding = value; }
        }

        /// <summary>
        /// Raw PCL number. Which listed range applies depends on the band, and the value is stored
        /// without checking either range.
        /// </summary>
        [UISupport.PropertyOrder(5)]
        [Description("PCL, 0 … 15 (high band), 5-19 (low band)")]
        public UInt16 TXPowerControlLevel
        {
            get { return txPowerControlLevel; }
            set { txPowerControlLevel = value; }
        }

       

        /// <summary>
        /// Signed Q8 in 1/256 dBm steps. For example, -60.5 dBm is stored as -15488, because -60.5
        /// × 256 = -15488.
        /// </summary>
        [Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        [UISupport.PropertyOrder(6)]
        [TypeConverter(typeof(UISupport.Q8dBmTypeConverter))]
        public Int16 RxDownlinkLevel
        {
            get { return rxDownlinkLevel; }
            set { rxDownlinkLevel = value; }
        }

        /// <summary>
        /// Assigns the fields directly. The parameter order differs from the PropertyOrder
        /// sequence: channelCoding comes before txPowerControlLevel, and rxDownlinkLevel comes
        /// last, so positional calls must follow this signature.
        /// </summary>
        public GsmCallRequest(GsmBand gsmBand,
                              string trafficChannel,
                              GsmModulation modulation,
                              GsmChannelCodingEnum channelCoding,
                              UInt16 txPowerControlLevel,
                              Int16 rxDownlinkLevel)
            : base()
        {
            this.rfBand = gsmBand;
            this.trafficChannel = trafficChannel;
            this.modulation = modulation;
            this.channelCoding = channelCoding;
            this.txPowerControlLevel = txPowerControlLevel;
            this.rxDownlinkLevel = rxDownlinkLevel;
        }

        public enum CallDurationType : ushort
        {
            [XmlEnum("0")]
            BS = 0,
            [XmlEnum("1")]
            MS = 1,
        }
    }
}
