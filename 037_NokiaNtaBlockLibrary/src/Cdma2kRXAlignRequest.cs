using System;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Parameters specify the CDMA2k RX Align request subblock.
    /// </summary>
    /// <remarks>Parameters of the CDMA2K RX Align measurement are set according to the parameters in this request.
    /// 
    /// The RX Alignment command is used to determine the specific calibration data to use in the
    /// CDMA2K radio receiver.This also sets the RX receiver into burst mode.The test
    /// system must send this command before any CDMA2K measurement.
    /// The modem internal CDMA2K transmitter shall not transmit a signal while the
    /// RX Alignment is running.
    /// 
    /// The power level at the device antenna assumes a 3dB gain antenna and does not
    /// take the user configured GainOffset value from MEASURE command into
    /// account.
    /// </remarks>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kRXAlignRequest : CdmaSubBlock
    {
        /// <summary>
        /// Specifies the duration of time for which the measurement is to be made.
        /// 
        /// Unit of measure: CDMA2K chip time (1/1.2288MHz)
        /// Available Range: [0;53.333]ms 
        /// Resolution:   s/bit
        /// </summary> 
        [NonSerialized]
        private UInt16 duration;

        /// <summary>
        /// Calibration bit pattern for vendor specified calibrations,
        /// can include self calibrations.
        /// </summary>
        private UInt16 configPattern;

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
        /// Default constructor.
        /// </summary>
        public Cdma2kRXAlignRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rfBand">Operating band.</param>
        /// <param name="channel">The channel where the signal is to be measured</param>
        private Cdma2kRXAlignRequest(Cdma2kBand rfBand, string channel)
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
        /// <param name="expectedLevel">Expected level at the device antenna [dBm]</param>
        public Cdma2kRXAlignRequest(Cdma2kBand rfBand, string channel, 
                                    RFSignalPath rfSignal, UInt16 duration, Int16 expectedLevel)
            : base(rfBand, channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
            this.RFSignalPath = rfSignal;
            this.Duration = duration;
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
                return SubBlockType.Cdma2kRXAlignRequest;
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
        /// Expected level at the device antenna [dBm]
        /// 
        /// (modem will find AGC setting for expected input level)
        /// Interpreted value = Value (Q8)
        /// Available Range: [-128.996 ,127.996] dBm
        /// Resolution:  1/256 dBm/bit
        /// </summary>
        [PropertyOrder(4), 
        TypeConverter(typeof(Q8dBmTypeConverter)),
        Description("Expected level at the device antenna [dBm]\r\n\n(modem will find AGC setting for expected input level)\r\nInterpreted value = Value (Q8)\r\nAvailable Range: [-128.996 ,127.996] dBm\r\nResolution:  1/256 dBm/bit")]
        public Int16 ExpectedLevel
        {
            get { return expectedLevel; }
            set { expectedLevel = value; }
        }

        /// <summary>
        /// Specifies the duration of time for which the measurement is to be made.
        /// 
        /// Unit of measure: CDMA2K chip time (1/1.2288MHz)
        /// Available Range: [0;53.333]ms 
        /// Resolution:   s/bit
        /// </summary> 
        [PropertyOrder(5), Description("Specifies the duration of time for which the measurement is to be made\r\n\nUnit of measure: CDMA2K chip time (1/1.2288MHz)\r\nAvailable Range: [0;53.333]ms \r\nResolution:   s/bit")]
        public UInt16 Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Calibration bit pattern for vendor specified calibrations,
        /// can include self calibrations.
        /// </summary>
        [PropertyOrder(6), Description("Calibration bit pattern ,vendor specified calibrations, can include self calibrations")]
        public UInt16 ConfigPattern
        {
            get { return configPattern; }
            set { configPattern = value; }
        }
    }
}
