using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Exodus.Connector;
using Exodus.Types;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;

namespace Exodus.MCDClient.Tests
{
    public class MCDSyncManagerTests : IDisposable
    {
        private static readonly byte[] Song = Encoding.ASCII.GetBytes("song bytes");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mcd-" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<string> _requests = new List<string>();
        private readonly string _baseUrl;
        private byte[] _contentZip;

        public MCDSyncManagerTests()
        {
            _contentZip = Zip(new Dictionary<string, string>
            {
                { "categories.xml", "<contentCategories><category src=\"Audio\" /></contentCategories>" },
                { "Audio/pack1/content.xml", "<contentPack><content contentId=\"c1\">" +
                    "<mediaFile contentType=\"Audio\" name=\"song\" src=\"song.mp3\" fileId=\"42\" checksum=\"" + Md5(Song) + "\" />" +
                    "</content></contentPack>" }
            });

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(_baseUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                var path = context.Request.Url.AbsolutePath;
                lock (_requests) _requests.Add(path);
                byte[] body =
                    path == "/api/DescriptionDataHash" ? Encoding.ASCII.GetBytes(Md5(_contentZip)) :
                    path == "/api/DescriptionData" ? _contentZip :
                    path == "/api/ContentFile/42" ? Song : null;
                if (path.StartsWith("/unregistered/")) context.Response.StatusCode = 401;
                else if (body == null) context.Response.StatusCode = 404;
                else context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>The checksum form the client writes: uppercase hex of each MD5 byte, unpadded.</summary>
        private static string Md5(byte[] data)
        {
            var sb = new StringBuilder();
            foreach (var b in MD5.Create().ComputeHash(data)) sb.Append(b.ToString("X"));
            return sb.ToString();
        }

        private static byte[] Zip(Dictionary<string, string> files)
        {
            var memory = new MemoryStream();
            using (var zip = new ZipOutputStream(memory))
            {
                foreach (var file in files)
                {
                    zip.PutNextEntry(new ZipEntry(file.Key));
                    var bytes = Encoding.UTF8.GetBytes(file.Value);
                    zip.Write(bytes, 0, bytes.Length);
                }
            }
            return memory.ToArray();
        }

        private OverallFileDownloadCompleteEventArgs Sync(MCDSyncManager manager, ContentCategoryType categories = ContentCategoryType.Audio)
        {
            OverallFileDownloadCompleteEventArgs result = null;
            var done = new ManualResetEventSlim();
            Action<OverallFileDownloadCompleteEventArgs> onCompleted = e => { result = e; done.Set(); };
            manager.SyncCompleted += onCompleted;
            manager.StartSync(categories);
            Assert.True(done.Wait(20000), "sync did not complete");
            manager.SyncCompleted -= onCompleted;
            return result;
        }

        [Fact]
        public void StartSync_DownloadsTheManifestAndItsFilesAndReplacesAFileWithABadChecksum()
        {
            var manager = new MCDSyncManager(() => "SERIAL1", _baseUrl, _folder,
                new MCDFileDownloadManager(new WebClientBuilder(), "1.0"), true);
            var song = Path.Combine(_folder, "content", "Audio", "song", "song.mp3");

            var first = Sync(manager);

            Assert.Equal(DownloadStatus.Success, first.OverallStatus);
            Assert.Equal(Song, File.ReadAllBytes(song));
            Assert.True(File.Exists(Path.Combine(_folder, "content", "Audio", "pack1", "content.xml")));
            Assert.Contains("/api/DescriptionData", _requests);
            Assert.Contains("/api/ContentFile/42", _requests);
            bool synced;
            Assert.Equal(DownloadStatus.Success, manager.IsContentXmlSynced(out synced));
            Assert.True(synced);

            // The manifest is now in sync; a file whose checksum no longer matches it is fetched again.
            File.WriteAllText(song, "corrupted");
            File.Delete(song + ".checksum");
            _requests.Clear();

            var second = Sync(manager);

            Assert.Equal(DownloadStatus.Success, second.OverallStatus);
            Assert.DoesNotContain("/api/DescriptionData", _requests);
            Assert.Contains("/api/ContentFile/42", _requests);
            Assert.Equal(Song, File.ReadAllBytes(song));

            // A local manifest whose checksum differs from the server's is downloaded again.
            File.WriteAllText(Path.Combine(_folder, "content.checksum"), "BAD");
            _requests.Clear();

            Assert.Equal(DownloadStatus.Success, Sync(manager).OverallStatus);
            Assert.Contains("/api/DescriptionData", _requests);
            Assert.Equal(DownloadStatus.Success, manager.IsContentXmlSynced(out synced));
            Assert.True(synced);
        }

        [Fact]
        public void StartSync_ReportsAFirmwareArchiveThatDoesNotUnzipAndFetchesItAgainOnTheNextSync()
        {
            _contentZip = Zip(new Dictionary<string, string>
            {
                { "categories.xml", "<contentCategories><category src=\"Firmware\" /></contentCategories>" },
                { "Firmware/pack1/content.xml", "<contentPack><content contentId=\"f1\"><Firmware contentId=\"fw1\">" +
                    "<firmwareFile name=\"fw\" label=\"fw.zip\" fileId=\"42\" checksum=\"" + Md5(Song) + "\" />" +
                    "</Firmware></content></contentPack>" }
            });
            var manager = new MCDSyncManager(() => "SERIAL1", _baseUrl, _folder,
                new MCDFileDownloadManager(new WebClientBuilder(), "1.0"), true);

            Assert.Equal(DownloadStatus.Failure, Sync(manager, ContentCategoryType.Firmware).OverallStatus);
            Assert.False(File.Exists(Path.Combine(_folder, "content", "Firmware", "fw", "fw.zip.checksum")));
            _requests.Clear();

            Sync(manager, ContentCategoryType.Firmware);
            Assert.Contains("/api/ContentFile/42", _requests);
        }

        [Fact]
        public void StartSync_ReportsAManifestArchiveThatDoesNotUnzip()
        {
            var manager = new MCDSyncManager(() => "SERIAL1", _baseUrl, _folder,
                new MCDFileDownloadManager(new WebClientBuilder(), "1.0"), true);
            Sync(manager);
            _contentZip = Song;

            Assert.Equal(DownloadStatus.Failure, Sync(manager).OverallStatus);
        }

        [Fact]
        public void IsContentXmlSynced_ReportsASerialTheServerRefuses()
        {
            var manager = new MCDSyncManager(() => "SERIAL1", _baseUrl + "unregistered/", _folder,
                new MCDFileDownloadManager(new WebClientBuilder(), "1.0"), true);
            bool synced;

            Assert.Equal(DownloadStatus.SerialNotRegistered, manager.IsContentXmlSynced(out synced));
            Assert.False(synced);
        }

        [Fact]
        public void GetContentPackInfoByCategory_ReturnsAfterAForcedReadOfACategoriesFileThatDoesNotParse()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "content"));
            File.WriteAllText(Path.Combine(_folder, "content", "categories.xml"), "<contentCategories>");
            var manager = new MCDSyncManager(() => "SERIAL1", _baseUrl, _folder,
                new MCDFileDownloadManager(new WebClientBuilder(), "1.0"), true);

