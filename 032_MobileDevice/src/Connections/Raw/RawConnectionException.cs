/*
 * Exceptions raised by raw connections. They use the base class constructor without an error code,
 * so ErrorCode is -1.
 */
namespace MobileDevice.Connections.Raw
{
    public class RawConnectionException : MobileDeviceException
    {
        internal RawConnectionException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Has a fixed message and no code, so callers can catch disconnection on its own.
    /// </summary>
    public class RawConnectionDisconnectedException : RawConnectionException
    {
        internal RawConnectionDisconnectedException() : base("Device disconnected")
        {
        }
    }
}
