// Stand-in for the phone maker's Nokia.Connectivity.Messaging assembly: the raw message transport to a handset.
// Only the members that the Nokia.* parts call; the transport itself is implemented by whoever opens a connection.
using System;
using System.Collections.Generic;
using Nokia.Connectivity.Messaging.Messages;

namespace Nokia.Connectivity.Messaging
{
    /// <summary>Raw message transport of one connection; each call returns the bytes received.</summary>
    public interface IBaseMessaging
    {
        void Initialize(bool useIndications, bool useEvents);

        byte[] SendAndReceive(Message message, TimeSpan timeout);

        byte[] MsgIO(Message message, TimeSpan timeout);

        byte[] Wait(TimeSpan timeout);
    }

    /// <summary>Thrown when the transport fails.</summary>
    public class MessagingException : Exception
    {
        public MessagingException(string message) : base(message)
        {
        }
    }
}

namespace Nokia.Connectivity.Messaging.Messages
{
    /// <summary>A message as the bytes that go on the wire.</summary>
    public abstract class Message
    {
        public abstract byte[] GetBytes();
    }

    /// <summary>A message sent as given.</summary>
    public class RawMessage : Message
    {
        private readonly byte[] data;

        public RawMessage(byte[] data, bool addHeader)
        {
            this.data = data;
        }

        public override byte[] GetBytes()
        {
            return this.data;
        }
    }

    /// <summary>An ISI message: resource, message id and data bytes (wire form: resource, message id, data).</summary>
    public class IsiMessage : Message
    {
        public IsiMessage()
        {
            this.IsiData = new List<byte>();
        }

        public IsiMessage(byte[] bytes) : this()
        {
            this.Resource = bytes[0];
            this.MessageId = bytes[1];
            for (int i = 2; i < bytes.Length; i++)
            {
                this.IsiData.Add(bytes[i]);
            }
        }

        public byte Resource { get; set; }

        public byte MessageId { get; set; }

        public List<byte> IsiData { get; private set; }

        public int IsiDataLength
        {
            get { return this.IsiData.Count; }
        }

        public static IsiMessage operator +(IsiMessage message, byte value)
        {
            message.IsiData.Add(value);
            return message;
        }

        public override byte[] GetBytes()
        {
            var bytes = new List<byte> { this.Resource, this.MessageId };
            bytes.AddRange(this.IsiData);
            return bytes.ToArray();
        }
    }
}
