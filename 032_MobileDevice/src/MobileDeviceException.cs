/*
 * Base exception for the library. It stores the native error as an int, so callers do not need the
 * native enum type.
 */
using System;
using MobileDevice.Apple;

namespace MobileDevice
{
    public class MobileDeviceException : Exception
    {
        internal MobileDeviceException(string message, _MD_ERR errorCode) : base(message)
        {
            ErrorCode = (int)errorCode;
        }

        internal MobileDeviceException(string message) : base(message)
        {
            // -1 marks failures that have no native error code.
            ErrorCode = -1;
        }

        public int ErrorCode { get; private set; }
    }
}
