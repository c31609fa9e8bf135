/*
 * Turns a value into its string form, and parses a string into an enum value ignoring case,
 * returning the type's default when parsing fails.
 */
using System;

namespace Common.Actions
{
    public static class EnumUtil
    {
        public static string Convert<T>(T value)
        {
            return value.ToString();
        }

        public static T Convert<T>(string value)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), value, true);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
