/*
 * Reads one raw ADC value for the battery-current channel. It opens an NTA2 interface on the
 * shared test connection, registers the EM converters, sends one raw-measure request, waits for
 * the result and returns the first reading, releasing the interface in every case.
 */
using System;
using System.Collections.Generic;
using Nokia.Antares.Wp8.Exception;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi.Product.Nta2;
using Nokia.Chi.Product.Nta2.Nokia.IsiAdaptation.Conversions;
using Nokia.Chi.Product.Nta2.Nokia.Nta2.IsiAdaptation.Converter;
using Nokia.NtaBlockLibrary;

namespace Nokia.Antares.Wp8.CurrentMeasurement
{
    /// <summary>
    /// Query to read the raw ADC value of the battery current.
    /// </summary>
    [Wp8Contract]
    public sealed class ReadBatteryUsageRawValueQuery : Query.Query<int>
    {
        /// <summary>
        /// Timeout for SendSequenceRequest; WaitTimeout below bounds WaitForResults.
        /// </summary>
        private static readonly TimeSpan SendTimeout = TimeSpan.FromMilliseconds(1000);

        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// Instance of chitest.
        /// </summary>
        [Dependency]
        internal IChiTest ChiTest = null;

        protected override int ExecuteCore()
        {
            IChiNta2 chi = null;
            try
            {
                chi = ChiNta2.CreateInstance(ChiTest.GetConnection());

                // Both converter sets are registered before the converter is handed to Initialize.
                var converter = new IsiConverter();
                converter.AddSubblockConverters(ChiNta2EMConversions.INta2EMSubblockConverterConverters);
                converter.AddResponseConverters(ChiNta2EMConversions.INta2EMResponseSubblocConverters);
                chi.Initialize(converter);

                var request = new EmAdcRawMeasureRequest();
                request.ChargeMode = default(EmChargeMode);
                request.Time = 1000;

                // Only one channel is requested, with NumOfAverages 10, so only the first reading
                // is returned below.
                var readings = new List<EmAdcChannelReading>();
                readings.Add(new EmAdcChannelReading
                {
                    ADCLogicalChannel = EmAdcLogicalChannel.BatteryCurrent,
                    NumOfAverages = 10
                });
                request.AdcChannelReadings = readings;

                var sequence = new BlockSequence();
                // The request is sent as the only item of a block sequence under the name
                // BbEmAdcRawMeasureRequest.
                sequence.Items.Add(new BlockItem("BbEmAdcRawMeasureRequest", request));

                var sendResponse = chi.SendSequenceRequest(sequence, SendTimeout);
                var status = (DeviceTestErrorReason)sendResponse.Status;
                // The send step must report TestStarted; any other status becomes a
                // DeviceTestResponseException carrying that status.
                if (status != DeviceTestErrorReason.TestStarted)
                {
                    throw new DeviceTestResponseException(status, string.Format("BbEmAdcRawMeasure(SendSequenceRequest): Not OK status received: {0}", status.ToString()));
                }

                var results = chi.WaitForResults(WaitTimeout);
                // The results step, unlike the send step, must report Ok.
                if (results.Status != (uint)DeviceTestErrorReason.Ok)
                {
                    status = (DeviceTestErrorReason)results.Status;
                    throw new DeviceTestResponseException(status, string.Format("BbEmAdcRawMeasure(WaitForResults): Not OK status received: {0}", status.ToString()));
                }

                // The results are cast to a block sequence, and its first item's subblock to the
                // raw-measure response.
                var response = (EmAdcRawMeasureResponse)((BlockSequence)results).Items[0].SubBlock;
                return response.AdcReadings[0].AdcResult;
            }
            finally
            {
                // Release is reached through the concrete ChiNta2 type and runs on success and on
                // failure once an instance exists.
                if (chi != null)
                {
                    ((ChiNta2)chi).Release();
                }
            }
        }
    }
}
