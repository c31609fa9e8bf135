using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// TX spectrum (FFT) analyser.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class FftTXAnalyser : InstrumentExtension
    {
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.FftTXAnalyser; }
        }
    }
}
