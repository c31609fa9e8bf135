/*
 * Runs an external program as a build step and reports success when it exits with code zero. The
 * path is first checked for an existing file. The process then starts with no shell and no window,
 * and both redirected output streams are read asynchronously into the log line by line. An
 * optional working-directory provider sets the start folder. Exceptions are logged and returned as
 * false, and the process object is closed in every case.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Common.Actions.Implementations.RunProcess
{
    public sealed partial class RunProcessAction : BuildAction
    {
        private readonly IPathProvider _pathProvider;
        private readonly IArgsProvider _argsProvider;
        private readonly IWorkDirProvider _workDirProvider;

        public RunProcessAction(string name, IPathProvider pathProvider, IArgsProvider argsProvider, IWorkDirProvider workDirProvider)
            : base(name)
        {
            _pathProvider = pathProvider;
            _argsProvider = argsProvider;
            _workDirProvider = workDirProvider;
        }

        /// <summary>
        /// Passes null, so no working directory is set.
        /// </summary>
        public RunProcessAction(string name, IPathProvider pathProvider, IArgsProvider argsProvider)
            : this(name, pathProvider, argsProvider, null)
        {

        }

        protected override bool RunImplementation()
        {
            var path = _pathProvider.ToString();
            // Quotes are trimmed only for the existence check. For example, "tool.exe" in quotes
            // is checked as tool.exe, while FileName keeps the quotes.
            if (string.IsNullOrEmpty(path) || !File.Exists(path.Trim('\"')))
            {
                _log.ErrorFormat("File not found {0}", path);
                return false;
            }

            _log.Debug("RunProcessAction");
            _log.DebugFormat("File {0}", path);
            _log.DebugFormat("Arguments {0}", _argsProvider);

            // Redirecting the output streams requires UseShellExecute to be false.
            var runningProcess = new Process
            {
                EnableRaisingEvents = true,
                StartInfo =
                {
                    FileName = path,
                    Arguments = _argsProvider.ToString(),
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,   
                        
                }
            };

            if (_workDirProvider != null)
            {
                runningProcess.StartInfo.WorkingDirectory = _workDirProvider.ToString();
            }

            try
            {
                // Handlers are attached before BeginOutputReadLine starts delivering lines.
                runningProcess.OutputDataReceived += LogInfo;
                runningProcess.ErrorDataReceived += LogError;
                                
                runningProcess.Start();
                                                
                runningProcess.BeginOutputReadLine();
                runningProcess.BeginErrorReadLine();

                // WaitForExit with no timeout blocks until the process ends, and with async reads
                // active it also waits for both streams to finish.
                runningProcess.WaitForExit();

                runningProcess.CancelErrorRead();
                runningProcess.CancelOutputRead();

                runningProcess.ErrorDataReceived -= LogError;
                runningProcess.OutputDataReceived -= LogInfo;

                var err = runningProcess.ExitCode;
                var success = err == 0;

                if (!success)
                {
                    _log.ErrorFormat("{0} exited with code {1}", Name, err);
                            
                }

                return runningProcess.ExitCode == 0;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("{0} failed with {1}", Name, ex);
                return false;
            }
            finally
            {
                runningProcess.Close();
            }
        }

        /// <summary>
        /// Skips null or empty lines; a null Data marks the end of a stream, so nothing is logged
        /// for it.
        /// </summary>
        private static void Log(DataReceivedEventArgs e, Action<string> logAction)
        {
            var str = e.Data;
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            logAction(str);
        }
    }
}
