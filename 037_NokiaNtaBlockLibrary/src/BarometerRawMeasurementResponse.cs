/*
 * Holds the outcome of a raw barometer measurement: the base status and info codes plus unsigned
 * pressure and temperature values, stored exactly as given with no scaling or validation.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class BarometerRawMeasurementResponse:ResponseSubBlock
    {
        uint pressure;
        uint temperature;

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public BarometerRawMeasurementResponse() { }

        /// <summary>
        /// Used when only status and info are known; Pressure and Temperature remain zero.
        /// </summary>
        public BarometerRawMeasurementResponse(int status, int info) : base(status, info) { }

        public BarometerRawMeasurementResponse(int status, int info, uint pressure, uint temperature) : base(status, info)
        {
            this.Pressure = pressure;
            this.Temperature = temperature;
        }

        /// <summary>
        /// This fixed tag marks the object as the raw-measurement response among the sub block
        /// types.
        /// </summary>
        public override SubBlockType SubBlockType { get { return SubBlockType.BarometerRawMeasurementResponse; } }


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
