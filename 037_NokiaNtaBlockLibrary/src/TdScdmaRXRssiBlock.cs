using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// TD-SCDMA RX Rssi Response sub-block.
    /// </summary>
    public sealed class TdScdmaRXRssiResponse : TdScdmaResponseSubBlock
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaRXRssiResponse"/> class.
        /// </summary>
        public TdScdmaRXRssiResponse()
            : base()
            {
            }

        private TdScdmaRXRssiResponse(
            Int32 status,
            Int32 info,
            TdScdmaBand rfBand,
            UInt16 channel)
            : base(rfBand, channel)
            {
            }

        /// <summary>
        /// Constructor for TdScdmaRXRssiResponse.
        /// </summary>
        /// <param name="status">status</param>
        /// <param name="info">info</param>
        public TdScdmaRXRssiResponse(
            Int32 status,
            Int32 info)
            : base(status, info)
            {
            }

        /// <summary>
        /// Constructor for TdScdmaRXRssiResponse.
        /// </summary>
        /// <param name="rfBand">TdScdmaBand.</param>
        /// <param name="channel">channel.</param>
        /// <param name="rssiTs0">Measured Rssi level for timeslot 0.</param>
        /// <param name="rssiTs1">Measured Rssi level for timeslot 1.</param>
        /// <param name="rssiTs2">Measured Rssi level for timeslot 2.</param>
        /// <param name="rssiTs3">Measured Rssi level for timeslot 3.</param>
        /// <param name="rssiTs4">Measured Rssi level for timeslot 4.</param>
        /// <param name="rssiTs5">Measured Rssi level for timeslot 5.</param>
        /// <param name="rssiTs6">Measured Rssi level for timeslot 6.</param>
        /// <param name="rssiTs7">Measured Rssi level for average over all slots.</param>
        public TdScdmaRXRssiResponse(
                TdScdmaBand rfBand,
                UInt16 channel,
                Int16 rssiTs0,
                Int16 rssiTs1,
                Int16 rssiTs2,
                Int16 rssiTs3,
                Int16 rssiTs4,
                Int16 rssiTs5,
                Int16 rssiTs6,
                Int16 rssiTs7)
            : base(rfBand, channel)
            {
            RssiTs0 = rssiTs0;
            RssiTs1 = rssiTs1;
            RssiTs2 = rssiTs2;
            RssiTs3 = rssiTs3;
            RssiTs4 = rssiTs4;
            RssiTs5 = rssiTs5;
            RssiTs6 = rssiTs6;
            RssiTs7 = rssiTs7;
            }
        #region ISubBlock members

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaRXRssiResponse; }
            }

        #endregion

        #region Public properties
        private Int16 rssiTs0;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 0 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs0
            {
            get { return rssiTs0; }
            set { rssiTs0 = value; }
            }

        private Int16 rssiTs1;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 1 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs1
            {
            get { return rssiTs1; }
            set { rssiTs1 = value; }
            }

        private Int16 rssiTs2;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 2 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs2
            {
            get { return rssiTs2; }
            set { rssiTs2 = value; }
            }

        private Int16 rssiTs3;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 3 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs3
            {
            get { return rssiTs3; }
            set { rssiTs3 = value; }
            }

        private Int16 rssiTs4;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 4 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs4
            {
            get { return rssiTs4; }
            set { rssiTs4 = value; }
            }

        private Int16 rssiTs5;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 5 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs5
            {
            get { return rssiTs5; }
            set { rssiTs5 = value; }
            }

        private Int16 rssiTs6;
        /// <summary>
        /// Gets and sets the RSSI measure for timeslot 6 as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs6
            {
            get { return rssiTs6; }
            set { rssiTs6 = value; }
            }

        private Int16 rssiTs7;
        /// <summary>
        /// Gets and sets the RSSI measure for average over all slots as a Int16 and
        /// unit power in [dBm].
        /// </summary>
        public Int16 RssiTs7
            {
            get { return rssiTs7; }
            set { rssiTs7 = value; }
            }

        private RFSignalPath rfSignalPath;
        /// <summary>
        /// Gets or sets the RF signal path.
        /// </summary>
        /// <value>The RF signal path.</value>
        public RFSignalPath RfSignalPath
            {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
            }
        #endregion
        }

    /// <summary>
    /// RF Stop Request class
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class RfStopRequest : SubBlock, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="RfStopRequest"/> class.
        /// </summary>
        public RfStopRequest()
            : base()
            {
            }

        #region ISubBlock memebers

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.RfStopRequest; }
            }

        #endregion

        #region Serialization methods

        private RfStopRequest(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
            {
            }

        #endregion
        }

    /// <summary>
    /// TD-SCDMA RX RSSI Request class
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class TdScdmaRXRssiRequest : TdScdmaSubBlock, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaRXRssiRequest"/> class.
        /// </summary>
        public TdScdmaRXRssiRequest()
            : base()
            {
            }

        private TdScdmaRXRssiRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
            this.tSActivity = (TdScdmaTimeSlots)info.GetValue("tSActivity", typeof(TdScdmaTimeSlots));
            this.iqSelect = (IQSelect)info.GetValue("iqSelect", typeof(IQSelect));
            this.expectedLevel = info.GetInt16("expectedLevel");
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
            base.GetObjectData(info, context);
            info.AddValue("tSActivity", this.tSActivity);
            info.AddValue("iqSelect", this.iqSelect);
            info.AddValue("expectedLevel", this.expectedLevel);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            }

        private TdScdmaRXRssiRequest(
                TdScdmaBand rfBand,
                String channel)
            : base(rfBand, channel)
            {
            }

        /// <summary>
        /// Constructor for TdScdmaRXRssiRequest.
        /// </summary>
        /// <param name="rfBand">Current Selected RF Band</param>
        /// <param name="channel">Current Channel</param>
        /// <param name="iqSelect">Measure I Path or Q Path or both</param>
        /// <param name="tSActivity">Timeslot activity mask</param>
        /// <param name="expectedLevel">Expected level at device antenna</param>
        /// <param name="rfSignalPath">Signal path</param>
        public TdScdmaRXRssiRequest(
                    TdScdmaBand rfBand,
                    String channel,
                    IQSelect iqSelect,
                    TdScdmaTimeSlots tSActivity,
                    Int16 expectedLevel,
                    RFSignalPath rfSignalPath)
            : base(rfBand, channel)
            {
            IQSelect = iqSelect;
            TSActivity = tSActivity;
            ExpectedLevel = expectedLevel;
            RFSignalPath = rfSignalPath;
            }

        /// <summary>
        /// Constructor for TdScdmaRXRssiRequest.
        /// </summary>
        /// <param name="strRFBand">Current Selected RF Band</param>
        /// <param name="channel">Current Channel</param>
        /// <param name="iqSelect">Measure I Path or Q Path or both</param>
        /// <param name="strTSActivity">Timeslot activity in string format</param>
        /// <param name="expectedLevel">Expected level at device antenna</param>
        /// <param name="rfSignalPath">Signal path</param>
        public TdScdmaRXRssiRequest(string strRFBand,
                                    String channel,
            IQSelect iqSelect, 
            string strTSActivity, 
            Int16 expectedLevel,
            RFSignalPath rfSignalPath)
            : base(strRFBand, channel)
            {
            IQSelect = iqSelect;
            try
                {
                TSActivity = StringConversions.
                    ConvertToTdScdmaTimeSlots(strTSActivity); 
                }
            catch (ArgumentException e)
                {
                throw new NtaBlockException(
                    "String conversion failure", e);
                }
            ExpectedLevel = expectedLevel;
            RFSignalPath = rfSignalPath;
            }

        #region ISubBlock members

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaRXRssiRequest; }
            }

        #endregion

        #region Public properties

        TdScdmaTimeSlots tSActivity =
            TdScdmaTimeSlots.None;
        /// <summary>
        /// Activity in each time-slot as a mask representing all time-slots
        /// <para />If activity = 0 then no activity should be made
        ///  for this frame but response will still be received
        /// </summary>
        /// <remarks>
        /// 3.X compliance.<para />This property is an XmlIgnore;
        /// TSActivityAsInt16 serializes the same value as an Int16.
        /// </remarks>
        [PropertyOrder(4)]
        [Editor(typeof(FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description(
            "Activity in each time-slot as a mask representing all time-slots\r\n\n" +
            "If activity = 0 then no activity should be made for this frame but response will still be received")]
        [XmlIgnore]
        public TdScdmaTimeSlots TSActivity
            {
            get { return tSActivity; }
            set { tSActivity = value; }
            }

        /// <summary>
        /// TS activity.<para />3.X serialization compliance.
        /// </summary>
        [XmlElement("TSActivity")]
        [Browsable(false)]
        public Int16 TSActivityAsInt16
            {
            get { return (Int16)tSActivity; }
            set { tSActivity = (TdScdmaTimeSlots)value; }
            }

        [NonSerialized]
        IQSelect iqSelect = IQSelect.IQ;
        /// <summary>
        /// measure I path or Q path or both
        /// </summary>
        [Description(
            "IQ type\r\n\n" +
            "0: IQ\r\n" +
            "1: I\r\n" +
            "2: Q")]
        [PropertyOrder(5)]
        public IQSelect IQSelect
            {
            get { return iqSelect; }
            set { iqSelect = value; }
            }

        Int16 expectedLevel;
        /// <summary>
        /// Expected level at the device antenna [dBm] (modem will find
        /// AGC setting for expected input level)
        /// <para />Interpreted value = Value (Q8)
        /// <para />Available Range: [-128.996 ,127.996] dBm
        /// <para />Resolution:  1/256 dBm/bit
        /// </summary>
        [Description(
            "Expected level at the device antenna [dBm]\r\n\n" +
            "(modem will find AGC setting for expected input level)\r\n" +
            "Interpreted value = Value (Q8)\r\n" +
            "Available Range: [-128.996 ,127.996] dBm\r\n" +
            "Resolution:  1/256 dBm/bit")]
        [PropertyOrder(6)]
        [TypeConverterAttribute(typeof(Q8dBmTypeConverter))]
        public Int16 ExpectedLevel
            {
            get { return expectedLevel; }
            set { expectedLevel = value; }
            }

        private RFSignalPath rfSignalPath = RFSignalPath.MainPath;
        /// <summary>
        /// RF Signal Path.
        /// </summary>
        [Description(
            "RF Signal Path\r\n\n" +
            "0: MainPath\r\n" +
            "1: DiversityPath")]
        [PropertyOrder(3)]
        public RFSignalPath RFSignalPath
            {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
            }
        #endregion
        }
    }
