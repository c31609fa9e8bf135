/*
 * Turns the USB port entries from the devices configuration into port config objects of one
 * requested kind. PortConfigTouch objects are built from numeric vendor and device IDs, and
 * PortConfigPC objects from a comma separated companionDeviceIdSubstr. ConvertSourcePorts and
 * ConvertTargetPorts differ only in which configuration list they read. Both hand that list to
 * Convert, which chooses the per-port conversion by the requested type and applies it to every
 * entry. Any invalid entry throws, so callers get either the whole list or an exception.
 */
using Zalvetor.Exodus.Devices.Common.Models;
using Exodus.Types;
using Exodus.Types.Devices;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Zalvetor.Exodus.Devices.Common.Converters
{
    internal class PortConfigConverter : IPortConfigConverter
    {
        private readonly IDevicesConfiguration _devicesConfiguration;

        public PortConfigConverter(IDevicesConfiguration devicesConfiguration)
        {
            if (devicesConfiguration == null)
            {
                throw new ArgumentNullException("devicesConfiguration");
            }

            _devicesConfiguration = devicesConfiguration;
        }

        private PortConfigTouch ConvertToTouch(UsbPortId port)
        {
            // Zero in either ID is treated as unset and raises ConfigurationErrorsException. The
            // vendor ID is checked before the device ID, so an entry with both at zero reports the
            // vendor.
            if (port.hc.pciVendorId == default(uint))
            {
                throw new ConfigurationErrorsException("Invalid port configuration, UsbPortId.hc.pciVendorId has an invalid value.");   
            }

            if (port.hc.pciDeviceId == default(uint))
            {
                throw new ConfigurationErrorsException("Invalid port configuration, UsbPortId.hc.pciDeviceId has an invalid value.");
            }

            // Only a single-element portPath is accepted, and that element is the port number. An
            // empty or multi-level path throws NotSupportedException.
            if (port.portPath.Count != 1)
            {
                throw new NotSupportedException(string.Format("Invalid port configuration, UsbPortId.portPath contains {0} items, must contain exactly 1 item.", port.portPath.Count));
            }

            uint number = port.portPath.Single();
            return new PortConfigTouch(number: number, vendorId: port.hc.pciVendorId, deviceId: port.hc.pciDeviceId);
        }

        private PortConfigPC ConvertToPC(UsbPortId port)
        {
            if (string.IsNullOrEmpty(port.companionDeviceIdSubstr))
            {
                throw new ConfigurationErrorsException("Invalid port configuration, UsbPortId.companionDeviceIdSubstr is either null or empty.");
            }

            string descriptor, vidpid;
            // Empty pieces are dropped. So "abc" gives descriptor abc with a null vidpid, "x,abc"
            // and "x,,abc" both give vidpid x and descriptor abc, and a string of commas only
            // gives zero tokens and falls to the default branch.
            string[] tokens = port.companionDeviceIdSubstr.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            switch (tokens.Length)
            {
                case 1:
                    vidpid = null;
                    descriptor = tokens[0];
                    break;

                case 2:
                    vidpid = tokens[0];
                    descriptor = tokens[1];
                    break;

                default:
                    throw new NotSupportedException(string.Format("Unsupported port configuration, UsbPortId.companionDeviceIdSubstr format is not supported ({0}).", port.companionDeviceIdSubstr));
            }

            if (port.portPath.Count != 1)
            {
                throw new NotSupportedException(string.Format("Invalid port configuration, UsbPortId.portPath contains {0} items, must contain exactly 1 item.", port.portPath.Count));
            }

            uint number = port.portPath.Single();
            return new PortConfigPC(number: number, descriptor: descriptor, vidpid: vidpid);
        }

        private TConfigPort[] Convert<TConfigPort>(UsbPortId[] ports) where TConfigPort : PortConfigBase
        {
            Func<UsbPortId, TConfigPort> convertToConfig;
            // The type is compared exactly, so asking for a subclass of PortConfigPC or
            // PortConfigTouch throws NotSupportedException. It throws before any port is read,
            // even for an empty list, and the as casts therefore always succeed.
            if (typeof(TConfigPort) == typeof(PortConfigPC))
            {
                convertToConfig = (p) => ConvertToPC(p) as TConfigPort;
            }
            else if (typeof(TConfigPort) == typeof(PortConfigTouch))
            {
                convertToConfig = (p) => ConvertToTouch(p) as TConfigPort;
            }
            else
            {
                throw new NotSupportedException(string.Format("Convert to type {0} is not supported.", typeof(TConfigPort).Name));
            }

            List<TConfigPort> targetPortsConfig = new List<TConfigPort>();
            foreach (UsbPortId port in ports)
            {
                targetPortsConfig.Add(convertToConfig(port));
            }

            return targetPortsConfig.ToArray();
        }

        public TConfigPort[] ConvertSourcePorts<TConfigPort>() where TConfigPort : PortConfigBase
        {
            UsbPortId[] ports = _devicesConfiguration.GetUsbSourcePorts();
            return this.Convert<TConfigPort>(ports);
        }

        public TConfigPort[] ConvertTargetPorts<TConfigPort>() where TConfigPort : PortConfigBase
        {
            UsbPortId[] ports = _devicesConfiguration.GetUsbTargetPorts();
            return this.Convert<TConfigPort>(ports);
        }
    }
}
