/*
 * Decides whether a device is faked by looking for the Constants.ZALVETOR_FAKE_DEVICE_PATH text
 * anywhere in its path, ignoring case. IsDeviceFaked just forwards the device's Path.
 */
using System;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Common.Helpers
{
    internal class DevicesHelper : IDevicesHelper
    {
        public bool IsDeviceFaked(UsbDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            return IsDevicePathFaked(device.Path);
        }

        public bool IsDevicePathFaked(string path)
        {
            // A device with a null or empty Path also reaches this check, so IsDeviceFaked can
            // throw ArgumentException as well as ArgumentNullException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is either null or empty.");
            }

            // Since CppCli sets fake device path to "Zalvetor" we use IndexOf.
            return path.IndexOf(Constants.ZALVETOR_FAKE_DEVICE_PATH, StringComparison.InvariantCultureIgnoreCase) > -1;
        }
    }
}
