namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// TDSCDMA TX spectrum emission measurement
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class TdscdmaTXSemMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXSemMeasure; }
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
        /// Frequency segments to measure.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Frequency segments to measure n = {1,2,3}")]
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
        public double[][] SegmentPower { get; set; }
    }
}
