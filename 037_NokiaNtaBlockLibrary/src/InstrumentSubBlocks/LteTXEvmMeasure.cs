namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;


    /// <summary>
    /// LTE TX EVM measurement
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class LteTXEvmMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXEvmMeasure; }
        }

        /// <summary>
        /// The block slot on which to measure
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r " +
            "\nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Measurement subframes.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Consequently measured sub frames.")]
        public uint NoOfFollowingSubFrames { get; set; }

        /// <summary>
        /// Largest RMS Error vector Magnitude in %
        /// </summary>
        [Description("Largest RMS Error vector Magnitude in %.")]
        [Browsable(false)]
        public double MaxRmsEvm { get; set; }

        /// <summary>
        /// Largest Peak Error vector Magnitude in %
        /// </summary>
        [Description("Largest Peak Error vector Magnitude in %.")]
        [Browsable(false)]
        public double MaxPeakEvm { get; set; }

        /// <summary>
        /// EVM of Demodulation referense symbols in %
        /// </summary>
        [Description("EVM of Demodulation reference symbols in %.")]
        [Browsable(false)]
        public double DmrsEvm { get; set; }

        /// <summary>
        /// IQ origin offset in dB
        /// </summary>
        [Description("IQ Origin offset (relative carrier leakage power) in dB.")]
        [Browsable(false)]
        public double IqOriginOffset { get; set; }

        /// <summary>
        /// Frequency error ppm
        /// </summary>
        [Browsable(false)]
        [Description("Peak frequency error relative to carrier frequency in ppm.")]
        public double FrequencyErrorPpm { get; set; }

        /// <summary>
        /// Frequency error Hz
        /// </summary>
        [Browsable(false)]
        [Description("Peak frequency error relative to carrier frequency in Hz.")]
        public double FrequencyErrorHz { get; set; }
    }
}
