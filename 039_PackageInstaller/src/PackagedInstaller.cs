/*
 * Packaged installer item: install runs the extracted executable as a child process with a working
 * folder and command line from the entry XML, optionally copying it first into a folder kept on
 * the unit. Two statics shared by all instances, LogFolderPath and WithCsms, change the log
 * argument and the wait time, so they must be set before installing. A failed start, an exception
 * or a nonzero exit code yields false; nothing is propagated.
 */
using System;
using System.Xml.Linq;
using Utils;
using log4net;
using System.Diagnostics;
using System.IO;

namespace PackageInstaller
{
    public class PackagedInstaller : BasePackagedInstallableItem
    {
        private static ILog _log = LogManager.GetLogger(typeof(Installer));
        string mOnUnitUri;
        string mWorkingFolder;
        string mCommandLine;

        public static string LogFolderPath { get; set; }

        public static bool WithCsms { get; set; }

        internal PackagedInstaller(XElement entry, IPackage parent)
            : base(entry, parent)
        {
            XElement lvOnUnitElement = entry.Element("leaveOnUnit");

            // bool.Parse accepts only true or false, ignoring case and surrounding space, and
            // throws otherwise; when true, the element's path attribute names the folder the
            // executable is copied into.
            bool mLeaveToOnUnit = bool.Parse(lvOnUnitElement.Value.Trim());

            if (mLeaveToOnUnit)
            {
                mOnUnitUri = lvOnUnitElement.Attribute("path").Value.Trim();
            }
            else
            {
                mOnUnitUri = string.Empty;
            }
            _log.Info("mOnUnitUri: " + mOnUnitUri);
            
            // Both elements must exist, but an empty value leaves the process default in place.
            mWorkingFolder = entry.Element("workingFolder").Value.Trim();
            _log.Info("mWorkingFolder: " + mWorkingFolder);
            
            mCommandLine = entry.Element("commandLine").Value.Trim();
            _log.Info("mCommandLine: " + mCommandLine);

        }

        protected override bool InstallImpl(IInstallationRequestStatus installationRequestStatus)
        {
            _log.Info("Installing PackagedInstaller: " + InnerPath);

            try
            {
                using (Process installProc = new Process())
                {

                if (!string.IsNullOrEmpty(mWorkingFolder))
                {
                    installProc.StartInfo.WorkingDirectory = mWorkingFolder;
                    _log.Info("Working folder set to: " + mWorkingFolder);
                }

                if (!string.IsNullOrEmpty(mCommandLine))
                {
                    string commandLine = mCommandLine;

                    // Every occurrence of /LOG is replaced with /LOG= and a quoted path to a fixed
                    // log file inside LogFolderPath; e.g. with LogFolderPath C:\logs, /S /LOG
                    // becomes /S /LOG="C:\logs\" plus that file name.
                    if (!string.IsNullOrEmpty(LogFolderPath) )
                    {
                        //need to override the "LOG" of the exe!!
                        commandLine = commandLine.Replace("/LOG", string.Format("/LOG=\"{0}\\ExodusSetup.log\"", LogFolderPath));
                    }

                    _log.Info("PackagedInstaller. Running PackagedInstaller with params: " + commandLine);
                    installProc.StartInfo.Arguments = commandLine;
                }

                string fileToRun = string.Empty;

                // case the exe should stay in UnitUri with it's content components, 
                // then need to copy all the files in the Extracted folder
                if (!string.IsNullOrEmpty(mOnUnitUri))
                {
                    // The copy overwrites a file of the same name, and the process then runs from
                    // that copy rather than from the extraction location.
                    fileToRun = Path.Combine(mOnUnitUri, this.Name);
                    
                    File.Copy(mExtractedItem.FullName, fileToRun, true);
                    _log.InfoFormat("Extracted file {0} copied to target {1} ", mExtractedItem.FullName, fileToRun);
                }
                else
                {
                    fileToRun = mExtractedItem.FullName;
                    _log.InfoFormat("fileToRun: {0}", fileToRun);
                }

                installProc.StartInfo.FileName = fileToRun;

                // A false start is turned into an exception so the outer catch logs it and returns
                // false.
                if (!installProc.Start())
                {
                    string msgError = "PackagedInstaller.InstallImpl: intallProc.Start() failed";
                    throw new Exception(msgError);
                }

                // 4 * 60 * 60 * 1000 = 14,400,000 ms, four hours, with WithCsms; otherwise 10,000
                // ms.
                var milliseconds = (WithCsms) ? (4 * 60 * 60 * 1000) : 1000 * 10 ;//4h OR 10 sec
                // The exit code is checked only when the process ends within the wait; on timeout
                // nothing is checked and the method still returns true, with the process still
                // running, since disposing a Process object does not stop it.
                if (installProc.WaitForExit(milliseconds))
                {
                    if (WithCsms)
                    {
                        _log.Info("Wait for install ended with exit code " + installProc.ExitCode);
                    }
                    else
                    {
                        _log.Error("Wait for install ended unexpectedly with exit code " + installProc.ExitCode);
                    }
                    if(installProc.ExitCode != 0)
                    {
                        _log.Error(fileToRun + " exited with code " + installProc.ExitCode);
                        return false;
                    }
                }
                }

            }
            catch (Exception e)
            {
                string msgError = "PackagedInstaller.InstallImpl: Execution exception:" + e.ToString();
                _log.Error(msgError);
                return false;
            }

            _log.Info("Package Insatlled successfuly");
            return true;
        }
    }
}
