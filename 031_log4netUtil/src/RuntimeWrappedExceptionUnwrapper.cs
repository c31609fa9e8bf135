/*
 * Presents a RuntimeWrappedException through a plain Exception subclass by forwarding data,
 * message, source, help link, stack trace, base exception, equality, hashing and serialization to
 * the stored instance. ToString instead renders the object the runtime wrapped. The base Exception
 * state is not used.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace log4net.Util
{
	public class RuntimeWrappedExceptionUnwrapper : Exception
	{
        /// <summary>
        /// The base constructor gets no arguments, so InnerException, which is not overridden,
        /// comes from this object's own unset state.
        /// </summary>
        public RuntimeWrappedExceptionUnwrapper(RuntimeWrappedException runtimeWrappedException)
        {
            RuntimeWrappedException = runtimeWrappedException;
        }

        public RuntimeWrappedException RuntimeWrappedException { get; set; }

        public override IDictionary Data
        {
            get { return RuntimeWrappedException.Data; }
        }

        public override bool Equals(object obj)
        {
            return RuntimeWrappedException.Equals(obj);
        }

        public override Exception GetBaseException()
        {
            return RuntimeWrappedException.GetBaseException();
        }

        public override int GetHashCode()
        {
            return RuntimeWrappedException.GetHashCode();
        }

        /// <summary>
        /// Serialization writes the stored exception's state into info, so nothing specific to this
        /// type is recorded.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            RuntimeWrappedException.GetObjectData(info, context);
        }

        public override string HelpLink
        {
            get { return RuntimeWrappedException.HelpLink; }
            set { RuntimeWrappedException.HelpLink = value; }
        }

        public override string Message
        {
            get { return RuntimeWrappedException.Message; }
        }

        public override string Source
        {
            get { return RuntimeWrappedException.Source; }
            set { RuntimeWrappedException.Source = value; }
        }

        public override string StackTrace
        {
            get { return RuntimeWrappedException.StackTrace; }
        }

        /// <summary>
        /// Unlike Message, this returns only the wrapped non-Exception object's own text, without
        /// exception type or stack trace.
        /// </summary>
        public override string ToString()
        {
            return RuntimeWrappedException.WrappedException.ToString();
        }
    }
}
