/*
 * Defines the exception used for failed preinstall steps and formats an exception chain into
 * indented text for the debug output and the event log.
 */
using System;
using System.Text;

namespace Zalvetor
{
    namespace DevPreinstall
    {
        /// <summary>
        /// Carries a readable description of a failed step and can wrap the lower-level exception
        /// that caused it, so the formatter shows both.
        /// </summary>
        class OperationalException : Exception
        {
            public OperationalException(string message)
                : base(message)
            {
            }

            public OperationalException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        public static class ExceptionHelpers
        {
            public static string GetMessageForException(Exception ex)
            {
                StringBuilder sb = new StringBuilder();

                GetMessageForExceptionRecursive(sb, ex, 0);

                return sb.ToString();
            }

            /// <summary>
            /// Walks the InnerException chain in a loop rather than calling itself, adding one tab
            /// per level. An exception that wraps one inner exception gives two untabbed lines
            /// followed by two lines with one tab.
            /// </summary>
            static void GetMessageForExceptionRecursive(StringBuilder sb, Exception ex, int level)
            {
                sb.Append('\t', level);
                sb.Append("Message: ");
                sb.Append(ex.Message);
                sb.AppendLine();

                sb.Append('\t', level);
                sb.Append("Stack Trace: ");
                sb.Append(ex.StackTrace);
                sb.AppendLine();

                Exception innerEx = ex.InnerException;
                while (innerEx != null)
                {
                    ++level;

                    sb.Append('\t', level);
                    sb.Append("Message: ");
                    sb.Append(innerEx.Message);
                    sb.AppendLine();

                    sb.Append('\t', level);
                    sb.Append("Stack Trace: ");
                    sb.Append(innerEx.StackTrace);
                    sb.AppendLine();

                    innerEx = innerEx.InnerException;
                }
            }
        }
    }
}
