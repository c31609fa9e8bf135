using System;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Base class for LTE FDD call init responses.
    /// </summary>
    [Serializable, TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public abstract class LteCallInitResponse : ResponseSubBlock
    {
        #region Initialization

        /// <summary>
        /// Default constructor having no parameters. Used at serialization.
        /// </summary>
        public LteCallInitResponse()
        {
        }

        /// <summary>
        /// Constructor that initializes member variables.
        /// </summary>
        /// <param name="status">status</param>
        /// <param name="info">info</param>
        protected LteCallInitResponse(int status, int info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Constructor that initializes member variables.
        /// </summary>
        /// <param name="rfBand">2 bytes: RF band</param>
        /// <param name="downlinkChannel">2 bytes: RF downlinkChannel</param>
        public LteCallInitResponse(LteBand rfBand, ushort downlinkChannel)
        {
            this.RFBand = rfBand;
            this.DownlinkChannel = downlinkChannel;
        }
        #endregion

        #region Public methods and properties        

        /// <summary>
        /// Gets subblock type.
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.LteCallInitResponse; } }


        /// <summary>
        /// Gets/sets lte call protocol
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(10)]
        [Description("0=FDD, 1=TDD")]
        public LteProtocol Protocol { get { return protocol; } set { protocol = value; } }

        /// <summary>
        /// Gets/sets rf band
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(20)]
        [Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, …\r\n")]
        public LteBand RFBand { get { return this.rfBand; } set { this.rfBand = value; } }

        /// <summary>
        /// Gets/sets downlink channel
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(30)]
        [Description("ETSI channel\r\n\n3gpp E-UTRA\r\n")]
        public ushort DownlinkChannel { get { return downlinkChannel; } set { downlinkChannel = value; } }

        /// <summary>
        /// Clone the subblock.
        /// </summary>
        /// <returns>A cloned instance of the subblock</returns>
        public override object Clone()
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region Private member variables

        private LteProtocol protocol;
        private LteBand rfBand;
        private ushort downlinkChannel;
        #endregion
    }
}
