/*
 * Gives any sequence an eager per-element action that hands the same sequence back for chaining.
 * Gives any value a way to run an action on it that returns the thrown exception, or null, instead
 * of letting the exception propagate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using log4net;
using System.Xml.Linq;

namespace Utilities.DorveTo
{
    public static class Extensions
    {
        /// <summary>
        /// Executes an action that acts upon each of the elements in the specified
        /// enumerable (list, array, etc..).
        /// </summary>
        /// <typeparam name="T">The type param of the <see cref="IEnumerable"/> to be executed upon.</typeparam>
        /// <param name="collection">The collection that is to be enumerated.</param>
        /// <param name="action">The action to execute for each element.</param>
        /// <returns>The collection input.</returns>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // The loop runs at once, so a lazy sequence is enumerated here and again by any caller
            // that reads the returned value. A null collection throws NullReferenceException.
            foreach (var t in collection)
            {
                action(t);
            }

            return collection;
        }



        /// <summary>
        /// The <paramref name="action"/> <see cref="Action"/> is executed within a <see langword="try"/>/<see langword="catch"/> block.
        /// This catches any exceptions that occur and returns them.
        /// </summary>
        /// <param name="o">The object to run the <paramref name="action"/> on.</param>
        /// <param name="action">The action to execute.</param>
        /// <returns>For convenience, this method returns the <see cref="Exception"/> (if any) that was encountered.</returns>
        public static Exception RunSafe<T>(this T o, Action<T> action)
        {
            Exception ex = null;

            try
            {
                action(o);
            }
            catch (Exception e)
            {
                // Every Exception type is captured, so the caller must inspect the returned value;
                // a null result means the action finished.
                ex = e;
            }

            return ex;
        }

    }
}
