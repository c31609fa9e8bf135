namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System.ComponentModel;

    /// <summary>
    /// LTE TX ACLR measurement calculates the adjusted leakage power for the carrier and the
    /// adjucent channels
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class LteTXAclrMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXAclrMeasure; }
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
        /// ACLR Carrier Power.
        /// </summary>
        [Description("Measured result")]
        [Browsable(false)]
        public double ACLR_Carrier_Pwr { get; set; }

        /// <summary>
        /// UTRA ACLR power
        /// </summary>
        [Description("Measured result")]
        [Browsable(false)]
        public double[][] ACLR_UTRA { get; set; }

        /// <summary>
        /// EUTRA ACLR power
        /// </summary>
        [Description("Measured result")]
        [Browsable(false)]
        public double[][] ACLR_EUTRA { get; set; }

    }
}
