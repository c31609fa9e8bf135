using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using Nokia.Chi.Connectivity.JsonMessaging;
using Nokia.Chi.Connectivity.JsonMessaging.Messages;
using Nokia.Connectivity.Messaging;
using Nokia.Connectivity.Messaging.Messages;
using Nokia.Marvin.Utilities;
using Xunit;

namespace Nokia.Chi.Connectivity.Tests
{
    public class JsonMessagingTests
    {
        /// <summary>A connection whose transport records what is sent and answers with queued replies.</summary>
        private class ScriptedConnection : IChiFuseConnection, IBaseMessaging, IReleasable
        {
            private readonly string id = Guid.NewGuid().ToString();

            public readonly List<string> Sent = new List<string>();

            public readonly Queue<string> Replies = new Queue<string>();

            public string GetConnectionId() { return this.id; }

            public IBaseMessaging CreateMessaging() { return this; }

            public void Initialize(bool useIndications, bool useEvents) { }

            public byte[] SendAndReceive(Message message, TimeSpan timeout) { return this.MsgIO(message, timeout); }

            public byte[] MsgIO(Message message, TimeSpan timeout)
            {
                this.Sent.Add(Encoding.ASCII.GetString(message.GetBytes()));
                return this.Wait(timeout);
            }

            public byte[] Wait(TimeSpan timeout) { return Encoding.ASCII.GetBytes(this.Replies.Dequeue()); }

            public void Release() { }
        }

        private static IJsonMessaging Open(ScriptedConnection connection)
        {
            var messaging = JsonMessaging.JsonMessaging.CreateInstance(connection);
            ((IInitializable)messaging).Initialize();
            return messaging;
        }

        [Fact]
        public void SendAndReceive_SerialisesRequestAndParsesResult()
        {
            var connection = new ScriptedConnection();
            var messaging = Open(connection);
            connection.Replies.Enqueue("{\"jsonrpc\":\"2.0\",\"id\":7,\"result\":{\"SerialNumber\":\"004401234567890\"}}");

            var response = messaging.SendAndReceive(new GetImeiMessage(), TimeSpan.FromSeconds(1));

            var sent = JObject.Parse(connection.Sent[0]);
            Assert.Equal("2.0", (string)sent["jsonrpc"]);
            Assert.Equal("ReadSerialNumber", (string)sent["method"]);
            Assert.Equal(0, (int)sent["params"]["MessageVersion"]);
            Assert.NotNull(sent["id"]);
            Assert.Equal("004401234567890", new GetImeiResponse(response).ParseReadResult());

            // A reply that is no JSON fails the call instead of coming back as an empty response.
            connection.Replies.Enqueue("Hello");
            Assert.Throws<InvalidDataException>(() => messaging.SendAndReceive(new GetImeiMessage(), TimeSpan.FromSeconds(1)));
            ((IReleasable)messaging).Release();
        }

        [Fact]
        public void Wait_ErrorResponse_ThrowsWithMessageAndCode()
        {
            var connection = new ScriptedConnection();
            var messaging = Open(connection);
            connection.Replies.Enqueue("{\"jsonrpc\":\"2.0\",\"id\":3,\"error\":{\"code\":-32601,\"message\":\"Method not found\"}}");

            var ex = Assert.Throws<InvalidDataException>(() => messaging.Wait(TimeSpan.FromSeconds(1)));

            Assert.Contains("Method not found", ex.Message);
            Assert.Contains("Error code: -32601", ex.Message);
            ((IReleasable)messaging).Release();
        }

        [Fact]
        public void CreateInstance_SharesOneInstancePerConnection()
        {
            var connection = new ScriptedConnection();
            var first = Open(connection);
            var second = JsonMessaging.JsonMessaging.CreateInstance(connection);

            Assert.Same(first, second);
            ((IReleasable)second).Release();
            ((IReleasable)first).Release();
            Assert.NotSame(first, JsonMessaging.JsonMessaging.CreateInstance(connection));
        }

        [Fact]
        public void DeviceModeChange_SendsModeAndResetMethod()
        {
            var connection = new ScriptedConnection();
            var messaging = Open(connection);
            connection.Replies.Enqueue("{\"jsonrpc\":\"2.0\",\"id\":1,\"result\":{}}");

            Assert.True(new DeviceModeChange(messaging).Set(DeviceModeChange.DeviceMode.PowerOff, DeviceModeChange.ResetMethod.SwReset, TimeSpan.FromSeconds(1)));

            var parameters = JObject.Parse(connection.Sent[0])["params"];
            Assert.Equal("PowerOff", (string)parameters["DeviceMode"]);
            Assert.Equal("SwReset", (string)parameters["ResetMethod"]);
            ((IReleasable)messaging).Release();
        }

        [Fact]
        public void DeviceModeChange_NoAnswer_ReportsFailure()
        {
            var connection = new ScriptedConnection();
            var messaging = Open(connection);

            // No reply is queued, so the connection fails the send as a lost phone would.
            Assert.False(new DeviceModeChange(messaging).Set(DeviceModeChange.DeviceMode.Test, DeviceModeChange.ResetMethod.SwReset, TimeSpan.FromSeconds(1)));
            ((IReleasable)messaging).Release();
        }
    }
}
