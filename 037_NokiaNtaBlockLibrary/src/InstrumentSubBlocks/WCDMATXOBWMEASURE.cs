/*
 * Describes a WCDMA transmit occupied-bandwidth measurement as an InstrumentExtension, along with
 * a small four-value holder for segment power.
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
    /// Plain holder of upper and lower absolute and relative powers. Nothing in this file refers to
    /// it.
    /// </summary>
    public class WcdmaSegmentPower {
        public double UpperAbs { get; set; }
        public double UpperRel { get; set; }
        public double LowerAbs { get; set; }
        public double LowerRel { get; set; }        
    }

    /// <summary>
    /// Measure tx occupied bandwidth.
    /// This measurement does not keep track of slots. It always measures next burst when called.
    /// Load SignalHook File from T_w_defaultDir in Postprocess_ script.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class WcdmaTXObwMeasure : InstrumentExtension {

        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType {
            get { return InstrumentExtensionType.WcdmaTXObwMeasure; }
        }

        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks. \r \nIf not defined the template of the first burst in the frame is measured")]
        public string BlockSlot { get; set; }

        [PropertyOrder(2)]        
        [Description("Consequently measured steps.")]
        public uint NoOfFollowingSteps { get; set; }
        
        /// <summary>
        /// In 3.84 MHz ticks, 3840 ticks equal 1 ms. The ushort maximum of 65535 ticks is about
        /// 17.07 ms.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Duration in 3.84MHz clock ticks.")]
        public ushort MeasurementDuration { get; set; }

        /// <summary>
        /// Uses the same tick unit as MeasurementDuration. For example, an offset of 1920 starts
        /// 0.5 ms later.
        /// </summary>
        [PropertyOrder(4)]        
        [Description("Measurement start offset in 3.84 MHz clock ticks.")]
        public ushort MeasurementOffset { get; set; }

        /// <summary>
        /// Hidden result, held as int here, whereas the LTE occupied bandwidth result is a double.
        /// </summary>
        [Browsable(false)]
        [Description("Measure occupied bandwidth.")]
        public int OccupiedBandwith { get; set; }
    }    
}
