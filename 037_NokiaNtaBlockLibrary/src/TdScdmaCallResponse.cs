/*
 * Describes the answer to a TD-SCDMA call request as an abstract response sub-block that carries
 * the band and a numeric channel. Status and info reach ResponseSubBlock only through the
 * protected constructor, while band and channel are kept here behind ordered grid properties.
 */
namespace Nokia.NtaBlockLibrary {
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;
    
    
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class TdScdmaCallResponse : ResponseSubBlock {
        
        private TdScdmaBand rfBand;
        
        private ushort channel;
        
        
        public TdScdmaCallResponse() {
        }
        
        /// <summary>
        /// Forwards status and info to the base and leaves band and channel at their type defaults.
        /// </summary>
        protected TdScdmaCallResponse(int status, int info) : 
                base(status, info) {
        }
        
        /// <summary>
        /// Calls the base's parameterless constructor implicitly, so no status or info is passed on
        /// from here.
        /// </summary>
        public TdScdmaCallResponse(TdScdmaBand rfBand, ushort channel) {
            this.RFBand = rfBand;
            this.Channel = channel;
        }
        
        public override SubBlockType SubBlockType {
            get {
                return NtaBlockLibrary.SubBlockType.TdScdmaCallResponse;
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
