using System.Collections.Generic;
using System.IO;
using Nokia.NtaBlockLibrary;
using Nokia.NtaBlockLibrary.InstrumentSubBlocks;
using Xunit;

namespace Nokia.NtaBlockLibrary.Tests
{
    public class BlockSequenceTests
    {
        private static BlockSequence CreateSequence()
        {
            var sequence = new BlockSequence { Id = 7, Name = "Sensors and RF" };
            var als = new ALSCalibrateRequest();
            als.SensorCalibPoints.Add(new ALSPoint(ALScalibPointType.NominalLightLevel998Lux, 500, 4, new List<byte> { 1, 2, 3, 4 }));
            sequence.Items.Add(new BlockItem("als", als));
            var proximity = new ProximityCalibrateRequest();
            proximity.SensorCalibPoints.Add(new ProximityCalibrationPoint(ProxCalibPointType.Center, 2000, 0));
            sequence.Items.Add(new BlockItem("proximity", proximity));
            sequence.Items.Add(new BlockItem("pcl", new GsmTXPclRequest("GSM900", "TCH_LOW", GsmTxDataTypes.PseudoData, "TS0, TS3", "0", 5, 5, 5, 5, 5, 5, 5, 5),
                new List<InstrumentExtension> { new Route("RF1"), new GsmTXPvtMeasure() }));
            sequence.Items.Add(new BlockItem("tdscdma", new TdScdmaTXDbmRequest("II", "10055", "TS1, TS2", "PSK8", 3, 2, 1, 10, 11, 12, 13, 14, 15, 16)));
            sequence.Items.Add(new BlockItem("adc", new EmAdcRawMeasureRequest(EmChargeMode.ChargingOff, 100, new List<EmAdcChannelReading>())));
            return sequence;
        }

        private static string ToXml(BlockSequenceList list)
        {
            var writer = new StringWriter();
            list.Save(writer);
            return writer.ToString();
        }

        [Fact]
        public void SequenceListSavedToXmlLoadsBackEqual()
        {
            var list = new BlockSequenceList { CreateSequence() };
            string xml = ToXml(list);

            BlockSequenceList loaded = BlockSequenceList.Load(new StringReader(xml));

            Assert.Equal(xml, ToXml(loaded));
            BlockSequence sequence = loaded["Sensors and RF"];
            Assert.Equal(5, sequence.Items.Count);
            var pcl = Assert.IsType<GsmTXPclRequest>(sequence.Items[2].SubBlock);
            Assert.Equal(GsmBand.GSM900, pcl.RFBand);
            Assert.Equal(GsmTimeSlots.TS0 | GsmTimeSlots.TS3, pcl.TSActivity);
            Assert.Equal("RF1", Assert.IsType<Route>(sequence.Items[2].InstrumentationParts[0]).Name);
            var proximity = Assert.IsType<ProximityCalibrateRequest>(sequence.Items[1].SubBlock);
            Assert.Equal(ProxCalibPointType.Center, proximity.SensorCalibPoints[0].PointType);
            Assert.Equal(TdScdmaTimeSlots.TS1 | TdScdmaTimeSlots.TS2, ((TdScdmaTXDbmRequest)sequence.Items[3].SubBlock).TSActivity);
        }

        [Fact]
        public void SetChannelsReplacesChannelNamesAndKeepsNumbers()
        {
            BlockSequence sequence = (BlockSequence)CreateSequence().Clone();
            sequence.Items.Add(new BlockItem("numbered", new GsmTXAlignRequest(GsmBand.GSM1800, "512", 1, 2)));
            var table = new ChannelLookupTable();
            table.Add(GsmBand.GSM900, "TCH_LOW", 975);

            sequence.SetChannels(table);

            Assert.Equal("975", ((GsmTXPclRequest)sequence.Items[2].SubBlock).Channel);
            Assert.Equal("512", ((GsmTXAlignRequest)sequence.Items[5].SubBlock).Channel);
        }

        [Fact]
        public void SetChannelsFailsOnChannelNameMissingFromTable()
        {
            BlockSequence sequence = CreateSequence();

            Assert.Throws<KeyNotFoundException>(() => sequence.SetChannels(new ChannelLookupTable()));
        }

        [Fact]
        public void BlockResponseClonesWithItsStatus()
        {
            var response = new BlockResponse { Name = "results", Status = 3 };
            response.Items.Add(new BlockItem("adc", new EmAdcRawMeasureRequest(EmChargeMode.ChargingOff, 100, new List<EmAdcChannelReading>())));

            var clone = Assert.IsType<BlockResponse>(response.Clone());

            Assert.Equal(3, clone.Status);
            Assert.Single(clone.Items);
        }

        [Fact]
        public void StringConstructorRejectsUnknownTimeSlotText()
        {
            var error = Assert.Throws<NtaBlockException>(() =>
                new GsmTXPclRequest("GSM900", "1", GsmTxDataTypes.AllZero, "TS9", "0", 0, 0, 0, 0, 0, 0, 0, 0));
            Assert.IsAssignableFrom<System.ArgumentException>(error.InnerException);
        }

        [Fact]
        public void LteRssiRequestsFromTextKeepBandAndChannel()
        {
            var fdd = new LteRXRssiRequest("Band7", "3100", IQSelect.IQ, 0, "SF0, SF5", RFSignalPath.MainPath);
            var tdd = new LtetddRXRssiRequest("Band7", "3100", IQSelect.IQ, 0, "SF0", RFSignalPath.MainPath);
            var point = new LteRXPoint("Band7", "3100", 0, 1920, RFSignalPath.MainPath);

            Assert.Equal(new object[] { LteBand.Band7, "3100", LteBand.Band7, "3100", LteBand.Band7 }, new object[] { fdd.RFBand, fdd.Channel, tdd.RFBand, tdd.Channel, point.RFBand });
        }

    }
}
