/*
 * What the per-environment updaters share: they name their environment and folder, and this class
 * fetches each offered package into that folder below the configured root. A package already
 * stored is not fetched again; a package that fails is logged and the others go on.
 */
using System;
using System.IO;
using System.Net;
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Log;
using Zalvetor.Updater.Common.Packages;
using Zalvetor.Updater.Libary.Cloud;
using Zalvetor.Updater.Libary.Configuration;
using Zalvetor.Updater.Libary.Models;

namespace Zalvetor.Updater.Libary
{
    public abstract class UpdaterBase
    {
        private readonly IUpdateResponse _response;
        private readonly IConfiguration _config;
        private readonly ICloudManager _cloudManager;

        protected UpdaterBase(IUpdateResponse response, IConfiguration config, ICloudManager cloudManager)
        {
            _response = response;
            _config = config;
            _cloudManager = cloudManager;
        }

        /// <returns>The folder the packages were downloaded to, or <see langword="null"/> if none was.</returns>
        public abstract string Download(DownloadablePackage[] packages);

        protected string Download(DownloadablePackage[] packages, UpdaterProcessType updateType, string folder)
        {
            string target = Path.Combine(_config.RootFolder, folder);
            Directory.CreateDirectory(target);
            ServiceLogger.Log.Debug($"Downloading {packages.Length} package(s) of {updateType} release {_response.Version} into {target}");
            int downloaded = 0;
            foreach (DownloadablePackage package in packages)
            {
                if (File.Exists(Path.Combine(target, Path.GetFileName(package.FileName))))
                {
                    ServiceLogger.Log.Debug($"Package {package.Name} {package.Version} is already downloaded");
                    continue;
                }
                try
                {
                    string path = _cloudManager.DownloadPackage(package, updateType, target);
                    ServiceLogger.Log.Debug($"Downloaded package {package.Name} {package.Version} to {path}");
                    downloaded++;
                }
                catch (Exception ex) when (ex is WebException || ex is IOException)
                {
                    ServiceLogger.Log.Error($"Download of package {package.Name} {package.Version} failed", ex);
                }
            }
            return downloaded > 0 ? target : null;
        }
    }
}
