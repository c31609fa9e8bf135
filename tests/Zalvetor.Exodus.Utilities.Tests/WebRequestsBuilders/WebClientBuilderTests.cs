using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.Proxy;

namespace Zalvetor.Exodus.Utilities.Tests.WebRequestsBuilders
{
    public class WebClientBuilderTests
    {
        /// <summary>
        /// Accepts one connection on 127.0.0.1, keeps its request line and answers the given body.
        /// </summary>
        private static TcpListener ServeOnce(string body, Action<string> requestLine)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    requestLine(reader.ReadLine());
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(answer, 0, answer.Length);
                }
                listener.Stop();
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static string Address(TcpListener listener)
        {
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void WebClientBuilder_TalksStraightToTheServer()
        {
            string line = null;
            var server = ServeOnce("hash", l => line = l);

            using (var client = new WebClientBuilder().Construct())
            {
                Assert.Equal("hash", client.DownloadString(Address(server) + "/api/DescriptionDataHash"));
            }
            Assert.Equal("GET /api/DescriptionDataHash HTTP/1.1", line);
        }

        [Fact]
        public void WebClientWithProxyBuilder_SendsTheRequestThroughTheProxy()
        {
            string line = null;
            var proxy = ServeOnce("via proxy", l => line = l);
            IWebClientBuilder builder = new WebClientWithProxyBuilder(new WebProxyBuilder(new Uri(Address(proxy))));

            using (var client = builder.Construct())
            {
                Assert.Equal("via proxy", client.DownloadString("http://content.example/api/DescriptionDataHash"));
            }
            Assert.Equal("GET http://content.example/api/DescriptionDataHash HTTP/1.1", line);
        }
    }
}
