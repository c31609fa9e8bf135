using System;

namespace Exodus.Core.TaskUtils
{
    /// <summary>
    /// Work for a background thread: the work gets a publisher that runs an action on the UI's
    /// context; then onCompleted runs there, or onError with the exception the work threw.
    /// </summary>
    public class Task
    {
        public Task(Action<Action<Action>> work, Action onCompleted, Action<Exception> onError)
        {
            Work = work;
            OnCompleted = onCompleted;
            OnError = onError;
        }

        public Action<Action<Action>> Work { get; private set; }

        public Action OnCompleted { get; private set; }

        public Action<Exception> OnError { get; private set; }
    }
}
