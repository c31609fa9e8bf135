using System.Linq;
using log4net.Appender;
using log4net.Config;
using Xunit;
using Zalvetor.Exodus.Infrastructure.Log;

namespace Zalvetor.Exodus.Infrastructure.Tests
{
    public class LogExtensionsTests
    {
        [Fact]
        public void LambdaMessages_AreLoggedAsTheirText()
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(LogsManager).Assembly), appender);
            var log = new LogsManager().GetLogger("LogExtensionsTests");

            log.Debug(() => string.Format("Published {0}", "UsbDeviceArrival"));
            log.Error(() => "failed", new System.InvalidOperationException("x"));

            var events = appender.GetEvents();
            Assert.Equal(new[] { "Published UsbDeviceArrival", "failed" }, events.Select(e => e.RenderedMessage));
            Assert.IsType<System.InvalidOperationException>(events[1].ExceptionObject);
        }
    }
}
