using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// WCDMA TX spectrum emission mask measurement.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class WcdmaTXSemMeasure : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaTXSemMeasure; }
        }
    }
}
