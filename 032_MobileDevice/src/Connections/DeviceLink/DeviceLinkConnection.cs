/*
 * Layers a message protocol over a property-list connection: every message is an array whose first
 * element is a DeviceLinkMessage enum name, followed by that message's arguments. VersionExchange
 * reads the device's version offer, rejects versions newer than expected, replies with an OK
 * message and waits for the device-ready message. Process messages carry a dictionary whose
 * "MessageName" entry names the request. A received process message with a nonzero error code
 * becomes a DeviceLinkException. GetMessageValue and GetMessageType convert between enum values
 * and the strings sent on the wire.
 */
using System;
using System.Collections.Generic;
using MobileDevice.Connections.PList;

namespace MobileDevice.Connections.DeviceLink
{
    public class DeviceLinkConnection : PListConnection
    {
        public const string DEVICE_LINK_VERSION_OK = "DLVersionsOk";
        private const string DEVICE_LINK_MESSAGE_NAME = "MessageName";
        private const string DEVICE_LINK_MESSAGE_HELLO = "Hello";
        private const string DEVICE_LINK_MESSAGE_SUPPORTED_PROTOCOL_VERSIONS = "SupportedProtocolVersions";
        private const string DEVICE_LINK_ERROR_CODE = "ErrorCode";
        private const string DEVICE_LINK_ERROR_DESCRIPTION = "ErrorDescription";
        private const string DEVICE_LINK_EMPTY_PARAMETER = "___EmptyParameterString___";

        public DeviceLinkConnection(ServiceHandle service) : base(service, false)
        {
        }

        public void VersionExchange(int expectedMajor, int expectedMinor)
        {
            object[] msg = ReceiveMessageOfType(DeviceLinkMessage.DLMessageVersionExchange, 3);

            // Unboxing casts need exact types: the major must arrive as a long and the minor as an
            // int, or an InvalidCastException is thrown.
            long major = (long)msg[1];
            int minor = (int)msg[2];
            // For expected 300.2, a device offer of 300.3 throws, while 299.9 passes because its
            // major is lower.
            if (major > expectedMajor || (major == expectedMajor && minor > expectedMinor))
                throw new DeviceLinkException("Version exchange mismatch");
            // The reply repeats the message type name, then the OK token, then the caller's
            // expected major.
            Send(new object[] { GetMessageValue(DeviceLinkMessage.DLMessageVersionExchange), DEVICE_LINK_VERSION_OK, expectedMajor });
            ReceiveMessageOfType(DeviceLinkMessage.DLMessageDeviceReady, 1);
        }

        public void SetProtocolVersion(params double[] versions)
        {
            // The whole versions array becomes the value stored under the supported-versions key.
            SendProcessMessage(DEVICE_LINK_MESSAGE_HELLO, new KeyValuePair<object, object>(DEVICE_LINK_MESSAGE_SUPPORTED_PROTOCOL_VERSIONS, versions));
            try
            {
                ReceiveProcessMessage();
            }
            catch (DeviceLinkException ex)
            {
                // Only the message text of the caught exception is carried into the new one.
                throw new DeviceLinkException("Failed to set protocol version: " + ex.Message);
            }
        }

        public void SendMessageOfType(DeviceLinkMessage type, params object[] @params)
        {
            List<object> data = new List<object> { GetMessageValue(type) };
            // Arguments follow the type name in order, so a type with arguments a and b is sent as
            // [name, a, b].
            data.AddRange(@params);
            Send(data.ToArray());
        }

        public void SendProcessMessage(string messageName, params KeyValuePair<object, object>[] @params)
        {
            Dictionary<object, object> dict = new Dictionary<object, object> {
                { DEVICE_LINK_MESSAGE_NAME, messageName ?? string.Empty }
            };
            if (@params != null)
            {
                foreach (var par in @params)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key, including a key
                    // equal to "MessageName".
                    dict.Add(par.Key, par.Value);
                }
            }
            SendMessageOfType(DeviceLinkMessage.DLMessageProcessMessage, dict);
        }

        public void SendStatusResponseMessage(int statusCode = 0, string status1 = null, object status2 = null)
        {
            // Null statuses are replaced by a placeholder string, so the status message always
            // carries three values after the type.
            if (status1 == null) status1 = DEVICE_LINK_EMPTY_PARAMETER;
            if (status2 == null) status2 = DEVICE_LINK_EMPTY_PARAMETER;
            SendMessageOfType(DeviceLinkMessage.DLMessageStatusResponse, statusCode, status1, status2);
        }

        //内部だけ
        private object[] ReceiveMessageOfType(DeviceLinkMessage message, int minArguments = 1)
        {
            object[] msg = Receive() as object[];
            // Math.Max keeps at least the type element required even when minArguments is zero or
            // negative.
            if (msg == null || msg.Length < Math.Max(minArguments, 1) || msg[0] as string != GetMessageValue(message))
                throw new DeviceLinkException("Did not receive " + GetMessageValue(message));
            return msg;
        }

        public Dictionary<object, object> ReceiveProcessMessage()
        {
            Dictionary<object, object> response = (Dictionary<object, object>)ReceiveMessageOfType(DeviceLinkMessage.DLMessageProcessMessage, 2)[1];
            // The error code must be a boxed int, and zero means success.
            if (response.ContainsKey(DEVICE_LINK_ERROR_CODE) && (int)response[DEVICE_LINK_ERROR_CODE] != 0)
            {
                if (response.ContainsKey(DEVICE_LINK_ERROR_DESCRIPTION))
                    throw new DeviceLinkException("DLMessageProcessMessage error: " + (string)response[DEVICE_LINK_ERROR_DESCRIPTION]);
                else
                    throw new DeviceLinkException("DLMessageProcessMessage error");
            }
            return response;
        }

        public static string GetMessageValue(DeviceLinkMessage message)
        {
            // Enum.GetName returns null for a value that is not defined.
            return Enum.GetName(typeof(DeviceLinkMessage), message);
        }

        public static DeviceLinkMessage GetMessageType(string value)
        {
            DeviceLinkMessage result;
            if (!EnumTryParse<DeviceLinkMessage>(value, out result))
                throw new DeviceLinkException("Unknown message: " + value);
            return result;
        }

        public static bool EnumTryParse<T>(string strType, out T result)
        {
            // Spaces become underscores before matching, and a null strType throws here.
            string strTypeFixed = strType.Replace(' ', '_');
            if (Enum.IsDefined(typeof(T), strTypeFixed))
            {
                result = (T)Enum.Parse(typeof(T), strTypeFixed, true);
                return true;
            }
            else
            {
                // Enum.IsDefined is case-sensitive, so this loop retries the match ignoring case.
                foreach (string value in Enum.GetNames(typeof(T)))
                {
                    if (value.Equals(strTypeFixed, StringComparison.OrdinalIgnoreCase))
                    {
                        result = (T)Enum.Parse(typeof(T), value);
                        return true;
                    }
                }
                result = default(T);
                return false;
            }
        }
    }
}
