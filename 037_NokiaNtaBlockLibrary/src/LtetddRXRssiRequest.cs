using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// LtetddRXRssiRequest subblock, LTE FDD/LTE TDD Receiver RSSI measurement
    /// </summary>
    [Serializable, TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public sealed class LtetddRXRssiRequest : LtetddSubBlock, System.Runtime.Serialization.ISerializable
    {
        #region Private member variables
        [NonSerialized]
        private IQSelect iqSelect;
        private short expectedLevel;
        private Nokia.NtaBlockLibrary.LteSubFrames radioFrameActivity;
        private RFSignalPath rfSignalPath;
        private short bandwidth;
        #endregion

        #region Initialization
        /// <summary>
        /// Default constructor having no parameters. Used at serialization.
        /// </summary>
        public LtetddRXRssiRequest()
        {
        }

        private LtetddRXRssiRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.iqSelect = (IQSelect)info.GetValue("iqSelect", typeof(IQSelect));
            this.expectedLevel = info.GetInt16("expectedLevel");
            this.radioFrameActivity = (Nokia.NtaBlockLibrary.LteSubFrames)info.GetValue("radioFrameActivity", typeof(Nokia.NtaBlockLibrary.LteSubFrames));
            this.rfSignalPath = (RFSignalPath)info.GetValue("rfSignalPath", typeof(RFSignalPath));
            this.bandwidth = info.GetInt16("bandwidth");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("iqSelect", this.iqSelect);
            info.AddValue("expectedLevel", this.expectedLevel);
            info.AddValue("radioFrameActivity", this.radioFrameActivity);
            info.AddValue("rfSignalPath", this.rfSignalPath);
            info.AddValue("bandwidth", this.bandwidth);
        }

        /// <summary>
        /// Constructor that initializes member variables.
        /// </summary>
        /// <param name="rfBand">RF band</param>
        /// <param name="channel">channel</param>
        private LtetddRXRssiRequest(LteBand rfBand, string channel):base(rfBand, channel)
        {
        }

        /// <summary>
        /// Constructor that initializes member variables.
        /// </summary>
        /// <param name="rfBand">RF band</param>
        /// <param name="channel">channel</param>
        /// <param name="iqSelect">Selection of which (I or Q) component</param>
        /// <param name="expectedLevel">Expected level of signal at the device atenna [dBm]</param>
        /// <param name="sFActivity">Activity is a bit mask of which subframes should have activity.</param>
        /// <param name="rfSignalPath">RF signal path MainPath or DiversityPath</param>
        public LtetddRXRssiRequest(LteBand rfBand, string channel, IQSelect iqSelect, short expectedLevel, LteSubFrames sFActivity, RFSignalPath rfSignalPath)
            : this(rfBand, channel)
        {
            this.IQSelect = iqSelect;
            this.ExpectedLevel = expectedLevel;
            this.RadioFrameActivity = sFActivity;
            this.RFSignalPath = rfSignalPath;
        }

        /// <summary>
        /// Constructor using LTE radio frequency band, IQ type, expected received signal level at the device antenna[dBm].
        /// </summary>
        /// <param name="rfBand">Contains specifications concerning RF conditions.\r\nThe LTE radio frequency band on which the cell searching procedure is performed on. Details of the bands see parameter Channel.LteBand</param>
        /// <param name="channel">Contains specifications concerning RF conditions.\r\nThe LTE Evalued Universal Terrestial Radio Access Band Channel Group (EARFCN) on which the cell searching procedure is performed on.</param>
        /// <param name="iqSelect">IQ type to use. (IQ = 0, I = 1 Q = 2)</param>
        /// <param name="expectedLevel">Expected received signal level at the device antenna [dBm] The resolution of the parameter is 0.125 dB per step between minimum and maximum values. The maximum value depends on IQType.</param>
        /// <param name="sFActivity">Describes which radio subframes [0...9] materialize in the signal.</param>
        /// <param name="rfSignalPath">Tells which RF signal path (antenna) is selected. When MainPath is selected measurement is done using Main antenna path and when Diveristy path is selected diversity antenna path is used for measurement. LTE1 MainPath (0) and LTE2 DIversityPath (1)</param>
        public LtetddRXRssiRequest(string rfBand, string channel, IQSelect iqSelect, short expectedLevel, LteSubFrames sFActivity, RFSignalPath rfSignalPath)
            : base(rfBand, channel)
        {
            this.IQSelect = iqSelect;
            this.ExpectedLevel = expectedLevel;
            this.RadioFrameActivity = sFActivity;
            this.RFSignalPath = rfSignalPath;
        }

        /// <summary>
        /// Constructor using LTE radio frequency band, IQ type, expected received signal level at the device antenna[dBm].
        /// </summary>
        /// <param name="rfBand">Contains specifications concerning RF conditions.\r\nThe LTE radio frequency band on which the cell searching procedure is performed on. Details of the bands see parameter Channel.LteBand</param>
        /// <param name="channel">Contains specifications concerning RF conditions.\r\nThe LTE Evalued Universal Terrestial Radio Access Band Channel Group (EARFCN) on which the cell searching procedure is performed on.</param>
        /// <param name="iqSelect">IQ type to use. (IQ = 0, I = 1 Q = 2)</param>
        /// <param name="expectedLevel">Expected received signal level at the device antenna [dBm] The resolution of the parameter is 0.125 dB per step between minimum and maximum values. The maximum value depends on IQType.</param>
        /// <param name="strSFActivity">Describes which radio subframes [0...9] materialize in the signal.</param>
        /// <param name="rfSignalPath">Tells which RF signal path (antenna) is selected. When MainPath is selected measurement is done using Main antenna path and when Diveristy path is selected diversity antenna path is used for measurement. LTE1 MainPath (0) and LTE2 DIversityPath (1)</param>
        public LtetddRXRssiRequest(string rfBand, string channel, IQSelect iqSelect, short expectedLevel, String strSFActivity, RFSignalPath rfSignalPath)
            : base(rfBand, channel)
        {
            Nokia.NtaBlockLibrary.LteSubFrames sf;
            try
            {
                sf = Nokia.NtaBlockLibrary.Utility.StringConversions.ConvertToLteSubFrames(strSFActivity);
            }
            catch (System.ArgumentException e)
            {
                throw new NtaBlockException("String conversion failure", e);
            }
            this.IQSelect = iqSelect;
            this.ExpectedLevel = expectedLevel;
            this.RadioFrameActivity = sf;
            this.RFSignalPath = rfSignalPath;
        }
        #endregion

        #region Public member functions and properties

        /// <summary>
        /// The subblock type of this subblock
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.LtetddRXRssiRequest; } }

        /// <summary>
        /// Gets/sets the RF Signal Path
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(3)]
        [Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get
            {
                return rfSignalPath;
            }
            set
            {
                rfSignalPath = value;
            }
        }

        /// <summary>
        /// Gets/sets the Bandwidth
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(4)]
        [Description("Bandwidth\r\n\n0 = 1.4 MHz\r\n1 = 3 MHz\r\n2 = 5 MHz\r\n3 = 10 MHz\r\n4 = 15 MHz\r\n5 =  = 20 MHz")]
        public short Bandwidth
        {
            get
            {
                return bandwidth;
            }
            set
            {
                bandwidth = value;
            }
        }

        /// <summary>
        /// Gets/sets the activity mask of each sub frame
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(5)]
        [Description("Activity bit mask for each sub frame\r\n\nIf Activity = 0 then no activity should be made for this frame but response will still be received")]
        [System.Xml.Serialization.XmlIgnore()]
        [System.ComponentModel.Editor(typeof(Nokia.NtaBlockLibrary.UISupport.FlagEnumUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Nokia.NtaBlockLibrary.LteSubFrames RadioFrameActivity
        {
            get
            {
                return radioFrameActivity;
            }
            set
            {
                radioFrameActivity = value;
            }
        }

        /// <summary>
        /// Retrieves the RadioFrameActivity as a 16 bit integer.
        /// </summary>
        [System.Xml.Serialization.XmlElement("RadioFrameActivity")]
        [Browsable(false)]
        public short RadioFrameActivityAsInt16
        {
            get
            {
                return (short)radioFrameActivity;
            }
            set
            {
                radioFrameActivity = (Nokia.NtaBlockLibrary.LteSubFrames)value;
            }
        }

        /// <summary>
        /// Gets/sets the IQ type
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(6)]
        [Description("IQ type\r\n\n0: IQ\r\n1: I\r\n2: Q")]
        public IQSelect IQSelect
        {
            get
            {
                return iqSelect;
            }
            set
            {
                iqSelect = value;
            }
        }

        /// <summary>
        /// Gets/sets the expected level at device antenna
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(7)]
        [Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.Q8dBmTypeConverter))]
        public short ExpectedLevel
        {
            get
            {
                return expectedLevel;
            }
            set
            {
                expectedLevel = value;
            }
        }

        #endregion
    }
}
