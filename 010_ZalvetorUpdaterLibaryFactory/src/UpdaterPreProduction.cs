/*
 * Supplies the pre-production variant of the updater. The constructor passes the response,
 * configuration and cloud manager unchanged to UpdaterBase. Download forwards the packages to the
 * base class's three-argument Download overload, along with an environment value read back from
 * the class's own Updater attribute and the fixed DownloadFolders.DownloadFolder target, and
 * returns whatever that overload returns.
 */
using System;
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Constants.UpdaterFolders;
using Zalvetor.Updater.Common.Packages;
using Zalvetor.Updater.Libary.Models;
using Zalvetor.Updater.Libary.Cloud;
using Zalvetor.Updater.Libary.Configuration;

namespace Zalvetor.Updater.Libary.Factory
{
    /// <summary>
    /// Updater Pre-Prodcution environment implementation.
    /// </summary>
    [Updater(UpdaterProcessType.PreProduction)]
    internal sealed class UpdaterPreProduction : UpdaterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterPreProduction" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="config">The configuration.</param>
        /// <param name="cloudManager">The cloud manager.</param>
        public UpdaterPreProduction(IUpdateResponse response, IConfiguration config, ICloudManager cloudManager) :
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
            // Reflection on typeof(UpdaterPreProduction) finds the attribute declared above the
            // class. If that attribute were removed, the lookup would yield null and the next line
            // would throw a NullReferenceException.
            var updaterAttr = (UpdaterAttribute)Attribute.
                GetCustomAttribute(typeof(UpdaterPreProduction), typeof(UpdaterAttribute));

            // The UpdateType that the attribute built from its PreProduction argument is what
            // reaches the base overload, so editing the attribute changes the environment
            // downloaded for.
            return Download(packages, updaterAttr.UpdateType, DownloadFolders.DownloadFolder);
        }
    }
}
