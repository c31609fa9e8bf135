using System;

namespace Exodus.Types
{
    /// <summary>
    /// The name an enum value is shown under (read with GetAttribute, as the settings pickers do).
    /// System.ComponentModel's attribute of that name cannot mark an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
