using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;
using Exodus.Core.Update.Impl;
using Exodus.Core.Update.Validators;
using Xunit;

namespace Exodus.Core.Tests
{
    /// <summary>
    /// The update check as UpdateService builds it: the web update watcher downloads the published
    /// manifest and offers it only when its checks pass. The publisher's key is the test's own,
    /// handed to the signature check as UpdateService hands the configured key.
    /// </summary>
    public class UpdateManifestTests : IDisposable
    {
        private const string UnitSerial = "UNIT-0001";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "H15UpdateTests_" + Guid.NewGuid().ToString("N"));
        private readonly RSACryptoServiceProvider _publisherKey = new RSACryptoServiceProvider(1024) { PersistKeyInCsp = false };

        public UpdateManifestTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _publisherKey.Dispose();
            Directory.Delete(_folder, true);
        }

        private UpdateManifest CreateSignedManifest()
        {
            var manifest = new UpdateManifest
            {
                updateVersionString = "99.0.0.0,phone support 12,utilities package 3",
                updateSetupUri = "http://localhost/setup.exe",
                updateSetupHash = "SHA1:AAAA",
                date = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                Blacklist = new[] { "UNIT-0666" }
            };
            manifest.signature = Convert.ToBase64String(
                _publisherKey.SignData(Encoding.UTF8.GetBytes(manifest.GetSignedContent()), new SHA1CryptoServiceProvider()));
            return manifest;
        }

        private WebUpdateWatcher CreateWatcher(UpdateManifest published)
        {
            string serverFile = Path.Combine(_folder, "published_update.xml");
            using (var stream = File.Create(serverFile))
            {
                new XmlSerializer(typeof(UpdateManifest)).Serialize(stream, published);
            }
            var validators = new IUpdateValidator[]
            {
                new SerialNumberValidator(UnitSerial),
                new AppUpdateValidator(new Version(1, 0, 0, 0)),
                new SignatureValidator(_publisherKey.ToXmlString(false)),
                new DateValidator(new DateTime(2030, 1, 1))
            };
            var file = new UpdateFileMetaData(new Uri(serverFile), new Uri(Path.Combine(_folder, "app_update.xml")), validators, UpdatePredecence.App);
            return new WebUpdateWatcher(new[] { file }, new FileDownloader(new WebClient()));
        }

        [Fact]
        public void SignedManifestIsOfferedAndTamperedOneIsNot()
        {
            var watcher = CreateWatcher(CreateSignedManifest());
            watcher.QueryServerForUpdateData();
            Assert.Equal(UpdateStatus.UpdateAvailable, watcher.LastCheckStatus);
            Assert.Equal(new Version(99, 0, 0, 0), watcher.PendingUpdateData.UpdateVersion);
            Assert.True(watcher.NewerPackageVersionAvailable<PspVersion>());

            var tampered = CreateSignedManifest();
            tampered.updateSetupUri = "http://elsewhere/setup.exe";
            watcher = CreateWatcher(tampered);
            watcher.QueryServerForUpdateData();
            Assert.Equal(UpdateStatus.LatestVersion, watcher.LastCheckStatus);
            Assert.Null(watcher.PendingUpdateData);
        }

        [Fact]
        public void AfterAnUnreadableManifest_TheNextCheckReportsTheLatestVersion()
        {
            var tampered = CreateSignedManifest();
            tampered.updateSetupUri = "http://elsewhere/setup.exe";
            var watcher = CreateWatcher(tampered);
            string serverFile = Path.Combine(_folder, "published_update.xml");
            string published = File.ReadAllText(serverFile);

            File.WriteAllText(serverFile, "not a manifest");
            watcher.QueryServerForUpdateData();
            Assert.Equal(UpdateStatus.NoUpgradeInformation, watcher.LastCheckStatus);

            File.WriteAllText(serverFile, published);
            watcher.QueryServerForUpdateData();
            Assert.Equal(UpdateStatus.LatestVersion, watcher.LastCheckStatus);
        }

        [Fact]
        public void PlaceholderKeyRefusesEveryManifest()
        {
            Assert.False(new SignatureValidator("<UPDATE_MANIFEST_PUBLIC_KEY>").IsValid(CreateSignedManifest()));
        }

        [Fact]
        public void BlacklistedUnitIsNotOffered()
        {
            var manifest = CreateSignedManifest();
            Assert.False(new SerialNumberValidator("unit-0666").IsValid(manifest));
            Assert.True(new SerialNumberValidator(UnitSerial).IsValid(manifest));
            manifest.Whitelist = new[] { "UNIT-0002" };
            Assert.False(new SerialNumberValidator(UnitSerial).IsValid(manifest));
        }
    }
}
