/*
 * Instrument extension for a GSM transmit phase and frequency error measurement. The block slot
 * and following burst count are inputs. The peak and RMS phase error and the frequency error in
 * ppm and in Hz are outputs, hidden from the property grid and 0 until assigned.
 */
using System.Xml.Serialization;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]

    public class GsmTXPferMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXPferMeasure; }
        }
        /// <summary>
        /// A null slot stays null; the class does not parse the string.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \n" +
            "If not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }
        [Description("Consequently measured bursts.")]
        [PropertyOrder(2)]
        public uint NoOfFollowingBursts { get; set; }

        // OUTPUT
        [Browsable(false)]
        public double MaxPeakPhaseError { get; set; }
        
        [Browsable(false)]
        public double MaxRmsPhaseError { get; set; }
        
        [Browsable(false)]
        public double FrequencyErrorPpm { get; set; }

        [Browsable(false)]
        public double FrequencyErrorHz { get; set; }
        
        public GsmTXPferMeasure() { }
    }
}
