/*
 * Measures the ambient light sensor's unit value on the phone and returns it as an unsigned
 * integer. ExecuteCore opens an NTA2 session through the injected ChiTest, registers the sensor
 * converters and sends a single measurement request. After the send and wait status checks, it
 * returns the UnitData of the first response item. Failures other than the status checks propagate
 * unwrapped, and the session is released on every path.
 */
using System;
using System.Diagnostics.CodeAnalysis;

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
    public sealed class ReadAmbientLightSensorBrightnessQuery : Query<uint>
    {
        /// <summary>
        /// Five seconds each, one for sending and one for waiting.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(5000);
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(5000);

        #region Dependencies

        /// <summary>
        /// Gets the capability contract object providing the connection to the phone.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest;

        #endregion

        protected override uint ExecuteCore()
        {
            IChiNta2 chiNta2 = null;
            try
            {
                chiNta2 = ChiNta2.CreateInstance(ChiTest.GetConnection());

                var isiConverter = new IsiConverter();
                isiConverter.AddSubblockConverters(ChiNta2SensorsConversions.INta2SensorsSubblockConverterConverters);
                isiConverter.AddResponseConverters(ChiNta2SensorsConversions.INta2SensorsResponseSubblocConverters);
                chiNta2.Initialize(isiConverter);

                // The Time value 200 is fixed here; the gravity query sends 100 in the same field
                // of its own request.
                var alsUnitMeasurementRequest = new ALSUnitMeasurementRequest
                {
                    Time = 200
                };

                var sequence = new BlockSequence();
                {
                    // Labelled with a fixed name, not with the request type name that the gravity
                    // and calibration code use.
                    var blockItem = new BlockItem("brightnessMeasurement", alsUnitMeasurementRequest);
                    sequence.Items.Add(blockItem);
                }
                
                var response = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var sendResponse = (DeviceTestErrorReason)response.Status;
                // Sending must yield TestStarted; anything else, Ok included, is raised with that
                // status as the reason.
                if (sendResponse != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(
                        sendResponse,
                        String.Format("ALSUnitMeasurementRequest(SendSequenceRequest): Not OK status received: {0}", sendResponse.ToString()));
                }

                var waitResponse = chiNta2.WaitForResults(WaitTimeout);
                // After waiting, only Ok passes; the status variable is reused so the exception
                // carries the wait status.
                if (waitResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    sendResponse = (DeviceTestErrorReason)waitResponse.Status;
                    throw new DeviceTestResponseException(sendResponse, String.Format("ALSUnitMeasurementRequest(WaitForResults): Not OK status received: {0}", sendResponse.ToString()));
                }

                // Assumes the first item of the returned sequence is the measurement response; a
                // sub-block of another type throws InvalidCastException to the caller.
                var alsUnitMeasurementResponse = (ALSUnitMeasurementResponse)((BlockSequence)waitResponse).Items[0].SubBlock;

                return alsUnitMeasurementResponse.UnitData;
            }
            finally
            {
                // Release runs after the return value has been read, and also when any step
                // throws.
                if (chiNta2 != null)
                {
                    chiNta2.Release();
                }
            }
        }
    }
}
