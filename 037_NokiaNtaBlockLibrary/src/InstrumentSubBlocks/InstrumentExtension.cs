using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Provides a base class for the individual instruments (analyzer extensions) to be implemented.
    /// </summary>
    [XmlInclude(typeof(Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial.AudioCWSignal))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaTXAclrMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaTXEvmMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaTXObwMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaTXSemMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.InstrumentOnly))]
    [XmlInclude(typeof(InstrumentSubBlocks.InstrumentIgnore))]
    [XmlInclude(typeof(InstrumentSubBlocks.InstrumentRetrigger))]
    [XmlInclude(typeof(InstrumentSubBlocks.RXCW))]
    [XmlInclude(typeof(Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial.AudioThdMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteTXObwMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteTXSemMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteTXAclrMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteTXEvmMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteTXTimeMaskMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.Cdma2kTXObwMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.Cdma2kTXSemMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.Cdma2kTXAcprMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.Cdma2kTXEvmMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TdscdmaTXTimeMaskMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TdscdmaTXObwMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TdscdmaTXSemMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TdscdmaTXAclrMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TdscdmaTXEvmMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TXPolarMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.FftTXAnalyser))]
    [XmlInclude(typeof(InstrumentSubBlocks.RXArbFile))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmRXLoopBERMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmRXLoopBLERMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmRXLevelMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaRXLoopBERMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaRXLevelMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaTXILPCMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.WcdmaTXOutputPowerMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteRXThroughputMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.LteRXLevelMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.TXPowerMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.Route))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmTXOrfsMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmTXPvtMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmTXPferMeasure))]
    [XmlInclude(typeof(InstrumentSubBlocks.GsmTXEvmMeasure))]
    public abstract class InstrumentExtension
    {  
        /// <summary>
        /// Gets the type of this extension.
        /// </summary>
        public abstract Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get; }
    }
}
