using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// CDMA 2k TX error vector magnitude measurement.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class Cdma2kTXEvmMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Cdma2kTXEvmMeasure; }
        }
    }
}
