/*
 * Reads the accelerometer's gravity vector from a connected phone and returns it as a Coordinates
 * object. ExecuteCore opens an NTA2 session over the connection from the injected ChiTest and
 * registers the sensor converters. It then sends a one-item block sequence holding a measure
 * request, waits for the result and copies the three gravity values out of the first response
 * item. Every failure leaves as a DeviceTestResponseException, and the session is released on
 * every exit path.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Nokia.Antares.Wp8.Exception;
using Nokia.Antares.Wp8.Adaptation;
using Nokia.CareSuite.ProductAdaptation;

using Nokia.Chi.Connectivity;
using Nokia.Chi.Product.Nta2;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions;

using Nokia.NtaBlockLibrary;

namespace Nokia.Antares.Wp8.AccelerometerTest
{
    [Wp8Contract]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class ReadGravityCoordinatesQuery : Query.Query<Coordinates>
    {
        /// <summary>
        /// Bounds only the SendSequenceRequest call; WaitTimeout separately bounds WaitForResults,
        /// so the two phases together can wait up to 5 + 5 = 10 seconds on the phone.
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

        protected override Coordinates ExecuteCore()
        {
            // Declared outside the try so the finally block can release it; it stays null if
            // CreateInstance throws, and then nothing is released.
            IChiNta2 chiNta2 = null;
            try
            {
                chiNta2 = ChiNta2.CreateInstance(ChiTest.GetConnection());
                var isiConverter = new IsiConverter();
                // Only the sensor conversion sets are registered here; the audio commands register
                // the audio sets instead.
                isiConverter.AddSubblockConverters(ChiNta2SensorsConversions.INta2SensorsSubblockConverterConverters);
                isiConverter.AddResponseConverters(ChiNta2SensorsConversions.INta2SensorsResponseSubblocConverters);
                chiNta2.Initialize(isiConverter);

                var accelerometerUnitMeasureRequest = new AccelerometerUnitMeasureRequest
                {
                    Time = 100
                };

                var sequence = new BlockSequence();
                // The item is labelled with the request's type name, which here is
                // "AccelerometerUnitMeasureRequest".
                var blockItem = new BlockItem(accelerometerUnitMeasureRequest.GetType().Name, accelerometerUnitMeasureRequest);
                sequence.Items.Add(blockItem);

                var sendResponse = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var sendReason = (DeviceTestErrorReason)sendResponse.Status;
                // Sending counts as successful only with TestStarted, not Ok; any other status, Ok
                // included, is raised with that status as the exception reason.
                if (sendReason != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(sendReason, String.Format(
                        "Invalid sending response: {0}",
                        sendReason.ToString()));
                }

                var measureResponse = chiNta2.WaitForResults(WaitTimeout);
                // The wait phase uses a different success code: only Ok passes, and the failing
                // status is reused as the exception reason.
                if (measureResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    sendReason = (DeviceTestErrorReason)measureResponse.Status;
                    throw new DeviceTestResponseException(sendReason, String.Format(
                        "Invalid waiting response: {0}",
                        sendReason.ToString()));
                }

                // Takes the first item of the returned sequence as the measure response; a
                // sub-block of another type raises InvalidCastException, which the generic handler
                // below wraps.
                var responseSequence = (AccelerometerUnitMeasureResponse)((BlockSequence)measureResponse).Items[0].SubBlock;
                
                return new Coordinates()
                {
                    GravityX = responseSequence.GravityX,
                    GravityY = responseSequence.GravityY,
                    GravityZ = responseSequence.GravityZ
                };
            }
            catch (DeviceTestResponseException)
            {
                // Rethrown unchanged so the status-carrying exceptions raised above are not
                // wrapped a second time by the next handler.
                throw;
            }
            catch (System.Exception genericException)
            {
                // Any other exception, such as a failed cast, is wrapped with the query name
                // prefixed to its message and kept as the inner exception.
                throw new DeviceTestResponseException("ReadGravityCoordinatesQuery failed: " + genericException.Message, genericException);
            }
            finally
            {
                if (chiNta2 != null)
                {
                    // Runs after the return value has been built, and also on every throw.
                    chiNta2.Release();
                }
            }
        }
    }
}
