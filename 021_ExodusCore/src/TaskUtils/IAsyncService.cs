using System;

namespace Exodus.Core.TaskUtils
{
    /// <summary>
    /// Runs tasks and idle-time actions
    /// </summary>
    public interface IAsyncService
    {
        void Start(Task task);

        void OnIdle(Action action);
    }
}
