using System;
using System.Diagnostics;
using System.Text;
using Nokia.Connectivity.Messaging.Messages;

namespace Nokia.Chi.Connectivity
{
    /// <summary>
    /// Byte, message and trace helpers shared by the Chi libraries.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// ISI message id of a common (service independent) message.
        /// </summary>
        private const byte CommonMessageId = 0xF0;

        /// <summary>
        /// Sub message id of the common reply "service not authenticated".
        /// </summary>
        private const byte CommonServiceNotAuthenticatedResp = 0x17;

        public static string ByteArrayToString(byte[] data)
        {
            return data == null ? string.Empty : Encoding.ASCII.GetString(data);
        }

        public static void AppendTraceText(string text)
        {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
        }

        /// <summary>
        /// Returns the milliseconds passed since <paramref name="startTime"/>.
        /// </summary>
        public static double GetTimeSpan(DateTime startTime)
        {
            return (DateTime.Now - startTime).TotalMilliseconds;
        }

        public static string IsiMsgtoConsole(IsiMessage message, bool sent)
        {
            var text = new StringBuilder(sent ? "ISI TX" : "ISI RX");
            text.AppendFormat(" resource:0x{0:X2} id:0x{1:X2} data:", message.Resource, message.MessageId);
            foreach (byte item in message.IsiData)
            {
                text.AppendFormat(" {0:X2}", item);
            }

            Console.WriteLine(text);
            return text.ToString();
        }

        public static bool IsThisCommonMsg(IsiMessage message)
        {
            return message.MessageId == CommonMessageId;
        }

        public static bool IsThisCommonAuthMsg(IsiMessage message)
        {
            return IsThisCommonMsg(message) && message.IsiDataLength > 0 && message.IsiData[0] == CommonServiceNotAuthenticatedResp;
        }

        public static short MsLsToWord(byte ms, byte ls)
        {
            return (short)((ms << 8) | ls);
        }

        public static uint fourBytesToUInt32(byte b3, byte b2, byte b1, byte b0)
        {
            return ((uint)b3 << 24) | ((uint)b2 << 16) | ((uint)b1 << 8) | b0;
        }

        public static int fourBytesToInt32(byte b3, byte b2, byte b1, byte b0)
        {
            return (int)fourBytesToUInt32(b3, b2, b1, b0);
        }

        public static byte HiByteOfDWord(uint value)
        {
            return (byte)(value >> 24);
        }

        public static byte HMidByteOfDWord(uint value)
        {
            return (byte)(value >> 16);
        }

        public static byte LMidByteOfDWord(uint value)
        {
            return (byte)(value >> 8);
        }

        public static byte LoByteOfDWord(uint value)
        {
            return (byte)value;
        }

        public static byte MsOfWord(ushort value)
        {
            return (byte)(value >> 8);
        }

        public static byte LsOfWord(ushort value)
        {
            return (byte)value;
        }
    }
}
