/*
 * Describes a TD-SCDMA TX ACLR measurement option: the block slot and number of following steps
 * are the browsable inputs, and the carrier power and a jagged Aclr array are result properties
 * hidden from property grids. Every member is an unchecked auto-property.
 */
namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System.ComponentModel;

    [TypeConverter(typeof(PropertySorter))]
    public class TdscdmaTXAclrMeasure : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Constant tag identifying this extension kind, independent of any state.
            get { return InstrumentExtensionType.TdscdmaTXAclrMeasure; }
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
        /// Result value; nothing in this class fills it or Aclr, and Aclr stays null until
        /// assigned.
        /// </summary>
        [Browsable(false)]
        [Description("power at carrier")]
        public double Aclr_Carrier_Power { get; set; }

        /// <summary>
        /// Measured result.
        /// </summary>
        [Description("Measured result")]
        [Browsable(false)]
        public double[][] Aclr { get; set; }

    }
}
