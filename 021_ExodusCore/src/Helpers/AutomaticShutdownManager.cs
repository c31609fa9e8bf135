using System;
using System.Diagnostics;
using System.Threading;
using Exodus.Core.Update.API;
using log4net;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Counts the time the unit waits unused on its home or finished page. When the time runs out
    /// ShutdownTimeoutExpired is raised (the UI asks the user, then calls Shutdown or Start again);
    /// leaving the page or starting an update download stops the count.
    /// </summary>
    public static class AutomaticShutdownManager
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(AutomaticShutdownManager));

        private static readonly TimeSpan ShutdownTimeout = TimeSpan.FromHours(1);

        private static readonly object _lock = new object();
        private static Timer _timer;

        public static event EventHandler ShutdownTimeoutExpired;

        /// <summary>
        /// While this watcher is querying the update server, the shutdown waits for another period.
        /// </summary>
        public static IWebUpdateWatcher WebUpdateWatcher { get; set; }

        public static void Start()
        {
            lock (_lock)
            {
                StopTimer();
                _timer = new Timer(OnTimeout, null, ShutdownTimeout, Timeout.InfiniteTimeSpan);
            }
        }

        public static void Stop()
        {
            lock (_lock)
            {
                StopTimer();
            }
        }

        /// <summary>
        /// Shuts the computer down (Windows only).
        /// </summary>
        public static void Shutdown()
        {
            _log.Info("Automatic shutdown");
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                _log.Warn("Automatic shutdown is done on Windows only");
                return;
            }
            Process.Start(new ProcessStartInfo("shutdown", "/s /t 0") { CreateNoWindow = true, UseShellExecute = false });
        }

        private static void OnTimeout(object state)
        {
            IWebUpdateWatcher watcher = WebUpdateWatcher;
            if (watcher != null && watcher.QueryingNewVersion)
            {
                Start();
                return;
            }
            lock (_lock)
            {
                StopTimer();
            }
            EventHandler handler = ShutdownTimeoutExpired;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        private static void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
