/*
 * Reads custom attributes through reflection from a member, from an object's runtime type, from
 * the field behind an enum value, or from every field of an enum type in the order Enum.GetValues
 * returns them. HasAttribute and GetAttribute build on the enumerating helpers and reduce their
 * results to a bool or to the first match.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace Exodus.Types
{
    public static class AttributeExtensions
    {
        public static IEnumerable<T> GetCustomAttributes<T>(this MemberInfo memberInfo, bool inherit = false)
            where T : Attribute
        {
            return Attribute.GetCustomAttributes(memberInfo, typeof(T), inherit).Cast<T>();
        }

        public static IEnumerable<T> GetAttributes<T>(this object @this, bool inherit = false) where T : Attribute
        {
            return @this.GetType().GetCustomAttributes(typeof(T), inherit).Cast<T>();
        }

        public static bool HasAttribute<T>(this object @this, bool inherit = false) where T : Attribute
        {
            return @this.GetAttributes<T>(inherit).Any();
        }

        public static T GetAttribute<T>(this Enum @this) where T : Attribute
        {
            // Looks up the field named by the value's text. An undefined value such as a cast 99,
            // or a flags combination shown as "A, B", finds no member, so indexing [0] throws.
            var memberInfo = @this.GetType().GetMember(@this.ToString())[0];          
            return memberInfo.GetCustomAttributes<T>().FirstOrDefault();
        }

        public static IEnumerable<TA> GetAttributesPerMember<TA,TE>() where TA : Attribute where TE: struct
        {
            var enumType = typeof(TE);
            foreach (Enum enumEntry in Enum.GetValues(enumType)) 
            {
                var memberInfos = enumType.GetMember(enumEntry.ToString());
                if (memberInfos.Length > 0)
                {
                    foreach (var attr in memberInfos[0].GetCustomAttributes<TA>())
                    {
                        yield return attr;
                    }
                }
            }
        }
    }
}
