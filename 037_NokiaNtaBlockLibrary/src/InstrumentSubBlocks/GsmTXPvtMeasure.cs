/*
 * Instrument extension for a GSM power-versus-time measurement. Inputs are the block slot and an
 * optional array of time points relative to the start of the first symbol. Outputs are the
 * template pass percentage and the power at each time point, both hidden from the property grid.
 * No array lengths are checked, so this class does not tie PowerAtTime to the length of TimePoint.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Linq;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]
    public class GsmTXPvtMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXPvtMeasure; }
        }

        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \n" +
            "If not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }
        [PropertyOrder(2)]
        [Description("Currently not supported.\r\n" +
                     "Array of power measured at the given time. The time is relative to start of 1st symbol ( start t start ). \r \n" +
                     " This result is not available from all instruments. (Only PXI)")]
        public double[] TimePoint { get; set; }

        // OUTPUT
        [Browsable(false)]
        public double TemplatePassPct { get; set; }
        
        [Browsable(false)]
        public double[] PowerAtTime { get; set; }

        public GsmTXPvtMeasure() { }
    }
}
