using System;
using System.IO;
using System.Runtime.Serialization;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
    {
    /// <summary>
    /// TD-SCDMA RX Wait Response sub-block.
    /// </summary>
    public sealed class TdScdmaRXWaitResponse : TdScdmaResponseSubBlock
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaRXWaitResponse"/> class.
        /// </summary>
        public TdScdmaRXWaitResponse()
            : base()
            {
            }

        private TdScdmaRXWaitResponse(
            Int32 status,
            Int32 info,
            TdScdmaBand band,
            UInt16 channel)
            : base(band, channel)
            {
            }

        /// <summary>
        /// Constructor for TdScdmaRXWaitResponse.
        /// </summary>
        /// <param name="status">status</param>
        /// <param name="info">info</param>
        public TdScdmaRXWaitResponse(
            Int32 status,
            Int32 info)
            : base(status, info)
            {
            }
        /// <summary>
        /// Constructor for TdScdmaRXWaitResponse.
        /// </summary>
        /// <param name="band">TdScdmaBand.</param>
        /// <param name="channel">channel.</param>
        /// <param name="rssi">Measured Rssi level.</param>
        public TdScdmaRXWaitResponse(
                TdScdmaBand band,
                UInt16 channel,
                Int16 rssi)
            : base(band, channel)
            {
            RSSIValue = rssi;
            }
        #region ISubBlock members

        /// <summary>
        /// Gets the sub-block type.
        /// </summary>
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaRXWaitResponse; }
            }

        #endregion

        #region Public properties

        private Int16 rssiValue;
        /// <summary>
        /// The RSSI measure as a Int16 and unit power in [dBm].
        /// </summary>
        public Int16 RSSIValue
            {
            get { return rssiValue; }
            set { rssiValue = value; }
            }
        #endregion
        }

    /// <summary>
    /// TD-SCDMA RX Wait Request class
    /// </summary>
    [Serializable]
    [TypeConverterAttribute(typeof(PropertySorter))]
    public sealed class TdScdmaRXWaitRequest : TdScdmaSubBlock, ISerializable
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="TdScdmaRXWaitRequest"/> class.
        /// </summary>
        public TdScdmaRXWaitRequest()
            : base()
            {
            }

        private TdScdmaRXWaitRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.triggerLevel = info.GetInt16("triggerLevel");
            this.timeout = info.GetUInt16("timeout");
            }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
            base.GetObjectData(info, context);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("triggerLevel", this.triggerLevel);
            info.AddValue("timeout", this.timeout);
            }

        private TdScdmaRXWaitRequest(
                TdScdmaBand rfBand,
                String channel)
            : base(rfBand, channel)
            {
            }

        /// <summary>
        /// Constructor for TdscdmaRXWaitRequest.
        /// </summary>
        /// <param name="rfBand">Current band type.</param>
        /// <param name="channel">Current channel.</param>
        /// <param name="triggerLevel">Expected DeviceAntenna Level.</param>
        /// <param name="timeout">Timeout.</param>
        public TdScdmaRXWaitRequest(
                    TdScdmaBand rfBand,
                    String channel,
                    Int16 triggerLevel,
                    UInt16 timeout)
            : base(rfBand, channel)
            {
            TriggerLevel = triggerLevel;
            Timeout = timeout;
            }

        /// <summary>
        /// Constructor for TdscdmaRXWaitRequest.
        /// </summary>
        /// <param name="strRFBand">Current band type.</param>
        /// <param name="channel">Current channel.</param>
        /// <param name="triggerLevel">Expected DeviceAntenna Level.</param>
        /// <param name="timeout">Timeout.</param>
        public TdScdmaRXWaitRequest(string strRFBand,
                                    String channel,
                                    Int16 triggerLevel,
                                    UInt16 timeout)
            : base(strRFBand, channel)
            {
            TriggerLevel = triggerLevel;
            Timeout = timeout;
            }

        #region ISubBlock members

        ///<summary>
        /// SubBlock Type.
        ///</summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
            {
            get { return SubBlockType.TdScdmaRXWaitRequest; }
            }

        #endregion

        #region Public properties

        RFSignalPath rfSignalPath = RFSignalPath.MainPath;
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

        Int16 triggerLevel;
        /// <summary>
        /// Trigger Level, Expected signal level at the device antenna:
        /// wait occurs until level exceeds this level.
        /// <para />Interpreted value = Value (Q8)
        /// <para />Available Range: [-128.000 ,127.996] dBm
        /// <para />Resolution:  1/256 dBm/bit
        /// </summary>
        [TypeConverterAttribute(typeof(Q8dBmTypeConverter))]
        [PropertyOrder(4)]
        [Description(
            "Expected signal level at the device antenna, wait occurs until level exceeds this level.\r\n" +
            "Interpreted value = Value (Q8)\r\n" +
            "Available Range: [-128.000 ,127.996] dBm\r\n" +
            "Resolution:  1/256 dBm/bit")]
        public Int16 TriggerLevel
            {
            get { return triggerLevel; }
            set { triggerLevel = value; }
            }

        [NonSerialized]
        UInt16 timeout;
        /// <summary>
        /// Timeout, the maximum time to wait for the signal
        /// level to exceed TriggerLevel
        /// <para />Available range: [0, 327.68] s
        /// <para />Resolution: 5ms/bit
        /// <para />Unit of measure: TD-SCDMA frame time.
        /// </summary>
        [PropertyOrder(5)]
        [Description(
            "Timeout, the maximum time to wait for the signal level to exceed TriggerLevel\r\n\n" +
            "Available range: [0, 327.68] s\r\n" +
            "Resolution: 5ms/bit\r\n" +
            "Unit of measure: TD-SCDMA frame time.")]
        public UInt16 Timeout
            {
            get { return timeout; }
            set { timeout = value; }
            }

        #endregion
        }
    }
