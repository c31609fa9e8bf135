using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// LteRXLevelMeasure InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class LteRXLevelMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// LteRXLevel instrument extension key ("LteRXLevelMeasure")
        /// </summary>
        /// <value>INSTR_EXT_LTE_RX_FREQ_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.LteRXLevelMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// RSRP
        /// </summary>
        [Browsable(false)]
        public UInt32 RSRP { get; set; }

        /// <summary>
        /// RX level
        /// </summary>
        [Browsable(false)]
        public double RXLevel { get; set; }

        #endregion
    }
}
