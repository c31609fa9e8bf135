using System;
using System.Runtime.InteropServices;
using System.Threading;
using Exodus.Core.Update.API;
using log4net;

namespace Exodus.Core.IdleTimeDetection
{
    /// <summary>
    /// Detects when a forced update may take the unit: forced updates are enabled, the state machine
    /// waits on its first page, nobody has touched the system for the idle period and, where the
    /// update is limited to a time window, the clock is inside it.
    /// </summary>
    public class IdleTimeDetector : IWindowedIdleTimeDetector
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(IdleTimeDetector));

        private static readonly TimeSpan IdlePeriod = TimeSpan.FromMinutes(10);
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The night hours in which a limited forced update may run.
        /// </summary>
        private static readonly TimeSpan WindowStart = TimeSpan.FromHours(0);
        private static readonly TimeSpan WindowEnd = TimeSpan.FromHours(6);

        private readonly IStateMachine _stateMachine;
        private readonly IWebUpdateWatcher _webUpdateWatcher;
        private readonly object _lock = new object();
        private Timer _timer;

        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        public IdleTimeDetector(IStateMachine stateMachine, IWebUpdateWatcher webUpdateWatcher)
        {
            _stateMachine = stateMachine;
            _webUpdateWatcher = webUpdateWatcher;
        }

        public event EventHandler<IdleTimeEventArgs> IdleTimeDetected;

        public bool IsInWindow
        {
            get
            {
                if (!_webUpdateWatcher.LimitForcedUpdateToTimeWindow)
                {
                    return true;
                }
                TimeSpan now = DateTime.Now.TimeOfDay;
                return now >= WindowStart && now < WindowEnd;
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                if (_timer == null && _webUpdateWatcher.ForcedUpdateEnabled)
                {
                    _timer = new Timer(Poll, null, PollInterval, PollInterval);
                }
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        public bool IsIdle()
        {
            return _stateMachine.IsInStateOfFirstPage() && IsInWindow && GetSystemIdleTime() >= IdlePeriod;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Poll(object state)
        {
            try
            {
                if (IsIdle())
                {
                    var handler = IdleTimeDetected;
                    if (handler != null)
                    {
                        handler(this, new IdleTimeEventArgs(GetSystemIdleTime()));
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("Idle time check failed", ex);
            }
        }

        /// <summary>
        /// Time since the last keyboard or mouse input; zero where Windows can't tell (so never idle).
        /// </summary>
        private static TimeSpan GetSystemIdleTime()
        {
            try
            {
                var info = new LASTINPUTINFO { cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO)) };
                if (!GetLastInputInfo(ref info))
                {
                    return TimeSpan.Zero;
                }
                return TimeSpan.FromMilliseconds(unchecked((uint)Environment.TickCount - info.dwTime));
            }
            catch (Exception)
            {
                return TimeSpan.Zero;
            }
        }
    }
}
