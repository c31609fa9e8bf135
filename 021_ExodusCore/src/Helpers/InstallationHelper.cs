/*
 * Installs software packages (.cpkg) with the package installer: packages the user picked on a
 * removable drive or in a file, and the update that the update dialog downloaded. A package's
 * setup program replaces and restarts the application, so once an installation has started the
 * application must close without asking (SoftwareUpgradeRunning).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Exodus.Core.Configuration;
using log4net;
using PackageInstaller;

namespace Exodus.Core.Helpers
{
    public static class InstallationHelper
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(InstallationHelper));

        /// <summary>True from the start of an installation; false again only when it failed.</summary>
        public static bool SoftwareUpgradeRunning { get; private set; }

        /// <summary>The installer's client side, queueing its requests in the update folder.</summary>
        public static IClientInstallHelper GetClientInstallHelper()
        {
            IClientInstallHelper helper = Factory.CreateClientInstallHelper();
            helper.RequestFolderPath = SharedAppData.ProgramPaths.PathUpdateDownloadFolder;
            return helper;
        }

        /// <summary>Installs a downloaded package file.</summary>
        public static void InitInstallationProcess(FileInfo packageFile, PackageSource source, TimeSpan? downloadDuration)
        {
            _log.InfoFormat("Installing {0} from {1}{2}", packageFile.FullName, source,
                downloadDuration.HasValue ? ", downloaded in " + downloadDuration.Value : string.Empty);
            InstallSelectedPackages(new[] { Factory.CreatePackageFile(packageFile) }, source);
        }

        /// <summary>
        /// Installs every item of the packages; throws when a package is corrupted or an item fails.
        /// </summary>
        public static void InstallSelectedPackages(IEnumerable<IPackageFile> packages, PackageSource source)
        {
            SoftwareUpgradeRunning = true;
            try
            {
                PackagedInstaller.LogFolderPath = SharedAppData.ProgramPaths.PathAppLogsFolder;
                IInstallationRequest request = Factory.CreateInstallationRequest();
                foreach (IPackageFile package in packages)
                {
                    if (package.IsCorrupted)
                    {
                        throw new InvalidDataException("Package " + package.FileInfo.FullName + " is corrupted");
                    }
                    _log.InfoFormat("Package {0} from {1}", package.FileInfo.FullName, source);
                    foreach (var item in package.Items)
                    {
                        request.Items[Path.Combine(package.FileInfo.FullName, item.Key)] = item.Value;
                    }
                }

                IInstallationRequestStatus status = Factory.CreateInstaller().Install(request);
                var failed = status.Items.Values.Where(item => !item.Status.IsSucceed).Select(item => item.Name).ToList();
                if (failed.Count > 0)
                {
                    throw new InvalidOperationException("Installation failed: " + string.Join(", ", failed));
                }
                _log.Info("Installation started successfully");
            }
            catch
            {
                SoftwareUpgradeRunning = false;
                throw;
            }
        }
    }
}
