/*
 * Copies a name and swaps each character listed by Path.GetInvalidFileNameChars for an underscore,
 * so the length is kept; for example, "a/b" becomes "a_b". A null name throws.
 */
using System;
using System.Text;

namespace Exodus.Types
{
    using System.IO;

    internal class Helpers
    {
        internal static string GetSafeFileName(string name)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (Array.IndexOf(invalidChars, c) == -1)
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('_');

                }
            }
            return sb.ToString();
        }
    }
}
