/*
 * Runs an ambient light sensor calibration on the phone against a caller-given reference
 * brightness and returns a decimal calibration coefficient. ExecuteCore opens an NTA2 session
 * through the injected ChiTest and registers the sensor converters. It sends a calibrate request
 * with one calibration point whose data is the reference brightness as four little-endian bytes.
 * After the phone reports TestStarted and then Ok, the coefficient is read as a single-precision
 * float from the response's raw calibration data. Exceptions other than the explicit status
 * failures propagate unwrapped, and the session is released in all cases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using Nokia.Antares;
using Nokia.Antares.Query;
using Nokia.Antares.Wp8;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;

using Nokia.Chi.Connectivity;
using Nokia.Chi.Product.Nta2;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions;

using Nokia.NtaBlockLibrary;

namespace Nokia.Antares.Wp8.AlsTest
{
    [Wp8Contract]
    [SuppressMessage(
        "Microsoft.Maintainability", 
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Needed for querying phone data.")]
    public sealed class CalibrateAmbientLightSensorCommand : Query<decimal>
    {
        /// <summary>
        /// Ten times the five-second timeouts used by the other tests, applied separately to
        /// sending and to waiting.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(50000);
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(50000);

        #region Dependencies

        /// <summary>
        /// Gets the capability contract object providing the connection to the phone.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        #endregion
        
        /// <summary>
        /// The reference brightness from the constructor, serialized into the calibration point
        /// when the command runs.
        /// </summary>
        private uint brightness;

        public CalibrateAmbientLightSensorCommand(uint referenceBrightness)
        {
            this.brightness = referenceBrightness;
        }

        protected override decimal ExecuteCore()
        {
            IChiNta2 chiNta2 = null;
            try
            {
                chiNta2 = ChiNta2.CreateInstance(ChiTest.GetConnection());

                var isiConverter = new IsiConverter();
                isiConverter.AddSubblockConverters(ChiNta2SensorsConversions.INta2SensorsSubblockConverterConverters);
                isiConverter.AddResponseConverters(ChiNta2SensorsConversions.INta2SensorsResponseSubblocConverters);
                chiNta2.Initialize(isiConverter);

                var alsCalibrationRequest = new ALSCalibrateRequest();
                {
                    // Always four bytes in little-endian order on any host; a reference of 1000
                    // (0x3E8) gives E8 03 00 00. This local shadows the field of the same name.
                    List<byte> brightness = new List<byte>(GetByteTableFromUInt32(this.brightness));

                    // Exactly one point is sent; the level type and the numbers 500 and 4 are
                    // fixed, and only the four brightness bytes come from the caller.
                    alsCalibrationRequest.SensorCalibPoints.Add(new ALSPoint(
                                                                    ALScalibPointType.NominalLightLevel998Lux,
                                                                    500,
                                                                    4,
                                                                    brightness));
                }


                var sequence = new BlockSequence();
                var blockItem = new BlockItem(alsCalibrationRequest.GetType().Name, alsCalibrationRequest);
                sequence.Items.Add(blockItem);

                var sendResponse = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var sendReason = (DeviceTestErrorReason)sendResponse.Status;
                // Same two-code rule as the other tests: TestStarted after sending, Ok after
                // waiting.
                if (sendReason != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(sendReason, String.Format(
                        "ALSCalibrateRequest(SendSequenceRequest): Not OK status received: {0}",
                        sendReason.ToString()));
                }

                var calibrationResponse = chiNta2.WaitForResults(WaitTimeout);
                if (calibrationResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    sendReason = (DeviceTestErrorReason)calibrationResponse.Status;
                    throw new DeviceTestResponseException(sendReason, String.Format(
                        "ALSCalibrateRequest(WaitForResults): Not OK status received: {0}",
                        sendReason.ToString()));
                }

                // Casts the first response item; a sub-block of a different type throws
                // InvalidCastException straight to the caller, since this method has no catch.
                var responseSequence = (ALSCalibrateResponse)((BlockSequence)calibrationResponse).Items[0].SubBlock;

                var calibrationValue = ConvertToCalibrationCoefficient(responseSequence.CalibData);

                return calibrationValue;
            }
            finally
            {
                if (chiNta2 != null)
                {
                    chiNta2.Release();
                }
            }
        }

        /// <summary>
        /// BitConverter.GetBytes yields the host's byte order, so reversing on a big-endian host
        /// makes the result little-endian on every host.
        /// </summary>
        private static byte[] GetByteTableFromUInt32(uint value)
        {
            byte[] dataTable = System.BitConverter.GetBytes(value);

            if (!System.BitConverter.IsLittleEndian)
            {
                Array.Reverse(dataTable);
            }

            return dataTable;
        }

        /// <summary>
        /// Reads bytes 36 to 39 of the raw calibration data as a float in host byte order; data
        /// shorter than 40 bytes makes BitConverter.ToSingle throw. A NaN, infinite or out-of-range
        /// float makes Convert.ToDecimal throw OverflowException, and the conversion keeps at most
        /// seven significant digits.
        /// </summary>
        private static decimal ConvertToCalibrationCoefficient(List<byte> rawData)
        {
            return Convert.ToDecimal(BitConverter.ToSingle(rawData.ToArray(), 36));
        }
    }
}
