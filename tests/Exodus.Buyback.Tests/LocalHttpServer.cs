using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Exodus.Buyback.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 at a free port that answers from a path-and-query map and
    /// records each request line.
    /// </summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<HttpListenerRequest, string> _respond;
        public readonly List<string> Requests = new List<string>();
        public readonly string BaseAddress;

        public LocalHttpServer(Func<HttpListenerRequest, string> respond)
        {
            _respond = respond;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseAddress = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseAddress + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                string body;
                using (var reader = new System.IO.StreamReader(context.Request.InputStream))
                    body = reader.ReadToEnd();
                lock (Requests) Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + body);
                var answer = _respond(context.Request);
                if (answer == null) context.Response.StatusCode = 404;
                else
                {
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentType = "application/xml";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
