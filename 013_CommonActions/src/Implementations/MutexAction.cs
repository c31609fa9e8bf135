/*
 * Runs one wrapped action while holding a shared mutex, so actions wrapped with the same mutex do
 * not overlap across threads.
 */
using System.Threading;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public class MutexAction : BuildAction
    {
        private readonly Mutex mutex;
        private readonly IBuildAction action;

        public MutexAction(Mutex mutex, IBuildAction action)
            : base(string.Format("Mutexed [{0}]", action.Name))
        {
            this.mutex = mutex;
            this.action = action;
        }

        protected override bool RunImplementation()
        {
            mutex.WaitOne();
            try
            {
                return action.Run();
            }
            finally
            {
                // The mutex is released even when the action throws.
                mutex.ReleaseMutex();
            }
        }
    }
}
