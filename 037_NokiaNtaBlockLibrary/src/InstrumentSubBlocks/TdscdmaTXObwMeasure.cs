namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System.ComponentModel;

    /// <summary>
    /// UL Transmit Occupied Bandwidth measurement
    /// measures occupied bandwidth as defined in 3GPP 05.150
    /// section 6.5.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class TdscdmaTXObwMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXObwMeasure; }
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
        /// Occupied Bandwidth
        /// </summary>
        [Description("Measure occupied bandwidth.")]
        [Browsable(false)]
        public double OccupiedBandwith { get; set; }


    }
}
