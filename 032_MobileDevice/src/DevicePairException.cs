/*
 * A connection exception for a failed pairing that also carries the native error code.
 */
using MobileDevice.Apple;

namespace MobileDevice
{
	public class DevicePairException : DeviceConnectionException
	{
		internal DevicePairException(_MD_ERR errorCode)
			: base("Failed to pair", errorCode)
		{
		}
	}
}
