/*
 * Describes one port on a hub, including whether something is plugged in and details of that
 * connected device. The port's identity is its hub path and number alone.
 */
using System;
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Common.Models
{
    public class UsbPort
    {
        internal byte Product { get; set; }

        public uint Number { get; internal set; }

        public string Descriptor { get; internal set; }

        public string HubPath { get; internal set; }

        public bool HasDeviceConnected { get; internal set; }

        public string ConnectedDeviceDriverKey { get; internal set; }

        public uint ConnectedDeviceVendorId { get; internal set;}

        public uint ConnectedDeviceProductId { get; internal set; }

        public bool IsConnectedDeviceHub { get; internal set; }

        public UsbDevice ConnectedDevice { get; internal set; }

        /// <summary>
        /// Two ports are equal when HubPath matches ignoring case and Number matches; all
        /// connection details are ignored. A port with a null HubPath equals nothing, itself
        /// included.
        /// </summary>
        public override bool Equals(object obj)
        {
            UsbPort port = obj as UsbPort;
            if (port != null)
            {
                if (HubPath != null && HubPath.Equals(port.HubPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (Number.Equals(port.Number))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors Equals: HubPath is hashed case-insensitively and skipped when null or empty, so
        /// ports that are equal under Equals always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 13;
            if (!string.IsNullOrEmpty(HubPath))
            {
                result = (result * 7) + StringComparer.InvariantCultureIgnoreCase.GetHashCode(HubPath);
            }

            result = (result * 7) + Number.GetHashCode();
            return result;
        }
    }
}
