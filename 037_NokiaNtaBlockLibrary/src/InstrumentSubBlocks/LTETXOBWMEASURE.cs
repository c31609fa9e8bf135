/*
 * Describes three LTE transmit measurements: occupied bandwidth, spectrum emission mask and time
 * mask. Each is an InstrumentExtension that reports its own InstrumentExtensionType. The input
 * properties are shown in a property grid in PropertyOrder. The result properties are marked
 * Browsable(false), so they are hidden there, and no code in this file sets them. None of the
 * classes check their inputs.
 */
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;
using System.Windows.Forms;


namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Measure tx occupied bandwidth.
    /// Load SignalHook File from T_w_defaultDir in Postprocess_ script.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class LteTXObwMeasure : InstrumentExtension {

        /// <summary>
        /// This override is how a caller tells the extensions apart. Each class here returns its
        /// own enum value.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType {
            get { return InstrumentExtensionType.LteTXObwMeasure; }
        }        

        /// <summary>
        /// Defaults to null. The description says the first burst's template is measured when this
        /// is left undefined.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Defaults to 0. The type is unsigned, so negative counts can't be held.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Consequently measured sub frames.")]
        public uint NoOfFollowingSubFrames { get; set; }        

        /// <summary>
        /// Result value, hidden from the grid.
        /// </summary>
        [Browsable(false)]
        [Description("Measure occupied bandwith.")]
        public double OccupiedBandwith { get; set; }
    }

    /// <summary>
    /// Measure tx spectrum emission mask.
    /// Segments basically defines which power(segment) template should be used.
    /// Load SignalHook File from T_w_defaultDir in Postprocess_ script.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class LteTXSemMeasure : InstrumentExtension {

        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType {
            get { return InstrumentExtensionType.LteTXSemMeasure; }
        }

        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        [PropertyOrder(2)]
        [Description("Consequently measured sub frames.")]
        public uint NoOfFollowingSubFrames { get; set; }
        
        /// <summary>
        /// Defaults to null. The description limits entries to 1 through 9, but nothing here
        /// enforces that or checks for duplicates.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Frequency segments to measure. n = {1,2,3,4,5,6,7,8,9}")]
        public ushort[] Segments{ get; set; }

        /// <summary>
        /// Result, hidden from the grid, like SegmentPower.
        /// </summary>
        [Browsable(false)]
        public double TemplatePassPct { get; set; }

        /// <summary>
        /// Jagged result array. No shape is set or checked here, so callers must not assume that
        /// inner arrays have equal lengths.
        /// </summary>
        [Browsable(false)]
        public double[][] SegmentPower { get; set; }        
        
    }

    /// <summary>
    /// Measure tx time mask.
    /// Load SignalHook File from T_w_defaultDir in Postprocess_ script.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class LteTXTimeMaskMeasure : InstrumentExtension {

        /// <summary>
        /// Returns the time-mask type. Unlike the other two classes, this one has no
        /// following-subframe count.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType {
            get { return InstrumentExtensionType.LteTXTimeMaskMeasure; }
        }

        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Hidden result. The description defines it as the percentage of measured bursts that met
        /// the specification.
        /// </summary>
        [Browsable(false)]
        [Description("The resulting value is how big a percentage of the measured bursts complied with the specification.")]
        public double TemplatePassPct { get; set; }
    }
}
