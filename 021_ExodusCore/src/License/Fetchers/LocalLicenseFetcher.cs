using System.IO;

namespace Exodus.Core.License.Fetchers
{
    /// <summary>
    /// Reads a licence from a file that the user picked.
    /// </summary>
    internal class LocalLicenseFetcher : LicenseFetcherBase
    {
        private readonly string _filePath;

        public LocalLicenseFetcher(string filePath)
        {
            _filePath = filePath;
        }

        public override byte[] Fetch()
        {
            if (!File.Exists(_filePath))
            {
                LogError("License file not found: " + _filePath);
                return null;
            }
            LogDebug("Reading license file " + _filePath);
            return File.ReadAllBytes(_filePath);
        }
    }
}
