/*
 * Instrument extension for a GSM transmit EVM measurement. The caller sets the block slot and the
 * number of following bursts as inputs, shown in PropertyOrder order. The outputs for peak and RMS
 * EVM, 95th percentile, origin suppression and frequency error are plain auto-properties, hidden
 * from the property grid and 0 until assigned.
 */
using System.Xml.Serialization;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]

    public class GsmTXEvmMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXEvmMeasure; }
        }

        /// <summary>
        /// Null when not set; the class stores the string without parsing it.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \n" +
                     "If not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        [PropertyOrder(2)]
        [Description("Consequently measured bursts.")]
        public uint NoOfFollowingBursts { get; set; }

        // OUTPUT
        [Browsable(false)]
        public double AveragePeakEvm { get; set; }

        [Browsable(false)]
        public double MaxRmsEvm { get; set; }

        [Browsable(false)]
        public double Max95Percentile { get; set; }

        [Browsable(false)]
        public double MinOriginSuppression { get; set; }

        [Browsable(false)]
        public double FrequencyErrorPpm { get; set; }

        [Browsable(false)]
        public double FrequencyErrorHz { get; set; }

        public GsmTXEvmMeasure() { }
    }
}
