using System;

namespace Nokia.Chi.Connectivity
{
    /// <summary>
    /// Thrown when a connection is not of the type that the messaging needs.
    /// </summary>
    public class WrongConnectionTypeException : Exception
    {
        public WrongConnectionTypeException() : base("Wrong connection type.")
        {
        }
    }

    /// <summary>
    /// Thrown when the device rejects or does not support a service.
    /// </summary>
    public class ChiDeviceException : Exception
    {
        public ChiDeviceException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when the device answers that the service needs authentication first.
    /// </summary>
    public class ChiDeviceAuthenticationException : ChiDeviceException
    {
        public ChiDeviceAuthenticationException(string message) : base(message)
        {
        }
    }
}
