using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// CdmaCallRequest
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public sealed class CdmaCallRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private CdmaProtocol protocol;
        private Cdma2kBand rfBand;
        private string downLinkChannel;
        private short txClosedLoopPower;
        private short rxDownlinkLevel;

        ///<summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public CdmaCallRequest() { }

        private CdmaCallRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.protocol = (CdmaProtocol)info.GetValue("protocol", typeof(CdmaProtocol));
            this.rfBand = (Cdma2kBand)info.GetValue("rfBand", typeof(Cdma2kBand));
            this.downLinkChannel = info.GetString("downLinkChannel");
            this.txClosedLoopPower = info.GetInt16("txClosedLoopPower");
            this.rxDownlinkLevel = info.GetInt16("rxDownlinkLevel");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("protocol", this.protocol);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("downLinkChannel", this.downLinkChannel);
            info.AddValue("txClosedLoopPower", this.txClosedLoopPower);
            info.AddValue("rxDownlinkLevel", this.rxDownlinkLevel);
        }

        
        /// <summary>
        /// Gets the sub block type
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.CdmaCallRequest; } }

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        [PropertyOrder(1)]
        [Description("0=cdma, 1=cdma2k")]
        public CdmaProtocol Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        /// <summary>
        /// Gets or sets the rf band.
        /// </summary>
        [Description("Band,  0=band_0, 1=band_1, 2=band_2, ..")]
        [PropertyOrder(2)]
        public Cdma2kBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        /// <summary>
        /// Gets or sets the down link channel.
        /// </summary>
        [PropertyOrder(3)]
        [Description("3gpp cdma channel")]
        public string DownLinkChannel
        {
            get { return downLinkChannel; }
            set { downLinkChannel = value; }
        }

        /// <summary>
        /// Gets or sets the tx closed loop power.
        /// </summary>
        [PropertyOrder(4)]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Interpreted value = Value (Q8)\r\n" +
            "Unit of measure [dBm]\r\n" +
            "Available Range: [-128.996 ,127.996] dBm\r\n" +
            "Resolution:  1/256 dBm/bit\r\n")]
        public short TXClosedLoopPower
        {
            get { return txClosedLoopPower; }
            set { txClosedLoopPower = value; }
        }

        /// <summary>
        /// Gets or sets the rx downlink level.
        /// </summary>
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Interpreted value = Value (Q8)\r\n" +
            "Unit of measure [dBm]\r\n" +
            "Available Range: [-128.996 ,127.996] dBm\r\n" +
            "Resolution:  1/256 dBm/bit\r\n")]
        [PropertyOrder(5)]
        public short RxDownlinkLevel
        {
            get { return rxDownlinkLevel; }
            set { rxDownlinkLevel = value; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CdmaCallRequest"/>.
        /// </summary>
        /// <param name="protocol">The cdma protocol (CDMA or CDMA2k).</param>
        /// <param name="cdmaBand">The CDMA Band.</param>
        /// <param name="downLinkChannel">The 3GPP CDMA channel.</param>
        /// <param name="txClosedLoopPower">The Tx closed loop power.</param>
        /// <param name="rxDownlinkLevel">The Rx downlink level.</param>
        public CdmaCallRequest(CdmaProtocol protocol, Cdma2kBand cdmaBand, string downLinkChannel, short txClosedLoopPower, short rxDownlinkLevel)
        {
            this.protocol = protocol;
            this.rfBand = cdmaBand;
            this.downLinkChannel = downLinkChannel;
            this.txClosedLoopPower = txClosedLoopPower;
            this.rxDownlinkLevel = rxDownlinkLevel;
        }
    }
}
