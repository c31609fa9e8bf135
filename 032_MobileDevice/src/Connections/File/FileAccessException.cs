/*
 * Marks file read or write failures on the device as a narrower FileConnectionException.
 */
using MobileDevice.Apple;
using System.IO;

namespace MobileDevice.Connections.File
{
	/// <summary>
	/// Exception type for problems with the FileConnection class.
	/// </summary>
	public class FileAccessException : FileConnectionException
	{
		/// <summary>
		/// Forwards the native code through FileConnectionException to MobileDeviceException.
		/// </summary>
		internal FileAccessException (string message, _MD_ERR errorCode)
			: base (message, errorCode)
		{}
		internal FileAccessException (string message)
			: base (message)
		{}
	}
}
