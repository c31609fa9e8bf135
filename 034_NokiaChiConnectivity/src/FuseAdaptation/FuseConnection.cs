using System;
using FuseLib;
using Nokia.Connectivity.Messaging;
using Nokia.Connectivity.Messaging.Messages;
using Nokia.Marvin.Utilities;

namespace Nokia.Chi.Connectivity.FuseAdaptation
{
    /// <summary>
    /// A Chi connection over an opened FUSE connection.
    /// </summary>
    public class FuseConnection : IChiFuseConnection
    {
        private readonly DtlConnection dtlConnection;

        public FuseConnection(DtlConnection dtlConnection)
        {
            this.dtlConnection = dtlConnection;
        }

        public string GetConnectionId()
        {
            return this.dtlConnection.Identifier;
        }

        public IBaseMessaging CreateMessaging()
        {
            return new FuseMessaging(this.dtlConnection);
        }
    }

    /// <summary>
    /// Raw messaging over a FUSE connection: a request is written, the reply read.
    /// </summary>
    internal class FuseMessaging : IBaseMessaging, IReleasable
    {
        private readonly DtlConnection dtlConnection;

        public FuseMessaging(DtlConnection dtlConnection)
        {
            this.dtlConnection = dtlConnection;
        }

        public void Initialize(bool useIndications, bool useEvents)
        {
        }

        public byte[] SendAndReceive(Message message, TimeSpan timeout)
        {
            this.dtlConnection.Write(message.GetBytes());
            return this.Wait(timeout);
        }

        public byte[] MsgIO(Message message, TimeSpan timeout)
        {
            return this.SendAndReceive(message, timeout);
        }

        public byte[] Wait(TimeSpan timeout)
        {
            byte[] data = this.dtlConnection.Read(timeout);
            if (data == null)
            {
                throw new MessagingException("No reply within " + timeout + ".");
            }

            return data;
        }

        public void Release()
        {
        }
    }
}
