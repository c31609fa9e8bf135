using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Response for CdmaCallCommand
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public abstract class CdmaCallResponse : ResponseSubBlock
    {
        private CdmaProtocol protocol;
        private Cdma2kBand rfBand;
        private ushort downlinkChannel;

        /// <summary>
        /// Initializes a new instance of <see cref="CdmaCallResponse"/>.
        /// </summary>
        public CdmaCallResponse() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CdmaCallResponse"/> class.
        /// </summary>
        /// <param name="status">The response status.</param>
        /// <param name="info">The response info.</param>
        protected CdmaCallResponse(int status, int info) : base(status, info) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CdmaCallResponse"/> class.
        /// </summary>
        /// <param name="rfBand">The Rf Band.</param>
        /// <param name="downlinkChannel">The downlink channel.</param>
        public CdmaCallResponse(Cdma2kBand rfBand, ushort downlinkChannel)
        {
            this.RFBand = rfBand;
            this.DownlinkChannel = downlinkChannel;
        }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.CdmaCallResponse; } }
        

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        [Description("0=cdma, 1=cdma2k")]
        [PropertyOrder(10)]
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
        /// Gets or sets the downlink channel.
        /// </summary>
        [PropertyOrder(30)]
        [Description("ETSI channel\r\n\n" +
            "3gpp uarfcn\r\n")]
        public ushort DownlinkChannel
        {
            get { return downlinkChannel; }
            set { downlinkChannel = value; }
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
