/*
 * Formats exception chains into text, either as indented messages or as detailed blocks with type
 * and stack trace.
 */
using System;
using System.Text;

namespace Exodus.Core.Helpers
{
    public static class ExceptionHelper
    {
        public static string GetMessage(Exception ex)
        {
            var builder = new StringBuilder();
            BuildMessage(builder, ex, 0);

            return builder.ToString();
        }

        /// <summary>
        /// Indents each level by one tab and puts each inner message on its own line. An outer "A"
        /// with inner "B" gives "A", a newline, a tab, then "B", with no trailing newline.
        /// </summary>
        private static void BuildMessage(StringBuilder sb, Exception ex, int level)
        {
            sb.Append('\t', level);
            sb.Append(ex.Message);
            Exception inner = ex.InnerException;
            if (inner != null)
            {
                sb.AppendLine();
                BuildMessage(sb, inner, level + 1);
            }
        }


        /// <summary>
        /// Writes one block per exception in the chain; the caller's message heads the first block
        /// and "Inner exception" heads the rest. A null exception returns an empty string.
        /// </summary>
        public static string GetExceptionMessage(string message, Exception ex)
        {
            StringBuilder sbInnerEx = new StringBuilder();

            Exception localEx = ex;
            string localMessage = message;

            while (localEx != null)
            {
                sbInnerEx.AppendLine(localMessage);
                sbInnerEx.AppendLine(string.Format("Exception message: {0}", localEx.Message));
                sbInnerEx.AppendLine(string.Format("Exception type: {0}", localEx.GetType()));
                sbInnerEx.AppendLine(string.Format("Exception stack trace: {0}", localEx.StackTrace));

                localMessage = "Inner exception";
                localEx = localEx.InnerException;
            }

            return sbInnerEx.ToString();
        }
    }
}
