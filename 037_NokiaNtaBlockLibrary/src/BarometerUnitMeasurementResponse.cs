/*
 * Holds the outcome of a barometer unit measurement in the same shape as the raw measurement
 * response: base status and info codes plus unsigned pressure and temperature values, stored as
 * passed in and differing only by the sub block type it reports.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class BarometerUnitMeasurementResponse : ResponseSubBlock
    {
        uint pressure;
        uint temperature;

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public BarometerUnitMeasurementResponse() { }

        /// <summary>
        /// With this overload, Pressure and Temperature keep their zero defaults.
        /// </summary>
        public BarometerUnitMeasurementResponse(int status, int info) : base(status, info) { }

        public BarometerUnitMeasurementResponse(int status, int info, uint pressure, uint temperature) : base(status, info)
        {
            this.Pressure = pressure;
            this.Temperature = temperature;
        }

        public override SubBlockType SubBlockType { get { return SubBlockType.BarometerUnitMeasurementResponse; } }
       
        public uint Pressure
        {
            get { return this.pressure; }
            set { pressure = value; }
        }

        public uint Temperature
        {
            get { return this.temperature; }
            set { temperature = value; }
        }

        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }
}