            Assert.Null(manager.GetContentPackInfoByCategory(ContentCategoryType.Audio, true));
            var later = Task.Run(() => manager.GetContentPackInfoByCategory(ContentCategoryType.Audio));
            Assert.True(later.Wait(5000), "the call waits on category locks that are never released");
        }

        [Fact]
        public void GetContentPackInfoByCategory_ReadsPacksThatShareAShortcutApplication()
        {
            var content = Path.Combine(_folder, "content");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(content).FullName, "categories.xml"),
                "<contentCategories><category src=\"Application\" /></contentCategories>");
            foreach (var pack in new[] { "pack1", "pack2" })
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(content, "Application", pack)).FullName, "content.xml"),
                    "<contentPack><coverImage src=\"icon.png\" /><content contentId=\"c1\">" +
                    "<app contentId=\"shortcut1\" name=\"maps\" DeliveryMethod=\"shortcut\"><appFile src=\"maps.apk\" /></app>" +
                    "</content></contentPack>");
            var manager = new MCDSyncManager(() => "SERIAL1", _baseUrl, _folder,
                new MCDFileDownloadManager(new WebClientBuilder(), "1.0"), true);

            var infos = manager.GetContentPackInfoByCategory(ContentCategoryType.Application, true);

            Assert.NotNull(infos);
            Assert.Equal(2, infos["Application"].Count);
        }

        [Fact]
        public void ARuleWithOnlyAFamilyIdMatchesEveryModelOfThatFamily()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<content><match familyId=\"1\" /></content>");
            var section = new ContentPackManifest.ContentSection(doc.DocumentElement);
            IPhoneModel n95 = DataSource.GetModelsContainer(DataSource.GetFamily("Nokia"), 102, null, null, null,
                Side.Target, TransferType.Backup).DefaultModel;
            ContentPackManifest.MatchElement rule = null;

            Assert.True(section.CheckMatch(n95, ref rule));
            Assert.Same(section.Matches[0], rule);
        }

        public void Dispose()
        {
            _listener.Close();
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }
    }
}
