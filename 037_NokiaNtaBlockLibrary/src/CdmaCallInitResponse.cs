using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Initialization Response for the Cdma Call
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public abstract class CdmaCallInitResponse : ResponseSubBlock
    {
        private CdmaProtocol protocol;
        private Cdma2kBand rfBand;
        private ushort channel;

        /// <summary>
        /// Initializes a new instance of <see cref="CdmaCallInitResponse"/>.
        /// </summary>
        public CdmaCallInitResponse() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CdmaCallInitResponse"/> class.
        /// </summary>
        /// <param name="status">The response status.</param>
        /// <param name="info">The response info.</param>
        protected CdmaCallInitResponse(int status, int info) : base(status, info) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CdmaCallInitResponse"/> class.
        /// </summary>
        /// <param name="rfBand">The Rf Band</param>
        /// <param name="channel">The downlink channel.</param>
        public CdmaCallInitResponse(Cdma2kBand rfBand, ushort channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.CdmaCallInitResponse; } }
               

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        [PropertyOrder(10)]
        [Description("0=cdma, 1=cdma2k")]
        public CdmaProtocol Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        /// <summary>
        /// Gets or sets the rf band.
        /// </summary>
        [PropertyOrder(20)]
        [Description("Band,  0=band_0, 1=band_1, 2=band_2, ..")]
        public Cdma2kBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        [PropertyOrder(30)]
        [Description("ETSI channel\r\n\n" +
            "(975-1023, 0-124, 128-251, 512-885)\r\n")]
        public ushort Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }
}
