using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// LteRXThroughputMeasure InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class LteRXThroughputMeasure : InstrumentExtension
    {
        #region Private member variables
        #endregion

        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// LteRXThroughput instrument extension key ("LteRXThroughputMeasure")
        /// </summary>
        /// <value>INSTR_EXT_LTE_RX_THROUGHPUT_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.LteRXThroughputMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Property defines the amount of subframe for the Throughput calculation. Range: [200;10000], needs to be check.
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [Description("Defines the amount of subframe for the Throughput calculation.\r\nRange: [200;10000], needs to be check.")]
        public UInt32 NumberOfSubframes
        {
            get
            {
                return this.numberOfSubframes;
            }
            set
            {
                if (value < 200 || value > 10000)
                    throw new System.NotSupportedException("NumberOfBits needs to be in range of 200 to 10000.");
                this.numberOfSubframes = value;
            }
        }

        /// <summary>
        /// Throughput
        /// </summary>
        [Browsable(false)]
        public UInt32 Throghput { get; set; }

        UInt32 numberOfSubframes = 320;
        #endregion
    }
}
