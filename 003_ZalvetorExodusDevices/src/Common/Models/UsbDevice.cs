/*
 * Describes one USB device and defines its identity for comparison and hashing from Path,
 * Instance, InstanceID and DriverKey. InterfaceClass, DeviceClass and IsConnected take no part in
 * either. The setters are internal, so only this assembly fills in the values.
 */
using System;

namespace Zalvetor.Exodus.Devices.Common.Models
{
    public class UsbDevice
    {
        /// <summary>
        /// Gets the device path (i.e. \\\\?\\USB#ROOT_HUB30#4876110300553872#{f18a0e88-c30c-11d0-8815-00a0c906bed8})
        /// </summary>
        public string Path { get; internal set; }

        /// <summary>
        /// Gets the device instance index (relative to the number of devices connected to 
        /// hub/controller that powers it).
        /// </summary>
        public uint Instance { get; internal set; }

        /// <summary>
        /// Gets the device InstanceID (i.e. USB\\ROOT_HUB30\\4&34D4405E&0&0)
        /// </summary>
        public string InstanceID { get; internal set; }

        /// <summary>
        /// Gets the device driver key (i.e. {36FC9E60-C465-11CF-8056-444553540000}\\0009)
        /// </summary>
        public string DriverKey { get; internal set; }
        
        public Guid InterfaceClass { get; internal set; }
        public Guid DeviceClass { get; internal set; }
        public bool IsConnected { get; internal set; }

        /// <summary>
        /// All four identity fields must match: Path compares case-sensitively, while InstanceID
        /// and DriverKey ignore case. If this object's Path, InstanceID or DriverKey is null, the
        /// result is false, even against itself. The cast to UsbDevice lets a hub and a host
        /// controller with the same fields compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            UsbDevice device = obj as UsbDevice;
            if (device != null)
            {
                if (Path != null && Path.Equals(device.Path))
                {
                    if (Instance.Equals(device.Instance))
                    {
                        if (InstanceID != null && InstanceID.Equals(device.InstanceID, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (DriverKey != null && DriverKey.Equals(device.DriverKey, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null or empty strings are skipped, and the string hashes use the same case rules as
        /// Equals. For example, with only Instance set to 2 the result is 13 * 7 + 2 = 93.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 13;
            if (!string.IsNullOrEmpty(Path))
            {
                result = (result * 7) + Path.GetHashCode();
            }

            result = (result * 7) + Instance.GetHashCode();
            if (!string.IsNullOrEmpty(InstanceID))
            {
                result = (result * 7) + StringComparer.InvariantCultureIgnoreCase.GetHashCode(InstanceID);
            }

            if (!string.IsNullOrEmpty(DriverKey))
            {
                result = (result * 7) + StringComparer.InvariantCultureIgnoreCase.GetHashCode(DriverKey);
            }

            return result;
        }
    }
}
