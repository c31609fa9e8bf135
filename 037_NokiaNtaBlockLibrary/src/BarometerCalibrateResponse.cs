/*
 * Carries the result of a barometer calibration command: the status and info codes handled by
 * ResponseSubBlock, plus a signed calibration value and an unsigned temperature reading, exposed
 * through plain get/set properties with no conversion or range checks.
 */
namespace Nokia.NtaBlockLibrary
{
    public sealed class BarometerCalibrateResponse : ResponseSubBlock
    {
        uint temperature;
        int calibData;

        /// <summary>
        /// Parameterless Constructor is required for making class serializable
        /// </summary>
        public BarometerCalibrateResponse() { }

        /// <summary>
        /// Takes status and info only, so CalibData and Temperature stay at their default of zero.
        /// </summary>
        public BarometerCalibrateResponse(int status, int info) : base(status, info) { }

        public BarometerCalibrateResponse(int status, int info, int calibData, uint temperature) : base(status, info)
        {
            this.CalibData = calibData;
            this.Temperature = temperature;
        }

        public override SubBlockType SubBlockType { get { return SubBlockType.BarometerCalibrateResponse; } }

        public int CalibData
        {
            get { return calibData; }
            set { calibData = value; }
        }

        public uint Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }

        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }

    }
}
