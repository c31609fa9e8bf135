/*
 * Defines the library's serializable exception type; its message-and-inner constructor lets
 * sub-block constructors wrap conversion failures, such as an unparsable modulation string, while
 * keeping the original exception.
 */
using System;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    public class NtaBlockException : Exception
    {
        private int errorCode;

        /// <summary>
        /// No constructor sets this code, so it stays 0 unless a caller assigns it through the
        /// setter.
        /// </summary>
        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public NtaBlockException()
        {
        }

        public NtaBlockException(string message)
            : base(message)
        {
        }

        public NtaBlockException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected NtaBlockException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
