using System;

namespace Exodus.Core
{
    /// <summary>
    /// Raised when the shell could not enable the network adapter in time.
    /// </summary>
    public class Shell32WrapperException : Exception
    {
        public Shell32WrapperException(string message)
            : base(message)
        {
        }
    }
}
