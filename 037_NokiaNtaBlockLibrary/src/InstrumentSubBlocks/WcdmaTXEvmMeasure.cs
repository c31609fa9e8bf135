/*
 * Describes a WCDMA error vector magnitude measurement with the same slot, step and timing inputs
 * as the ACLR extension. It adds hidden results for RMS and peak EVM, IQ origin offset and
 * frequency error. The inputs appear in the grid in PropertyOrder; the results are only stored for
 * code to read and write, and nothing is computed here.
 */
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This Instrument Extension is used to definethe WCDMA EVM measurement properties.
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class WcdmaTXEvmMeasure : InstrumentExtension
    {
        /// <summary>
        /// BlockSlot is free text that starts null and is not parsed here. The two timing inputs
        /// count 3.84 MHz ticks: an offset of 2560 is one 0.667 ms slot, and 38400 is a full 10 ms
        /// frame, which fits under the ushort limit of 65535.
        /// </summary>
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured")]
        [PropertyOrder(1)]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Gets or sets the no of following steps.
        /// </summary>
        /// <value>The no of following steps.</value>
        [Description("Consequently measured steps.")]
        [PropertyOrder(2)]
        public uint NoOfFollowingSteps { get; set; }


        /// <summary>
        /// Gets or sets the measurement duration.
        /// </summary>
        /// <value>The measurement duration.</value>
        [PropertyOrder(3)]
        [Description("Currently not supported. Derived from StepDuration from the Sub block it attached to. Duration in 3.84MHz clock ticks.")]
        public ushort MeasurementDuration { get; set; }

        /// <summary>
        /// Gets or sets the measurement offset.
        /// </summary>
        /// <value>The measurement offset.</value>
        [PropertyOrder(4)]
        [Description("Measurement start offset in 3.84 MHz clock ticks.")]
        public ushort MeasurementOffset { get; set; }

        /// <summary>
        /// Gets or sets the max RMS evm.
        /// </summary>
        /// <value>The max RMS evm.</value>
        [Browsable(false)]
        public double MaxRmsEvm { get; set; }

        /// <summary>
        /// Gets or sets the max peak evm.
        /// </summary>
        /// <value>The max peak evm.</value>
        [Browsable(false)]
        public double MaxPeakEvm { get; set; }

        /// <summary>
        /// Gets or sets the iq origin offset.
        /// </summary>
        /// <value>The iq origin offset.</value>
        [Browsable(false)]
        public double IqOriginOffset { get; set; }

        /// <summary>
        /// Gets or sets the frequency error PPM.
        /// </summary>
        /// <value>The frequency error PPM.</value>
        [Browsable(false)]
        public double FrequencyErrorPpm { get; set; }

        /// <summary>
        /// Gets or sets the frequency error hz.
        /// </summary>
        /// <value>The frequency error hz.</value>
        [Browsable(false)]
        public double FrequencyErrorHz { get; set; }


        /// <summary>
        /// Gets the type of the instrument extentsion.
        /// </summary>
        /// <value>The type of the instrument extentsion.</value>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // The frequency error is held both in ppm and in Hz, with no link between the two. For
            // scale, 100 Hz at a 1950 MHz carrier would be about 0.051 ppm. All result properties
            // start at 0 until they are written.
            get { return InstrumentExtensionType.WcdmaTXEvmMeasure; }
        }
    }
}
