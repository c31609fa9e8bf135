/*
 * Defines an exception type that callers can catch apart from other failures; every constructor
 * simply hands its arguments to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvetor.CSMS
{
    [Serializable]
    public class EWFException : Exception
    {
        public EWFException()
        {
        }

        public EWFException(string message):
            base(message)
        {
        }

        public EWFException(string message, Exception inner):
            base(message, inner)
        {
        }

        /// <summary>
        /// The runtime calls this constructor to rebuild the exception from serialized data, which
        /// the Serializable attribute needs in order to work.
        /// </summary>
        protected EWFException(SerializationInfo info, StreamingContext context):
            base(info, context)
        {
        }
    }
}
