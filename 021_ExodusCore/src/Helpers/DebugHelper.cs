/*
 * Defines an exception whose constructor passes its message and DebugInnerException to the base
 * class and also keeps both in private fields, plus an empty inner exception type.
 */
using System;

namespace Exodus.Core.Helpers
{
    public class DebugException : Exception
    {
        private DebugInnerException debugInnerException;
        private string p;

        public DebugException(string p, DebugInnerException debugInnerException)
            : base(p, debugInnerException)
        {
            this.p = p;
            this.debugInnerException = debugInnerException;
        }
    }

    public class DebugInnerException : Exception
    {
    }
}
