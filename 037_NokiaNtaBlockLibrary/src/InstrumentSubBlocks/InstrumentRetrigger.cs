/*
 * Describes an instrument retrigger option as an InstrumentExtension: it reports its fixed kind
 * through the overridden type property and carries an expected signal level and a timeout in
 * milliseconds. Both are plain auto-properties with no range checks, so any double or int,
 * including zero or negative values, is stored as given.
 */
namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using Nokia.NtaBlockLibrary.UISupport;
    using System.ComponentModel;

    /// <summary>
    /// Instrument retrigger.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class InstrumentRetrigger : InstrumentExtension
    {
        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Constant tag that identifies this option among other InstrumentExtension kinds; it
            // does not depend on any property value.
            get { return InstrumentExtensionType.InstrumentRetrigger; }
        }

        /// <summary>
        /// Expected level.
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slot(s) of the signal that should be measured \r\nor if the measurement is on multiple sub blocks If not defined the template of the first burst in the frame is measured.")]
        public double ExpectedLevel { get; set; }

        /// <summary>
        /// Timeout in ms.
        /// </summary>
        [PropertyOrder(2)]
        [Description("Used by the instrument to know when to give up waiting for the signal and instead return an error. (ms)")]
        public int Timeout { get; set; }
    }
}
