using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Nokia.NtaBlockLibrary.Tests
{
    public class RequestBlockTests
    {
        private static T RoundTrip<T>(T block)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, block);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void BinarySerializedRequestsKeepTheirFields()
        {
            var call = RoundTrip(new GsmCallInitRequest(GsmBand.GSM1800, "600", GsmCallInitRequest.CallDurationType.MS, -5120, 244, 5, 123456789));
            Assert.Equal(GsmBand.GSM1800, call.RFBand);
            Assert.Equal("600", call.BcchChannel);
            Assert.Equal(GsmCallInitRequest.CallDurationType.MS, call.CallDirection);
            Assert.Equal(123456789UL, call.IMSI);

            var cno = RoundTrip(new GpsRXCnoRequest { SampleCount = 5, IntegrationCount = 3, Time = 100 });
            Assert.Equal(new object[] { (byte)5, (byte)3, (ushort)100 }, new object[] { cno.SampleCount, cno.IntegrationCount, cno.Time });

            var trigger = RoundTrip(new GpsRXTriggerRequest { SampleCount = 7, IntegrationCount = 2, Timeout = 50 });
            Assert.Equal(new object[] { (byte)7, (byte)2, (ushort)50 }, new object[] { trigger.SampleCount, trigger.IntegrationCount, trigger.Timeout });

            var loop = RoundTrip(new FMRadioRXAudioLoopRequest(FMRadioRFSource.Internal, 98500, 100, 5, 2, FMRadioMode.Stereo));
            Assert.Equal(new object[] { FMRadioRFSource.Internal, 98500u, FMRadioMode.Stereo }, new object[] { loop.RfSource, loop.Frequency, loop.FM_Mode });

            var adc = RoundTrip(new EmAdcTriggerRequest(EmAdcLogicalChannel.VBAT, EmChargeMode.ChargingOff, -3700, 500));
            Assert.Equal(new object[] { EmAdcLogicalChannel.VBAT, EmChargeMode.ChargingOff, -3700, (ushort)500 }, new object[] { adc.LogicalChannel, adc.ChargeMode, adc.TriggerLevel, adc.Timeout });

            var rxAlign = RoundTrip(new GsmRXAlignRequest(GsmBand.GSM900, "62", 13, 7) { RFSignalPath = RFSignalPath.DiversityPath, ExpectedLevel = -256 });
            Assert.Equal(new object[] { GsmBand.GSM900, "62", (ushort)13, (ushort)7, RFSignalPath.DiversityPath, (short)-256 }, new object[] { rxAlign.RFBand, rxAlign.Channel, rxAlign.Duration, rxAlign.ConfigPattern, rxAlign.RFSignalPath, rxAlign.ExpectedLevel });

            var txAlign = RoundTrip(new GsmTXAlignRequest(GsmBand.GSM1800, "512", 1, 2));
            Assert.Equal(new object[] { GsmBand.GSM1800, "512", (ushort)1, (ushort)2 }, new object[] { txAlign.RFBand, txAlign.Channel, txAlign.Duration, txAlign.ConfigPattern });

            var gsmCall = RoundTrip(new GsmCallRequest(GsmBand.GSM1800, "600", GsmModulation.PSK8, GsmChannelCodingEnum.MCS9, 5, -5120));
            Assert.Equal(new object[] { GsmBand.GSM1800, "600", GsmModulation.PSK8, GsmChannelCodingEnum.MCS9, (ushort)5, (short)-5120 }, new object[] { gsmCall.RFBand, gsmCall.TrafficChannel, gsmCall.Modulation, gsmCall.ChannelCoding, gsmCall.TXPowerControlLevel, gsmCall.RxDownlinkLevel });

            var tdRssi = RoundTrip(new TdScdmaRXRssiRequest(TdScdmaBand.II, "10055", IQSelect.Q, TdScdmaTimeSlots.TS1, -512, RFSignalPath.DiversityPath));
            Assert.Equal(new object[] { TdScdmaBand.II, "10055", IQSelect.Q, TdScdmaTimeSlots.TS1, (short)-512, RFSignalPath.DiversityPath }, new object[] { tdRssi.RFBand, tdRssi.Channel, tdRssi.IQSelect, tdRssi.TSActivity, tdRssi.ExpectedLevel, tdRssi.RFSignalPath });
        }

        [Fact]
        public void TimesInMillisecondsFollowTheirUnits()
        {
            // GSM frames of 60/13 ms; LTE sub frames of 1 ms; TD-SCDMA 1/256 chips at 1.28 Mcps; LTE samples at 1.92 MHz.
            Assert.Equal(60.0, new GsmRXAlignRequest(GsmBand.GSM900, "1", 13, 0).GetTimeInMilliseconds(), 9);
            Assert.Equal(5.0, new LteRXAlignRequest(LteBand.Band1, "300", 5, 0).GetTimeInMilliseconds(), 9);
            Assert.Equal(10.0, new LtetddRXAlignRequest(LteBand.Band38, "38000", RFSignalPath.MainPath, 0, 10, 0).GetTimeInMilliseconds(), 9);
            Assert.Equal(1.0, new TdScdmaRXPoint("I", "10055", 0, 256 * 1280, RFSignalPath.MainPath).GetTimeInMilliseconds(), 9);
            Assert.Equal(1.0, new LteRXPoint(LteBand.Band7, "3100", 0, 1920, RFSignalPath.MainPath).GetTimeInMilliseconds(), 9);
        }

        [Fact]
        public void TdScdmaTXDbmResponseKeepsStatusAndInfoBesideBandAndChannel()
        {
            var response = new TdScdmaTXDbmResponse(2, 5, TdScdmaBand.II, 10055);

            Assert.Equal(new object[] { 2, 5, TdScdmaBand.II, (ushort)10055 }, new object[] { response.Status, response.Info, response.RFBand, response.Channel });
        }

        [Fact]
        public void StringConstructorsWrapModulationTextThatIsNoNumber()
        {
            Assert.Throws<NtaBlockException>(() =>
                new GsmTXPclRequest("GSM900", "1", GsmTxDataTypes.AllZero, "TS0", "GMSK", 0, 0, 0, 0, 0, 0, 0, 0));
            var dac = new ushort[1];
            Assert.Throws<NtaBlockException>(() =>
                new GsmTXDacRequest("GSM900", "1", "TS0", "70000", GsmTxDataTypes.AllZero, 1, dac, dac, dac, dac, dac, dac, dac, dac, 1));
        }
    }
}
