/*
 * Carries a numeric error code alongside an exception message, keeping the code in ErrorCode and
 * putting it ahead of the usual exception text when the exception is turned into a string.
 */
using System;
using System.Runtime.Serialization;

namespace Exodus.UMETouch.Settings2.Model
{
    [Serializable]
    public class Win32Exception : Exception
    {
        public int ErrorCode { get; set; }

        public Win32Exception(int errorCode)
        {
            ErrorCode = errorCode;
        }

        public Win32Exception(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public Win32Exception(int errorCode, string message, Exception inner)
            : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        protected Win32Exception(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = info.GetInt32("ErrorCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
        }

        public override string ToString()
        {
            var baseString = base.ToString();
            // Prefixes the code, so a code of 5 with message "x" gives text starting "ErrorCode=5
            // " followed by the base exception text.
            baseString = "ErrorCode=" + ErrorCode + " " + baseString;
            return baseString;
        }
    }
}
