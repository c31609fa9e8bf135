namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System.ComponentModel;

    [TypeConverter(typeof(PropertySorter))]
    public class TdscdmaTXEvmMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXEvmMeasure; }
        }

        /// <summary>
        /// The block slot on which to measure
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r " +
            "\nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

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

        [Browsable(false)]
        [Description("EVM of Demodulation reference symbols in %.")]
        public double MagnitudeErrorRms { get; set; }

        [Description("Largest Phase Error RMS")]
        [Browsable(false)]
        public double PhaseErrorRms { get; set; }

        /// <summary>
        /// IQ origin offset in dB
        /// </summary>
        [Browsable(false)]
        [Description("IQ Origin offset (relative carrier leakage power) in dB.")]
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

        /// <summary>
        /// Peak code domain error
        /// </summary>
        [Browsable(false)]
        [Description("Largest power in the error.")]
        public double PeakCodeDomainError { get; set; }

        /// <summary>
        /// Peak code domain error index
        /// </summary>
        [Browsable(false)]
        [Description("Detected scramble code of PCDE [0-15] where the peak code domain error occured.")]
        public uint DetectedScrambleCode { get; set; }
    }
}
