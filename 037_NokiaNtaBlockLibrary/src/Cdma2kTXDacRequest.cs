namespace Nokia.NtaBlockLibrary
{
    using System.Drawing.Design;
    using Nokia.NtaBlockLibrary.UISupport;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Transmitter : set Waveform. Targeted to set interpolator controls for each time bin
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public sealed class Cdma2kTXDacRequest : CdmaSubBlock
    {
        /// <summary>
        /// Default class constructor. Sets up initial values of basic members
        /// </summary>
        public Cdma2kTXDacRequest()
            : base()
        {
        }

        /// <summary>
        /// Class constructor any other items.
        /// </summary>
        private Cdma2kTXDacRequest(Cdma2kBand rfBand, string channel)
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
        public Cdma2kTXDacRequest(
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
        }

        /// <summary>
        /// Gets the class message type.
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.Cdma2kTXDacRequest; }
        }

        #region Public Properties

        private ushort stepDuration;
        
        private ushort spreadingFactor = 4;
        /// <summary>
        /// Spreading Factor
        /// <para />
        /// <para />Valid range: [4; 512]
        /// </summary>
        [PropertyOrder(4)]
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

        [PropertyOrder(5)]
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


        [PropertyOrder(6)]
        [Description("Specifies the duration of time for each of the TX steps.\r\n" +
            "\nUnit of measure: CDMA2K chip time (1/1.2288*10^6) s)\r\n" +
            "Available Range: [0;53.333]ms\r\n" +
            "Resolution: 1 / (1.2288*10^6) s/bit")]
        public ushort StepDuration
        {
            get { return this.stepDuration; }
            set { this.stepDuration = value; }
        }

        private ushort dataSize = 1;

        /// <summary>
        /// Size of each TxControlData step
        /// </summary>
        /// <remarks>Unit of measure is number of 16bit words (1=16bit, 2=32bit)</remarks>
        [PropertyOrder(7)]
        [Description("Size of each TxControlData step\r\n" +
            "\nUnit of measure is number of 16bit words (1=16bit, 2=32bit)")]
        public ushort DataSize
        {
            get { return this.dataSize; }
            set { this.dataSize = value; }
        }


        /// <summary>
        /// Number of steps to transmit
        /// </summary>
        [PropertyOrder(8)]
        [Description("Number of steps to transmit")]
        [Editor(typeof(DataLengthEditor), typeof(UITypeEditor))]
        public ushort NumberOfSteps
        {
            get
            {
                if (this.dataSize != 0)
                {

                    if (this.txControlData.Length % this.dataSize == 0)
                    {

                        return (ushort)(this.txControlData.Length / this.dataSize);
                    }
                    else
                    {
                        return 0xFFFF;
                    }
                }
                else
                {
                    return 0xFFFF;
                }
            }

        }

        private ushort[] txControlData = new ushort[0];

        /// <summary>
        /// RF chipset vendor agreed content
        /// </summary>
        /// <remarks>size of array is [NumberOfSteps]</remarks>
        [PropertyOrder(9)]
        [Description("RF chipset vendor agreed content\r\n" +
            "\nsize of array is [NumberOfSteps]")]
        [Editor(typeof(CustomArrayEditor), typeof(UITypeEditor))]
        public ushort[] TxControlData
        {
            get
            {
                if (this.dataSize != 0)
                {

                    DataLengthEditor.dataArrayCount = (ushort)(this.txControlData.Length / this.dataSize);
                }
                return this.txControlData;
            }
            set
            {
                this.txControlData = value;
            }
        }

        #endregion

    }
}
