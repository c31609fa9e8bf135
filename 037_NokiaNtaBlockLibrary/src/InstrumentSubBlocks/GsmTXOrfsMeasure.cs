/*
 * Instrument extension for a GSM output RF spectrum measurement, split into modulation and
 * switching parts. The inputs are the block slot, the burst count used for averaging or peak hold,
 * and the list of offset frequencies in kHz. The outputs are two three-level jagged arrays hidden
 * from the property grid.
 */
using System.Xml.Serialization;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]
    public class GsmTXOrfsMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXOrfsMeasure; }
        }

        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \n" +
                     "If not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }
        [PropertyOrder(2)]
        [Description("In measurement of spectrum due to:\r\n" +
                     "Modulation: This gives the amount of bursts that are averaged for the measurement averaged. \r\n" +
                     "Switching: This gives the amount of bursts that used in peak-hold for the measurement.")]
        public uint NoOfFollowingBursts { get; set; }
        /// <summary>
        /// The setter stores the array as given, with no check against the listed kHz values, so an
        /// offset such as 300 is kept as is.
        /// </summary>
        [PropertyOrder(3)]
        [Description("This array [f0, f1, f2 … fn] is used to select what offset frequency the instrument should measure. \r\n" +
                     "Possible values are: 100, 200, 250, 400, 600, 800, 1200, 1600 and 1800 (KHz) ")]
        public int[] OffsetFrequencies { get; set; }

        // OUTPUT
        [Browsable(false)]
        public double[][][] ModulationSpectrum { get; set; }

        [Browsable(false)]
        public double[][][] SwitchingSpectrum { get; set; }
        
        public GsmTXOrfsMeasure() { }
    }
}
