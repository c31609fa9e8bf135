using System;

namespace iPhoneConfiguationReader
{
	/// <summary>
	/// A device operation failed; carries the identifier of the device.
	/// </summary>
	public class DeviceReadException : Exception
	{
		public DeviceReadException(string deviceId, string message)
			: base(message)
		{
			DeviceId = deviceId;
		}

		public string DeviceId { get; private set; }
	}
}
