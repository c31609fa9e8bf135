/*
 * Abstract base for GSM call init responses that adds band and BCCH channel to the status and info
 * of ResponseSubBlock, reporting SubBlockType.GsmCallInitResponse. The channel is a ushort here,
 * not a string as in the request. Subclasses call the protected constructor for status and info
 * only. They call the public one to set band and channel through the base's parameterless
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public abstract class GsmCallInitResponse : ResponseSubBlock
    {
        private GsmBand rfBand;
        private ushort bcchChannel;

        public GsmCallInitResponse()
            : base()
        {
        }

        protected GsmCallInitResponse(int status,
                                      int info)
            : base(status, info)
        {
            return;
        }

        public GsmCallInitResponse(GsmBand rfBand,
                                   ushort bcchChannel)
            : base()
        {
            this.RFBand = rfBand;
            this.BcchChannel = bcchChannel;
        }

        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmCallInitResponse; }
        }

        [UISupport.PropertyOrder(10)]
        [Description("Band\r\n\n0=GSM850, 1=GSM900, 2=GSM1800, 3=GSM1900\r\n")]
        public GsmBand RFBand
        {
            get { return this.rfBand; }
            set { this.rfBand = value; }
        }

        /// <summary>
        /// Numeric ETSI channel, stored without any check against the listed channel sets.
        /// </summary>
        [UISupport.PropertyOrder(20)]
        [Description("ETSI channel\r\n\n(975-1023, 0-124, 128-251, 512-885)\r\n")]
        public ushort BcchChannel
        {
            get { return this.bcchChannel; }
            set { this.bcchChannel = value; }
        }

    }
}
