/*
 * GSM receive alignment request that adds signal path, expected input level, measurement duration
 * and a calibration bit pattern to GsmSubBlock's band and channel. Binary serialization chains to
 * the GsmSubBlock constructor and GetObjectData, then handles this class's four fields under
 * matching keys. Two helpers turn stored raw values into physical units: the Q8 level into dBm and
 * the frame count into milliseconds.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class GsmRXAlignRequest : GsmSubBlock, ISerializable
    {
        private ushort duration = 0;

        private ushort configPattern = 0;

        /// <summary>
        /// Starts at 0, which the RFSignalPath description lists as the main path.
        /// </summary>
        private RFSignalPath rfSignalPath = 0;

        /// <summary>
        /// Raw Q8 value. By the property description one bit is 1/256 dBm, so -2560 means -10 dBm
        /// and 256 means 1 dBm.
        /// </summary>
        private short expectedLevel;

        public GsmRXAlignRequest() { }

        private GsmRXAlignRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.duration = info.GetUInt16("duration");
            this.configPattern = info.GetUInt16("configPattern");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.expectedLevel = info.GetInt16("expectedLevel");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("duration", this.duration);
            info.AddValue("configPattern", this.configPattern);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("expectedLevel", this.expectedLevel);
        }

        private GsmRXAlignRequest(GsmBand rfBand, string channel) : base(rfBand, channel) { }

        /// <summary>
        /// Band and channel go through the GsmSubBlock constructor. Signal path and expected level
        /// keep their defaults until set through the properties.
        /// </summary>
        public GsmRXAlignRequest(GsmBand rfBand, string channel,
                                 ushort duration, ushort configPattern)
            : base(rfBand, channel)
        {
            this.Duration = duration;
            this.ConfigPattern = configPattern;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.GsmRXAlignRequest; }
        }

        [Description("RF Signal Path\r\n" +
                     "\n0: MainPath\r\n" +
                     "1: DiversityPath")]
        [PropertyOrder(3)]
        public RFSignalPath RFSignalPath
        {
            get { return this.rfSignalPath; }
            set { this.rfSignalPath = value; }
        }
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        [Description("Expected level at the device antenna [dBm]\r\n" +
                     "\n(modem will find AGC setting for expected input level)\r\n" +
                     "Interpreted value = Value (Q8)\r\n" +
                     "Available Range: [-128.996 ,127.996] dBm\r\n" +
                     "Resolution:  1/256 dBm/bit")]
        [PropertyOrder(4)]
        public short ExpectedLevel
        {
            get { return this.expectedLevel; }
            set { this.expectedLevel = value; }
        }
        [Description("Duration for which measurement is to be made\r\n" +
                     "\nUnit of measure: Duration in number of GSM frame \r\n")]
        [PropertyOrder(5)]
        public ushort Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }
        [Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        [PropertyOrder(6)]
        public ushort ConfigPattern
        {
            get { return this.configPattern; }
            set { this.configPattern = value; }
        }

        public double GetExpectedLevelInDbm()
        {
            return NumberConversions.ConvertQ8ToDouble(this.expectedLevel);
        }

        /// <summary>
        /// Each GSM frame lasts 60/13 ms, about 4.615 ms, so 13 frames give 60 ms and 26 frames
        /// give 120 ms. The product is computed in double, so no ushort duration overflows it.
        /// </summary>
        public double GetTimeInMilliseconds()
        {
            return this.duration * (60.0 / 13.0);
        }
    }
}
