/*
 * Property-list messages over a raw service connection: each message is a 4-byte big-endian length
 * followed by the plist (XML or binary as chosen at construction), converted by CoreFoundation.
 */
using System;
using MobileDevice.Apple;
using MobileDevice.Connections.Raw;

namespace MobileDevice.Connections.PList
{
    public class PListConnection : RawConnection
    {
        readonly bool useXml;

        public PListConnection(ServiceHandle service, bool useXml) : base(service)
        {
            this.useXml = useXml;
        }

        public virtual void Send(object value)
        {
            SendRaw(CoreFoundation.ToPlist(value, useXml));
        }

        public virtual object Receive()
        {
            var data = ReceiveRaw();
            return data == null ? null : CoreFoundation.FromPlist(data);
        }

        public T Receive<T>()
        {
            return (T)Receive();
        }

        public void SendRaw(byte[] data)
        {
            var length = data.Length;
            base.Send(new[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length });
            base.Send(data);
        }

        /// <summary>
        /// Receives one length-prefixed block; an empty block gives null.
        /// </summary>
        public byte[] ReceiveRaw()
        {
            var length = ReceiveLength();
            if (length == 0)
            {
                return null;
            }
            var data = new byte[length];
            ReceiveAll(data);
            return data;
        }

        public int ReceiveLength()
        {
            var header = new byte[4];
            ReceiveAll(header);
            return (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
        }
    }
}
