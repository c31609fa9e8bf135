/*
 * Takes one proximity measurement over an NTA2 test session and reports whether the sensor reads
 * as covered. The session is created on the injected connection, given the sensor ISI converters
 * and initialized. A single 200 ms measure request is then sent, its start status is checked and
 * the result is awaited. Whenever the session was created, it is released in the finally block.
 */
using System;
using Nokia.Antares.Query;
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
    public sealed class ReadProximitySensorCoveredQuery : Query<bool>
    {
        /// <summary>
        /// Five-second limits for sending the request and for waiting on its result.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(5000);
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(5000);

        [Dependency]
        internal IChiTest ChiTest;
        
        protected override bool ExecuteCore()
        {
	        IChiNta2 chiNta2 = null;

            try
            {
                chiNta2 = ChiNta2.CreateInstance((IChiConnection)ChiTest.GetConnection());
            
                var isiConverter = new IsiConverter();
                isiConverter.AddSubblockConverters(ChiNta2SensorsConversions.INta2SensorsSubblockConverterConverters);
                isiConverter.AddResponseConverters(ChiNta2SensorsConversions.INta2SensorsResponseSubblocConverters);

                // Start NTA engine 
                chiNta2.Initialize(isiConverter);

                var proximityUnitMeasureRequest = new ProximityUnitMeasureRequest();
                // Measurement time of 200 ms requested from the device.
                proximityUnitMeasureRequest.Time = 200; //ms
        
                var sequence = new BlockSequence();
				var proximityUnitRequestItem = new BlockItem("ProximityUnitRequest", proximityUnitMeasureRequest);
                sequence.Items.Add(proximityUnitRequestItem);

                // Send is expected to return TestStarted, and the measurement itself only arrives
                // from WaitForResults.
                var sendResponse = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var deviceTestLogicReason = (DeviceTestErrorReason)sendResponse.Status;
                if (deviceTestLogicReason != DeviceTestErrorReason.TestStarted)
                {
					throw new DeviceTestResponseException(deviceTestLogicReason, String.Format("ProximityUintMeasureRequest(SendSequenceRequest): Not OK status received: {0}", deviceTestLogicReason));
                }

                var waitResponse = chiNta2.WaitForResults(WaitTimeout);
                // Any status other than Ok from the wait is thrown as DeviceTestResponseException,
                // with that status as its reason.
                if (waitResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    deviceTestLogicReason = (DeviceTestErrorReason)waitResponse.Status;
					throw new DeviceTestResponseException(deviceTestLogicReason, String.Format("ProximityUintMeasureRequest(WaitForResults): Not OK status received: {0}", deviceTestLogicReason));
                }

                // The first item's sub-block is cast directly, so another sub-block type throws
                // InvalidCastException.
                var mesureResponse = (ProximityUnitMeasureResponse)waitResponse.Items[0].SubBlock;
                // Only a SensorStatus of exactly 1 counts as covered; 0 and every other value
                // return false.
                return (mesureResponse.SensorStatus == (byte)1);
				 
            }
            finally
            {
	            if (chiNta2 != null)
		            ((ChiNta2)chiNta2).Release();
            }
        }
    }
}
