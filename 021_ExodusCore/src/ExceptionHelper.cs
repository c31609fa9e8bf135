/*
 * Flattens an exception and its InnerException chain into one string, one message per line, each
 * indented one tab deeper; an outer "A" wrapping "B" gives "A", a line break, a tab and "B".
 */
using System;
using System.Text;

namespace Exodus.Core
{
    /// <summary>
    /// Helps to work with exceptions
    /// </summary>
    static class ExceptionHelper
    {
        public static string GetMessage(Exception ex)
        {
            var sb = new StringBuilder();

            BuildMessage(sb, ex, 0);

            return sb.ToString();
        }

        private static void BuildMessage(StringBuilder sb, Exception ex, int level)
        {
            sb.Append('\t', level);
            sb.Append(ex.Message);

            var inner = ex.InnerException;
            if (inner != null)
            {
                sb.AppendLine();
                BuildMessage(sb, inner, level + 1);
            }
        }
    }
}
