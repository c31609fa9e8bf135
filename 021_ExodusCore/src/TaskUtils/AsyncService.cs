using System;
using System.Threading;
using Exodus.Core.TaskUtils;
using log4net;

namespace Exodus.Core
{
    /// <summary>
    /// Runs tasks on background threads and posts their progress, completion and errors to the
    /// synchronization context that the getter returns (the UI thread's, once the window exists).
    /// With no context yet, those callbacks run on the task's own thread.
    /// </summary>
    public class AsyncService : IAsyncService
    {
        private readonly Func<SynchronizationContext> _contextGetter;
        private readonly ILog _log;

        public AsyncService(Func<SynchronizationContext> contextGetter, ILog log)
        {
            _contextGetter = contextGetter;
            _log = log;
        }

        public void Start(Task task)
        {
            var thread = new Thread(() => Run(task)) { IsBackground = true, Name = "AsyncService task" };
            thread.Start();
        }

        public void OnIdle(Action action)
        {
            Post(action);
        }

        private void Run(Task task)
        {
            try
            {
                task.Work(Send);
            }
            catch (Exception ex)
            {
                _log.Error("Task failed", ex);
                if (task.OnError != null)
                {
                    Post(() => task.OnError(ex));
                }
                return;
            }
            if (task.OnCompleted != null)
            {
                Post(task.OnCompleted);
            }
        }

        private void Send(Action action)
        {
            SynchronizationContext context = _contextGetter();
            if (context == null)
            {
                action();
            }
            else
            {
                context.Send(_ => action(), null);
            }
        }

        private void Post(Action action)
        {
            SynchronizationContext context = _contextGetter();
            if (context == null)
            {
                RunLogged(action);
            }
            else
            {
                context.Post(_ => RunLogged(action), null);
            }
        }

        private void RunLogged(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _log.Error("Task callback failed", ex);
            }
        }
    }
}
