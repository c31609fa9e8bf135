/*
 * Opens a reported .ufd dump in the analysis tool. GotNewUfdFile searches a folder recursively for
 * a .ufd file and stores its path in ufdPath, which Launch reads later. Launch first asks a
 * running tool over a local named pipe to open the dump. If that call fails, it starts the
 * registered executable with the dump path instead. Both methods report whether the stored file
 * exists.
 */
using System.Diagnostics;
using Zalvetor.Exodus.Utilities;
using log4net;
using Common.WCF.Interfaces;
using System.ServiceModel;
using System;
using System.IO;

namespace Exodus.UMETouch.Helpers
{
    public class UfedAnalyzerLauncher : BaseLauncher
    {
        /// <summary>
        /// Keeps its previous value when a later search finds nothing, so both methods may still
        /// act on an earlier dump that still exists.
        /// </summary>
        private string ufdPath;
        private ILog log = LogManager.GetLogger("UfedAnalyzerLauncher");

        public UfedAnalyzerLauncher()
        {
            log.Info("Created UfedAnalyzerLauncher.");
        }

        public override bool GotNewUfdFile(string ufdDir)
        {
            log.InfoFormat("GotNewUfdFile() - ufdDir: {0}", ufdDir);

            var ufdName = GetUfdFileName(ufdDir);
            if (!string.IsNullOrWhiteSpace(ufdName))
            {
                // Directory.GetFiles returns full paths, and Path.Combine returns its second
                // argument when that argument is rooted, so ufdPath equals the path that was
                // found.
                ufdPath = Path.Combine(ufdDir, ufdName);
            }
            log.InfoFormat("GotNewUfdFile() - ufdPath: {0}", ufdPath);
                
            return GotNewUfdFile();
        }

        public override bool Launch()
        {
            if (GotNewUfdFile())
            {
                RunAnalyzer();
                return true;
            }
            return false;
        }

        private bool IsUfedAnalyzerInstalled()
        {
            var ufedAnalyzerUninstallKeyExists = RegistrySettings.UfedAnalyzerUninstallKeyExists;

            log.InfoFormat("IsUfedAnalyzerInstalled() - ufedAnalyzerUninstallKeyExists: {0}", ufedAnalyzerUninstallKeyExists);
            // Requires both the uninstall key flag and the folder under the user's application
            // data.
            return ufedAnalyzerUninstallKeyExists && UfedAnalyzerFolderExists();
        }

        private bool UfedAnalyzerFolderExists()
        {
            var appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                           @"Zalvetor Mobile Synchronization\Physical Analyzer");
            
            log.InfoFormat("UfedAnalyzerFolderExists() - dirpath: {0}", appDataPath);

            return Directory.Exists(appDataPath);
        }

        private void RunAnalyzer()
        {
            // The pipe call is tried first; a new process is started only when that call throws.
            if (!ConnectWithWcf())
            {
                CallProcess();
            }
        }

        private void CallProcess()
        {
            var processStartInfo = new ProcessStartInfo
                                       {
                                           FileName = GetPaExecutableFromRegistry(),
                                           Arguments = string.Format("\"{0}\" openexisting", ufdPath),
                                           UseShellExecute = false
                                       };
            log.InfoFormat("CallProcess() - processStartInfo: {0} {1}", processStartInfo.FileName, processStartInfo.Arguments);

            if (File.Exists(processStartInfo.FileName))
            {
                Process.Start(processStartInfo);
            }
        }

        private bool ConnectWithWcf()
        {
            try
            {
                // Any failure, such as no listener at the endpoint, is logged and returned as
                // false, which makes RunAnalyzer fall back to starting the process.
                using (var myChannelFactory = new ChannelFactory<IAppleDeviceDumpUtilityMessages>(new NetNamedPipeBinding(),
                                                                   new EndpointAddress("net.pipe://localhost/IAppleDeviceDumpUtilityMessages/Logical")))
                {
                    var client = myChannelFactory.CreateChannel();
                    client.OpenDumpInAnalyzer(ufdPath);
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error("ConnectWithWcf() - failed.", e);
                return false;
            }
        }

        private bool GotNewUfdFile()
        {
            return File.Exists(ufdPath);
        }

        private string GetUfdFileName(string ufdDir)
        {
            var ufdFileName = string.Empty;
            log.InfoFormat("GetUfdFileName() - ufdDir: {0}", ufdDir);
            if (!string.IsNullOrWhiteSpace(ufdDir) && Directory.Exists(ufdDir))
            {
                var ufdNames = Directory.GetFiles(ufdDir, "*.ufd", SearchOption.AllDirectories);
                if (ufdNames != null && ufdNames.Length > 0)
                {
                    // Takes the first match in the order Directory.GetFiles returns. An empty
                    // string means the folder was blank, missing or had no match.
                    ufdFileName = ufdNames[0];
                }
            }
            log.InfoFormat("GetUfdFileName() - result: {0}", ufdFileName);
            return ufdFileName;
        }
    }
}
