/*
 * Reads raw proximity measurement bytes from the device over an NTA2 test session and returns them
 * read-only. The session is created on the injected connection, given the sensor converters and
 * initialized. It then sends a single raw measure request with a 2000 ms time. The send must
 * report TestStarted and the wait must report Ok, after which the first response item is taken.
 * Once the session is created, it is released in the finally block.
 */
using System;
using System.Collections.ObjectModel;
using Nokia.Antares.Query;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi.Product.Nta2;
using Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.NtaBlockLibrary;
using Nokia.Chi.Connectivity;
using System.Collections.Generic;

namespace Nokia.Antares.Wp8.ProximityTest
{
    [Wp8Contract]
    public sealed class ReadProximitySensorRawDataQuery : Query<ReadOnlyCollection<byte>>
    {
        /// <summary>
        /// Five-second send and wait limits. The 2000 ms measurement time set below is shorter than
        /// the wait limit.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(5000);
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(5000);

        [Dependency]
        internal IChiTest ChiTest;

        protected override ReadOnlyCollection<byte> ExecuteCore()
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

                var proximityUnitMeasureRequest = new ProximityRawMeasureRequest();
                proximityUnitMeasureRequest.Time = 2000; //ms

                var sequence = new BlockSequence();
                var proximityUnitRequestItem = new BlockItem("ProximityRawRequest", proximityUnitMeasureRequest);
                sequence.Items.Add(proximityUnitRequestItem);

                var sendResponse = chiNta2.SendSequenceRequest(sequence, SendTimeout);
                var deviceTestLogicReason = (DeviceTestErrorReason)sendResponse.Status;
                if (deviceTestLogicReason != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(deviceTestLogicReason,
                        String.Format("ProximityRawMeasureRequest(SendSequenceRequest): Not OK status received: {0}",
                            deviceTestLogicReason));
                }

                // Any status other than Ok here is thrown with that status as the reason, so no
                // partial data is returned.
                var waitResponse = chiNta2.WaitForResults(WaitTimeout);
                if (waitResponse.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    deviceTestLogicReason = (DeviceTestErrorReason)waitResponse.Status;
                    throw new DeviceTestResponseException(deviceTestLogicReason,
                        String.Format("ProximityRawMeasureRequest(WaitForResults): Not OK status received: {0}",
                            deviceTestLogicReason));
                }

                // The first item's sub-block is cast directly, so another sub-block type throws
                // InvalidCastException.
                var mesureResponse = (ProximityRawMeasureResponse) waitResponse.Items[0].SubBlock;
                List<byte> result = mesureResponse.RawData;
                // Reverses the list returned by RawData in place, so bytes 01 02 03 come back as
                // 03 02 01.
                result.Reverse();

                // AsReadOnly wraps the same reversed list, so callers cannot modify it through the
                // returned collection.
                return result.AsReadOnly();
            }
            finally
            {
                if (chiNta2 != null)
                    ((ChiNta2)chiNta2).Release();
            }
        }
    }
}
