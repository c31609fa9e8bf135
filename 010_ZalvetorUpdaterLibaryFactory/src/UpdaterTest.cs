/*
 * Supplies the test variant of the updater. The constructor only forwards the response,
 * configuration and cloud manager to UpdaterBase. Download reads the environment from the class's
 * own Updater attribute and passes it, with the packages and the common
 * DownloadFolders.DownloadFolder, to the base three-argument Download overload, returning that
 * overload's result.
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
    /// Updater Test environment implementation.
    /// </summary>
    [Updater(UpdaterProcessType.Test)]
    internal sealed class UpdaterTest : UpdaterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterTest" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="config">The configuration.</param>
        /// <param name="cloudManager">The cloud manager.</param>
        public UpdaterTest(IUpdateResponse response, IConfiguration config, ICloudManager cloudManager) :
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
            // Reads the attribute from typeof(UpdaterTest). If the attribute is absent, this gives
            // null, and the next line fails with a NullReferenceException.
            var updaterAttr = (UpdaterAttribute)Attribute.
                    GetCustomAttribute(typeof(UpdaterTest), typeof(UpdaterAttribute));

            // Only the attribute's UpdateType distinguishes this call from the production and
            // pre-production ones. The packages and destination folder are passed the same way in
            // all three.
            return Download(packages, updaterAttr.UpdateType, DownloadFolders.DownloadFolder);
        }
    }
}
