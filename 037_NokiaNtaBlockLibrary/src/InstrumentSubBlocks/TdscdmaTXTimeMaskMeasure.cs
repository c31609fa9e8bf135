namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System.ComponentModel;

    /// <summary>
    /// TDSCDMA TX time mask measurement
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class TdscdmaTXTimeMaskMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXTimeMaskMeasure; }
        }

        /// <summary>
        /// The block slot on which to measure
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r " +
            "\nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// The resulting value is how big a percentage of the measured
        /// bursts complied with the specification.
        /// </summary>
        [Description("The resulting value is how big a percentage of the measured bursts complied with the specification.")]
        [Browsable(false)]
        public double TemplatePassPct { get; set; }
    }
}
