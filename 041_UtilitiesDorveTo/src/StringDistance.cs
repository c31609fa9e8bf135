/*
 * Base class for string distances that adds case-insensitive comparison and a 0 to 1 similarity
 * score around the subclass's InnerCompute.
 */
#region using
using System;
#endregion

namespace Utilities.DorveTo
{
    public abstract class StringDistance : IStringDistance
    {
        protected StringDistance()
        {
            ConsiderCase = true;
        }

        public bool ConsiderCase { get; set; }

        public double NormalizedCompare(string s, string t)
        {
            double distance = Math.Abs(Compute(s, t));
            int maxLength = Math.Max(s.Length, t.Length);
            if (maxLength == 0)
            {
                return 1;
            }
            // Example: a distance of 1 between "abc" and "abd" gives 1 - 1/3, about 0.667.
            return 1 - (distance / maxLength);
        }

        public double Compute(string s, string t)
        {
            if (ConsiderCase == false)
            {
                // Both the original and the upper-cased pair are measured, and the smaller
                // distance is returned.
                double before = InnerCompute(s, t);
                double after = InnerCompute(s.ToUpper(), t.ToUpper());

                if (before < after)
                {
                    return before;
                }

                return after;
            }

            return InnerCompute(s, t);
        }

        protected abstract double InnerCompute(string s1, string s2);
    }
}
