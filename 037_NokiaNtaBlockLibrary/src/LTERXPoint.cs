/*
 * Describes one LTE receive measurement point: band, channel string, RF signal path, expected
 * level in Q8 dBm and a time in 1.92 MHz sample units. LteRXGainCalibRequest takes a list of these
 * points. It has helpers that convert the level to dBm and the time to milliseconds, and ToString
 * gives a short summary.
 */
using System;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [TypeConverter(typeof(PropertySorter))]
    public class LteRXPoint
    {
        private LteBand rfBand = new LteBand();
        private string channel;
        private short level = new short();
        private uint time;
        private RFSignalPath rfSignalPath = new RFSignalPath();

        /// <summary>
        /// PropertyOrder values step by 10, so they sort the same way as the small values used
        /// elsewhere.
        /// </summary>
        [PropertyOrder(10)]
        [Description("Band\r\n" +
                    "\n0=band_I, 1=band_II, 2=band_III, ...")]
        public LteBand RFBand
        {
            get { return rfBand; }
            set
            {
                rfBand = value;
            }
        }


        [PropertyOrder(20)]
        [Description("LTE channel\r\n" +
                    "\n3gpp E-UTRA\r\n")]
        public string Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        [PropertyOrder(30)]
        [Description("RF Signal Path\r\n" +
                    "\n0: MainPath" +
                    "\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
        }

        /// <summary>
        /// Divide by 256 for dBm. For example, -70 dBm is stored as -17920.
        /// </summary>
        [PropertyOrder(40)]
        [Description("Expected level [dBm]\r\n" +
                    "\nInterpreted value = Value (Q8)\r\n" +
                    "Available Range: [-128.996 ,127.996] dBm\r\n" +
                    "Resolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// 1.92e6 units equal one second. The uint maximum of 4294967295 units is about 2236.96 s,
        /// which is the stated upper range.
        /// </summary>
        [PropertyOrder(50)]
        [Description("Unit of measure: LTE Sample rate 1.92MHz \r\n" +
                    "Available Range: [0, 2236.96] s \r\n" +
                    "Resolution: 1/1.92*10^6 s/bit")]
        public uint Time
        {
            get { return time; }
            set { time = value; }
        }

        public LteRXPoint() {}

        public LteRXPoint(LteBand rfBand, string channel, 
                             short level, uint time, RFSignalPath rfSignalPath)
        {
            // Any exception from the assignments is wrapped in a plain Exception, and the original
            // is kept as the inner exception.
            try
            {
                RFBand = rfBand;
                Channel = channel;
                Level = level;
                Time = time;
                RFSignalPath = rfSignalPath;
            }
            catch (Exception e)
            {

                throw new Exception("creating GsmRXPoint object", e);
            }
        }

        /// <summary>
        /// The band string is converted by StringConversions.ConvertToLteBand. This constructor has
        /// no wrapper, so errors from that call reach the caller unchanged.
        /// </summary>
        public LteRXPoint(string strRFBand, string channel, 
                             short level, uint time, RFSignalPath rfSignalPath)
        {
            RFBand = StringConversions.ConvertToLteBand(strRFBand);
            Channel = channel;
            Level = level;
            Time = time;
            RFSignalPath = rfSignalPath;
        }

        public override string ToString()
        {
            if (this != null)
            {
                // Prints the raw Q8 level, not dBm. For example, a level of -15360 is printed as
                // -15360 rather than -60.
                return string.Format("Band {0}, channel#{1}, expected level={2}", rfBand, channel, level);
            }
            else return base.ToString();
        }



        /// <summary>
        /// Returns expected level in dBm
        /// </summary>
        /// <returns></returns>
        public double GetLevelInDbm()
        {
            // Q8 dBm
            return NumberConversions.ConvertQ8ToDouble(this.Level);
        }

        /// <summary>
        /// Returns search time in ms
        /// </summary>
        /// <returns></returns>
        public double GetTimeInMilliseconds()
        {
            // unit of measure [LTE_SampleRates]
            // 1 / 1.92e6 = LTE sample period [s]
            double time = (this.Time / 1.92e6) * 1000.0; // [s] --> [ms]
            // Divides by 1.92e6 to get seconds, then multiplies by 1000. For example, Time = 19200
            // gives 0.01 s, which is 10 ms.
            return time;
        }
    }
}
