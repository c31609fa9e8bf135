/*
 * Talks to the update server: asks it what an environment offers and fetches a package.
 */
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Packages;
using Zalvetor.Updater.Libary.Models;

namespace Zalvetor.Updater.Libary.Cloud
{
    public interface ICloudManager
    {
        IUpdateResponse CheckForUpdates(UpdaterProcessType environment);

        /// <returns>The path of the stored package.</returns>
        string DownloadPackage(DownloadablePackage package, UpdaterProcessType environment, string folder);
    }
}
