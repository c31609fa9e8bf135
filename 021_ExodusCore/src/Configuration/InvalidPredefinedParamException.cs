/*
 * Exception raised when a predefined parameter's value or presence fails validation; it carries
 * only a message.
 */
using System;
using System.Configuration;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Configuration
{
    public class InvalidPredefinedParamException : Exception
    {
        public InvalidPredefinedParamException(string message) :base(message)
        {
        }
    }
}
