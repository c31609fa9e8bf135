using System;
using System.Linq;
using System.Text;
using Nokia.Connectivity.Messaging.Messages;

namespace Nokia.Chi.Connectivity.Messaging.Messages
{
    /// <summary>
    /// Reads the product serial number (PSN) over ISI from the phone info server.
    /// </summary>
    public class ReadPsn
    {
        /// <summary>ISI resource of the phone info server.</summary>
        private const byte PhoneInfoResource = 0x1B;

        /// <summary>Serial number read request.</summary>
        private const byte SerialNumberReadReq = 0x00;

        /// <summary>Target of the read: the product serial number.</summary>
        private const byte ProductSerialNumberTarget = 0x01;

        private readonly IChiIsiMessaging messaging;

        public ReadPsn(IChiIsiMessaging messaging)
        {
            this.messaging = messaging;
        }

        /// <summary>
        /// Returns the PSN; the reply holds a status byte (0 = ok) followed by the PSN in ASCII.
        /// </summary>
        public string GetPsn(TimeSpan timeSpan)
        {
            var message = new IsiMessage();
            message.Resource = PhoneInfoResource;
            message.MessageId = SerialNumberReadReq;
            message += ProductSerialNumberTarget;

            IsiMessage reply = this.messaging.SendAndReceive(message, timeSpan);
            if (HelperFunctions.IsThisCommonMsg(reply) || reply.IsiDataLength == 0 || reply.IsiData[0] != 0)
            {
                throw new ChiDeviceException("Reading the PSN failed.");
            }

            return Encoding.ASCII.GetString(reply.IsiData.Skip(1).ToArray()).TrimEnd('\0');
        }
    }
}
