/*
 * Guards against a second copy of the main program, and of the iOS extraction programs, through
 * named mutexes in the machine-wide namespace. CanExodusRun takes the main program's mutex; when
 * another copy holds it, ExodusBringToFrontRequired is set so that the new copy raises the old one
 * and exits. While an iOS program runs, the main program refuses to start. The last state created
 * is ApplicationState.Instance, which also carries the program's execution state and whether it is
 * closing.
 */
using System;
using System.Threading;

namespace Zalvetor.Exodus.Utilities
{
    public enum ApplicationExecutionState
    {
        NotRunning,
        Running,
    }

    public class ApplicationState : IDisposable
    {
        public const string ExodusMutexName = @"Global\Zalvetor.Exodus.Running";
        public const string IosLogicalMutexName = @"Global\Zalvetor.IosLogical.Running";
        public const string IosPhysicalMutexName = @"Global\Zalvetor.IosPhysical.Running";

        private Mutex _exodusMutex;

        public class ExodusAlreayRunningException : ApplicationException
        {
            public ExodusAlreayRunningException() : base("Another instance of the application is running.") { }
        }

        public class IosLogicalAlreayRunningException : ApplicationException
        {
            public IosLogicalAlreayRunningException() : base("The iOS logical extraction application is running.") { }
        }

        public class IosPhysicalAlreayRunningException : ApplicationException
        {
            public IosPhysicalAlreayRunningException() : base("The iOS physical extraction application is running.") { }
        }

        public ApplicationState()
        {
            Instance = this;
        }

        public static ApplicationState Instance { get; private set; }

        public ApplicationExecutionState ExecutionState { get; set; }

        public bool AboutToClose { get; set; }

        public bool ExodusBringToFrontRequired { get; private set; }

        /// <summary>
        /// Throws when an iOS extraction program runs, or when this state already failed to take
        /// the mutex; sets ExodusBringToFrontRequired when another copy runs.
        /// </summary>
        public void CanExodusRun()
        {
            if (MutexExists(IosLogicalMutexName))
                throw new IosLogicalAlreayRunningException();
            if (MutexExists(IosPhysicalMutexName))
                throw new IosPhysicalAlreayRunningException();
            if (_exodusMutex != null)
                return;

            bool createdNew;
            var mutex = new Mutex(true, ExodusMutexName, out createdNew);
            if (createdNew)
            {
                _exodusMutex = mutex;
                ExecutionState = ApplicationExecutionState.Running;
            }
            else
            {
                mutex.Dispose();
                ExodusBringToFrontRequired = true;
            }
        }

        public bool IsExodusRunning()
        {
            return _exodusMutex != null || MutexExists(ExodusMutexName);
        }

        public void Dispose()
        {
            if (_exodusMutex != null)
            {
                _exodusMutex.ReleaseMutex();
                _exodusMutex.Dispose();
                _exodusMutex = null;
            }
            ExecutionState = ApplicationExecutionState.NotRunning;
        }

        private static bool MutexExists(string name)
        {
            Mutex mutex;
            if (!Mutex.TryOpenExisting(name, out mutex))
                return false;
            mutex.Dispose();
            return true;
        }
    }
}
