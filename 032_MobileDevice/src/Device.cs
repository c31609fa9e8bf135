/*
 * One attached device as the native library reports it. Services are started while a
 * DeviceConnection (connection, pairing, session) is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MobileDevice.Apple;

namespace MobileDevice
{
    public class Device
    {
        internal Device(IntPtr handle)
        {
            Handle = handle;
            Identifier = CoreFoundation.ToManagedType<string>(AMDevice.CopyDeviceIdentifier(handle), true);
        }

        internal IntPtr Handle { get; private set; }

        public string Identifier { get; private set; }

        public ServiceHandle StartService(string name, Dictionary<object, object> options)
        {
            var cfName = CoreFoundation.ToCFType(name);
            var cfOptions = options != null ? CoreFoundation.ToCFType(options) : IntPtr.Zero;
            try
            {
                IntPtr connection;
                var error = AMDevice.SecureStartService(Handle, cfName, cfOptions, out connection);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new MobileDeviceException("Can't start service " + name, error);
                }
                return new ServiceHandle(connection);
            }
            finally
            {
                CoreFoundation.Release(cfName);
                if (cfOptions != IntPtr.Zero)
                {
                    CoreFoundation.Release(cfOptions);
                }
            }
        }

        /// <summary>
        /// Reads one value (or, with a null key, a whole domain) over lockdown while a DeviceConnection is open.
        /// </summary>
        public object GetValue(string domain, string key)
        {
            var cfDomain = domain != null ? CoreFoundation.ToCFType(domain) : IntPtr.Zero;
            var cfKey = key != null ? CoreFoundation.ToCFType(key) : IntPtr.Zero;
            try
            {
                var value = AMDevice.CopyValue(Handle, cfDomain, cfKey);
                return value == IntPtr.Zero ? null : CoreFoundation.ToManagedType(value, true);
            }
            finally
            {
                if (cfDomain != IntPtr.Zero) CoreFoundation.Release(cfDomain);
                if (cfKey != IntPtr.Zero) CoreFoundation.Release(cfKey);
            }
        }

        /// <summary>
        /// The pairing record that the device support keeps for this device (Apple\Lockdown\UDID.plist).
        /// </summary>
        public string GetPairingFileName()
        {
            if (string.IsNullOrEmpty(Identifier))
            {
                throw new MobileDeviceException("Device has no identifier");
            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Apple", "Lockdown", Identifier + ".plist");
        }

        public Dictionary<object, object> GetPairingParameters()
        {
            var fileName = GetPairingFileName();
            if (!System.IO.File.Exists(fileName))
            {
                throw new MobileDeviceException("No pairing record: " + fileName);
            }
            return (Dictionary<object, object>)CoreFoundation.FromPlist(System.IO.File.ReadAllBytes(fileName));
        }
    }
}
