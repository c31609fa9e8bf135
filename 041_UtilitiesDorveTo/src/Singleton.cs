/*
 * Creates on first use and hands out one shared instance of T per closed generic type. It checks
 * the field, locks on typeof(T) and checks again, so only one thread constructs the object.
 * DisposeInstance disposes the instance if it implements IDisposable and clears the field, after
 * which the next read of instance builds a new one.
 */
using System;
using System.Reflection;

namespace Utilities.DorveTo
{
    /// <summary>
    /// A generic base implementation for the singleton desing patter.
    /// The instance of T is created in a thread safe manner.
    /// </summary>
    /// <typeparam name="T">The type to implement as a singleton class.</typeparam>
    public abstract class Singleton<T>
    {
        /// <summary>
        /// The backing field for keeping the instance thread safely
        /// </summary>
        protected static T c_instance;

        /// <summary>
        /// Initializes a new instance of the Singleton class.
        /// </summary>
        protected Singleton() { }

        /// <summary>
        /// Disposes the singleton instance if the instance implements IDisposable interface
        /// </summary>
        public static void DisposeInstance()
        {
            // The outer check skips locking when nothing is held; the inner check under the lock
            // stops a second caller from disposing the same instance again.
            if (c_instance != null)
            {
                lock (typeof(T))
                {
                    if (c_instance != null)
                    {
                        //automatically dispose singleton instances if they implement the IDisposable interface
                        IDisposable _disposable = c_instance as IDisposable;

                        if (_disposable != null)
                        {
                            _disposable.Dispose();
                        }

                        c_instance = default(T);
                    }
                }
            }

        }

        /// <summary>
        /// Gets a singleton instance of type T in a thread safe way.
        /// </summary>
        public static T instance
        {
            get
            {
                if (c_instance == null)
                {
                    lock (typeof(T))
                    {
                        if (c_instance == null)
                        {
                            try
                            {
                                // Passing true lets Activator use a non-public parameterless
                                // constructor; a T without one makes this throw
                                // MissingMethodException.
                                c_instance = (T)Activator.CreateInstance(typeof(T), true);
                            }
                            catch (TargetInvocationException e)
                            {
                                // An exception thrown inside T's constructor arrives wrapped in
                                // TargetInvocationException; rethrowing the inner one shows
                                // callers the constructor's own exception type.
                                if (e.InnerException != null)
                                {
                                    throw e.InnerException;
                                }
                                throw;
                            }
                        }
                    }
                }

                return c_instance;
            }
        }
    }
}
