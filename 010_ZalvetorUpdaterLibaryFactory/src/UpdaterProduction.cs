/*
 * Supplies the production variant of the updater. The constructor hands its three dependencies
 * straight to UpdaterBase, and Download forwards the packages to the base class's three-argument
 * Download overload. The environment passed along comes from the class's own Updater attribute,
 * and the target is always the shared DownloadFolders.DownloadFolder.
 */
using System;
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Constants.UpdaterFolders;
using Zalvetor.Updater.Common.Packages;
using Zalvetor.Updater.Libary.Cloud;
using Zalvetor.Updater.Libary.Configuration;
using Zalvetor.Updater.Libary.Models;

namespace Zalvetor.Updater.Libary.Factory
{
    /// <summary>
    /// Updater Prodcution environment implementation.
    /// </summary>
    [Updater(UpdaterProcessType.Production)]
    internal sealed class UpdaterProduction : UpdaterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterProduction" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="config">The configuration.</param>
        /// <param name="cloudManager">The cloud manager.</param>
        public UpdaterProduction(IUpdateResponse response, IConfiguration config, ICloudManager cloudManager) :
    base(response, config, cloudManager)
        {
        }

        /// <summary>
        /// Downloads all packages.
        /// </summary>
        /// <param name="packages">The packages to download.</param>
        /// <returns>The path to the location that the packages were downloaded to or <see langword="null"/> if no package was downloaded.</returns>
        public override string Download(DownloadablePackage[] packages)
        {
            // The lookup names UpdaterProduction explicitly, so it depends on the attribute
            // staying on this class. Without the attribute, the cast result is null and the
            // following access to UpdateType throws.
            var updaterAttr = (UpdaterAttribute)Attribute.
                    GetCustomAttribute(typeof(UpdaterProduction), typeof(UpdaterAttribute));

            // The environment is taken from the attribute built with UpdaterProcessType.Production
            // rather than written out again. The downloaded packages land in the same folder the
            // other variants use.
            return Download(packages, updaterAttr.UpdateType, DownloadFolders.DownloadFolder);
        }
    }
}
