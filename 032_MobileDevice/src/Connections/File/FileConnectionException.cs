/*
 * Signals device file-connection failures, handing the message and optional native error code to
 * MobileDeviceException.
 */
using MobileDevice.Apple;
using System.IO;

namespace MobileDevice.Connections.File
{
	/// <summary>
	/// Exception type for problems with the FileConnection class.
	/// </summary>
	public class FileConnectionException : MobileDeviceException
	{
		internal FileConnectionException (string message, _MD_ERR errorCode)
			: base (message, errorCode)
		{}
		/// <summary>
		/// Used when no native error code is available.
		/// </summary>
		internal FileConnectionException (string message)
			: base (message)
		{}
	}
}
