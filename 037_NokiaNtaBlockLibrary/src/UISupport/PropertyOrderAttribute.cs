using System;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Gives a property its place in the property grid; PropertySorter lists the properties of a
    /// block by this number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private readonly int order;

        public PropertyOrderAttribute(int order)
        {
            this.order = order;
        }

        public int Order
        {
            get { return order; }
        }
    }
}
