/*
 * Holds the settings for a TD-SCDMA test call: band, channel, uplink and downlink power,
 * modulation, and the slot where uplink switches to downlink. Each setting is a private field
 * behind a public property whose PropertyOrder and Description attributes set how the grid shows
 * it, and no setter checks its input. The SubBlockType override always reports TdScdmaCallRequest.
 * The nested TdScdmaTimeSlot enum supplies the switching point's allowed values.
 */
namespace Nokia.NtaBlockLibrary {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml;
    using Nokia.NtaBlockLibrary.UISupport;
    
    
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class TdScdmaCallRequest : SubBlock, System.Runtime.Serialization.ISerializable {
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType {
            get {
                return NtaBlockLibrary.SubBlockType.TdScdmaCallRequest;
            }
        }
        
        [NonSerialized()]
        private TdScdmaBand rfBand;
        
        /// <summary>
        /// The channel is kept as free text, so any string is accepted, including null or one
        /// without digits; the matching responses carry the channel as a ushort instead.
        /// </summary>
        private string channel;
        
        private short txUplinkLevel;
        
        private short rxDownlinkLevel;
        
        private TdScdmaModulation modulation;
        
        private TdScdmaTimeSlot switchingPoint;
        
        
        public TdScdmaCallRequest() {
        }

        private TdScdmaCallRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.rfBand = (TdScdmaBand)info.GetValue("rfBand", typeof(TdScdmaBand));
            this.channel = info.GetString("channel");
            this.txUplinkLevel = info.GetInt16("txUplinkLevel");
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.modulation = (TdScdmaModulation)info.GetValue("modulation", typeof(TdScdmaModulation));
            this.switchingPoint = (TdScdmaTimeSlot)info.GetValue("switchingPoint", typeof(TdScdmaTimeSlot));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("channel", this.channel);
            info.AddValue("txUplinkLevel", this.txUplinkLevel);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("modulation", this.modulation);
            info.AddValue("switchingPoint", this.switchingPoint);
        }
        
        /// <summary>
        /// Every argument goes through its property setter; the argument named mcc becomes
        /// Modulation.
        /// </summary>
        public TdScdmaCallRequest(TdScdmaBand tdScdmaBand, string channel, short txUplinkLevel, short rxDownlinkLevel, TdScdmaModulation mcc, TdScdmaTimeSlot switchingPoint) {
            this.RFBand = tdScdmaBand;
            this.Channel = channel;
            this.TXUplinkLevel = txUplinkLevel;
            this.RXDownlinkLevel = rxDownlinkLevel;
            this.Modulation = mcc;
            this.SwitchingPoint = switchingPoint;
            
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [System.ComponentModel.Description("TdScdma Band")]
        public TdScdmaBand RFBand {
            get {
                return this.rfBand;
            }
            set {
                this.rfBand = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [System.ComponentModel.Description("3gpp uarfcn")]
        public string Channel {
            get {
                return this.channel;
            }
            set {
                this.channel = value;
            }
        }
        
        /// <summary>
        /// Q8 dBm: the stored value divided by 256 gives dBm, so an uplink level of 23 dBm is
        /// stored as 5888 and a stored 1 means 1/256 dBm.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(3)]
        [System.ComponentModel.Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        [System.ComponentModel.TypeConverter(typeof(NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        public short TXUplinkLevel {
            get {
                return this.txUplinkLevel;
            }
            set {
                this.txUplinkLevel = value;
            }
        }
        
        /// <summary>
        /// Same Q8 scaling as the uplink level: -75 dBm is stored as -19200.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(4)]
        [System.ComponentModel.Description("Interpreted value = Value (Q8)\r\nUnit of measure [dBm]\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit\r\n")]
        [System.ComponentModel.TypeConverter(typeof(NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        public short RXDownlinkLevel {
            get {
                return this.rxDownlinkLevel;
            }
            set {
                this.rxDownlinkLevel = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(4)]
        [System.ComponentModel.Description("Modulation type (0=QPSK, 1=8PSK, 2=16QAM)")]
        public TdScdmaModulation Modulation {
            get {
                return this.modulation;
            }
            set {
                this.modulation = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(5)]
        [System.ComponentModel.Description("Switch over between uplink and downlink slots 0 = TS1, 1 = TS2, … , 5 = TS6")]
        public TdScdmaTimeSlot SwitchingPoint {
            get {
                return this.switchingPoint;
            }
            set {
                this.switchingPoint = value;
            }
        }
        
        /// <summary>
        /// Names the six slots that can serve as the switching point. XmlEnum writes each slot as
        /// its zero-based index, so TS3 appears as "2" in XML, which also equals its numeric enum
        /// value.
        /// </summary>
        public enum TdScdmaTimeSlot {
            
            [System.Xml.Serialization.XmlEnumAttribute("0")]
            TS1,
            
            [System.Xml.Serialization.XmlEnumAttribute("1")]
            TS2,
            
            [System.Xml.Serialization.XmlEnumAttribute("2")]
            TS3,
            
            [System.Xml.Serialization.XmlEnumAttribute("3")]
            TS4,
            
            [System.Xml.Serialization.XmlEnumAttribute("4")]
            TS5,
            
            [System.Xml.Serialization.XmlEnumAttribute("5")]
            TS6,
        }
    }
}
