using System;
using System.Runtime.CompilerServices;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Extension methods that run the Action object and handles a null object internally
    /// </summary>
    public static class ActionExtension
    {
        /// <summary>
        /// Runs the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Raise(this Action action)
        {
            if (action == null) return;
            action();
        }

        /// <summary>
        /// Runs the specified action.
        /// </summary>
        /// <typeparam name="T">The type of the action argument</typeparam>
        /// <param name="action">The action.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Raise<T>(this Action<T> action, T t)
        {
            if (action == null) return;
            action(t);
        }

        /// <summary>
        /// Runs the specified action.
        /// </summary>
        /// <typeparam name="T1">The type of the first action argument</typeparam>
        /// <typeparam name="T2">The type of the second action argument</typeparam>
        /// <param name="action">The action.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Raise<T1, T2>(this Action<T1, T2> action, T1 t1, T2 t2)
        {
            if (action == null) return;
            action(t1, t2);
        }
    }
}
