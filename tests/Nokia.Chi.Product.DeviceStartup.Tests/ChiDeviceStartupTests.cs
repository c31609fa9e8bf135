using System;
using System.IO;
using FuseLib;
using Xunit;

namespace Nokia.Chi.Product.DeviceStartup.Tests
{
    /// <summary>The device startup flow with no device attached.</summary>
    public class ChiDeviceStartupTests
    {
        [Fact]
        public void WaitDeviceReady_NoDevice_TimesOutWithNoConnections()
        {
            IChiDeviceStartup startup = ChiDeviceStartup.CreateInstance();
            startup.Initialize();
            DateTime start = DateTime.Now;

            DeviceConnections connections = startup.WaitDeviceReady(string.Empty, ConnectionIdEnum.ISI, TimeSpan.FromMilliseconds(300), true, true);

            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(250));
            Assert.Null(connections.ChiIsiConnection);
            Assert.Null(connections.ChiJsonConnection);
            Assert.Null(connections.portString);
            Assert.Equal(string.Empty, startup.ReadPSN(connections, ConnectionIdEnum.ISI));
            Assert.Empty(startup.GetDeviceConnections());
            Assert.Null(startup.GetExistingConnection(65535, ConnectionIdEnum.JSON));
            startup.Release();
        }

        [Fact]
        public void ResponseTimeout_RefusesZero()
        {
            IChiDeviceStartup startup = ChiDeviceStartup.CreateInstance();
            startup.Initialize();
            try
            {
                Assert.Throws<InvalidDataException>(() => startup.ResponseTimeout = TimeSpan.Zero);
            }
            finally
            {
                startup.Release();
            }
        }
    }
}
