/*
 * Subclasses MobileDeviceException so connection failures can be caught apart from other device
 * errors; both constructors are internal.
 */
using MobileDevice.Apple;

namespace MobileDevice
{
    public class DeviceConnectionException : MobileDeviceException
    {
        internal DeviceConnectionException(string message, _MD_ERR errorCode)
            : base(message, errorCode)
        {
        }

        internal DeviceConnectionException(string message)
            : base(message)
        {
        }
    }
}
