using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// WcdmaRXLoopBERMeasure InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class WcdmaRXLoopBERMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// WcdmaRXLoopBER instrument extension key ("WcdmaRXLoopBERMeasure")
        /// </summary>
        /// <value>INSTR_EXT_WCDMA_RX_LOOP_BER_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.WcdmaRXLoopBERMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Property defines the amount of bits for the BER calculation. Range: [10000;30000]
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [Description("Defines the amount of bits for the BER calculation \r\nRange: [10000;30000]")]
        public UInt32 NumberOfBits
        {
            get
            {
                return this.numberOfBits;
            }
            set
            {
                if (value < 10000 || value > 30000)
                    throw new System.NotSupportedException("NumberOfBits needs to be in range of 10000 to 30000.");
                this.numberOfBits = value;
            }
        }


        /// <summary>
        /// BER
        /// </summary>
        [Browsable(false)]
        public UInt32 BER { get; set; }
        UInt32 numberOfBits = 10000;
        #endregion
    }
}
