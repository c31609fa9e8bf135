namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using System;
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;

    /// <summary>
    /// CDMA 2k TX spectrum emission measurement
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class Cdma2kTXSemMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Cdma2kTXSemMeasure; }
        }

        /// <summary>
        /// The block slot on which to measure
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r " + 
            "\nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Number of consequently measured steps.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Consequently measured steps.")]
        public uint NoOfFollowingSteps { get; set; }

        /// <summary>
        /// Duration in 1.2288MHz clock ticks.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Duration in 1.2288MHz clock ticks.")]
        public ushort MeasurementDuration { get; set; }

        /// <summary>
        /// Frequency segments to measure.
        /// </summary>
        [PropertyOrder(4)]
        [Description("Frequency segments to measure.")]
        public UInt16[] Segments { get; set; }

        /// <summary>
        /// Template pass percentage.
        /// </summary>
        [Browsable(false)]
        public double TemplatePassPct { get; set; }

        /// <summary>
        /// The measured segment power.
        /// </summary>
        [Browsable(false)]
        public double[][][] SegmentPower { get; set; }
    }
}
