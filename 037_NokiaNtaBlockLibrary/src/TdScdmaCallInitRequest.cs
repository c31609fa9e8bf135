/*
 * Holds the settings for starting a TD-SCDMA test call: band, channel, downlink power, and the
 * network identity as MCC and MNC. Each value is a private field behind an ordered, described grid
 * property, and no setter checks its input. The SubBlockType override always reports
 * TdScdmaCallInitRequest, whatever the field values are.
 */
namespace Nokia.NtaBlockLibrary {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;
    
    
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class TdScdmaCallInitRequest : SubBlock, System.Runtime.Serialization.ISerializable {
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType {
            get {
                return NtaBlockLibrary.SubBlockType.TdScdmaCallInitRequest;
            }
        }
        
        [NonSerialized()]
        private TdScdmaBand rfBand;
        
        /// <summary>
        /// The channel stays free text with no parsing, so whatever string is entered is kept as it
        /// stands.
        /// </summary>
        private string channel;
        
        private short rxDownlinkLevel;
        
        /// <summary>
        /// MCC and MNC are stored as plain numbers, so 01 and 001 both become the value 1, any
        /// value from 0 to 65535 is accepted, and both fields start at 0.
        /// </summary>
        private ushort mcc;
        
        private ushort mnc;
        
        public TdScdmaCallInitRequest() {
        }

        private TdScdmaCallInitRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
            this.rfBand = (TdScdmaBand)info.GetValue("rfBand", typeof(TdScdmaBand));
            this.channel = info.GetString("channel");
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.mcc = info.GetUInt16("mcc");
            this.mnc = info.GetUInt16("mnc");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("channel", this.channel);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("mcc", this.mcc);
            info.AddValue("mnc", this.mnc);
        }
        
        /// <summary>
        /// All arguments go through the property setters, which store them unchanged.
        /// </summary>
        public TdScdmaCallInitRequest(TdScdmaBand tdScdmaBand, string channel, short rxDownlinkLevel, ushort mcc, ushort mnc) {
            this.RFBand = tdScdmaBand;
            this.Channel = channel;
            this.RXDownlinkLevel = rxDownlinkLevel;
            this.MCC = mcc;
            this.MNC = mnc;
            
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
        /// Q8 dBm like the other level fields: -60 dBm is stored as -15360, and 256 steps make one
        /// dBm.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(3)]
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
        [System.ComponentModel.Description("Mobile country code, default = 001")]
        public ushort MCC {
            get {
                return this.mcc;
            }
            set {
                this.mcc = value;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(5)]
        [System.ComponentModel.Description("Mobile network code, default = 01")]
        public ushort MNC {
            get {
                return this.mnc;
            }
            set {
                this.mnc = value;
            }
        }
    }
}
