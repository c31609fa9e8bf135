using System;
using System.IO;
using System.Linq;
using Exodus.Connector;
using Exodus.Types;
using Xunit;

namespace Exodus.Connector.Tests
{
    public class ConnectorTests
    {
        public ConnectorTests()
        {
            // The adapter board's EEPROM and the reports server of the stand-in keep their data here.
            string folder = Path.Combine(Path.GetTempPath(), "Exodus.Connector.Tests");
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("GENESIS_EEPROM", Path.Combine(folder, "eeprom"));
            Environment.SetEnvironmentVariable("GENESIS_URS_FOLDER", folder);
        }

        [Fact]
        public void FamiliesAndModelsComeFromTheShippedProductsFile()
        {
            var families = DataSource.GetFamiliesList();
            Assert.Contains(families, f => f.Name == "Nokia" && f.FamilyID == 1);
            Assert.True(DataSource.GetFamily("SIM reader").IsSimReaderFamily());
            IPhoneFamily samsung = DataSource.GetFamily("sgh");
            Assert.Equal(2, samsung.FamilyID);

            IPhoneFamily nokia = DataSource.GetFamily("Nokia");
            IPhoneModelsContainer container = DataSource.GetModelsContainer(nokia, 102, null, null, null, Side.Target, TransferType.Backup);
            IPhoneModel model = container.DefaultModel;
            Assert.Equal("Nokia N95", model.Name);
            Assert.Equal(Side.Target, model.PhoneSide);
            Assert.Equal(new[] { LinkType.USB, LinkType.Bluetooth }, model.Links.Select(l => l.LinkType).ToArray());
            Assert.Null(DataSource.GetModel(nokia, 201, null, null, null, Side.Source, TransferType.Backup));
            Assert.True(TransferManager.GetTools(null));
        }

        [Fact]
        public void StringsOfALanguageWithoutTextsFallBackToTheBaseLanguage()
        {
            int language = GenesisIni.UserInterface.LanguageId;
            try
            {
                GenesisIni.UserInterface.LanguageId = 77;
                Assert.Equal("Cancel", DataSource.GetString(StringId.Ctrls_Cancel));
                Assert.Equal("Cancel", DataSource.TranslateToLocalLanguage("Cancel", true));
                Assert.Null(DataSource.TranslateToLocalLanguage("Cancel", false));
            }
            finally
            {
                GenesisIni.UserInterface.LanguageId = language;
            }
        }

        [Fact]
        public void GenesisIniValueIsWrittenToTheFileAndReadBack()
        {
            string shop = GenesisIni.LocalShopData.ShopName;
            try
            {
                GenesisIni.LocalShopData.ShopName = "Corner shop";
                var onDisk = new IniFile("genesis.ini", null);
                Assert.True(onDisk.Load());
                Assert.Equal("Corner shop", onDisk.GetString("LocalShopData", "ShopName"));
                Assert.Equal("Corner shop", GenesisIni.LocalShopData.ShopName);
            }
            finally
            {
                GenesisIni.LocalShopData.ShopName = shop;
            }
        }

        [Fact]
        public void IniFileKeepsCommentsMatchesWithoutCaseAndReadsHexDwords()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "x.ini"), new[] { "; kept", "[Configuration]", "Mask=0x1F", "Bad=abc", "[Empty]", "Only=1" });
            var ini = new IniFile("x.ini", folder);
            Assert.True(ini.Load());
            Assert.Equal(31u, ini.GetDWORD("configuration", "MASK"));
            Assert.Equal(5u, ini.GetDWORD("Configuration", "Bad", 5));
            Assert.Equal(0u, ini.GetDWORD("Configuration", "Missing"));
            Assert.True(ini.Delete("Empty", "Only", true));
            Assert.False(ini.Delete("Empty", "Only", true));
            ini.SetDWORD("New", "Value", 7);
            Assert.True(ini.Save());
            Assert.Equal(new[] { "; kept", "[Configuration]", "Mask=0x1F", "Bad=abc", "[New]", "Value=7" }, File.ReadAllLines(Path.Combine(folder, "x.ini")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OperationWithNoPhoneConnectedFails()
        {
            var setup = new TransferSetup { TransferType = TransferType.Backup };
            Assert.False(TransferManager.InvokeReaderState(setup, null));
            Assert.False(TransferManager.InvokePhoneMaintenance(setup, null));
            Assert.NotNull(DataSource.GetStatValue(StatIndex.Operation, StatIndex.Operation_TargetPhone, StatIndex.Operation_TargetPhone_Session_StartTime));
        }

        [Fact]
        public void PendingRecordsAreUploadedToTheReportsServer()
        {
            File.Delete(Path.Combine(DataSource.IniFolder, "transactions.acc"));
            DataSource.AddXmlRecord("<Transaction Id=\"1\" />" + Environment.NewLine);
            DataSource.AddXmlRecord("<Transaction Id=\"2\">" + Environment.NewLine + "</Transaction>" + Environment.NewLine);
            Assert.Equal(2, DataSource.GetPendingTransactionsForUrs());

            DataSource.IniFile.SetString("Reports", "ServerName", "");
            Assert.Throws<TransferManager.UrsException>(() => TransferManager.InvokeSendReport(null));
            Assert.Equal(2, DataSource.GetPendingTransactionsForUrs());

            DataSource.IniFile.SetString("Reports", "ServerName", "reports.local");
            DateTime before = DateTime.Now.AddSeconds(-1);
            TransferManager.InvokePingUrs();
            TransferManager.InvokeSendReport(null);
            Assert.Equal(0, DataSource.GetPendingTransactionsForUrs());
            Assert.True(GenesisEeprom.LastUrsSuccess >= before);
        }

        [Fact]
        public void TransactionCounterIsKeptOnTheEeprom()
        {
            uint before = GenesisEeprom.TransactionCounter ?? 0;
            GenesisEeprom.IncreaseTranasctionCounter();
            Assert.Equal(before + 1, GenesisEeprom.TransactionCounter);
            GenesisEeprom.ResetCounters();
            Assert.Equal(0u, GenesisEeprom.PBCounter);
        }
    }
}
