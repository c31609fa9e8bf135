using System;
using System.Linq;
using System.Reflection;

namespace Exodus.Types
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's own name, the first one declared for it, for what a user sees or a file keeps:
        /// the names declared after it with the same value are other names for it, and ToString may
        /// give any of them.
        /// </summary>
        public static string FirstName(this Enum value)
        {
            var field = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => value.Equals(f.GetValue(null)));
            return field == null ? value.ToString() : field.Name;
        }
    }
}
