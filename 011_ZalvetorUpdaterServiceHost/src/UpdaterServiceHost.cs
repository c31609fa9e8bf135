/*
 * Wraps one updater bootstrapper in a Windows service. Start and stop requests from the service
 * controller are passed on to it, and start failures are logged instead of rethrown. A debug entry
 * runs the same start path in a console process.
 */
using System;
using System.ServiceProcess;

using Zalvetor.Updater.Common.Log;
using Zalvetor.Updater.Libary;

namespace Zalvetor.UpdaterService.Host {

    public partial class UpdaterServiceHost : ServiceBase {

        private readonly UpdaterBootstrapper _updaterBootstrapper;

        public UpdaterServiceHost() {
            InitializeComponent();
            _updaterBootstrapper = new UpdaterBootstrapper();
        }

        /// <summary>
        /// Runs OnStart without the service controller, then blocks the calling thread forever so
        /// the bootstrapper keeps running until the process is ended.
        /// </summary>
        internal void DebugStartService()
        {
            OnStart(null);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        protected override void OnStart(string[] args) {
            // Swallowing the exception means the service still reports as started even when the
            // bootstrapper failed.
            try
            {
                _updaterBootstrapper.Start();
            }
            catch (Exception ex)
            {
                ServiceLogger.Log.Error(ex);
            }
        }

        protected override void OnStop() {
            try
            {
                _updaterBootstrapper.Stop();
            }
            catch (Exception ex)
            {
                ServiceLogger.Log.Error(ex);
            }
        }
    }
}
