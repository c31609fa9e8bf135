/*
 * Declares queries for the USB source, target and additional ports, whether this is a hardware PC,
 * the region, the customer, and the default operator for each Side.
 */
using Zalvetor.Exodus.Utilities;

namespace Exodus.Types.Devices
{
    public interface IDevicesConfiguration
    {
        UsbPortId[] GetUsbSourcePorts();
        UsbPortId[] GetUsbTargetPorts();
        UsbPortId[] GetUsbAdditionalPorts();
        bool IsHardwarePC();
        string GetRegion();
        string GetDefaultOperatorBySide(Side side);
        string GetCustomer();
    }
}
