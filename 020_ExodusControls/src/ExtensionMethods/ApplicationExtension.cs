/*
 * Runs an action on the thread that owns a WPF dispatcher, using a blocking invoke from other
 * threads and a direct call on the owning thread. The Application and DispatcherObject overloads
 * both lead to the Dispatcher overload.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;

namespace Exodus.Controls.ExtensionMethods
{
    public static class ApplicationExtension
    {
        public static void InvokeIfRequired(this Application application, Action action)
        {
            // A null application runs the action at once on the calling thread instead of skipping
            // it.
            if (application == null)
            {
                action();
                return;
            }

            InvokeIfRequired(application.Dispatcher, action);
        }

        public static void InvokeIfRequired(this DispatcherObject dispatcherObject, Action action)
        {
            if (dispatcherObject == null)
            {
                action();
                return;
            }

            InvokeIfRequired(dispatcherObject.Dispatcher, action);
        }

        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action)
        {
            // Unlike the other two overloads, a null dispatcher or one with no thread skips the
            // action without running it.
            if (dispatcher == null)
                return;

            if (dispatcher.Thread == null)
            {
                return;
            }

            // Invoke blocks the caller until the action has finished on the dispatcher thread.
            if (dispatcher.Thread != Thread.CurrentThread)
            {
                dispatcher.Invoke(action);
                return;
            }

            action();
        }
    }
}
