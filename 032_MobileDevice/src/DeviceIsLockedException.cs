/*
 * A connection exception that always carries the fixed message "Device is locked".
 */
using MobileDevice.Apple;

namespace MobileDevice
{
	public class DeviceIsLockedException : DeviceConnectionException
	{
		public DeviceIsLockedException()
			: base("Device is locked")
		{
		}
	}
}
