/*
 * Estimates the edit distance between two strings. It walks both strings with one shared cursor
 * and counts matching characters. After a mismatch it looks up to four characters ahead in either
 * string to resynchronise.
 */
#region using
#endregion

namespace Utilities.DorveTo
{
    public class SiftDistance : StringDistance
    {
        protected override double InnerCompute(string s1, string s2)
        {
            if (string.IsNullOrEmpty(s1))
            {
                return string.IsNullOrEmpty(s2) ? 0 : s2.Length;
            }

            if (string.IsNullOrEmpty(s2))
            {
                return s1.Length;
            }

            int offset1 = 0;
            int max_offset1 = 0;
            int max_offset2 = 0;

            int num_of_com = 0;

            // The cursor in each string is offset1 plus that string's skip, and one skip is always
            // zero, so both indexes stay in range.
            while ((offset1 + max_offset1 < s1.Length) && (offset1 + max_offset2 < s2.Length))
            {
                if (s1[offset1 + max_offset1] == s2[offset1 + max_offset2])
                {
                    num_of_com++;
                }
                else
                {
                    max_offset1 = 0;
                    max_offset2 = 0;

                    // If the characters at the unshifted cursor are equal, the loop moves past
                    // them without counting a match.
                    if (s1[offset1] == s2[offset1])
                    {
                        offset1++;
                        continue;
                    }

                    // Example: for "xabc" and "abc", i=1 finds 'a' one ahead in s1, so max_offset1
                    // becomes 1, and "bc" then matches.
                    for (int i = 1; i < 5; i++)
                    {
                        if ((offset1 + i < s1.Length) &&
                            (s1[offset1 + i] == s2[offset1]))
                        {
                            max_offset1 = i;
                            break;
                        }

                        if ((offset1 + i < s2.Length) &&
                            (s1[offset1] == s2[offset1 + i]))
                        {
                            max_offset2 = i;
                            break;
                        }
                    }
                }

                offset1++;
            }

            // Average length minus matches: "abc" and "abd" give 3 - 2 = 1, and "xabc" and "abc"
            // give 3.5 - 2 = 1.5.
            return ((s1.Length + s2.Length) / 2.0 - num_of_com);
        }
    }
}
