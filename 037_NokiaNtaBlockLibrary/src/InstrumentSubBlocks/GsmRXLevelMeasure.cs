using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// GsmRXLevelMeasure InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class GsmRXLevelMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// GsmRXLevelMeasure instrument extension key ("GsmRXLevelMeasure")
        /// </summary>
        /// <value>INSTR_EXT_GSM_RX_SIG_LEV_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.GsmRXLevelMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// RXSignalPower
        /// </summary>
        [Browsable(false)]
        public double RXSignalPower { get; set; }

        /// <summary>
        /// RXLevel
        /// </summary>
        [Browsable(false)]
        public UInt32 RXLevel { get; set; }

        #endregion
    }
}
