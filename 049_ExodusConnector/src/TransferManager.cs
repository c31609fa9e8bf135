/*
 * Runs the phone operations of the transfer engine (read, write, restore, dump, maintenance, SIM
 * cloning, tools) for the states of Exodus.Core, keeps the statistics of the current transaction,
 * and uploads the transaction records to the reports (URS) server. An operation returns false when
 * the engine could not carry it out, as when no phone is connected.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Exodus.Types;
using GenesisEngine;
using log4net;

namespace Exodus.Connector
{
    public static class TransferManager
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(TransferManager));

        /// <summary>Format of the time values among the statistics (UTC).</summary>
        private const string StatTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";

        public class UrsException : Exception
        {
            public UrsException(string message) : base(message)
            {
            }
        }

        private static readonly SmsStatCollector _smsStatCollector = new SmsStatCollector();
        private static IPhoneModel _targetPhone;
        private static int _readRate;
        private static int _writeRate;

        public static SmsStatCollector SmsStatCollector
        {
            get { return _smsStatCollector; }
        }

        /// <summary>Help on connecting the phones, for the left and the right side.</summary>
        public static HelpProvider HelpProvider
        {
            get
            {
                string text = HelpProvider.ReadHelp("Connection") ?? string.Empty;
                return new HelpProvider(new[]
                {
                    new HelpEntry(DataSource.GetString(StringId.TimelineHelpOnTheLeft), text, null, Side.Left),
                    new HelpEntry(DataSource.GetString(StringId.TimelineHelpOnTheRight), text, null, Side.Right)
                });
            }
        }

        #region Operations

        public static bool InvokeReaderState(TransferSetup transferSetup, IUICallback ui)
        {
            return Invoke("Reader", transferSetup);
        }

        public static bool InvokeReaderState_BackupPhase(TransferSetup transferSetup, IUICallback ui)
        {
            return Invoke("Reader.Backup", transferSetup);
        }

        public static bool InvokeReaderState_RestorePhase(TransferSetup transferSetup, IUICallback ui)
        {
            return Invoke("Reader.Restore", transferSetup);
        }

        public static bool InvokeReaderState_UFED(TransferSetup transferSetup, IUICallback ui, bool reportToUrs)
        {
            return Invoke("Reader.Ufed", transferSetup);
        }

        public static bool InvokePhoneMaintenance(TransferSetup transferSetup, IUICallback ui)
        {
            return Invoke("Maintenance", transferSetup);
        }

        public static bool InvokeSimCloning(TransferSetup transferSetup, IUICallback ui, bool reportToUrs)
        {
            return Invoke("SimCloning", transferSetup);
        }

        public static bool InvokeToolExecute(TransferSetup transferSetup, IUICallback ui)
        {
            return Invoke("Tool", transferSetup);
        }

        private static bool Invoke(string operation, TransferSetup transferSetup)
        {
            SetSessionStartTime();
            EngineResult result = TransferEngine.Run(operation);
            if (result != EngineResult.Success)
            {
                _log.WarnFormat("{0} ({1}) failed: {2}", operation, transferSetup.TransferType, result);
                return false;
            }
            return true;
        }

        /// <summary>Whether device tools are available (for the given phone, or at all).</summary>
        public static bool GetTools(IPhoneModel phone)
        {
            return DataSource.ModelsOfFamily(IPhoneFamilyExtension.DEVICE_TOOLS_FAMILY_ID).Any();
        }

        /// <summary>The phone whose media the content selection is about: the target's, else the source's.</summary>
        public static IPhoneModel GetMediaPhone(TransferSetup transferSetup)
        {
            return (transferSetup.Target == null ? null : transferSetup.Target.Model)
                ?? (transferSetup.Source == null ? null : transferSetup.Source.Model);
        }

        #endregion

        #region Statistics

        /// <summary>Hands the engine the choices made so far; starts the session time if none is running.</summary>
        public static void SetStateResults(TransferSetup transferSetup)
        {
            if (DataSource.GetStatValue(StatIndex.Operation, StatIndex.Operation_TargetPhone, StatIndex.Operation_TargetPhone_Session_StartTime) == null)
                SetSessionStartTime();
        }

        private static void SetSessionStartTime()
        {
            DataSource.SetStatValue(StatIndex.Operation, StatIndex.Operation_TargetPhone, StatIndex.Operation_TargetPhone_Session_StartTime,
                DateTime.UtcNow.ToString(StatTimeFormat, CultureInfo.InvariantCulture));
        }

        public static void AddTargetPhoneInfo2Statistics(TransferSetup transferSetup)
        {
            _targetPhone = transferSetup.Target == null ? null : transferSetup.Target.Model;
        }

        public static void WriteCopyStatistics(bool success)
        {
            DataSource.SetStatValue(StatIndex.Operation, StatIndex.WRITE_RESULT, StatIndex.STATUS, success ? "1" : "0");
        }

        /// <summary>Closes the transaction with its read and write rates.</summary>
        public static void CommitTransaction(int readRate, int writeRate)
        {
            _readRate = readRate;
            _writeRate = writeRate;
        }

        /// <summary>The record of the current transaction, as XML.</summary>
        public static string GetSingleTransactionRecord(TransferSetup transferSetup)
        {
            IPhoneModel source = transferSetup.Source == null ? null : transferSetup.Source.Model;
            IPhoneModel target = _targetPhone ?? (transferSetup.Target == null ? null : transferSetup.Target.Model);
            var record = new XElement("Transaction",
                new XAttribute("Type", transferSetup.TransferType.FirstName()),
                new XAttribute("Start", DataSource.GetStatValue(StatIndex.Operation, StatIndex.Operation_TargetPhone, StatIndex.Operation_TargetPhone_Session_StartTime) ?? string.Empty),
                new XAttribute("ReadRate", _readRate),
                new XAttribute("WriteRate", _writeRate));
            if (source != null)
                record.Add(new XElement("Source", new XAttribute("Family", source.Family.Name), new XAttribute("Model", source.Name)));
            if (target != null)
                record.Add(new XElement("Target", new XAttribute("Family", target.Family.Name), new XAttribute("Model", target.Name)));
            return record.ToString();
        }

        #endregion

        #region Reports server

        public static void InvokePingUrs()
        {
            string error = ReportsServer.Ping(GenesisIni.ReportsServerName);
            if (error != null)
                throw new UrsException(error);
        }

        /// <summary>Uploads the pending transaction records (reportFile: a file of records instead, if given).</summary>
        public static void InvokeSendReport(string reportFile)
        {
            string server = GenesisIni.ReportsServerName;
            if (reportFile != null)
            {
                string error = ReportsServer.Upload(server, System.IO.File.ReadAllText(reportFile));
                if (error != null)
                    throw new UrsException(error);
            }
            else
            {
                DataSource.UploadPendingRecords(records =>
                {
                    string error = ReportsServer.Upload(server, records);
                    if (error != null)
                        throw new UrsException(error);
                    return true;
                });
            }
            GenesisEeprom.LastUrsSuccess = DateTime.Now;
        }

        #endregion
    }
}
