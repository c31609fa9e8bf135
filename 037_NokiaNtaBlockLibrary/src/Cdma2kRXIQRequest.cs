using System;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Parameters specify the Cdma2k RX IQ request subblock.
    /// </summary>
    /// <remarks>Parameters of the Cdma2k IQ Power measurement are set according to the parameters in this request.
    /// 
    /// The CDMA2K RX IQ measurement gives the complex IQ samples of the recieved CDMA2K signal on the specified channel.
    /// Prior to using this measurement observe the requirements of the CDMA2K RX Alignment command.
    /// 
    /// The power level at the device antenna assumes a 3dB gain antenna and does not
    /// take the user configured GainOffset value from MEASURE command into
    /// account.
    /// </remarks>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kRXIQRequest : CdmaSubBlock
    {
        /// <summary>
        /// Specifies the duration of time for which the measurement is to be made.
        /// 
        /// Unit of measure: CDMA2K chip time (1/1.2288MHz)
        /// Available Range: [0;53.333]ms 
        /// Resolution: 1 / (1.2288*10^6) s/bit
        /// </summary>
        private UInt16 duration;

        /// <summary>
        /// Type of IQ selection measurement
        /// 
        /// Available values
        ///     0 - buffer
        ///     1 - sideline
        ///     2 - primary
        ///     3 - secondary
        /// Reserved value verified to 0.
        /// </summary>
        private IQSelect iqSelect;

        /// <summary>
        /// Expected level at the device antenna [dBm]
        /// 
        /// (modem will find AGC setting for expected input level)
        /// Interpreted value = Value (Q8)
        /// Available Range: [-128.996 ,127.996] dBm
        /// Resolution:  1/256 dBm/bit
        /// </summary>
        private Int16 expectedLevel;

        /// <summary>
        /// RFSignalPath
        /// 
        /// 0: MainPath
        /// 1: DiversityPath
        /// <seealso cref="RFSignalPath"/>
        /// </summary>
        private RFSignalPath rfSignalPath;
   
        /// <summary>
        /// Constructor for CDMA2K RX IQ Request.
        /// </summary>
        public Cdma2kRXIQRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rfBand">Operating band.</param>
        /// <param name="channel">The channel where the signal is to be measured</param>
        private Cdma2kRXIQRequest(Cdma2kBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rfBand">RFBand </param>
        /// <param name="channel">Channel used</param>
        /// <param name="rfSignal">Represents RF path of the RF receiver</param>
        /// <param name="duration">Specifies the duration of time for which the measurement is to be made. This value is the integer multiple of symbol , This parameter has lowest coupling with the sweepRate parameter , i.e. if user change this parameter then corresponding change will not be appear in sweepRate and vice-versa. </param>
        /// <param name="iqSelect">Specifies the buffer for which the IQ samples are to be reported.</param>
        /// <param name="expectedLevel">Expected level at the device antenna [dBm]</param>
        public Cdma2kRXIQRequest(Cdma2kBand rfBand, string channel,
                                    RFSignalPath rfSignal, UInt16 duration,
                                    IQSelect iqSelect, Int16 expectedLevel)
            : base(rfBand, channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel; 
            this.RFSignalPath = rfSignal;
            this.Duration = duration;
            this.IQSelect = iqSelect;
            this.ExpectedLevel = expectedLevel;
        }

        /// <summary>
        /// Indicates type of sub block.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get
            {
                return SubBlockType.Cdma2kRXIQRequest;
            }
        }

        /// <summary>
        /// RFSignalPath
        /// 
        /// 0: MainPath
        /// 1: DiversityPath
        /// <seealso cref="RFSignalPath"/>
        /// </summary>
        [PropertyOrder(3), Description("RF Signal Path\r\n\n0: MainPath\r\n1: DiversityPath")]
        public RFSignalPath RFSignalPath
        {
            get { return rfSignalPath; }
            set { rfSignalPath = value; }
        }

        /// <summary>
        /// Specifies the duration of time for which the measurement is to be made.
        /// 
        /// Unit of measure: CDMA2K chip time (1/1.2288MHz)
        /// Available Range: [0;53.333]ms 
        /// Resolution: 1 / (1.2288*10^6) s/bit
        /// </summary>
        [PropertyOrder(4), 
        Description("Specifies the duration of time for which the measurement is to be made\r\n\nUnit of measure: CDMA2K chip time (1/1.2288MHz)\r\nAvailable Range: [0;53.333]ms \r\nResolution: 1 / (1.2288*10^6) s/bit")]
        public UInt16 Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Type of IQ selection measurement
        /// </summary>
        [PropertyOrder(5)]
        public IQSelect IQSelect
        {
            get { return iqSelect; }
            set { iqSelect = value;}
        }

        /// <summary>
        /// Expected level at the device antenna [dBm]
        /// 
        /// (modem will find AGC setting for expected input level)
        /// Interpreted value = Value (Q8)
        /// Available Range: [-128.996 ,127.996] dBm
        /// Resolution:  1/256 dBm/bit
        /// </summary>
        [PropertyOrder(6), 
        Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit"), 
        TypeConverter(typeof(Q8dBmTypeConverter))]
        public Int16 ExpectedLevel
        {
            get { return expectedLevel; }
            set { expectedLevel = value; }
        }
    }
}
