/*
 * Describes the answer to a TD-SCDMA call-setup request as an abstract response sub-block that
 * reports the band and a numeric channel. Its layout matches TdScdmaCallResponse, but its
 * SubBlockType is TdScdmaCallInitResponse, and status and info reach ResponseSubBlock only through
 * the protected constructor.
 */
namespace Nokia.NtaBlockLibrary {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;
    
    
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class TdScdmaCallInitResponse : ResponseSubBlock {
        
        private TdScdmaBand rfBand;
        
        private ushort channel;
        
        public TdScdmaCallInitResponse() {
        }
        
        /// <summary>
        /// Forwards status and info to the base and leaves band and channel at their type defaults.
        /// </summary>
        protected TdScdmaCallInitResponse(int status, int info) : 
                base(status, info) {
        }
        
        /// <summary>
        /// Passes no status or info to the base; only band and channel are set, through their
        /// setters.
        /// </summary>
        public TdScdmaCallInitResponse(TdScdmaBand rfBand, ushort channel) {
            this.RFBand = rfBand;
            this.Channel = channel;
        }
        
        public override SubBlockType SubBlockType {
            get {
                return NtaBlockLibrary.SubBlockType.TdScdmaCallInitResponse;
            }
        }
        
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(10)]
        [System.ComponentModel.Description("Band\r\n\n0=band_I, 1=band_II, 2=band_III, …\r\n")]
        public TdScdmaBand RFBand {
            get {
                return this.rfBand;
            }
            set {
                this.rfBand = value;
            }
        }
        
        /// <summary>
        /// As a ushort, the reported channel is always a number from 0 to 65535, whereas the
        /// request sends it as a string.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(20)]
        [System.ComponentModel.Description("ETSI channel\r\n\n3gpp uarfcn\r\n")]
        public ushort Channel {
            get {
                return this.channel;
            }
            set {
                this.channel = value;
            }
        }
    }
}
