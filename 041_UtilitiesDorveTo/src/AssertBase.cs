/*
 * Assertions that report a failure by throwing TException, built from the failure message.
 */
using System;

namespace Utilities.DorveTo
{
    public class AssertBase<TException> where TException : Exception
    {
        public static void IsNotNull(object value)
        {
            IsNotNull(value, "Value can't be null");
        }

        public static void IsNotNull(object value, string message)
        {
            if (value == null)
                throw (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
