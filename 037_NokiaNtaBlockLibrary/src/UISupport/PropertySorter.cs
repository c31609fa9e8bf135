using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Type converter that hands the property grid the properties of a block sorted by their
    /// PropertyOrder attribute (properties without one come first, with order 0); equal orders
    /// are sorted by name.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            List<KeyValuePair<int, string>> ordered = new List<KeyValuePair<int, string>>();
            foreach (PropertyDescriptor property in properties)
            {
                PropertyOrderAttribute orderAttribute = (PropertyOrderAttribute)property.Attributes[typeof(PropertyOrderAttribute)];
                ordered.Add(new KeyValuePair<int, string>(orderAttribute != null ? orderAttribute.Order : 0, property.Name));
            }
            ordered.Sort(delegate(KeyValuePair<int, string> a, KeyValuePair<int, string> b)
            {
                int result = a.Key.CompareTo(b.Key);
                return result != 0 ? result : string.CompareOrdinal(a.Value, b.Value);
            });
            string[] names = new string[ordered.Count];
            for (int i = 0; i < ordered.Count; i++)
                names[i] = ordered[i].Value;
            return properties.Sort(names);
        }
    }
}
