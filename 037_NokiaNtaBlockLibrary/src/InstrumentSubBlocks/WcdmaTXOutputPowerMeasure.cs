using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// WcdmaTxOuputPower InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class WcdmaTXOutputPowerMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// WcdmaTxOuputPower instrument extension key ("WcdmaTXOutputPowerMeasure")
        /// </summary>
        /// <value>INSTR_EXT_WCDMA_TX_OUTPUT_POWER_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.WcdmaTXOutputPowerMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Selected test output power
        /// 0=MIN, 1=MAX
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [Description("Selected test output power. \r\nList: [MIN,MAX]")]
        public OutputPowerTargetEnum OutputPowerTarget { get; set; }

        /// <summary>
        /// WCDMA Uplink OuputPower
        /// </summary>
        [Browsable(false)]
        public double TxOutputPower { get; set; }
        #endregion
    }
}
