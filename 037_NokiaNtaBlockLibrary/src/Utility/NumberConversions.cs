using System;

namespace Nokia.NtaBlockLibrary.Utility
{
    /// <summary>
    /// Number formats of the NTA blocks. Levels are Q8: dBm times 256 in a short, so the range is
    /// [-128, 127.996] dBm at 1/256 dBm per bit.
    /// </summary>
    public static class NumberConversions
    {
        private const double Q8Scale = 256.0;

        public static double ConvertQ8ToDouble(short value)
        {
            return value / Q8Scale;
        }

        public static short ConvertDoubleToQ8(double value)
        {
            double q8 = Math.Round(value * Q8Scale);
            if (RangeChecker.IsOutOfRange(q8, short.MinValue, short.MaxValue))
                throw new ArgumentOutOfRangeException("value", value, "Q8 level must lie in [-128, 127.996] dBm");
            return (short)q8;
        }
    }
}
