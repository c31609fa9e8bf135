/*
 * Holds one EM ADC result: the logical channel it was read from, a 16-bit filler and the 32-bit
 * ADC result, exposed as properties in a fixed property-grid order. Custom serialization writes
 * the three fields under fixed keys, and the protected constructor reads them back under the same
 * keys, so a key renamed on one side breaks reading of stored readings.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class EmAdcReading : ISerializable
    {
        [NonSerialized]
        private EmAdcLogicalChannel adcLogicalChannel;
        private Int16 filler;
        private int adcResult;

        public EmAdcReading() { }

        /// <summary>
        /// Assigns through the properties, which only store the values; no argument is
        /// range-checked or null-checked.
        /// </summary>
        public EmAdcReading(EmAdcLogicalChannel logicalChannel, Int16 filler, int adcResults)
        {
            this.ADCLogicalChannel = logicalChannel;
            this.Filler = filler;
            this.AdcResult = adcResults;
        }

        [Description("Logical channel ID of EM logical line\r\n\n")]
        [UISupport.PropertyOrder(10)]
        public EmAdcLogicalChannel ADCLogicalChannel
        {
            get { return this.adcLogicalChannel; }
            set { this.adcLogicalChannel = value; }
        }

        [Description("Filler")]
        [UISupport.PropertyOrder(20)]
        public Int16 Filler
        {
            get { return filler; }
            set { filler = value; }
        }

        [Description("Test Result")]
        [UISupport.PropertyOrder(30)]
        public int AdcResult
        {
            get { return adcResult; }
            set { adcResult = value; }
        }

        #region Serialization
        /// <summary>
        /// Keys and value types must match the protected constructor, which reads filler with
        /// GetInt16 and adcResult with GetInt32.
        /// </summary>
        public void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("logicalChannel", this.adcLogicalChannel);
            info.AddValue("filler", this.filler);
            info.AddValue("adcResult", this.adcResult);
        }

        protected EmAdcReading(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.adcLogicalChannel = (EmAdcLogicalChannel)info.GetValue("logicalChannel", typeof(EmAdcLogicalChannel));
            this.filler = info.GetInt16("filler");
            this.adcResult = info.GetInt32("adcResult");
        }
        #endregion
    }
}
