/*
 * Holds the settings and result of a GSM receiver loop BLER measurement as one InstrumentExtension
 * subtype, which the base class registers for XML serialization. Only NumberOfBlocks is checked:
 * its setter keeps it within 2000 to 10000. BlockSlot is free text, and BLER is hidden from the
 * property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// GsmRXLoopBLERMeasure InstrumentExtension
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class GsmRXLoopBLERMeasure : InstrumentExtension
    {
        #region Initialization
        #endregion


        #region Public members and properties


        /// <summary>
        /// GsmRXLoopBLERMeasure instrument extension key ("GsmRXLoopBLERMeasure")
        /// </summary>
        /// <value>INSTR_EXT_GSM_RX_LOOP_BLER_MEAS</value>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(0)]
        public override Nokia.NtaBlockLibrary.InstrumentExtensionType InstrumentExtentionType { get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.GsmRXLoopBLERMeasure; } }

        /// <summary>
        /// Used to identify which slots of the signal should be measured
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(1)]
        [Description("(not in use – for future purpose) \r\nUsed to identify which slots of the signal should be measured\r \n")]
        public string BlockSlot { get; set; }

        /// <summary>
        /// Number of blocks for the BLER calculation. Range: [2000;10000]
        /// </summary>
        [Nokia.NtaBlockLibrary.UISupport.PropertyOrder(2)]
        [Description("Defines the amount of bits for the BER calculation \r\nRange: [2000;10000]")]
        public UInt32 NumberOfBlocks
        {
            get
            {
                return this.numberOfBlocks;
            }
            set
            {
                // Both bounds are inclusive, so 2000 and 10000 pass. A value of 1999 or 10001
                // throws and leaves the old value in place. Because XmlSerializer assigns through
                // this setter, an out-of-range stored value also makes deserialization fail.
                if (value < 2000 || value > 10000)
                    throw new System.NotSupportedException("NumberOfBlocks needs to be in range of 2000 to 10000.");
                this.numberOfBlocks = value;
            }
        }

        /// <summary>
        /// BLER
        /// </summary>
        [Browsable(false)]
        public UInt32 BLER { get; set; }
        /// <summary>
        /// Set directly rather than through the setter. 10000 is the top of the allowed range, so a
        /// new instance is already valid.
        /// </summary>
        UInt32 numberOfBlocks = 10000;
        #endregion
    }
}
