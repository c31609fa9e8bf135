using System;
using System.IO;
using System.Linq;

namespace Exodus.Core.License.Fetchers
{
    /// <summary>
    /// Looks for this device's licence file (license{deviceId}.dat) in the root of each ready
    /// removable drive and reads it. No such file throws LicenseMissingException, more than one
    /// TooManyLicenseFilesException.
    /// </summary>
    internal class UsbLicenseFetcher : LicenseFetcherBase
    {
        public UsbLicenseFetcher(string serial)
        {
            _serial = serial;
        }

        public override byte[] Fetch()
        {
            string fileName = String.Format("license{0}.dat", _serial);
            var paths = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady)
                .Select(drive => Path.Combine(drive.RootDirectory.FullName, fileName))
                .Where(File.Exists)
                .ToList();
            if (paths.Count == 0)
            {
                LogError("No license file " + fileName + " on a USB drive");
                throw new LicenseMissingException();
            }
            if (paths.Count > 1)
            {
                LogError("More than one license file " + fileName + " on the USB drives");
                throw new TooManyLicenseFilesException(paths);
            }
            LogDebug("License file found: " + paths[0]);
            return File.ReadAllBytes(paths[0]);
        }
    }
}
