/*
 * Stand-in for the provisioning-profile class of the handset maker's managed device library: reads
 * the property list embedded in a signed provisioning profile (the signature is not checked).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Com.Apple.CoreFoundation;

namespace Com.Apple.iPCU.ManagedMobileDevice
{
    public class MobileInstallProfile
    {
        IDictionary<object, object> values;

        public static MobileInstallProfile CreateWithContentsOfFile(string path)
        {
            return CreateWithDataRepresentation(File.ReadAllBytes(path));
        }

        public static MobileInstallProfile CreateWithDataRepresentation(byte[] data)
        {
            var text = Encoding.UTF8.GetString(data);
            var start = text.IndexOf("<?xml", StringComparison.Ordinal);
            var end = text.IndexOf("</plist>", StringComparison.Ordinal);
            if (start < 0 || end < start)
            {
                throw new FormatException("No property list in the provisioning profile");
            }
            var plist = text.Substring(start, end + "</plist>".Length - start);
            return new MobileInstallProfile { values = (IDictionary<object, object>)CFConverter.ManagedPropertyListFromXMLString(plist) };
        }

        object Get(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        public string Name { get { return (string)Get("Name"); } }
        public object ProvisionedDevices { get { return Get("ProvisionedDevices"); } }
        public Guid UUID { get { return new Guid((string)Get("UUID")); } }
        public int Version { get { return Convert.ToInt32(Get("Version")); } }
        public IDictionary<object, object> Entitlements { get { return (IDictionary<object, object>)Get("Entitlements"); } }
        public DateTime CreationDate { get { return (DateTime)Get("CreationDate"); } }
        public DateTime ExpirationDate { get { return (DateTime)Get("ExpirationDate"); } }
    }
}
