using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public class TdScdmaRXPoint : ISerializable
    {
        #region private members

        [NonSerialized]
        private TdScdmaBand rfBand;

        private string channel;
        private Int16 level;
        private UInt32 time;
        private RFSignalPath rfSignalPath;

        #endregion

        #region Constructors

        ///<summary>
        ///Default Constructor
        ///</summary>
        public TdScdmaRXPoint()
        {
                        // empty
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="rfBand">Band <see cref="TdScdmaBand" /></param>
        ///<param name="channel">Channel number</param>
        ///<param name="level">Level Q8 dBm</param>
        ///<param name="time">Time (phymeas time)</param>
        ///<param name="rfSignalPath">RF signal path 0=MainPath 1=DiversityPath</param>
        public TdScdmaRXPoint(
            TdScdmaBand rfBand,
            string channel,
            Int16 level,
            UInt32 time,
            RFSignalPath rfSignalPath)
        {
            try
            {
                this.RFBand = rfBand;
                this.Channel = channel;
                this.level = level;
                this.Time = time;
                this.RFSignalPath = rfSignalPath;
            }
            catch (Exception e)
            {
                throw new Exception("creating TdScdmaRXPoint object", e);
            }
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="strRFBand">Band <see cref="TdScdmaBand" /></param>
        ///<param name="channel">Channel number</param>
        ///<param name="level">Level Q8 dBm</param>
        ///<param name="time">Time (phymeas time)</param>
        ///<param name="rfSignalPath">RF signal path 0=MainPath 1=DiversityPath</param>
        public TdScdmaRXPoint(
            string strRFBand,
            string channel,
            Int16 level,
            UInt32 time,
            RFSignalPath rfSignalPath)
        {

            try
            {
                this.RFBand = StringConversions.ConvertToTdScdmaBand(strRFBand); 
            }
            catch (Exception e)
            {
                throw new NtaBlockException("String conversion failure", e);
            }

            try
            {
                this.Channel = channel;
                this.level = level;
                this.Time = time;
                this.RFSignalPath = rfSignalPath;
            }
            catch (Exception e)
            {
                throw new Exception("creating TdScdmaRXPoint object", e);
            }
        }
        #endregion

        #region IAutomationSerializable Members

        /// <summary>
        /// RF Signal Band
        /// 0 : Band No 1
        /// 1 : Band No 2
        /// 2 : Band No 3
        /// </summary>
        ///
        [PropertyOrder(10)]
        [Description("Band\r\n\n0: Band I\r\n1: Band II\r\n2: Band III")]
        public TdScdmaBand RFBand
        {
            get { return rfBand; }
            set { rfBand = value; }
        }

        /// <summary>
        /// RF Signal Path
        /// 0 : Main Path
        /// 1 : Diversity Path
        /// </summary>
        [PropertyOrder(30)]
        [Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
        }

        /// <summary>
        /// Channel
        /// Channel number of the measurement occasion, defined by 3GPP
        /// </summary>
        [PropertyOrder(20)]
        [Description("Channel\r\n\nChannel number, definition per 3GPP UARFCN")]
        public string Channel
        {
            get { return this.channel; }
            set { this.channel = value; }
        }

        /// <summary>
        /// Expected receive power level (Q8)
        /// Interpreted value = Value (Q8) dBm
        /// Available Range: [-128, 127.996] dBm
        /// Resolution:   1/256 dBm/bit
        /// </summary>
        [PropertyOrder(30)]
        [Description("Expected level\r\n\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128, 127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Time (counter:1/256 chip), Skedded time for measurement
        /// </summary>
        [PropertyOrder(40)]
        public UInt32 Time
        {
            get { return time; }
            set { time = value; }
        }

        /// <summary>
        /// Method used by the serialization framework to retrieve the object data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rfBand", rfBand);
            info.AddValue("channel", channel);
            info.AddValue("level", level);
            info.AddValue("time", time);
            info.AddValue("rfSignalPath", rfSignalPath);
        }

        /// <summary>
        /// Constructor for reserializing/reading from a serialized object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TdScdmaRXPoint(SerializationInfo info, StreamingContext context)
        {
            rfBand = (TdScdmaBand)info.GetValue("rfBand", typeof(TdScdmaBand));
            channel = info.GetString("channel");
            level = info.GetInt16("level");
            time = info.GetUInt32("time");
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "rfSignalPath")
                {
                    rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
                }
            }
        }

        /// <summary>
        /// TO string override, converts the TdScdmaRXPoint into a format suitable for the Nokia Automation framework loggers.
        /// </summary>
        /// <returns>A string</returns>
        public override string ToString()
        {
            if (this != null)
            {
                return string.Format("Band {0}, channel#{1}, level={2}dBm", rfBand, channel, this.level/256);
            }

            return base.ToString();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns the level as double
        /// </summary>
        /// <returns>Level in dBm</returns>
        public double GetLevelInDbm()
        {
            return NumberConversions.ConvertQ8ToDouble(this.level);
        }
        /// <summary>
        /// Returns the time as double
        /// </summary>
        /// <returns>Time in Milliseconds</returns>
        public double GetTimeInMilliseconds()
        {
            return this.time / 256.0 / (1.28 * 1000 * 1000) * 1000;
        }

        #endregion
    }
}
