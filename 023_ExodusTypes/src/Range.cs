/*
 * A mutable pair of integer bounds, stored as given with no ordering check.
 */
using System;

namespace Exodus.Types
    {
    public struct Range
        {
        public int Min;
        public int Max;

        public Range(int min, int max)
            {
            Min = min;
            Max = max;
            }
        }
    }
