/*
 * Sets up log4net from log_config.xml. It first makes sure the common persistent folder exists and
 * is writable by all users. It then fills in the file paths of the application log, which is named
 * after the application type, and of the Wi-Fi manager log, and configures log4net from the
 * log4net element. WifiLogger and RootLogger expose the underlying Logger objects so their levels
 * can be read and changed, and LogLevels lists the levels offered for that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;
using log4net;
using log4net.Config;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace Exodus.Core.Configuration
{
    public class LoggingConfiguration
    {
        public static Logger WifiLogger
        {
            // The as-cast gives null if this logger is not a hierarchy Logger.
            get { return LogManager.GetLogger("WifiManager").Logger as Logger; }
        }

        /// <summary>
        /// The root logger, whose level the application log-level setting reads and sets.
        /// </summary>
        public static Logger RootLogger
        {
            get { return ((Hierarchy)LogManager.GetRepository()).Root; }
        }

        public static void ConfigureLogging(ApplicationType applicationType, bool isWifiEnabled)
        {
            var targetFolder = SharedAppData.ProgramPaths.PathCommonPersistentFolder;
            CreateFolders(targetFolder);

            var appLogFileFullname = Path.Combine(SharedAppData.ProgramPaths.PathAppLogsFolder, applicationType.FirstName() + ".log");
            var wifiManagerLogfileFullName = Path.Combine(SharedAppData.ProgramPaths.PathAppLogsFolder, "wifi_manager.log");

            var logConfigDocument = new XmlDocument();
            // The file name is relative, so it is resolved against the process's current
            // directory.
            logConfigDocument.Load("log_config.xml");
            // This is plain text replacement over the whole document: every occurrence of the two
            // placeholder words is swapped for the full paths.
            logConfigDocument.InnerXml = logConfigDocument.InnerXml.Replace("appLogPath", appLogFileFullname).Replace("wifiMgrLogPath", wifiManagerLogfileFullName);

            var configurationElement = (XmlElement) logConfigDocument.SelectSingleNode("/log4net");
            XmlConfigurator.Configure(configurationElement);
        }

        private static void CreateFolders(string bankLogFolderLocal)
        {
            try
            {
                Directory.CreateDirectory(bankLogFolderLocal);
                SecurityUtilities.AddAccessWriteToAllUsersToDirectoryAndChildren(bankLogFolderLocal);
            }
            catch (Exception e)
            {
                // Failures go to the console because log4net is not configured yet at this point;
                // configuration continues regardless.
                Console.WriteLine("Error on ConfigureLogging " + e);
            }
        }

        /// <summary>
        /// The levels offered for selection, in this order.
        /// </summary>
        public static IEnumerable<Level> LogLevels = new List<Level>
        {
            Level.Off,
            Level.All,
            Level.Debug,
            Level.Info,
            Level.Warn,
            Level.Error
        };
    }
}
