using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// Represents a SubBlock that initiates calibration of the Barometer which measures temperature independent of pressure. 
    /// It waits for the specified amount of time, measures temperature and pressure.
    /// </summary>
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public sealed class BarometerCalibrateRequest : SubBlock
    {
        [NonSerialized]
        ushort time;
        int refPressure;


        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public BarometerCalibrateRequest() { }

        /// <summary>
        /// Initializes a new<see cref="BarometerCalibrateRequest"/> instance.
        /// </summary>
        /// <param name="time">Wait time before readout.  Unit of measure [ms],  Available Range: [0: 65535] ms, Resolution:  1 ms/bit.</param>
        /// <param name="refPressure">Interpreted value = Value x 10 mBar, Resolution =  0.01 mBar/bit, Absolute ranges[10.00: 1 400.00] mBar,</param>       
        public BarometerCalibrateRequest(ushort time, ushort refPressure)
        {
            this.Time = time;
            this.RefPressure = refPressure;
        }

        /// <summary>
        /// Gets the sub block type
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType { get { return SubBlockType.BarometerCalibrateRequest; } }

        /// <summary>
        /// Gets or sets the time(ms).
        /// </summary>
        /// <value>
        /// <b>Wait time before readout.</b>
        /// <para>Unit of measure [ms]</para>
        /// <para>Available Range: [0: 65535] ms</para>
        /// <para>Resolution:  1 ms/bit.</para>
        /// </value>
        [Description(@"Time(ms)")]
        [PropertyOrder(1)]
        public ushort Time { get { return this.time; } set { this.time = value; } }

        /// <summary>
        /// Gets or sets the ref pressure.
        /// </summary>
        /// <value>
        /// <b>Interpreted value = Value x 10 mBar</b>
        /// <para>Resolution:  or 0.01 mBar/bit</para> 
        /// <para> Absolute ranges[10.00: 1 400.00] mBar ranges[-500.00: 500.00] mBar</para> 
        /// </value>
        [Description("Reference pressure(multiples of 0.01 mBar)")]
        [PropertyOrder(2)]
        public int RefPressure { get { return this.refPressure; } set { this.refPressure = value; } }
    }
}
