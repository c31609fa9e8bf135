using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Utilities.DorveTo;
using Utilities.DorveTo.Log4netUtilities;
using Xunit;

namespace Utilities.DorveTo.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void GetFirst_OfEmptyArray_IsDefault()
        {
            Assert.Null(CollectionUtilities.GetFirst(new string[0]));
        }

        [Fact]
        public void GetEmbeddedFileContent_TakesAPathWithSlashes()
        {
            Assert.Equal("embedded", EmbeddedResourcesUtils.GetEmbeddedFileContent("/Data/Embedded.txt", typeof(UtilitiesTests).Assembly));
        }

        [Fact]
        public void IsLocalAddress_TakesAHostName()
        {
            Assert.True(ProcessUtilities.IsLocalAddress("localhost"));
        }

        [Fact]
        public void ExecuteProcess_WithTimeout_HandsOverEveryOutputLine()
        {
            int lines = 0;
            ProcessUtilities.ExecuteProcess("/bin/sh", "-c \"seq 1 20000\"", true, 60000, false, (s, e) => { if (e.Data != null) Interlocked.Increment(ref lines); }, null);
            Assert.Equal(20000, lines);
        }

        [Fact]
        public void UdpReceiver_KeepsNonAsciiText()
        {
            int port;
            using (var probe = new UdpClient(0)) port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            var receiver = new UdpReceiver { Hostname = "localhost", Port = port };
            string message = null;
            var arrived = new ManualResetEventSlim();
            receiver.LogReceived += e => { message = e.RenderedMessage; arrived.Set(); };
            receiver.Start();
            var bytes = Encoding.Default.GetBytes("<log4j:event logger=\"l\" level=\"INFO\"><log4j:message>caf\u00e9</log4j:message></log4j:event>");
            using (var sender = new UdpClient())
                for (int i = 0; i < 50 && !arrived.IsSet; i++) { sender.Send(bytes, bytes.Length, "localhost", port); arrived.Wait(100); }
            receiver.Stop();
            Assert.Equal("caf\u00e9", message);
        }
    }
}
