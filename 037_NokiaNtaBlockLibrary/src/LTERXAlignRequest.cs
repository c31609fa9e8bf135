/*
 * Holds an LTE receive-alignment request. Band and channel come from LteSubBlock. This class adds
 * a duration in 1 ms subframes, a calibration config pattern, an RF signal path and an expected
 * level in Q8 dBm. Binary serialization is custom and round-trips all four fields under fixed
 * keys. Two helper methods turn the expected level into dBm and the duration into milliseconds.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class LteRXAlignRequest : LteSubBlock, ISerializable
    {
        /// <summary>
        /// Every field starts at zero. For the signal path, zero is described as MainPath.
        /// </summary>
        private ushort duration = new ushort();
        private ushort configPattern = new ushort();
        private RFSignalPath rfSignalPath = new RFSignalPath();
        private short expectedLevel = new short();

        #region Public Constructors
        //      Constructors

        public LteRXAlignRequest() { }

        /// <summary>
        /// All four values are required. The typed getters and GetValue throw if a key is missing,
        /// and the signal path is cast back from the boxed value.
        /// </summary>
        private LteRXAlignRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.duration = info.GetUInt16("duration");
            this.configPattern = info.GetUInt16("configPattern");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.expectedLevel = info.GetInt16("expectedLevel");
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an ISerializable
        /// reference. Its keys must match the ones read in the deserializing constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("duration", this.duration);
            info.AddValue("configPattern", this.configPattern);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("expectedLevel", this.expectedLevel);
        }

        /// <summary>
        /// Sets only the band and channel, so every other field keeps its zero default.
        /// </summary>
        private LteRXAlignRequest(LteBand rfBand, string channel)
            : base(rfBand, channel)
        { }

        /// <summary>
        /// The signal path and expected level are not set here and stay at zero, which is MainPath
        /// and 0 dBm.
        /// </summary>
        public LteRXAlignRequest(LteBand rfBand, string channel, ushort duration, ushort configPattern)
            : base(rfBand, channel)
        {
            Duration = duration;
            ConfigPattern = configPattern;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.LteRXAlignRequest; }
        }

        [PropertyOrder(3)]
        [Description("RF Signal Path\r\n" +
                    "\n0: MainPath" +
                    "\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
        }

        /// <summary>
        /// The Q8 value is divided by 256 to give dBm. For example, -60 dBm is stored as -15360.
        /// </summary>
        [PropertyOrder(4)]
        [Description("Expected level at the device antenna [dBm]\r\n" +
                    "\n(modem will find AGC setting for expected input level)\r\n" +
                    "Interpreted value = Value (Q8)\r\n" +
                    "Available Range: [-128.996 ,127.996] dBm\r\n" +
                    "Resolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short ExpectedLevel
        {
            get { return expectedLevel; }
            set { expectedLevel = value; }
        }

        [PropertyOrder(5)]
        [Description("Duration for which measurement is to be made\r\n" +
                    "\nUnit of measure: Duration in LTE Sub frames (1ms)\r\n")]
        public ushort Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        [PropertyOrder(6)]
        [Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public ushort ConfigPattern
        {
            get { return configPattern; }
            set { configPattern = value; }
        }
        #endregion

        #region Public methods
        //      Public methods
        /// <summary>
        /// Returns expected level in dBm
        /// </summary>
        /// <returns></returns>
        public double GetExpectedLevelInDbm()
        {
            // Q8 dBm
            return NumberConversions.ConvertQ8ToDouble(this.expectedLevel);
        }

        /// <summary>
        /// Returns search time in ms
        /// </summary>
        /// <returns></returns>
        public double GetTimeInMilliseconds()
        {
            // Duration is given in LTE sub frames of 1 ms each
            double time = this.duration * 1.0; // [sub frames] --> [ms]
            // The multiply by 1.0 only turns the ushort into a double, because one subframe is 1
            // ms. For example, a duration of 40 gives 40.0.
            return time;
        }
        #endregion
    }
}
