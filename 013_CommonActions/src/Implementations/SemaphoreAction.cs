/*
 * Runs one wrapped action only after taking a slot from a shared semaphore. This limits how many
 * wrapped actions run at once to the number of slots.
 */
using System.Threading;
using Common.Actions.Interfaces;

namespace Common.Actions.Implementations
{
    public class SemaphoreAction : BuildAction
    {
        private readonly Semaphore semaphore;
        private readonly IBuildAction action;

        public SemaphoreAction(Semaphore semaphore, IBuildAction action)
            : base(string.Format("Semaphored [{0}]", action.Name))
        {
            this.semaphore = semaphore;
            this.action = action;
        }

        protected override bool RunImplementation()
        {
            semaphore.WaitOne();
            try
            {
                return action.Run();
            }
            finally
            {
                // The slot is returned even when the action throws.
                semaphore.Release();
            }
        }
    }
}
