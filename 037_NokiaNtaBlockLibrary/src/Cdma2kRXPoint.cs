using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// CDMA2k RX point: band, channel and expected level.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class Cdma2kRXPoint
    {
        private Cdma2kBand rfBand;
        private string channel;
        private short level;

        public Cdma2kRXPoint()
        {
        }

        public Cdma2kRXPoint(Cdma2kBand rfBand, string channel, short level)
        {
            RFBand = rfBand;
            Channel = channel;
            Level = level;
        }

        [PropertyOrder(10)]
        [Description("Band,  0=band_0, 1=band_1, 2=band_2, ..")]
        public Cdma2kBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        [PropertyOrder(20)]
        [Description("Channel\r\n\nChannel number, definition per 3GPP UARFCN")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        [PropertyOrder(30)]
        [Description("Expected level [dBm]\r\n\nInterpreted value = Value (Q8)")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short Level
        {
            get { return level; }
            set { level = value; }
        }

        public override string ToString()
        {
            return string.Format("Band {0}, channel#{1}, expected level={2}", rfBand, channel, level);
        }
    }
}
