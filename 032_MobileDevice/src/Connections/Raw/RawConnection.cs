/*
 * Byte stream over a started service. A receive that gets nothing means the device closed the
 * service and ends in RawConnectionDisconnectedException.
 */
namespace MobileDevice.Connections.Raw
{
    public class RawConnection
    {
        readonly ServiceHandle service;

        public RawConnection(ServiceHandle service)
        {
            this.service = service;
        }

        public int Receive(byte[] buffer)
        {
            var received = service.Receive(buffer, buffer.Length);
            if (received == 0)
            {
                throw new RawConnectionDisconnectedException();
            }
            if (received < 0)
            {
                throw new RawConnectionException("Failed to receive data");
            }
            return received;
        }

        public void Send(byte[] buffer)
        {
            var sent = 0;
            while (sent < buffer.Length)
            {
                var chunk = buffer;
                if (sent > 0)
                {
                    chunk = new byte[buffer.Length - sent];
                    System.Array.Copy(buffer, sent, chunk, 0, chunk.Length);
                }
                var count = service.Send(chunk, chunk.Length);
                if (count <= 0)
                {
                    throw new RawConnectionException("Failed to send data");
                }
                sent += count;
            }
        }

        /// <summary>
        /// Receives exactly buffer.Length bytes.
        /// </summary>
        public void ReceiveAll(byte[] buffer)
        {
            var received = 0;
            var chunk = new byte[buffer.Length];
            while (received < buffer.Length)
            {
                if (chunk.Length != buffer.Length - received)
                {
                    chunk = new byte[buffer.Length - received];
                }
                var count = Receive(chunk);
                System.Array.Copy(chunk, 0, buffer, received, count);
                received += count;
            }
        }
    }
}
