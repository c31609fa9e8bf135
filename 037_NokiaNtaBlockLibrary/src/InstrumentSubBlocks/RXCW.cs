using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// RX continuous wave (CW) signal from the instrument.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class RXCW : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.RXCW; }
        }
    }
}
