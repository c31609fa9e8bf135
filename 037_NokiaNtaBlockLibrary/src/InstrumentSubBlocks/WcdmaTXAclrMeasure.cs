/*
 * Describes a WCDMA adjacent channel leakage ratio measurement: which slots to measure, how many
 * following steps to measure, and timing in 3.84 MHz ticks, all editable in the grid. The carrier
 * power and the ACLR table are hidden from the grid and only stored here. Nothing is computed in
 * this class.
 */
using System;
using System.ComponentModel;


using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This Instrument Extension is used to definethe WCDMA ACLR measurement properties.
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class WcdmaTXAclrMeasure : InstrumentExtension
    {
        /// <summary>
        /// Gets the type of the instrument extentsion. For each type of extension
        /// this readonly property has a different value.
        /// </summary>
        /// <value>The type of the instrument extentsion.</value>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Order 0 puts this read-only value first in the grid, ahead of BlockSlot at order 1.
            get { return InstrumentExtensionType.WcdmaTXAclrMeasure; }
        }


        /// <summary>
        /// BlockSlot is free text that starts null, and nothing here parses it. MeasurementOffset
        /// counts 3.84 MHz ticks, so 2560 ticks is one WCDMA slot of about 0.667 ms, and the ushort
        /// maximum of 65535 is about 17.07 ms. ACLR is a jagged array that stays null until it is
        /// assigned, and no shape is fixed for it here.
        /// </summary>
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured")]
        [PropertyOrder(1)]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Gets or sets the no of following steps.
        /// </summary>
        /// <value>The no of following steps.</value>
        [PropertyOrder(2)]
        [Description("Consequently measured steps.")]
        public uint NoOfFollowingSteps { get; set; }

        /// <summary>
        /// Gets or sets the measurement duration.
        /// </summary>
        /// <value>The measurement duration.</value>
        [Description("Currently not supported. Derived from StepDuration from the Sub block it attached to. Duration in 3.84MHz clock ticks.")]
        [PropertyOrder(3)]
        public ushort MeasurementDuration { get; set; }

        /// <summary>
        /// Gets or sets the measurement offset.
        /// </summary>
        /// <value>The measurement offset.</value>
        [PropertyOrder(4)]
        [Description("Measurement start offset in 3.84 MHz clock ticks.")]
        public ushort MeasurementOffset { get; set; }

        /// <summary>
        /// Gets or sets the ACL r_ CARRIE r_ PWR.
        /// </summary>
        /// <value>The ACL r_ CARRIE r_ PWR.</value>
        [Browsable(false)]
        public Double ACLR_Carrier_Pwr { get; set; }

        /// <summary>
        /// Gets or sets the ACLR.
        /// </summary>
        /// <value>The ACLR.</value>
        [Browsable(false)]
        public Double[][] ACLR { get; set; }
    }
}
