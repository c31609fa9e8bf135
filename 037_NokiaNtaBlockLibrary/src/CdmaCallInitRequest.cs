using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// CdmaCallInitRequest
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public sealed class CdmaCallInitRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private CdmaProtocol protocol;
        private Cdma2kBand rfBand;
        private string downlinkChannel;
        private short rxDownlinkLevel;
        private Cdma2kRadio radioConfig;

        private ushort mcc = 999;
        private ushort networkId = 1;
        private ushort systemId = 1;
        private ushort serviceOption = 1;

        ///<summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public CdmaCallInitRequest() { }

        private CdmaCallInitRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.protocol = (CdmaProtocol)info.GetValue("protocol", typeof(CdmaProtocol));
            this.rfBand = (Cdma2kBand)info.GetValue("rfBand", typeof(Cdma2kBand));
            this.downlinkChannel = info.GetString("downlinkChannel");
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
            this.radioConfig = (Cdma2kRadio)info.GetValue("radioConfig", typeof(Cdma2kRadio));
            this.mcc = info.GetUInt16("mcc");
            this.networkId = info.GetUInt16("networkId");
            this.systemId = info.GetUInt16("systemId");
            this.serviceOption = info.GetUInt16("serviceOption");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("protocol", this.protocol);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("downlinkChannel", this.downlinkChannel);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
            info.AddValue("radioConfig", this.radioConfig);
            info.AddValue("mcc", this.mcc);
            info.AddValue("networkId", this.networkId);
            info.AddValue("systemId", this.systemId);
            info.AddValue("serviceOption", this.serviceOption);
        }

        
        /// <summary>
        /// Gets the sub block type
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.CdmaCallInitRequest; } }


        /// <summary>
        /// Gets or sets the protocol
        /// </summary>
        [PropertyOrder(1)]
        [Description("0=cdma, 1=cdma2k")]
        public CdmaProtocol Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        /// <summary>
        /// Gets or sets the rf band
        /// </summary>
        [Description("Band,  0=band_0, 1=band_1, 2=band_2, ..")]
        [PropertyOrder(2)]
        public Cdma2kBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        /// <summary>
        /// Gets or sets the downlink channel
        /// </summary>
        [PropertyOrder(3)]
        [Description("3gpp CDMA channels")]
        public string DownlinkChannel
        {
            get { return downlinkChannel; }
            set { downlinkChannel = value; }
        }

        /// <summary>
        /// Gets or sets the rx downlink level
        /// </summary>
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Interpreted value = Value (Q8)\r\n" +
            "Unit of measure [dBm]\r\n" +
            "Available Range: [-128.996 ,127.996] dBm\r\n" +
            "Resolution:  1/256 dBm/bit\r\n")]
        [PropertyOrder(4)]
        public short RxDownlinkLevel
        {
            get { return rxDownlinkLevel; }
            set { rxDownlinkLevel = value; }
        }

        /// <summary>
        /// Gets or sets the mcc
        /// </summary>
        [Description("Mobile country code, default = 999 (wildcard)")]
        [PropertyOrder(5)]
        public ushort MCC
        {
            get { return mcc; }
            set { mcc = value; }
        }

        /// <summary>
        /// Gets or sets the network id
        /// </summary>
        [Description("Network id number, default = 1 (simulated radio network)\r\n" + 
            "range = 0 to 65.535")]
        [PropertyOrder(6)]
        public ushort NetworkId
        {
            get { return networkId; }
            set { networkId = value; }
        }

        /// <summary>
        /// Gets or sets the system identifier
        /// </summary>
        [Description("The System ID (SID) is a globally unique 15-bit number\r\n" +
            "that identifies a CDMA network, default = 1, range = 0 to 32767")]
        [PropertyOrder(7)]
        public ushort SystemId
        {
            get { return systemId; }
            set { systemId = value; }
        }

        /// <summary>
        /// Gets or sets the radio configuration.
        /// </summary>
        [Description("1 = RC1, 2 = RC2, 3 = RC3, 4 = RC4 (with SR = 1)")]
        [PropertyOrder(8)]
        public Cdma2kRadio RadioConfig
        {
            get { return radioConfig; }
            set { radioConfig = value; }
        }

        /// <summary>
        /// Gets or sets the service option.
        /// </summary>
        [Description("Service options allows various voice and non-voice services to be defined and to be specified independently \r\n" +
            "within the confines of the physical layer and the multiplex sublayer interface. Range 0 … 99, default = 1")]
        [PropertyOrder(9)]
        public ushort ServiceOption
        {
            get { return serviceOption; }
            set { serviceOption = value; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CdmaCallInitRequest"/>.
        /// </summary>
        /// <param name="protocol">The cdma protocol (CDMA or CDMA2k).</param>
        /// <param name="cdmaBand">The CDMA Band.</param>
        /// <param name="downlinkChannel">The 3GPP CDMA channels.</param>
        /// <param name="rxDownlinkLevel">The Rx downlink level.</param>
        /// <param name="mcc">The Mobile Country Code.</param>
        /// <param name="networkId">The Network id number.</param>
        /// <param name="systemId">The system ide</param>
        /// <param name="radioConfig">The radio config</param>
        /// <param name="serviceOption">The service option.</param>
        public CdmaCallInitRequest(CdmaProtocol protocol, Cdma2kBand cdmaBand, string downlinkChannel, short rxDownlinkLevel,
           ushort mcc, ushort networkId, ushort systemId, Cdma2kRadio radioConfig, ushort serviceOption)
        {
            this.protocol = protocol;
            this.rfBand = cdmaBand;
            this.downlinkChannel = downlinkChannel;
            this.rxDownlinkLevel = rxDownlinkLevel;
            this.mcc = mcc;
            this.networkId = networkId;
            this.systemId = systemId;
            this.radioConfig = radioConfig;
            this.serviceOption = serviceOption;
        }

       
    }
}
