/*
 * Stand-in for the property-list converter of the handset maker's managed CoreFoundation library:
 * XML property lists to .NET values (dict -> Dictionary<object, object>, array -> object[],
 * integer -> long, real -> double, date -> DateTime, data -> byte[]).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Com.Apple.CoreFoundation
{
    public static class CFConverter
    {
        public static object ManagedPropertyListFromXMLData(Uri uri)
        {
            return FromElement(XDocument.Load(uri.IsAbsoluteUri ? uri.LocalPath : uri.OriginalString).Root.Elements().First());
        }

        internal static object ManagedPropertyListFromXMLString(string xml)
        {
            return FromElement(XDocument.Parse(xml).Root.Elements().First());
        }

        static object FromElement(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "dict":
                    var dict = new Dictionary<object, object>();
                    var items = e.Elements().ToList();
                    for (int i = 0; i + 1 < items.Count; i += 2)
                    {
                        dict[items[i].Value] = FromElement(items[i + 1]);
                    }
                    return dict;
                case "array":
                    return e.Elements().Select(FromElement).ToArray();
                case "string":
                    return e.Value;
                case "integer":
                    return long.Parse(e.Value, CultureInfo.InvariantCulture);
                case "real":
                    return double.Parse(e.Value, CultureInfo.InvariantCulture);
                case "true":
                    return true;
                case "false":
                    return false;
                case "date":
                    return DateTime.Parse(e.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                case "data":
                    return Convert.FromBase64String(e.Value);
                default:
                    throw new FormatException("Unknown property list element: " + e.Name.LocalName);
            }
        }
    }
}
