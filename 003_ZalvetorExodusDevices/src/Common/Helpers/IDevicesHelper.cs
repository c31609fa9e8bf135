/*
 * Declares checks for whether a USB device, or only its path, counts as faked.
 */
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Common.Helpers
{
    public interface IDevicesHelper
    {
        bool IsDeviceFaked(UsbDevice device);
        bool IsDevicePathFaked(string path);
    }
}
