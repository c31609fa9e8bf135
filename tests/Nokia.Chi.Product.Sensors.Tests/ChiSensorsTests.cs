using System;
using System.Collections.Generic;
using Nokia.Chi.Connectivity;
using Nokia.Connectivity.Messaging;
using Nokia.Connectivity.Messaging.Messages;
using Xunit;

namespace Nokia.Chi.Product.Sensors.Tests
{
    public class ChiSensorsTests
    {
        /// <summary>A connection whose ISI transport records the request and answers with one scripted reply.</summary>
        private class ScriptedConnection : IChiFuseConnection, IBaseMessaging
        {
            private readonly string id = Guid.NewGuid().ToString();

            public byte[] Sent;

            public byte[] Reply;

            public string GetConnectionId() { return this.id; }

            public IBaseMessaging CreateMessaging() { return this; }

            public void Initialize(bool useIndications, bool useEvents) { }

            public byte[] SendAndReceive(Message message, TimeSpan timeout)
            {
                this.Sent = message.GetBytes();
                return this.Reply;
            }

            public byte[] MsgIO(Message message, TimeSpan timeout) { return this.SendAndReceive(message, timeout); }

            public byte[] Wait(TimeSpan timeout) { return this.Reply; }
        }

        private static IChiSensors Open(ScriptedConnection connection)
        {
            IChiSensors sensors = ChiSensors.CreateInstance(connection);
            sensors.Initialize();
            return sensors;
        }

        [Fact]
        public void AlsValueRead_SendsSensorRequestAndDecodesValue()
        {
            var connection = new ScriptedConnection();
            connection.Reply = new byte[] { 0x50, 32, 0, 1, 0, 0, 0, 0, 0x00, 0x01, 0x02, 0x03 };
            IChiSensors sensors = Open(connection);

            AlsValue value = sensors.AlsValueRead();

            Assert.Equal(new byte[] { 0x50, 32, 1, 5, 0, 0, 0, 0 }, connection.Sent);
            Assert.Equal(0, value.ValueReadStatus);
            Assert.Equal(0x00010203u, value.SensorValue);
            sensors.Release();
        }

        [Fact]
        public void AlsValueRead_CommonReplies_MapToDeviceExceptions()
        {
            var connection = new ScriptedConnection();
            IChiSensors sensors = Open(connection);

            connection.Reply = new byte[] { 0x50, 0xF0, 0x17 };
            Assert.Throws<ChiDeviceAuthenticationException>(() => sensors.AlsValueRead());
            connection.Reply = new byte[] { 0x50, 0xF0, 0x01 };
            var ex = Assert.Throws<ChiDeviceException>(() => sensors.AlsValueRead());
            Assert.Contains("not supported", ex.Message);
            sensors.Release();
        }
    }
}
