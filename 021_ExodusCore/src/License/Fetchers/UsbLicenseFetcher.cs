using System;
using System.IO;
using System.Linq;

namespace Exodus.Core.License.Fetchers
{
    /// <summary>
    /// Looks for this device's licence file (license{deviceId}.dat) in the root of each ready
    /// removable drive and reads the first one found.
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
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady))
            {
                string path = Path.Combine(drive.RootDirectory.FullName, fileName);
                if (File.Exists(path))
                {
                    LogDebug("License file found on " + drive.Name);
                    return File.ReadAllBytes(path);
                }
            }
            LogError("No license file " + fileName + " on a USB drive");
            return null;
        }
    }
}
