/*
 * A service started on the device: the native service connection (which carries the socket and, for
 * services that need it, the encryption) until Dispose invalidates it.
 */
using System;
using MobileDevice.Apple;

namespace MobileDevice
{
    public class ServiceHandle : IDisposable
    {
        IntPtr connection;

        internal ServiceHandle(IntPtr connection)
        {
            this.connection = connection;
        }

        public int Socket
        {
            get { return AMDevice.ServiceConnectionGetSocket(connection); }
        }

        internal int Send(byte[] buffer, int count)
        {
            return AMDevice.ServiceConnectionSend(connection, buffer, count);
        }

        internal int Receive(byte[] buffer, int count)
        {
            return AMDevice.ServiceConnectionReceive(connection, buffer, count);
        }

        public void Dispose()
        {
            if (connection != IntPtr.Zero)
            {
                AMDevice.ServiceConnectionInvalidate(connection);
                connection = IntPtr.Zero;
            }
        }
    }
}
