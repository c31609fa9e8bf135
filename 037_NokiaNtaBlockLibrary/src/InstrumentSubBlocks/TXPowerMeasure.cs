/*
 * Instrument extension that asks for a transmit power measurement and receives the result. Inputs
 * are the expected level, the block slot and optional slot offset and measure times. Unset inputs
 * keep their field defaults: NaN for the level and null for the others. The output Power array
 * starts empty rather than null. The constructors form a chain, each shorter one passing null for
 * the last remaining optional argument.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    [TypeConverter(typeof(PropertySorter))]
    public class TXPowerMeasure : InstrumentExtension
    {
        /// <summary>
        /// Stays NaN until set. Any == comparison with NaN is false, so code testing for the unset
        /// case needs double.IsNaN.
        /// </summary>
        private double expectedLevel = Double.NaN;
        private string blockSlot = null;
        /// <summary>
        /// Nullable, so null stays distinct from a time of 0.
        /// </summary>
        private UInt16? slotOffsetTime = null;
        private UInt16? slotMeasureTime = null;
        /// <summary>
        /// Starts as an empty array, so readers can take Length without a null check unless null is
        /// assigned.
        /// </summary>
        private double[] power = new double[] { };

        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return Nokia.NtaBlockLibrary.InstrumentExtensionType.TXPowerMeasure;
            }
        }

        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks")]
        public string BlockSlot
        {
            get { return this.blockSlot; }
            set
            {
                this.blockSlot = value;
            }
        }

        [Description("Used to determine instrument RX gain setting and trigger level.")]
        [PropertyOrder(2)]
        public double ExpectedLevel
        {
            get { return this.expectedLevel; }
            set
            {
                this.expectedLevel = value;
            }
        }
        [PropertyOrder(3)]
        [Description("Used to identify parts of the slot not measured. Depending on Sub block type to which the extension is attached.\r\n" +
        "Define in symbols (GSM), chip(Wcdma, Cdma, Tdscdma) or samples (LTE). Do not set when you are not sure about your doing.")]
        public UInt16? SlotOffsetTime
        {
            get { return this.slotOffsetTime; }
            set
            {
                this.slotOffsetTime = value;
            }
        }
        [PropertyOrder(4)]
        [Description("Used to identify parts of slot measured.Depending on Sub block type to which the extension is attached.\r\n" +
            "Define in symbols (GSM), chip(Wcdma, Cdma, Tdscdma) or samples (LTE). Do not set when you are not sure about your doing.")]
        public UInt16? SlotMeasureTime
        {
            get { return this.slotMeasureTime; }
            set
            {
                this.slotMeasureTime = value;
            }
        }

        // OUTPUT
        [Browsable(false)]
        public double[] Power 
        {
            get { return this.power; }
            set { this.power = value; }
        }

        public TXPowerMeasure() { }

        /// <summary>
        /// The argument order is measure time before offset time, the reverse of the property
        /// order. For example, TXPowerMeasure(-10.0) runs down the chain to this constructor with
        /// blockSlot, slotMeasureTime and slotOffsetTime all null.
        /// </summary>
        public TXPowerMeasure( double expectedLevel,
                               string blockSlot,
                               UInt16? slotMeasureTime,
                               UInt16? slotOffsetTime)
        {
            this.ExpectedLevel = expectedLevel;
            this.BlockSlot = blockSlot;
            this.SlotMeasureTime = slotMeasureTime;
            this.SlotOffsetTime = slotOffsetTime;
        }

        public TXPowerMeasure( double expectedLevel,
                               string blockSlot,
                               UInt16? slotMeasureTime)
        : this(expectedLevel, blockSlot, slotMeasureTime, null) { }

        public TXPowerMeasure( double expectedLevel,
                               string blockSlot)
            : this(expectedLevel, blockSlot, null) { }

        public TXPowerMeasure( double expectedLevel)
            : this(expectedLevel, null) { }
    }
}
