/*
 * Appends each record's XML text plus a newline to the acc file through DataSource, then
 * increments the transaction counter through GenesisEeprom.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace Exodus.Core.Reporting.Reporters
{
    public class AccFileReporter : IReporter
    {
        private static readonly log4net.ILog __log = log4net.LogManager.GetLogger("AccFileReporter");
        public bool Report(XElement record)
        {
            __log.Debug("Writing to acc file..." + record);
            Connector.DataSource.AddXmlRecord(string.Concat(record, Environment.NewLine));
            Connector.GenesisEeprom.IncreaseTranasctionCounter();
            // True is returned whenever both calls return, and failures surface only as
            // exceptions.
            return true;
        }
    }
}
