using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// This class defines the channel reading for EM ADC
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class EmAdcChannelReading : ISerializable
    {
        [NonSerialized]
        private EmAdcLogicalChannel adcLogicalChannel;
        private ushort numOfAverages;

        /// <summary>
        /// Default Ctor
        /// </summary>
        public EmAdcChannelReading() { }

        /// <summary>
        /// Parameterised Ctor
        /// </summary>
        /// <param name="logicalChannel">Logical channel to test</param>
        /// <param name="numOfAverages">Number of measurements to perform then to average for particular channel</param>
        public EmAdcChannelReading(EmAdcLogicalChannel logicalChannel, ushort numOfAverages)
        {
            this.ADCLogicalChannel = logicalChannel;
            this.NumOfAverages = numOfAverages;
        }

        /// <summary>
        /// Logical channel ID of EM logical line
        /// </summary>
        [UISupport.PropertyOrder(10)]
        [Description("Logical channel ID of EM logical line\r\n\n")]
        public EmAdcLogicalChannel ADCLogicalChannel
        {
            get { return this.adcLogicalChannel; }
            set { this.adcLogicalChannel = value; }
        }

        /// <summary>
        /// Number of measurements to perform then to average for particular channel
        /// </summary>
        [UISupport.PropertyOrder(20)]
        [Description("Number of measurements to perform then to average for particular channel")]
        public ushort NumOfAverages
        {
            get { return numOfAverages; }
            set { numOfAverages = value; }
        }

        #region Serialization
        /// <summary>
        /// Specialisation for serialisation
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("logicalChannel", this.adcLogicalChannel);
            info.AddValue("numAverages", this.numOfAverages);
        }

        /// <summary>
        /// Specialisation for serialisation
        /// </summary>
        protected EmAdcChannelReading(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.adcLogicalChannel = (EmAdcLogicalChannel)info.GetValue("logicalChannel", typeof(EmAdcLogicalChannel));
            this.numOfAverages = info.GetUInt16("numAverages");
        }
        #endregion
    }
}
