/*
 * Exposes the device configuration through IDevicesConfiguration by forwarding to static sources.
 * The USB port lists come from UsbPortsConfiguration, the PC-hardware flag from
 * HardwareDescriptor, and the region, customer and per-side default operator from GenesisSettings.
 */
using System.Linq;
using Exodus.Configuration;
using Exodus.Core.Configuration.Ports;
using Exodus.Types;
using Exodus.Types.Devices;

namespace Exodus.Core.Configuration.Devices
{
    public class DevicesConfiguration : IDevicesConfiguration
    {
        public UsbPortId[] GetUsbSourcePorts()
        {
            // Each call parses the configured port strings afresh and returns a new array.
            return UsbPortsConfiguration.UsbSourcePortIds.ToArray();
        }

        public UsbPortId[] GetUsbTargetPorts()
        {
            return UsbPortsConfiguration.UsbTargetPortIds.ToArray();
        }

        public UsbPortId[] GetUsbAdditionalPorts()
        {
            return UsbPortsConfiguration.UsbAdditionalPortIds.ToArray();
        }

        public bool IsHardwarePC()
        {
            return HardwareDescriptor.IsPc;
        }

        public string GetRegion()
        {
            return GenesisSettings.Region;
        }

        public string GetDefaultOperatorBySide(Side side)
        {
            return GenesisSettings.GetDefaultOperatorBySide(side);
        }

        public string GetCustomer()
        {
            return GenesisSettings.Customer;
        }
    }
}
