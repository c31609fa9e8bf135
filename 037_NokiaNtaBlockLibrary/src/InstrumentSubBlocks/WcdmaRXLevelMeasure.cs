using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// WcdmaRXLevelMeasure InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class WcdmaRXLevelMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// WcdmaRXLevelMeasure InstrumentExtensionType ("WcdmaRXLevelMeasure")
        /// </summary>
        /// <value>INSTR_EXT_WCDMA_RX_SIG_LEV_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.WcdmaRXLevelMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// CPICH channelization code power
        /// </summary>
        [Browsable(false)]
        public double CpichRxCodePow { get; set; }

        #endregion
    }
}
