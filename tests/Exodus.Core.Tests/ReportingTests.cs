using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Exodus.Connector;
using Exodus.Core.Properties;
using Exodus.Core.Reporting.Records;
using Exodus.Core.States;
using Exodus.Types;
using Xunit;

namespace Exodus.Core.Tests
{
    /// <summary>
    /// A transaction that ends on the wipe decision page is reported as the page does it
    /// (StateWipeDecisions.CancelTransactionAndGoHome): its record goes to the file of records that wait for the reports server.
    /// </summary>
    public class ReportingTests
    {
        [Fact]
        public void CancelledWipe_WritesItsXmlRecord_AndGoesHome()
        {
            var machine = StateMachineTests.StartMachine();
            var home = StateMachineTests.StartToHomePage(machine);
            string pendingRecords = Path.Combine(DataSource.IniFolder, "transactions.acc");
            File.Delete(pendingRecords);

            // The licence-free transfer type runs the wipe flow behind the licence check.
            Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.OK,
                home.SelectTransferType(StateSelectTransferTypeTriggersUme.Wipe, TransferType.Logs, "agent-7"));
            StateMachineTests.SelectFirstDevice(machine);
            var decisions = Assert.IsType<StateWipeDecisions>(machine.CurrentState);
            IPhoneModel model = decisions.Context.TransferSetup.Source.Model;

            decisions.CancelTransactionAndGoHome(TransactionStatus.UserCancelled);

            var record = XElement.Parse("<Records>" + File.ReadAllText(pendingRecords) + "</Records>").Elements().Single();
            Assert.Equal("transaction", record.Name.LocalName);
            Assert.Equal(((int)StatTransactionType.DeleteData).ToString(), (string)record.Element("TransactionTypeID"));
            Assert.Equal("8", (string)record.Element("TransactionStatus"));
            Assert.Equal(model.AutoPk.ToString(), (string)record.Element("SourcePhoneModelID"));
            Assert.Equal(model.Name, (string)record.Element("SourcePhoneModelName"));
            Assert.Equal("agent-7", (string)record.Element("StoreAgentCode"));
            Assert.Equal(DeviceIdProvider.Instance.AsString, (string)record.Element("UmeSerialNumber"));
            Assert.Same(home, machine.CurrentState);
        }

        [Fact]
        public void HomePageUploadAnswer_SendsThePendingRecordsToTheReportsServer()
        {
            // A unit that reports to a statistics server, and whose reports server genesis.ini names.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Environment.SetEnvironmentVariable("GENESIS_URS_FOLDER", folder);
            Environment.SetEnvironmentVariable("GENESIS_EEPROM", Path.Combine(folder, "eeprom"));
            object statisticsServer = Settings.Default["StatisticsServerName"];
            Settings.Default["StatisticsServerName"] = "http://localhost/statistics";
            DataSource.IniFile.SetString("Reports", "ServerName", "localhost");
            try
            {
                var machine = StateMachineTests.StartMachine();
                var home = StateMachineTests.StartToHomePage(machine);
                string pendingRecords = Path.Combine(DataSource.IniFolder, "transactions.acc");
                File.Delete(pendingRecords);
                DataSource.AddXmlRecord("<transaction><TransactionStatus>8</TransactionStatus></transaction>");

                // The home page's answer to its "upload the reports now?" dialog (PageSelectTransferTypeBase).
                home.UserWantsToUpdateUrs();
                StateMachineTests.WaitWhile(() => UrsUpdater.Instance.InProgress);

                Assert.Equal(0, DataSource.GetPendingTransactionsForUrs());
                var record = XElement.Parse("<Records>" + File.ReadAllText(Path.Combine(folder, "ReportsServer.xml")) + "</Records>").Elements().Single();
                Assert.Equal("8", (string)record.Element("TransactionStatus"));
            }
            finally
            {
                DataSource.IniFile.Delete("Reports", "ServerName", true);
                Settings.Default["StatisticsServerName"] = statisticsServer;
                Settings.Features = new Features.AppFeatures();
            }
        }
    }
}
