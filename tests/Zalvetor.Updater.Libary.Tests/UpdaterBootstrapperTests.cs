using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Config;
using Xunit;
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Constants.UpdaterFolders;
using Zalvetor.Updater.Common.Log;
using Zalvetor.Updater.Libary.Configuration;
using Zalvetor.Updater.Libary.Models;

namespace Zalvetor.Updater.Libary.Tests
{
    public class UpdaterBootstrapperTests : IDisposable
    {
        private const string Manifest = "{\"Version\":\"2.1\",\"Packages\":[{\"Name\":\"Exodus\",\"Version\":\"2.1\",\"FileName\":\"Exodus-2.1.zip\"}]}";

        private readonly TestConfiguration _configuration = new TestConfiguration();
        private readonly LoopbackServer _server = new LoopbackServer();

        public UpdaterBootstrapperTests()
        {
            _configuration.ServerAddress = _server.Address;
        }

        [Theory]
        [InlineData(UpdaterProcessType.Production, "UpdaterProduction")]
        [InlineData(UpdaterProcessType.Test, "UpdaterTest")]
        public void PicksTheUpdaterOfTheConfiguredEnvironment(UpdaterProcessType environment, string updater)
        {
            _configuration.Environment = environment;

            Assert.Equal(updater, new UpdaterBootstrapper(_configuration).CreateUpdater(new UpdateResponse()).GetType().Name);
        }

        [Fact]
        public void DownloadCycleStoresThePackageInTheDownloadFolder()
        {
            _server.Files["/Test/manifest.json"] = Encoding.UTF8.GetBytes(Manifest);
            _server.Files["/Test/Exodus-2.1.zip"] = new byte[] { 1, 2, 3 };

            string folder = new UpdaterBootstrapper(_configuration).CheckAndDownload();

            Assert.Equal(Path.Combine(_configuration.RootFolder, DownloadFolders.DownloadFolder), folder);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(folder, "Exodus-2.1.zip")));
        }

        [Fact]
        public void ServerErrorLeavesNoPackageAndIsLogged()
        {
            var log = new MemoryAppender();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(ServiceLogger).Assembly), log);
            _server.Files["/Test/manifest.json"] = Encoding.UTF8.GetBytes(Manifest);

            Assert.Null(new UpdaterBootstrapper(_configuration).CheckAndDownload());

            Assert.Empty(Directory.GetFiles(Path.Combine(_configuration.RootFolder, DownloadFolders.DownloadFolder)));
            Assert.Contains(log.GetEvents(), e => e.Level == log4net.Core.Level.Error && e.ExceptionObject is WebException);
        }

        public void Dispose()
        {
            _server.Dispose();
            if (Directory.Exists(_configuration.RootFolder))
                Directory.Delete(_configuration.RootFolder, true);
        }

        private class TestConfiguration : IConfiguration
        {
            public UpdaterProcessType Environment { get; set; } = UpdaterProcessType.Test;

            public string ServerAddress { get; set; }

            public string RootFolder { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            public TimeSpan CheckInterval => TimeSpan.FromHours(1);
        }

        /// <summary>Serves the paths in Files on a free loopback port; any other path answers 500.</summary>
        private class LoopbackServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public LoopbackServer()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                _listener.Prefixes.Add(Address);
                _listener.Start();
                _listener.BeginGetContext(Answer, null);
            }

            public string Address { get; }

            public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

            private void Answer(IAsyncResult result)
            {
                HttpListenerContext context;
                try { context = _listener.EndGetContext(result); }
                catch (Exception) { return; }
                _listener.BeginGetContext(Answer, null);
                if (Files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body))
                    context.Response.OutputStream.Write(body, 0, body.Length);
                else
                    context.Response.StatusCode = 500;
                context.Response.Close();
            }

            public void Dispose() => _listener.Close();
        }
    }
}
