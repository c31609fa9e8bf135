using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;
using PackageBuilder;
using PackageInstaller;
using Xunit;

namespace PackageInstaller.Tests
{
    public class SignedPackageTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "pkgtest_" + Guid.NewGuid().ToString("N"));
        private readonly string _key = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(SignedPackageTests).Assembly.Location), "TestRsaPrivateKey.xml"));

        public SignedPackageTests()
        {
            Directory.CreateDirectory(_work);
        }

        public void Dispose()
        {
            Directory.Delete(_work, true);
        }

        // Builds a package (038) with one content entry signed by 017 and returns its path.
        private string BuildPackage(string target, SignatureType signatureType)
        {
            var content = Path.Combine(_work, "hello.txt");
            File.WriteAllText(content, "hello unit");
            var algorithm = Encryption.Factory.CreateSignAlgorithm("RSA", _key);
            using (var builder = PackageBuilder.Factory.CreatePackageBuilder())
            {
                // The entry's finalizer deletes its signature file: it must live until the package is generated.
                var entry = PackageBuilder.Factory.CreateContentForPackaging(new FileInfo(content), signatureType, algorithm, target);
                Assert.True(builder.AddEntry(entry));
                Assert.True(builder.GeneratePackage(_work, "update", "RSA", _key));
                GC.KeepAlive(entry);
            }
            return Path.Combine(_work, "update.cpkg");
        }

        private static IInstallationRequestStatus Install(IPackageFile package)
        {
            var request = PackageInstaller.Factory.CreateInstallationRequest();
            foreach (var item in package.Items)
                request.Items[item.Key] = item.Value;
            return PackageInstaller.Factory.CreateInstaller().Install(request);
        }

        [Theory]
        [InlineData(SignatureType.External)]
        [InlineData(SignatureType.Internal)]
        public void SignedPackageIsVerifiedAndItsContentInstalled(SignatureType signatureType)
        {
            var target = Path.Combine(_work, "installed.txt");
            var package = PackageInstaller.Factory.CreatePackageFile(new FileInfo(BuildPackage(target, signatureType)));

            Assert.False(package.IsCorrupted);
            var status = Install(package);

            Assert.True(status.Items.Values.Single().Status.IsSucceed);
            Assert.Equal("hello unit", File.ReadAllText(target));
        }

        [Fact]
        public void TamperedContentIsNotInstalled()
        {
            var target = Path.Combine(_work, "installed.txt");
            var path = BuildPackage(target, SignatureType.External);
            using (var zip = ZipFile.Read(path))
            {
                var entry = zip.Entries.Single(e => e.FileName.EndsWith("hello.txt"));
                zip.UpdateEntry(entry.FileName, "hello evil");
                zip.Save();
            }
            var package = PackageInstaller.Factory.CreatePackageFile(new FileInfo(path));

            Assert.False(package.IsCorrupted);
            var status = Install(package);

            Assert.False(status.Items.Values.Single().Status.IsSucceed);
            Assert.False(File.Exists(target));
        }

        [Fact]
        public void TamperedManifestMarksThePackageCorrupted()
        {
            var path = BuildPackage(Path.Combine(_work, "installed.txt"), SignatureType.External);
            using (var zip = ZipFile.Read(path))
            {
                var entry = zip.Entries.Single(e => e.FileName.EndsWith("desc.xml"));
                zip.UpdateEntry(entry.FileName, "<Entries />");
                zip.Save();
            }

            Assert.True(PackageInstaller.Factory.CreatePackageFile(new FileInfo(path)).IsCorrupted);
        }

        [Fact]
        public void RequestWithTwoCopiesOfAPackageKeepsTheItemOfEach()
        {
            var first = new FileInfo(BuildPackage(Path.Combine(_work, "installed.txt"), SignatureType.Internal));
            var request = PackageInstaller.Factory.CreateInstallationRequest();
            foreach (var file in new[] { first, first.CopyTo(Path.Combine(_work, "copy.cpkg")) })
                foreach (var item in PackageInstaller.Factory.CreatePackageFile(file).Items)
                    request.Items[Path.Combine(file.Name, item.Key)] = item.Value;
            request.TargetFolder = _work;

            var dequeued = PackageInstaller.Factory.CreateInstallationRequest(request.Serialize().ToString());

            Assert.Equal(2, dequeued.InstallUnits.Count());
        }

        [Fact]
        public void DequeuedStatusKeepsItsItemStatuses()
        {
            var serialized = new XDocument(new XElement("InstallUnits",
                new XElement("RootPackage", new XAttribute("FullPath", "update.cpkg"), new XAttribute("AttemptToInstall", true),
                    new XAttribute("IsSucceed", false), new XAttribute("Message", ""),
                    new XElement("InstallItemStatus", new XAttribute("Name", @"root\a\hello.txt"), new XAttribute("AttemptToInstall", true),
                        new XAttribute("IsSucceed", false), new XAttribute("Message", "Item is corrupted")))));

            var status = PackageInstaller.Factory.CreateInstallationRequestStatus(serialized.ToString());

            Assert.True(XNode.DeepEquals(serialized, status.Serialize()));
        }
    }
}
