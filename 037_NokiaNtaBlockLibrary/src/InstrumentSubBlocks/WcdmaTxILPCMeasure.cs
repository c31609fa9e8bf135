using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// WcdmaTxILPC InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class WcdmaTXILPCMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// WcdmaTxILPC instrument extension key ("WcdmaTXILPCMeasure")
        /// </summary>
        /// <value>INSTR_EXT_WCDMA_TX_ILPC_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.WcdmaTXILPCMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// TestSegment
        /// 0=E,  1=F
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [Description("Selected test segment of ILPC")]
        public TestSegmentEnum TestSegment { get; set; }

        /// <summary>
        /// Status bits
        /// </summary>
        [Browsable(false)]
        public UInt32 Status { get; set; }

        /// <summary>
        /// Test step 1 dB min, E
        /// </summary>
        [Browsable(false)]
        public double TestStep1dBMin_E { get; set; }
        /// <summary>
        /// Test step 1 dB min, F
        /// </summary>
        [Browsable(false)]
        public double TestStep1dBMin_F { get; set; }

        /// <summary>
        /// Test step 1 dB max, E
        /// </summary>
        [Browsable(false)]
        public double TestStep1dBMax_E { get; set; }
        /// <summary>
        /// Test step 1 dB max, F
        /// </summary>
        [Browsable(false)]
        public double TestStep1dBMax_F { get; set; }

        /// <summary>
        /// Test step 10 dB min, E
        /// </summary>
        [Browsable(false)]
        public double TestStep10dBMin_E { get; set; }
        /// <summary>
        /// Test step 10 dB min, F
        /// </summary>
        [Browsable(false)]
        public double TestStep10dBMin_F { get; set; }

        /// <summary>
        /// Test step 10 dB max, E
        /// </summary>
        [Browsable(false)]
        public double TestStep10dBMax_E { get; set; }
        /// <summary>
        /// Test step 10 dB max, F
        /// </summary>
        [Browsable(false)]
        public double TestStep10dBMax_F { get; set; }

        /// <summary>
        /// Minimum Tx Output Power
        /// </summary>
        [Browsable(false)]
        public double TxOutputPowerMin { get; set; }

        /// <summary>
        /// Maximum Tx Output Power
        /// </summary>
        [Browsable(false)]
        public double TxOutputPowerMax { get; set; }

        #endregion
    }
}
