/*
 * Flag tests on [Flags] enums: IsSet is true when every bit of flag is set in value, IsAnySet
 * when any is.
 */
using System;

namespace Zalvetor.Exodus.Utilities
{
    public static class FlagUtilities
    {
        public static bool IsSet<T>(this T value, T flag) where T : struct, IConvertible
        {
            ulong flagBits = ToBits(flag);
            return (ToBits(value) & flagBits) == flagBits;
        }

        /// <summary>True when value and flag share at least one bit.</summary>
        public static bool IsAnySet<T>(this T value, T flag) where T : struct, IConvertible
        {
            return (ToBits(value) & ToBits(flag)) != 0;
        }

        private static ulong ToBits(IConvertible value)
        {
            // Negative values of signed enums keep their two's-complement bits.
            return value.GetTypeCode() == TypeCode.UInt64
                ? value.ToUInt64(null)
                : unchecked((ulong)value.ToInt64(null));
        }
    }
}
