using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Exodus.DiagnosticsClient.DiagnosticsService;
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
        public void PrefixChangeSetOfTheTargetFamilyAsksItsOpenParametersAndKeepsTheFixedOnes()
        {
            IniFile ini = DataSource.IniFile;
            ini.SetString("PrefixChange Area code", "Params", "FA");
            ini.SetString("PrefixChange Area code", "F", "05");
            ini.SetString("PrefixChange Area code", "A", "2");
            ini.SetString("PrefixChange Area code", "AMeaning", "New digit");
            ini.SetString("PrefixChange Area code", "AMaxLen", "1");
            ini.SetString("PrefixChange Samsung only", "Families", "Samsung");
            var setup = new TransferSetup { TransferType = TransferType.Backup };
            setup.Target.Model = DataSource.GetModel(DataSource.GetFamily("Nokia"), 102, null, null, null, Side.Target, TransferType.Backup);

            var prefixChange = new ExodusPrefixChange();
            prefixChange.SetPhonesInfo(setup);
            var names = new List<string>();
            prefixChange.GetChangeSetNames(names);
            Assert.Equal(new[] { "Area code" }, names);
            Assert.Equal("FA", prefixChange.GetSelectedSetParams(0));
            string meaning = null, value = null;
            int minLen = 0, maxLen = 0;
            Assert.True(prefixChange.GetParamOfSelectedSet('F', ref meaning, ref value, ref minLen, ref maxLen));
            Assert.False(prefixChange.GetParamOfSelectedSet('A', ref meaning, ref value, ref minLen, ref maxLen));
            Assert.Equal(new object[] { "New digit", "2", 0, 1 }, new object[] { meaning, value, minLen, maxLen });
            prefixChange.SetParamOfSelectedSet('A', "7");
            var info = new Dictionary<char, string>();
            prefixChange.GetPrefixChangeInfo(info);
            Assert.Equal("05", info['F']);
            Assert.Equal("7", info['A']);
        }

        [Fact]
        public void DiagnosticsActionsOnNoPhoneEndWithAConnectionError()
        {
            var phone = new CDiagnosticPhone();
            phone.Initialize(new TransferSetup(), Side.Source);
            Assert.False(phone.IsPhoneReady());
            var actions = new List<AtomicAction>
            {
                new AtomicAction { Operation = new OperationInfo { OperationCode = 690 } }
            };
            var results = new List<AtomicActionResult>();
            Assert.Equal(BPNodeResultStatusEnum.ConnectionError, phone.Execute(actions, results));
            Assert.Empty(results);
            Assert.False(phone.FinalizeNeeded());
            Assert.NotNull(phone.GetFailHelp(BPNodeResultStatusEnum.ConnectionError));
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
