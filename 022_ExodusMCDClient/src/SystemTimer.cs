/*
 * Runs a callback from a Windows waitable timer on its own background thread. Start creates the
 * thread, which creates the timer and an auto-reset event, arms the timer and then waits on both.
 * After each wake the thread calls OnTimerComplete unless stopped, and it leaves after one round
 * when the period is zero. Stop sets the flag and signals the event to break the wait. It then
 * gives the thread one second to close its handles before aborting it.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Exodus.MCDClient
{
    public class SystemTimer
    {
        public TimerCompleteDelegate OnTimerComplete;

        /// <summary>
        /// Due time in 100-nanosecond units as SetWaitableTimer expects it: a positive value is an
        /// absolute UTC FILETIME, a negative value is relative to now.
        /// </summary>
        private long _dueTime;
        /// <summary>
        /// Period in milliseconds; 0 makes the timer fire once and ends the loop after the first
        /// wake.
        /// </summary>
        private int _period;
        private Thread _thread;
        /// <summary>
        /// Slot 0 holds the timer and slot 1 holds the stop event; WaitForMultipleObjects returns
        /// when either one is signalled.
        /// </summary>
        private IntPtr[] _waitHandles = new IntPtr[2];
        private bool _stop = false;
        private String _name = "";

        #region Win32API
        [DllImport("kernel32.dll")]
        static extern IntPtr CreateWaitableTimer(IntPtr lpTimerAttributes, bool bManualReset, string lpTimerName);

        [DllImport("kernel32.dll")]
        static extern bool SetWaitableTimer(IntPtr hTimer, [In] ref long pDueTime, int lPeriod, IntPtr pfnCompletionRoutine, IntPtr lpArgToCompletionRoutine, bool fResume);

        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hTimer);

        [DllImport("kernel32.dll")]
        static extern UInt32 WaitForMultipleObjects(UInt32 nCount, IntPtr[] lpHandles, bool bWaitAll, UInt32 dwMilliseconds);

        [DllImport("kernel32.dll")]
        static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("kernel32.dll")]
        static extern bool SetEvent(IntPtr hEvent);
        #endregion

        public SystemTimer(long dueTime, int period, String name)
        {
            _dueTime = dueTime;
            _period = period;
            _name = name;
        }

        public void Start()
        {
            _thread = new Thread(() =>
            {
                // With a non-empty name this opens an existing timer of the same name, if there is
                // one.
                _waitHandles[0] = CreateWaitableTimer(IntPtr.Zero, false, _name);
                _waitHandles[1] = CreateEvent(IntPtr.Zero, false, false, string.Empty);
                // fResume set to true asks Windows to wake the machine from a suspended power
                // state when the timer fires.
                SetWaitableTimer(_waitHandles[0], ref _dueTime, _period, IntPtr.Zero, IntPtr.Zero, true);

                while (!_stop)
                {
                    // UInt32.MaxValue equals INFINITE, so only the timer or the stop event ends
                    // the wait.
                    var TIMEOUT = UInt32.MaxValue; // wait infinetely
                    WaitForMultipleObjects(2, _waitHandles, false, TIMEOUT);

                    // A local copy means the null check and the call use the same delegate even if
                    // the field changes.
                    var timerFire = OnTimerComplete;

                    if (!_stop && timerFire != null)
                        timerFire();

                    if (_period == 0)
                        break;
                }

                CloseHandle(_waitHandles[0]);
                CloseHandle(_waitHandles[1]);
                // The null tells Stop that the handles are closed and that there is no event left
                // to signal.
                _waitHandles = null;
            });

            _thread.Name = _name + " Thread";
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void Stop()
        {
            if (_thread != null)
            {
                _stop = true;
                // The thread may set the field to null at any time, so the array is read once into
                // a local.
                var waitHandles = _waitHandles;
                if (waitHandles != null)
                    SetEvent(waitHandles[1]);

                if (!_thread.Join(1000))
                {
                    _thread.Abort();
                }
            }
        }
        public delegate void TimerCompleteDelegate();
    }
}
