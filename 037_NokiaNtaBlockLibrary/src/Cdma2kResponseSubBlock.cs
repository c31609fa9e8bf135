using System;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Parent class for several CDMA2K Response (non-fragmented) sub-blocks
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class Cdma2kResponseSubBlock : ResponseSubBlock
    {
        /// <summary>
        /// Band.
        /// 
        /// CDMA2K_0: 800 MHz cellular band
        /// CDMA2K_1: 1.8 to 2.0 GHz PCS band
        /// CDMA2K_2: 872 to 960 MHz TACS band
        /// CDMA2K_3: 832 to 925 MHz JTACS band
        /// CDMA2K_4: 1.75 to 1.87 GHz Korean PCS band
        /// CDMA2K_5: 450 MHz NMT band
        /// CDMA2K_6: 2 GHz IMT-2000 band
        /// CDMA2K_7: 700 MHz band
        /// CDMA2K_8: 1800 MHz band
        /// CDMA2K_9: 900 MHz band
        /// CDMA2K_10: Secondary 800 MHz band
        /// CDMA2K_11: 400 MHz European PAMR band
        /// CDMA2K_12: 800 MHz PAMR band
        /// CDMA2K_13: 2.5 GHz IMT-2000 Extension Band
        /// CDMA2K_14: US PCS 1.9GHz Band
        /// CDMA2K_15: AWS Band
        /// CDMA2K_16: US 2.5GHz Band
        /// CDMA2K_18: 700MHz Public Safety Band
        /// CDMA2K_19: Lower 700MHz Band
        /// CDMA2K_20: L-Band
        /// CDMA2K_21: S-Band
        /// </summary>
        [NonSerialized]
        private Cdma2kBand rfBand;

        /// <summary>
        /// Channel.
        /// 
        /// Channel number, definition per 3GPP UARFCN
        /// </summary>
        private string channel;

        /// <summary>
        /// Constructor
        /// </summary>
        public Cdma2kResponseSubBlock() : base()
        {
        }

        /// <summary>
        /// Constructor for Cdma2kResponseSubBlock.
        /// </summary>
        protected Cdma2kResponseSubBlock(Int32 status, Int32 info)
            : base(status, info)
        {
        }

        /// <summary>
        /// Constructor for Cdma2kResponseSubBlock.
        /// </summary>
        /// <param name="rfBand">Operating band</param>
        /// <param name="channel">RF Channel</param>
        public Cdma2kResponseSubBlock(Cdma2kBand rfBand, string channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
        }

        /// <summary>
        /// Band.
        /// 
        /// 0: 800 MHz cellular band
        /// 1: 1.8 to 2.0 GHz PCS band
        /// 2: 872 to 960 MHz TACS band
        /// 3: 832 to 925 MHz JTACS band
        /// 4: 1.75 to 1.87 GHz Korean PCS band
        /// 5: 450 MHz NMT band
        /// 6: 2 GHz IMT-2000 band
        /// 7: 700 MHz band
        /// 8: 1800 MHz band
        /// 9: 900 MHz band
        /// 10: Secondary 800 MHz band
        /// 11: 400 MHz European PAMR band
        /// 12: 800 MHz PAMR band
        /// 13: 2.5 GHz IMT-2000 Extension Band
        /// 14: US PCS 1.9GHz Band
        /// 15: AWS Band
        /// 16: US 2.5GHz Band
        /// 18: 700MHz Public Safety Band
        /// 19: Lower 700MHz Band
        /// 20: L-Band
        /// 21: S-Band
        /// </summary>
        [PropertyOrder(10), Description("Band\r\n\nCDMA2K_0: 800 MHz cellular band\r\nCDMA2K_1: 1.8 to 2.0 GHz PCS band\r\nCDMA2K_2: 872 to 960 MHz TACS band\r\nCDMA2K_3: 832 to 925 MHz JTACS band\r\nCDMA2K_4: 1.75 to 1.87 GHz Korean PCS band\r\nCDMA2K_5: 450 MHz NMT band\r\nCDMA2K_6: 2 GHz IMT-2000 band\r\nCDMA2K_7: 700 MHz band\r\nCDMA2K_8: 1800 MHz band\r\nCDMA2K_9: 900 MHz band\r\nCDMA2K_10: Secondary 800 MHz band\r\nCDMA2K_11: 400 MHz European PAMR band\r\nCDMA2K_12: 800 MHz PAMR band\r\nCDMA2K_13: 2.5 GHz IMT-2000 Extension Band\r\nCDMA2K_14: US PCS 1.9GHz Band\r\nCDMA2K_15: AWS Band\r\nCDMA2K_16: US 2.5GHz Band\r\nCDMA2K_18: 700MHz Public Safety Band\r\nCDMA2K_19: Lower 700MHz Band\r\nCDMA2K_20: L-Band\r\nCDMA2K_21: S-Band\r\n")]
        public Cdma2kBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        /// <summary>
        /// Channel.
        /// 
        /// Channel number, definition per 3GPP UARFCN
        /// </summary>
        [PropertyOrder(2), Description("Channel\r\n\nChannel number, definition per 3GPP UARFCN")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }
    }
}
