/*
 * Runs a proximity-sensor calibration on the device and returns the sensor's calibration fields as
 * named strings. ExecuteCore opens an NTA2 test session and registers the sensor ISI converters.
 * It sends a one-item request sequence, checks that the test started, waits for results and
 * requires an Ok status. The returned calibration bytes are dispatched by length to one of two
 * layout parsers, which read ASCII text fields, hex-formatted two-byte fields and a derived
 * crosstalk value. Once the session is created, it is released in the finally block on every path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Nokia.Antares.Command;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi.Product.Nta2;
using Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.NtaBlockLibrary;
using Nokia.Chi.Connectivity;

namespace Nokia.Antares.Wp8.ProximityTest
{
    [Wp8Contract]
    public sealed class CalibrateProximityCommand : Command<Dictionary<string, string>>
    {
        /// <summary>
        /// Limits for sending the calibration request and for waiting on its result, each 50
        /// seconds.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(50000);
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(50000);

        [Dependency]
        internal IChiTest ChiTest;

        protected override Dictionary<string, string> ExecuteCore()
        {
            IChiNta2 chiNta2 = null;

            try
            {
                // The cast to IChiConnection throws InvalidCastException if the connection is of
                // another type, before any session exists.
                chiNta2 = ChiNta2.CreateInstance((IChiConnection)ChiTest.GetConnection());

                var isiConverter = new IsiConverter();
                // The converter is filled with the sensor sub-block and response converters before
                // it is handed to Initialize.
                isiConverter.AddSubblockConverters(ChiNta2SensorsConversions.INta2SensorsSubblockConverterConverters);
                isiConverter.AddResponseConverters(ChiNta2SensorsConversions.INta2SensorsResponseSubblocConverters);

                chiNta2.Initialize(isiConverter);

                var proximityCalibrateRequest = new ProximityCalibrateRequest();
                var calibrationPoint = new ProximityCalibrationPoint();
                // The request carries exactly one calibration point: type Center, a time of 2000
                // ms and a size of 0.
                calibrationPoint.PointType = ProxCalibPointType.Center;
                calibrationPoint.Time = 2000; //2000ms
                calibrationPoint.Size = 0; //no data measurement required
                proximityCalibrateRequest.SensorCalibPoints.Add(calibrationPoint);

                var sequence = new BlockSequence();
                var proximityCalibrateRequestItem = new BlockItem("ProximityCalibrateRequest",
                    proximityCalibrateRequest);
                sequence.Items.Add(proximityCalibrateRequestItem);

                // Sending only starts the test. The expected status here is TestStarted, and any
                // other value is thrown with that status as the reason.
                var response = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var deviceTestLogicReason = (DeviceTestErrorReason)response.Status;
                if (deviceTestLogicReason != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(deviceTestLogicReason,
                        String.Format("ProximityCalibrateRequest(SendSequenceRequest): Not OK status received: {0}",
                            deviceTestLogicReason));
                }

                // Results are collected by a separate wait, and at this stage the expected status
                // is Ok rather than TestStarted.
                var waitResponse = chiNta2.WaitForResults(WaitTimeout);
                if (waitResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    deviceTestLogicReason = (DeviceTestErrorReason)waitResponse.Status;
                    throw new DeviceTestResponseException(deviceTestLogicReason,
                        String.Format("ProximityCalibrateRequest(WaitForResults): Not OK status received: {0}",
                            deviceTestLogicReason));
                }

                // Only the first response item is read, and its sub-block is cast directly. A
                // different sub-block type throws InvalidCastException, and an empty item list
                // fails on the index.
                var calibrateResponse = (ProximityCalibrateResponse)waitResponse.Items[0].SubBlock;
                var valuesInDictionary = ParseCalibrationData(calibrateResponse.CalibData);

                return valuesInDictionary;
            }
            finally
            {
                // Release is called on the concrete ChiNta2 type, so the cast relies on
                // CreateInstance having returned that class.
                if (chiNta2 != null)
                    ((ChiNta2)chiNta2).Release();
            }
        }

        /// <summary>
        /// Chooses the layout purely by byte count. A 48-byte list is parsed as Alphamon and a
        /// 52-byte list as Betamon. Any other length, including 0, throws
        /// DeviceTestResponseException.
        /// </summary>
        private static Dictionary<string, string> ParseCalibrationData(List<byte> calibrationData)
        {
            const int ALPHAMON_CALIBRATION_DATA_LENGTH = 48;
            const int BETAMON_CALIBRATION_DATA_LENGTH = 52;

            if (calibrationData.Count == ALPHAMON_CALIBRATION_DATA_LENGTH)
            {
                return ParseAlphamonCalibrationData(calibrationData);
            }
            else if (calibrationData.Count == BETAMON_CALIBRATION_DATA_LENGTH)
            {
                return ParseBetamonCalibrationData(calibrationData);
            }

            throw new DeviceTestResponseException(string.Format("Returned proximity calibration data is incorrect and can't be parsed."));
        }

        /// <summary>
        /// Betamon layout: bytes 4-19 and 20-35 are ASCII text, bytes 36-41 and 46-49 are two-byte
        /// fields formatted as hex, and bytes 42-45 are single bytes printed as decimals. Crosstalk
        /// subtracts the big-endian word at 46 from the one at 36, so 0x0120 and 0x0020 give 288 -
        /// 32 = 256.
        /// </summary>
        private static Dictionary<string, string> ParseBetamonCalibrationData(List<byte> calibrationData)
        {
            return new Dictionary<string, string> {
				{"SensorType", "Betamon"},
				{"Manufacturer", GetAsciiString(calibrationData.ToArray(), 4, 16)},
				{"Model", GetAsciiString(calibrationData.ToArray(), 20, 16)},
				{"NearToFar", GetStringRepresentationOfBytes(calibrationData.ToArray(), 36, 2)},
				{"FarToNear", GetStringRepresentationOfBytes(calibrationData.ToArray(), 38, 2)},
				{"GainCoefficient", GetStringRepresentationOfBytes(calibrationData.ToArray(), 40, 2)},
				{"PulseCount", calibrationData[42].ToString(CultureInfo.InvariantCulture)},
				{"PulseFrequency", calibrationData[43].ToString(CultureInfo.InvariantCulture)},
				{"DutyCycle", calibrationData[44].ToString(CultureInfo.InvariantCulture)},
				{"LedCurrent", calibrationData[45].ToString(CultureInfo.InvariantCulture)},
				{"MarginToCrosstalk", GetStringRepresentationOfBytes(calibrationData.ToArray(), 46, 2)},
				{"ThresholdHysteresis", GetStringRepresentationOfBytes(calibrationData.ToArray(), 48, 2)},
				{"Crosstalk", ParseCrosstalk(GetUInt16FromByteTable(calibrationData.ToArray(), 36), GetUInt16FromByteTable(calibrationData.ToArray(), 46))}
			};
        }

        /// <summary>
        /// Alphamon layout matches Betamon up to byte 39. After that, every field from 36 to 47 is
        /// a two-byte hex field, and crosstalk subtracts the word at 44 from the word at 36.
        /// </summary>
        private static Dictionary<string, string> ParseAlphamonCalibrationData(List<byte> calibrationData)
        {
            return new Dictionary<string, string> {
				{"SensorType", "Alphamon"},
				{"Manufacturer", GetAsciiString(calibrationData.ToArray(), 4, 16)},
				{"Model", GetAsciiString(calibrationData.ToArray(), 20, 16)},
				{"NearToFar", GetStringRepresentationOfBytes(calibrationData.ToArray(), 36, 2)},
				{"FarToNear", GetStringRepresentationOfBytes(calibrationData.ToArray(), 38, 2)},
				{"PulseCount", GetStringRepresentationOfBytes(calibrationData.ToArray(), 40, 2)},
				{"LedDriveStrength", GetStringRepresentationOfBytes(calibrationData.ToArray(), 42, 2)},
				{"MarginToCrosstalk", GetStringRepresentationOfBytes(calibrationData.ToArray(), 44, 2)},
				{"ThresholdHysteresis", GetStringRepresentationOfBytes(calibrationData.ToArray(), 46, 2)},
				{"Crosstalk", ParseCrosstalk(GetUInt16FromByteTable(calibrationData.ToArray(), 36), GetUInt16FromByteTable(calibrationData.ToArray(), 44))}
			};
        }

        /// <summary>
        /// The subtraction is done in int, so a margin larger than nearToFar gives a negative
        /// result instead of wrapping; for example, 100 - 150 yields "-50". Only a result of
        /// exactly 1023 throws.
        /// </summary>
        private static string ParseCrosstalk(ushort nearToFar, ushort marginToCrosstalk)
        {
            int crosstalk = nearToFar - marginToCrosstalk;
            if (crosstalk == 1023)
            {
                throw new DeviceTestResponseException(string.Format("Calculated crosstalk is too high (1023). This indicates that the sensor is probably broken."));
            }

            return crosstalk.ToString(CultureInfo.InvariantCulture);
        }

        private static string GetAsciiString(byte[] byData, int posStringIndex, int stringLenght)
        {
            // Decodes stringLenght bytes as ASCII and trims NUL characters from both ends, so
            // "ABC\0\0" becomes "ABC". Spaces are kept, and bytes above 0x7F decode as '?'.
            return Encoding.ASCII.GetString(byData, posStringIndex, stringLenght).Trim(new char[] { '\0' });
        }

        /// <summary>
        /// Copies the bytes and reverses them on little-endian hosts before formatting without
        /// dashes. On such a host, stored bytes 0x12,0x34 produce "3412".
        /// </summary>
        private static string GetStringRepresentationOfBytes(byte[] byData, int position, int byteCount)
        {
            byte[] bytes = new byte[byteCount];
            Array.Copy(byData, position, bytes, 0, byteCount);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }

            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        /// <summary>
        /// Reads two bytes as a big-endian value on any host, so bytes 0x01,0x20 give 0x0120 = 288.
        /// Array.Copy throws if position + 2 runs past the array.
        /// </summary>
        private static ushort GetUInt16FromByteTable(byte[] byData, int position)
        {
            byte[] bytes = new byte[2];
            Array.Copy(byData, position, bytes, 0, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }

            return BitConverter.ToUInt16(bytes, 0);
        }
    }

}
