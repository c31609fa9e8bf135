namespace Nokia.NtaBlockLibrary
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Transmitter: set Waveform. Targeted to set waveform across time bins
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kTXDbmRequest : CdmaSubBlock
    {
        /// <summary>
        /// Default class constructor. Sets up initial values of basic members
        /// </summary>
        public Cdma2kTXDbmRequest()
            : base()
        {
        }

        /// <summary>
        /// Class constructor any other items.
        /// </summary>
        private Cdma2kTXDbmRequest(Cdma2kBand rfBand, string channel)
            : base(rfBand, channel)
        {
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="rfBand">RF Band.</param>
        /// <param name="channel">Channel.</param>
        /// <param name="spreadingFactor">Spreading Factor.</param>
        /// <param name="radioConfig">CDMA2K Radio Config.</param>
        /// <param name="stepDuration">Step duration.</param>
        /// <param name="power">power in power steps.</param>
        public Cdma2kTXDbmRequest(
            Cdma2kBand rfBand,
            string channel,
            ushort spreadingFactor,
            Cdma2kRadio radioConfig,
            ushort stepDuration,
            short[] power)
            : base(rfBand, channel)
        {
            this.RFBand = rfBand;
            this.Channel = channel;
            this.SpreadingFactor = spreadingFactor;
            this.RadioConfig = radioConfig;
            this.StepDuration = stepDuration;
            this.Power = power;
        }

        /// <summary>
        /// Gets the class message type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.Cdma2kTXDbmRequest; }
        }

        #region Public Properties

        private ushort stepDuration;

        /// <summary>
        /// Step Power dbm ( = Q8/256.0 ).
        /// </summary>
        private short[] power = new short[0];

        /// <summary>
        /// Number of steps to transmit.
        /// </summary>
        [PropertyOrder(6)]
        [Description("Number of steps to transmit")]
        public ushort NumberOfSteps
        {
            get { return (ushort)this.power.Length; }
        }

        /// <summary>
        /// Step Power values.
        /// </summary>
        [PropertyOrder(7)]
        [Description("Step Power [dBm]\r\n" +
            "\nInterpreted value = Value (Q8)\r\n" +
            "Available Range: [-128.996 ,127.996] dBm\r\n" +
            "Resolution:  1/256 dBm/bit\r\n" +
            "Array Size: [number of steps]")]
        [TypeConverter(typeof(Q8dBmTypeConverter))]
        public short[] Power
        {
            get { return this.power; }
            set { this.power = value; }
        }

        private ushort spreadingFactor = 4;
        /// <summary>
        /// Spreading Factor
        /// <para />
        /// <para />Valid range: [4; 512]
        /// </summary>
        [PropertyOrder(3)]
        [Description("Spreading Factor\r\n" +
            "\nValid range: [4; 512]")]
        public ushort SpreadingFactor
        {
            get { return this.spreadingFactor; }
            set
            {
                const uint MIN = 4;
                const uint MAX = 512;
                if ((value < MIN) || (value > MAX))
                {
                    throw new ArgumentOutOfRangeException(
                        String.Format("Range check: value={0} outside allowable range ({1}, {2})", value, MIN, MAX));
                }
                else
                {
                    this.spreadingFactor = value;
                }
            }
        }

        private Cdma2kRadio radioConfig = Cdma2kRadio.RC1;

        [PropertyOrder(4)]
        [Description("CDMA2K Radio Config\r\n" +
            "\n1=RC1, 2=RC2, 3=RC3, 4=RC4")]
        /// <summary>
        /// CDMA2K Radio Configuration.
        /// </summary>
        public Cdma2kRadio RadioConfig
        {
            get { return this.radioConfig; }

            set { this.radioConfig = value; }
        }


        [PropertyOrder(5)]
        [Description("Specifies the duration of time for each of the TX steps.\r\n" +
            "\nUnit of measure: CDMA2K chip time (1/1.2288 *10^6) s)\r\n" +
            "Available Range: [0;53.333]ms\r\n" +
            "Resolution: 1 / (1.2288*10^6) s/bit")]
        public ushort StepDuration
        {
            get { return this.stepDuration; }
            set { this.stepDuration = value; }
        }

        #endregion

    }
}
