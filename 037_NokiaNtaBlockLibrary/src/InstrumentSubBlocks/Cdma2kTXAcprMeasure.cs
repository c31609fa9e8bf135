using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// CDMA 2k TX adjacent channel power ratio measurement.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class Cdma2kTXAcprMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Cdma2kTXAcprMeasure; }
        }
    }
}
