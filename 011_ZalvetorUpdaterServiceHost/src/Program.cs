/*
 * Entry point that allows only one host process at a time. It then either hands the updater
 * service to the service controller or runs it straight in the console when the first argument is
 * "debug". Unhandled exceptions anywhere in the process go to a handler that logs them before the
 * runtime acts on them.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Zalvetor.Updater.Common.Log;

namespace Zalvetor.UpdaterService.Host
{
    internal static class Program
    {
        /// <summary>
        ///     The main entry point for the application.
        /// </summary>
        private static void Main(string[] args) {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            // The named mutex is system-wide. createdNew is false when another process already
            // created a mutex of this name, and this instance then exits at once. Holding the
            // handle open for the process's life is what turns later instances away.
            using (Mutex keepAlive = new Mutex(true, "Zalvetor.UpdaterService.Host", out bool createdNew))
            // Mono's named mutexes are local to their process; a lock on this file turns later
            // instances away there too.
            using (FileStream lockFile = new FileStream(Path.Combine(Path.GetTempPath(), "Zalvetor.UpdaterService.Host.lock"),
                       FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    try { lockFile.Lock(0, 1); } catch (IOException) { createdNew = false; }
                    if (!createdNew)
                    {
                        ServiceLogger.Log.Debug("The Process is already running");
                        return;
                    }
                    // The comparison ignores case, so "DEBUG" or "Debug" also selects console
                    // mode. Any other first argument falls through to service mode.
                    if (args.Length > 0 && args[0].ToLower().Equals("debug"))
                    {
                        ServiceLogger.Log.Debug("Start Zalvetor.UpdaterService.Host process");
                        new UpdaterServiceHost().DebugStartService();
                        return;
                    }
                    ServiceLogger.Log.Debug("Start Zalvetor.UpdaterService.Host process");
                    ServiceBase[] servicesToRun = { new UpdaterServiceHost() };
                    // Blocks until the service stops, so the mutex stays held the whole time the
                    // service runs.
                    ServiceBase.Run(servicesToRun);
                }
                finally
                {
                    // Keeps the mutex referenced until this point, so it cannot be collected and
                    // its name freed while the service is running.
                    GC.KeepAlive(keepAlive);
                    GC.KeepAlive(lockFile);
                }
            }
        }

        /// <summary>
        /// Logs the exception, its stack trace and whether the runtime is terminating as three
        /// entries. Thrown objects that are not Exception are not logged. A failure while logging
        /// is caught and logged by its message.
        /// </summary>
        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs exceptionEventArgs) {
            try
            {
                Exception ex = exceptionEventArgs.ExceptionObject as Exception;
                if (ex != null)
                {
                    ServiceLogger.Log.Error($"Exception caught by the UnhandledExceptionEventHandler. {ex}", ex);
                    ServiceLogger.Log.Error($"Exception caught by the UnhandledExceptionEventHandler. StackTrace: {ex.StackTrace}");
                    ServiceLogger.Log.Error($"Exception caught by the UnhandledExceptionEventHandler. Runtime terminating: {exceptionEventArgs.IsTerminating}");
                    return;
                }
            }
            catch (Exception ex)
            {
                ServiceLogger.Log.ErrorFormat(ex.Message, ex.InnerException);
            }
        }
    }
}
