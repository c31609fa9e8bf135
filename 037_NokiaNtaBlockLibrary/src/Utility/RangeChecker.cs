/*
 * Provides internal static bounds tests for Int32, UInt32 and double values. Each IsOutOfRange
 * overload returns true when the value lies below min or above max, so both bounds count as
 * inside. Each Check overload calls the IsOutOfRange overload for the same type and throws
 * ArgumentOutOfRangeException when it returns true, so callers choose between a boolean test and
 * an exception.
 */
using System;

namespace Nokia.NtaBlockLibrary.Utility
{
    // use internal for now
    internal static class RangeChecker
    {
        public static bool IsOutOfRange(UInt32 value, UInt32 min, UInt32 max)
        {
            // With min=1 and max=5, a value of 5 fails both comparisons and is in range, while 6
            // is out. If min is greater than max, no value can pass.
            if ((value > max) || (value < min))
            {
                return true;
            }

            return false;
        }

        public static bool IsOutOfRange(Int32 value, Int32 min, Int32 max)
        {
            if ((value > max) || (value < min))
            {
                return true;
            }

            return false;
        }

        public static bool IsOutOfRange(double value, double min, double max)
        {
            if ((value > max) || (value < min))
            {
                return true;
            }

            return false;
        }

        // if value is outside range, throw ArgumentOutOfRangeException
        public static void Check(Int32 value, Int32 min, Int32 max)
        {
            // The thrown exception's string carries the value and both bounds, for example
            // "value=7 outside allowable range (1, 5)".
            if (IsOutOfRange(value, min, max))
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(
                            "Range check: value={0} outside allowable range ({1}, {2})",
                            value,
                            min,
                            max));
            }
        }

        public static void Check(UInt32 value, UInt32 min, UInt32 max)
        {
            if (IsOutOfRange(value, min, max))
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(
                            "Range check: value={0} outside allowable range ({1}, {2})",
                            value,
                            min,
                            max));
            }
        }

        // if value is outside range, throw ArgumentOutOfRangeException
        public static void Check(double value, double min, double max)
        {
            // Floating-point bounds are inclusive as well, so with min=0.0 and max=1.0, 1.0
            // passes.
            if (IsOutOfRange(value, min, max))
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(
                            "Range check: value={0} outside allowable range ({1}, {2})",
                            value,
                            min,
                            max));
            }
        }
    }
}
