/*
 * A file-name style pattern ('*' any text, '?' one character) matched as a whole against a text.
 */
using System.Text.RegularExpressions;

namespace Zalvetor.Exodus.Utilities
{
    public class Wildcard : Regex
    {
        public Wildcard(string pattern)
            : this(pattern, RegexOptions.None)
        {
        }

        public Wildcard(string pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options)
        {
        }

        public static string WildcardToRegex(string pattern)
        {
            return "^" + Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }
    }
}
