using System;
using System.IO;
using System.Security.Cryptography;
using Utils;
using Xunit;

namespace PackageBuilder.Tests
{
    public class ContentEntryTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "pkgbuild_" + Guid.NewGuid().ToString("N"));

        public ContentEntryTests()
        {
            Directory.CreateDirectory(_work);
        }

        public void Dispose()
        {
            Directory.Delete(_work, true);
        }

        [Fact]
        public void ExternallySignedContentEntryLeavesNoSignatureFileOnceDisposed()
        {
            var content = new FileInfo(Path.Combine(_work, Guid.NewGuid().ToString("N") + ".txt"));
            File.WriteAllText(content.FullName, "hello unit");
            var algorithm = Encryption.Factory.CreateSignAlgorithm("RSA", new RSACryptoServiceProvider(1024).ToXmlString(true));

            using (Factory.CreatePackageBuilder())
            {
                Factory.CreateContentForPackaging(content, SignatureType.External, algorithm, "installed.txt").Dispose();
            }

            Assert.Empty(Directory.GetFiles(FolderUtils.TempFolderPath(null), "*" + content.Name + ".csig"));
        }
    }
}
