/*
 * Exception type with only a parameterless constructor; it carries no message or data.
 */
using System;

namespace Exodus.Core.States.Operations
{
    public class UsbWriteFailedException : Exception
    {
        public UsbWriteFailedException()
        {
        }
    }
}
