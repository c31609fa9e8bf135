/*
 * Writes a system information report by running msinfo32 with /nfo into a fixed folder under the
 * user's temp path, then shows the file in Explorer. Export makes sure the folder exists and
 * starts msinfo32 without waiting for it. The rest happens in the process's Exited handler, which
 * opens Explorer on success or logs the exit code, and in both cases raises ExportProcessStopped.
 * The handler passed to the constructor is that event's subscriber. If the folder cannot be
 * created or msinfo32 is not found, no process starts and the event is not raised.
 */
using System;
using log4net;
using System.Diagnostics;
using System.IO;

namespace Exodus.UMETouch.Helpers
{
    class SystemInformationExporter
    {
        private string exportDir;
        private string pathToNfoFile;
        private readonly ILog _log = LogManager.GetLogger("SystemInformationExporter");
        public event Action ExportProcessStopped;

        public SystemInformationExporter(Action exportProcessStoppedHandler)
        {
            ExportProcessStopped += exportProcessStoppedHandler;
            // Both paths are set once here, so every export from this instance targets the same
            // .nfo path.
            exportDir = Path.Combine(Path.GetTempPath(), "Zalvetor");
            pathToNfoFile = Path.Combine(exportDir, "SystemInfoExport.nfo");
        }

        public void Export()
        {
            if (EnsureNfoFolderCreated())
            {
                RunMsinfo32Proc();
            }
        }

        private void RunMsinfo32Proc()
        {
            var msinfo32Path = GetMsinfo32Path();
            _log.InfoFormat("RunMsinfo32Proc() - msinfo32 exe path: {0}", msinfo32Path);
            if (!string.IsNullOrWhiteSpace(msinfo32Path))
            {
                var msinfoproc = new Process();
                msinfoproc.StartInfo.FileName = msinfo32Path;
                // The path is quoted so that a temp path containing spaces stays one argument.
                msinfoproc.StartInfo.Arguments = string.Format("/nfo \"{0}\"", pathToNfoFile);
                _log.InfoFormat("RunMsinfo32Proc() - FileName: {0}, Arguments: {1}", msinfoproc.StartInfo.FileName, msinfoproc.StartInfo.Arguments);
                // The handler is attached and EnableRaisingEvents is set before Start, so an early
                // exit is still reported. Exited runs on a thread-pool thread, so
                // ExportProcessStopped subscribers must marshal any UI work themselves.
                msinfoproc.Exited += msinfoproc_Exited;
                msinfoproc.EnableRaisingEvents = true;
                msinfoproc.Start();
            }
        }

        void msinfoproc_Exited(object sender, EventArgs e)
        {
            var process = ((Process)sender);
            // Only exit code 0 counts as a written report.
            if (process.ExitCode == 0)
            {
                OpenDirectoryAndSelectFile(pathToNfoFile);
            }
            else
            {
                _log.ErrorFormat("MsInfo32 exit code: {0}", process.ExitCode);
            }

            process.Dispose();
            OnExportProcessStopped();
        }

        private void OnExportProcessStopped()
        {
            // The check covers the case where nothing is subscribed, for example when null was
            // passed to the constructor.
            if (ExportProcessStopped != null)
            {
                ExportProcessStopped();
            }
        }

        private void OpenDirectoryAndSelectFile(string fileName)
        {
            var explorerExe = Path.Combine(Environment.GetEnvironmentVariable("windir"), "explorer.exe");
            // Explorer's /select switch opens the containing folder with the file highlighted.
            var argsMask = "/select,{0}";
            var argsForExplorer = string.Format(argsMask, fileName);
            _log.InfoFormat("OpenDirectoryAndSelectFile() - Explorer path: {0}, argument: {1}", explorerExe, argsForExplorer);
            Process.Start(explorerExe, argsForExplorer);
        }

        private string GetMsinfo32Path()
        {
            var msinfo32PathWinXp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                                                 @"Microsoft Shared\MSInfo\msinfo32.exe");
            var msinfo32PathWin7 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "msinfo32.exe");
            _log.InfoFormat("GetMsinfo32Path() - win xp path: {0}", msinfo32PathWinXp);
            _log.InfoFormat("GetMsinfo32Path() - win 7 path: {0}", msinfo32PathWin7);

            // The System folder is checked first and Common Program Files second. An empty result
            // means neither exists, and RunMsinfo32Proc then runs nothing.
            if (File.Exists(msinfo32PathWin7))
            {
                return msinfo32PathWin7;
            }
            if (File.Exists(msinfo32PathWinXp))
            {
                return msinfo32PathWinXp;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns true if the folder exists or was created, and false after logging any exception,
        /// so Export skips msinfo32.
        /// </summary>
        private bool EnsureNfoFolderCreated()
        {
            try
            {
                var di = new DirectoryInfo(exportDir);
                // Determine whether the directory exists. 
                if (!di.Exists)
                {
                    // Create the directory it does not exist. 
                    di.Create();
                }
                return true;
            }
            catch (Exception e)
            {
                _log.Error(string.Format("EnsureNfoFolderCreated({0}) has failed.", exportDir), e);
                return false;
            }
        }
    }
}
