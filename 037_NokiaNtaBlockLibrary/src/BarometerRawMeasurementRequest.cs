using System;
using System.ComponentModel;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Represents a SubBlock that initiates Raw Measurement of the Barometer by waiting for the specified amount of time and measuring pressure and temperature.
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public sealed class BarometerRawMeasurementRequest : SubBlock
    {
        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public BarometerRawMeasurementRequest() { }

        [NonSerialized]
        ushort time;

        public BarometerRawMeasurementRequest(ushort time)
        {
            this.Time = time;
        }

       
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.BarometerRawMeasurementRequest; } }

        [PropertyOrder(1)]
        [Description("Time(ms)")]
        public ushort Time { get { return this.time; } set { this.time = value; } }
    }
}
